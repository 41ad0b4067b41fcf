/*
 * Loads the LaTraes audio bundle for the current language when the object wakes, then copies an
 * introduction clip and three laughter clips into LaTraesGameMaster. Awake reads the language from
 * GameOptions and builds the bundle path from it. It passes GameStateMaster.bigLanguageBuffer to
 * WiiDVDFile for the load. KillBundle rebuilds the same path and id to unload the bundle, so it
 * depends on Awake having already set optionsData.
 */
using System;
using UnityEngine;

public class LaTraesLoadSoundBundles : MonoBehaviour
{
    AssetBundle soundsBundle;
    GameStateMaster gameStateMaster;
    GameOptions gameOptions;
    OptionsData optionsData;
    LaTraesGameMaster laTraesGameMaster;
    /// <summary>
    /// Added to the language number to form the bundle id, so the load and the unload in KillBundle
    /// must compute the same sum.
    /// </summary>
    public int gameID = 0xA2;

    private void Awake()
    {
        gameStateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
        gameOptions = FindObjectOfType(typeof(GameOptions)) as GameOptions;
        laTraesGameMaster = FindObjectOfType(typeof(LaTraesGameMaster)) as LaTraesGameMaster;
        optionsData = gameOptions.getOptionsData();

        soundsBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Audio/LaTraes/LaTraes" + optionsData.language + ".unity3d", (ushort)(optionsData.language + gameID), (ushort)0xffff, gameStateMaster.bigLanguageBuffer);

        // Range with int arguments excludes the maximum and yields -10..9, which is ten negatives
        // and ten non-negatives, so English and Portuguese pick either intro clip with even odds.
        int randomInt = UnityEngine.Random.Range(-10, 10);

        // A language outside these three cases loads no clips and leaves the game master's
        // introduction and laughter unchanged.
        switch (optionsData.language)
        {
            case (int)LanguageType.SPANISH:
                laTraesGameMaster.introduction = soundsBundle.Load("voice_rufino_presentation", typeof(AudioClip)) as AudioClip;
                // i runs from 1 to 3, so the name suffixes 01..03 fill laughter slots 0..2; the
                // array must already hold at least three entries.
                for (int i = 1; i < 4; i++)
                {
                    laTraesGameMaster.laughter[i - 1] = soundsBundle.Load("voice_rufino_risa0" + i, typeof(AudioClip)) as AudioClip;
                }
                break;
            case (int)LanguageType.ENGLISH:
                if (randomInt < 0)
                {
                    laTraesGameMaster.introduction = soundsBundle.Load("voice_rufino_presentation01_ENG", typeof(AudioClip)) as AudioClip;
                }
                else
                {
                    laTraesGameMaster.introduction = soundsBundle.Load("voice_rufino_presentation02_ENG", typeof(AudioClip)) as AudioClip;
                }
                for (int i = 1; i < 4; i++)
                {
                    laTraesGameMaster.laughter[i - 1] = soundsBundle.Load("voice_rufino_risa_ENG0" + i, typeof(AudioClip)) as AudioClip;
                }
                break;
            case (int)LanguageType.PORTUGUESE:
                if (randomInt < 0)
                {
                    laTraesGameMaster.introduction = soundsBundle.Load("voice_rufino_presentation01_POR", typeof(AudioClip)) as AudioClip;
                }
                else
                {
                    laTraesGameMaster.introduction = soundsBundle.Load("voice_rufino_presentation02_POR", typeof(AudioClip)) as AudioClip;
                }
                for (int i = 1; i < 4; i++)
                {
                    laTraesGameMaster.laughter[i - 1] = soundsBundle.Load("voice_rufino_risa0" + i + "_POR", typeof(AudioClip)) as AudioClip;
                }
                break;
        }
    }
    public void KillBundle()
    {
        WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/LaTraes/LaTraes" + optionsData.language + ".unity3d", (int)(ushort)(optionsData.language + gameID));
    }
}
