using UnityEngine;

/// <summary>
/// Component with empty Start and Update. It does nothing at runtime.
/// </summary>
public class KeepInScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
