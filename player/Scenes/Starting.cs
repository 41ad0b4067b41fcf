// The boot scene: the objects that live through the whole program (DontDestroyOnLoad) and the start of the routing.
using UnityEngine;

namespace Scenes
{
	public static class Starting
	{
		public static void Build()
		{
			Kit.Go("GameStateMaster", typeof(GameStateMaster));
			// NANDManagement and GameOptions share one object.
			Kit.Go("GameOptions", typeof(NANDManagement), typeof(GameOptions));
			Kit.Go("MessageContainer", typeof(MessageContainer));
			GameObject cursors = Kit.Prefab("CommonRemoteControl", typeof(CommonRemoteControl));
			// The prefab is made with a CommonRemoteControl component, so this lookup finds it.
			CommonRemoteControl control = (CommonRemoteControl)cursors.GetComponent(typeof(CommonRemoteControl));
			control.cursorSize = 0.08f;
			// curTextures gets four null slots, one per player.
			control.curTextures = new Texture2D[4];
			Menu menu = (Menu)Kit.Go("MainMenu", typeof(Menu)).GetComponent(typeof(Menu));
			// The menu's input is the remote-control prefab object itself.
			menu.playersInput = cursors;
			Kit.Go("TournamentManager", typeof(TournamentManager));
			Kit.Go("AudioManager", typeof(AudioManager));
			ResourcesContainer res = (ResourcesContainer)Kit.Go("ResourcesContainer", typeof(ResourcesContainer)).GetComponent(typeof(ResourcesContainer));
			// The cursor and battery arrays hold four textures each, indexed by player.
			res.normalTextures = Kit.Texs("Cursor1", "Cursor2", "Cursor3", "Cursor4");
			res.batteryTextures = Kit.Texs("Battery1", "Battery2", "Battery3", "Battery4");
			// Each of these arrays holds three variants in the suffix order ES, EN, PT.
			res.unsupportedTexture = Kit.Texs("UnsupportedExtension_ES", "UnsupportedExtension_EN", "UnsupportedExtension_PT");
			res.savingTextures = Kit.Texs("SavingData_ES", "SavingData_EN", "SavingData_PT");
			res.deniedHomeTexture = Kit.Tex("DeniedHome");
			res.loadingNoHomeTexture = Kit.Tex("LoadingNoHome");
			// StartingProcess is created after the managers and containers above.
			Kit.Go("StartingProcess", typeof(StartingProcess));
			Kit.Go("WiiProfiler", typeof(WiiProfiler));
			Kit.Go("MemoryLeakDetection", typeof(MemoryLeakDetection));
			Kit.Go("FPSGUI", typeof(FPSGUI));
			Kit.Go("ShowFPS", typeof(ShowFPS));
		}
	}

	// The console's restart of the program: everything destroyed, "Starting" loaded, PlayerPrefs and the save folder kept.
	public static class Executor
	{
		/// <summary>
		/// Building this scene does nothing but call Host.Restart.
		/// </summary>
		public static void Build() { Host.Restart(); }
	}
}
