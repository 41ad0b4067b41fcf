// The save-error screen that NANDManagement loads: MessageManager shows the console's text for the error in its GUIText.
namespace Scenes
{
	public static class MessageScene
	{
		public static void Build()
		{
			MessageManager manager = (MessageManager)Kit.Go("MessageManager", typeof(MessageManager)).GetComponent(typeof(MessageManager));
			manager.myGUIText = Kit.GuiText("MessageText", 0.5f, 0.5f);
		}
	}
}
