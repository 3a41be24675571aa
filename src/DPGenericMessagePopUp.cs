/*
 * Shows at most one message popup at a time, loaded as a prefab from Resources with a one-button
 * or two-button layout. The static Show and ShowTwoButton calls create the popup if none exists,
 * add the caller's callback and subscribe to the UI component's button event. Pressing a button,
 * or Escape, closes the popup: it clears the shared instance, destroys the object and then invokes
 * the matching callback.
 */
using UnityEngine;
using UnityEngine.Events;

/* This is the script for a implementing a simple generic messge popup
*/

public class DPGenericMessagePopUp : MonoBehaviour
{
	/// <summary>
	/// Non-null only while a popup is open; every static call works on this one object.
	/// </summary>
	private static DPGenericMessagePopUp 		instance;

	public UnityAction 							OnOneButtonMessagePopUpColse;
	public UnityAction<bool> 					OnTwoButtonMessagePopUpColse;

	private const string oneButtonMessagePopUpResourcePath 	= "DPGenericOneButtonMessagePopUp";
	private const string twoButtonsMessagePopUpResourcePath = "DPGenericTwoButtonsMessagePopUp";

	bool 										isActiveAndVisible;

	DPGenericMessagePopUpUI genericMessagePopUpUI;
	
	public static void Show(string messageText, string buttonText, UnityAction outcomeCallback )
	{
		SetupGenericMessagePopUp(oneButtonMessagePopUpResourcePath, messageText, buttonText, null);
		// If a popup is already open, no new one is made and its texts stay the same, but this
		// callback is still added to it.
		instance.OnOneButtonMessagePopUpColse += outcomeCallback;
		instance.ShowOneButtonMessagePopUp();
	}

	public static void ShowTwoButton(string messageText, string button1Text, string button2Text, UnityAction<bool> outcomeCallback )
	{
		SetupGenericMessagePopUp(twoButtonsMessagePopUpResourcePath, messageText, button1Text, button2Text);
		instance.OnTwoButtonMessagePopUpColse += outcomeCallback;
		instance.ShowTwoButtonsMessagePopUp();
	}

	public static void Close()
	{
		if( instance != null )
			instance.CloseMessagePopUp();
	}

	public static bool IsActiveAndVisible
	{
		get
		{
			return (instance != null && instance.isActiveAndVisible == true );
		}
	}

	static void SetupGenericMessagePopUp(string popUpResourcePath, string messageText, string button1Text, string button2Text)
	{
		// Only a newly created popup gets these texts.
		if( instance == null )
		{
			
			// The loaded prefab must carry both this component and the UI component.
			GameObject _genericMessagePopUp = (GameObject)Instantiate(Resources.Load(popUpResourcePath));
			
			instance = _genericMessagePopUp.GetComponent<DPGenericMessagePopUp>();
			
			instance.isActiveAndVisible = true;

			instance.genericMessagePopUpUI = _genericMessagePopUp.GetComponent<DPGenericMessagePopUpUI>();
			
			instance.genericMessagePopUpUI.messageText.text = messageText;
			instance.genericMessagePopUpUI.buttonText.text  = button1Text;

			// A one-button prefab can have no second label, and then button2Text is ignored.
			if( instance.genericMessagePopUpUI.button2Text != null )
				instance.genericMessagePopUpUI.button2Text.text = button2Text;
		}
	}
	
	void ShowOneButtonMessagePopUp()
	{
		genericMessagePopUpUI.OnOneButtonPopUpBtnPressed += OneButtonPopUpBtnPressed;
	}

	void ShowTwoButtonsMessagePopUp()
	{
		genericMessagePopUpUI.OnTwoButtonsPopUpBtnOnePressed += TwoButtonsPopUpBtnOnePressed;
	}
	
	void OneButtonPopUpBtnPressed ()
	{
		genericMessagePopUpUI.OnTwoButtonsPopUpBtnOnePressed -= TwoButtonsPopUpBtnOnePressed;

		CloseMessagePopUp();
	}

	void TwoButtonsPopUpBtnOnePressed(bool isButtonOnePressed)
	{
		genericMessagePopUpUI.OnOneButtonPopUpBtnPressed -= OneButtonPopUpBtnPressed;

		CloseMessagePopUp(isButtonOnePressed);
	}

	/// <summary>
	/// A null value picks the one-button callback, and a bool value picks the two-button callback.
	/// </summary>
	void CloseMessagePopUp(bool? isButtonOnePressed = null)
	{
		isActiveAndVisible = false;
		// The instance is cleared before the callbacks run, so a callback can open a new popup.
		// Unity's Destroy takes effect at the end of the frame, so the callbacks below still run.
		instance = null;

		Destroy(gameObject);

		if( isButtonOnePressed == null )
		{
			if(OnOneButtonMessagePopUpColse != null )
				OnOneButtonMessagePopUpColse.Invoke();
		}
		else
		{
			if(OnTwoButtonMessagePopUpColse != null )
				OnTwoButtonMessagePopUpColse.Invoke(isButtonOnePressed.Value);
		}
	}

	void Update()
	{
		// Escape closes the popup without a button value, so only the one-button callback can be
		// called.
		if(enabled && isActiveAndEnabled && Input.GetKeyDown(KeyCode.Escape))
			CloseMessagePopUp();
	}
}
