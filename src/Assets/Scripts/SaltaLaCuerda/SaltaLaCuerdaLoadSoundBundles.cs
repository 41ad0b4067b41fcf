/*
 * Loads the language-specific voice bundle for this game from disc and puts two of its clips into
 * the audio container's jaimito slots during Awake, before the container's Start plays one.
 */
using System;
using UnityEngine;

public class SaltaLaCuerdaLoadSoundBundles : MonoBehaviour {

    AssetBundle soundsBundle;
    private GameStateMaster gameStateMaster;
    private GameOptions gameOptions;
    private OptionsData optionsData;
    public int gameID = 183;
    private SaltaLaCuerdaAudioContainer saltaLaCuerdaAudioContainer;

    private void Awake()
    {
        gameStateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
        gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
        saltaLaCuerdaAudioContainer = (SaltaLaCuerdaAudioContainer)FindObjectOfType(typeof(SaltaLaCuerdaAudioContainer));
        optionsData = gameOptions.getOptionsData();
        // The path and the bundle id both follow the language number: language 1 gives
        // SaltaLaCuerda1.unity3d with id 1 + 183 = 184; KillBundle must rebuild the same pair to
        // unload it.
        soundsBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Audio/SaltaLaCuerda/SaltaLaCuerda" + optionsData.language + ".unity3d", (ushort)((optionsData.language) + gameID), UInt16.MaxValue, gameStateMaster.bigLanguageBuffer);
        
        // jaimito needs at least two slots; a language other than 0, 1 or 2 loads no clips and
        // leaves them as set in the container.
        switch (optionsData.language)
        {
            case 0:
                saltaLaCuerdaAudioContainer.jaimito[0] = (AudioClip)soundsBundle.Load("voice_jaimito_Prefiero evitar la fatiga_01", (typeof(AudioClip)));
                saltaLaCuerdaAudioContainer.jaimito[1] = (AudioClip)soundsBundle.Load("voice_jaimito_Prefiero evitar la fatiga_02", (typeof(AudioClip)));
                break;
            case 1:
                saltaLaCuerdaAudioContainer.jaimito[0] = (AudioClip)soundsBundle.Load("voice_jaimito_Prefiero evitar la fatiga_01_ENG", (typeof(AudioClip)));
                saltaLaCuerdaAudioContainer.jaimito[1] = (AudioClip)soundsBundle.Load("voice_jaimito_Prefiero evitar la fatiga_02_ENG", (typeof(AudioClip)));
                break;
            case 2:
                saltaLaCuerdaAudioContainer.jaimito[0] = (AudioClip)soundsBundle.Load("voice_blank archive", (typeof(AudioClip)));
                saltaLaCuerdaAudioContainer.jaimito[1] = (AudioClip)soundsBundle.Load("voice_blank archive", (typeof(AudioClip)));
                break;
        }
    }
    public void KillBundle()
    {
        // Uses optionsData read in Awake, so it unloads the bundle for the language active at load
        // time.
        WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/SaltaLaCuerda/SaltaLaCuerda" + optionsData.language + ".unity3d", (ushort)((optionsData.language) + gameID));
    }
}
