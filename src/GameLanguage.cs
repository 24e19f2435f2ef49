/*
 * Returns the language the game should use. This is the device's Application.systemLanguage
 * reduced to one of eight supported languages, with any other language falling back to English.
 * The result lives in a static field that GetPersonalizedSystemLanguageOrDefault rewrites in
 * place, so GetSystemLanguageForDevice must set the field before calling it.
 */
using UnityEngine;

public static class GameLanguage {
	private static SystemLanguage currentDeviceLanguageSystem;
	
	//Metody do testów języka gry
	private const bool _isTestLanguage = true;
	private const SystemLanguage _systemLanguageToTests = SystemLanguage.Polish;
	////////////////////////////
	
	public static SystemLanguage GetSystemLanguageForDevice(){
		currentDeviceLanguageSystem = Application.systemLanguage;
		GetPersonalizedSystemLanguageOrDefault();
        return (currentDeviceLanguageSystem);
    }

    private static void GetPersonalizedSystemLanguageOrDefault()
    {
		// While _isTestLanguage is true, the device value is replaced by _systemLanguageToTests
		// before the switch, so the device language has no effect.
		if (_isTestLanguage)
			currentDeviceLanguageSystem = _systemLanguageToTests;
			
        // The switch works as a whitelist: listed languages map to themselves and every other
        // value becomes English, so Spanish, for example, yields English.
        switch (currentDeviceLanguageSystem)
        {				
            case SystemLanguage.Czech:
                currentDeviceLanguageSystem = SystemLanguage.Czech; break;

            case SystemLanguage.German:
                currentDeviceLanguageSystem = SystemLanguage.German; break;

            case SystemLanguage.Norwegian:
                currentDeviceLanguageSystem = SystemLanguage.Norwegian; break;

            case SystemLanguage.Polish:
                currentDeviceLanguageSystem = SystemLanguage.Polish; break;

            case SystemLanguage.Russian:
                currentDeviceLanguageSystem = SystemLanguage.Russian; break;

            case SystemLanguage.Slovenian:
                currentDeviceLanguageSystem = SystemLanguage.Slovenian; break;

            case SystemLanguage.Japanese:
                currentDeviceLanguageSystem = SystemLanguage.Japanese; break;

            case SystemLanguage.Finnish:
                currentDeviceLanguageSystem = SystemLanguage.Finnish; break;

            default:
                currentDeviceLanguageSystem = SystemLanguage.English; break;
        }
    }
}
