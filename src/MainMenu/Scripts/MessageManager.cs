/*
 * Displays save-data error messages taken from the shared MessageContainer, in English, French or
 * otherwise Spanish. For the not-enough-blocks and not-enough-inodes messages, holding A on remote
 * 0 sets a flag in Update. The next OnGUI then clears the text and returns to the system data
 * manager. After that, killingInTheNameOf turns off both Update and OnGUI for good.
 */
using UnityEngine;

public class MessageManager : MonoBehaviour {

	private MessageContainer messageContainer;

	public GUIText myGUIText;

	private bool goToDataManagement;

	private WiiRemote remote;

	/// <summary>
	/// Set once the jump to the data manager has started. It is never cleared, so it stops every
	/// later Update and OnGUI call.
	/// </summary>
	private bool killingInTheNameOf = false;



	// Use this for initialization
	void Start () {

		messageContainer = FindObjectOfType(typeof(MessageContainer)) as MessageContainer;



	}
	
	// Update is called once per frame
	void Update () {

		if(killingInTheNameOf) return;

		remote = WiiInput.GetControllerState(0);

		// GetButton is true while A is held, not just on the press. The flag is only set for the
		// two messages that offer a way to the data manager.
		if(remote.GetButton(WiiRemote.BUTTON_A))
		{

			if(messageContainer.curMessage == ChavoMessageType.NotEnoughBlocks || messageContainer.curMessage == ChavoMessageType.NotEnoughInodes)
			{
				goToDataManagement = true;
			}

		}

	
	}

	void OnGUI() {


		if(!messageContainer || killingInTheNameOf) return;

		// Spanish is the default. English or French is used only when the console is set to one of
		// them.
		WiiConsoleSettings.Language wiiConsoleSettingsLanguage = WiiConsoleSettings.Language.Spanish;

		if(WiiConsoleSettings.language == WiiConsoleSettings.Language.English || WiiConsoleSettings.language == WiiConsoleSettings.Language.French )
		{
			wiiConsoleSettingsLanguage = WiiConsoleSettings.language;
		}


		if(messageContainer.curMessage == ChavoMessageType.NotEnoughBlocks){

			if(killingInTheNameOf == false)
			{
				string message = WiiMessages.GetMessageWithLanguage(WiiMessageType.NotEnoughBlocks_Basic,wiiConsoleSettingsLanguage);
				// Fills the %1% placeholder in the localized text with " 1 ".
				message =  message.Replace("%1%"," 1 ");
				myGUIText.text=  message;	
			}

			if(goToDataManagement == true){
				// Raised before ReturnToDataManager so no later frame redraws the message or
				// triggers the jump again.
				killingInTheNameOf = true;
				goToDataManagement = false;
				myGUIText.text= " ";
				WiiOS.ReturnToDataManager();
			}
	
		}

		if(messageContainer.curMessage == ChavoMessageType.NotEnoughInodes){

			if(killingInTheNameOf == false)
			{
				string message =   WiiMessages.GetMessageWithLanguage(WiiMessageType.NotEnoughInodes_Basic,wiiConsoleSettingsLanguage);
				myGUIText.text = message;
			}

			if(goToDataManagement == true){
				killingInTheNameOf = true;
				goToDataManagement = false;
				myGUIText.text= " ";
				WiiOS.ReturnToDataManager();
			}
	
		}



		// The remaining messages only display text and offer no button action.
		if(messageContainer.curMessage == ChavoMessageType.Corrupt)
		{
			string message =  WiiMessages.GetMessageWithLanguage(WiiMessageType.NotReadable_Basic,wiiConsoleSettingsLanguage);
			myGUIText.text = message;
		}
		if(messageContainer.curMessage == ChavoMessageType.Busy_AllocFailed)
		{
			string message = WiiMessages.GetMessageWithLanguage(WiiMessageType.NotOpened_Basic,wiiConsoleSettingsLanguage);
			myGUIText.text = message;
		}
		if(messageContainer.curMessage == ChavoMessageType.Unknown)
		{
			string message =  WiiMessages.GetMessageWithLanguage(WiiMessageType.NoDevice_Basic,wiiConsoleSettingsLanguage);
			myGUIText.text = message;
		}
	}
}
