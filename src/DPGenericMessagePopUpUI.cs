using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// View part of the generic message pop-up prefabs ("DPGenericOneButtonMessagePopUp" and
/// "DPGenericTwoButtonsMessagePopUp"), beside <see cref="DPGenericMessagePopUp"/> on the root. It
/// holds the captions and reports which button was pressed.
/// </summary>
public class DPGenericMessagePopUpUI : MonoBehaviour
{
	#region Public vars

	public Text messageText;
	public Text buttonText;

	/// <summary>
	/// Left empty on the one-button prefab.
	/// </summary>
	public Text button2Text;

	/// <summary>
	/// Raised by the single button of the one-button pop-up.
	/// </summary>
	public event UnityAction OnOneButtonPopUpBtnPressed;

	/// <summary>
	/// Raised by the two-button pop-up: true for the first button, false for the second.
	/// </summary>
	public event UnityAction<bool> OnTwoButtonsPopUpBtnOnePressed;

	#endregion

	#region Private vars

	[SerializeField] private Button button1;
	[SerializeField] private Button button2;

	#endregion

	private void Awake()
	{
		// The prefab may wire its buttons here or call the public methods from their OnClick.
		if (button1 != null)
			button1.onClick.AddListener(OnButtonOnePressed);

		if (button2 != null)
			button2.onClick.AddListener(OnButtonTwoPressed);
	}

	/// <summary>
	/// First (or only) button: the one-button pop-up closes, the two-button pop-up reports true.
	/// </summary>
	public void OnButtonOnePressed()
	{
		if (button2Text == null)
		{
			if (OnOneButtonPopUpBtnPressed != null)
				OnOneButtonPopUpBtnPressed();
		}
		else
		{
			if (OnTwoButtonsPopUpBtnOnePressed != null)
				OnTwoButtonsPopUpBtnOnePressed(true);
		}
	}

	/// <summary>
	/// Second button of the two-button pop-up: reports false.
	/// </summary>
	public void OnButtonTwoPressed()
	{
		if (OnTwoButtonsPopUpBtnOnePressed != null)
			OnTwoButtonsPopUpBtnOnePressed(false);
	}
}
