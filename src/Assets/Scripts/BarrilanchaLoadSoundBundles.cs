/*
 * Loads the Barrilancha audio bundle for the chosen language in Awake and stores its game master
 * clip in BarrilanchaSound.porFinGameMaster, which BarrilanchaGoal plays. KillBundle is called by
 * BarrilanchaGameState.EndHUD; it rebuilds the same path and id from optionsData.language to
 * unload the bundle.
 */
using UnityEngine;

/// <summary>
/// Script que se encarga de cargar desde un bundle los sonidos.
/// </summary>
public class BarrilanchaLoadSoundBundles : MonoBehaviour
{
    #region private variables
    private AssetBundle soundsBundle;
    private GameStateMaster gameStateMaster;
    private GameOptions gameOptions;
    private OptionsData optionsData;
    private BarrilanchaSound barrilanchaSound;
    #endregion

    #region public variables
    public int gameID = 168; // aqui se pone el id del juego
    #endregion

    #region methods
    //carga el asset bundle
    void Awake()
    {
        gameStateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
        gameOptions = FindObjectOfType(typeof(GameOptions)) as GameOptions;
        barrilanchaSound = FindObjectOfType(typeof(BarrilanchaSound)) as BarrilanchaSound;

        optionsData = gameOptions.getOptionsData();

        // The bundle id is the language plus gameID, cast to ushort, e.g. language 1 with 168
        // gives 169; KillBundle passes the same value.
        soundsBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Audio/Barrilancha/Barrilancha" + optionsData.language + ".unity3d", (ushort)(optionsData.language + gameID), 65535, gameStateMaster.bigLanguageBuffer);

        // Only languages 0, 1 and 2 pick a clip; any other value leaves porFinGameMaster as it
        // was.
        switch (optionsData.language)
        {
            case 0:
                barrilanchaSound.porFinGameMaster = (AudioClip)soundsBundle.Load("voice_godinez_Por finn", typeof(AudioClip));
                break;
            case 1:
                barrilanchaSound.porFinGameMaster = (AudioClip)soundsBundle.Load("voice_godinez_Por finn_ENG", typeof(AudioClip));
                break;
            case 2:
                barrilanchaSound.porFinGameMaster = (AudioClip)soundsBundle.Load("voice_godinez_Por finn_POR", typeof(AudioClip));
                break;
        }
    }

    public void KillBundle()
    {
        WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/Barrilancha/Barrilancha" + optionsData.language + ".unity3d", (int)(ushort)(optionsData.language + gameID));
    }

    #endregion
}
