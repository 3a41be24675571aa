/*
 * Unity component whose Start and per-frame Update callbacks have empty bodies.
 */
using UnityEngine;

public class StreetNewYearMenu : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
