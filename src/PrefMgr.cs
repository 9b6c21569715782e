/*
 * Holds the game's settings as static state and moves them to and from the PlayerPrefs store. The
 * static constructor runs once on first use: when m_ProdVersion is false it sets a stop date two
 * months after the parsed build time, then it calls LoadPrefs. LoadPrefs first migrates an older
 * language key, then reads level design, tutorials, screen size, volumes, language, avatar slots
 * and the practice flag. SavePrefs writes the same keys back, adds the format version and flushes.
 * Between the two, getters and toggles read and change the static fields, and SetScreen derives
 * the card sizing values from the chosen screen.
 */
using System;
using System.Text;
using System.Globalization;
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class PrefMgr {
	/**
	 * Version number of shared preferences format, for use when upgrading defaults.
	 */
    private static int m_PrefsVersion = 1;
	
	// Whether GameDataMgr loads from external game data or not.
	public static bool m_ProdVersion = true;
    /// <summary>
    /// Static field initializers run in textual order, so this field and m_LocalGameTrackingEnabled
    /// see m_ProdVersion only because it is declared above them; with m_ProdVersion true, both are
    /// false.
    /// </summary>
    public static bool m_ShowVersion = !m_ProdVersion;
	
	private static bool m_GameTrackingEnabled = true;
    private static bool m_LocalGameTrackingEnabled = !m_ProdVersion;
	
	// For debugging - this should be true in production
	private static bool m_PracticeEnabledInBuild = true;

    public static bool m_ShowIntro = true;
    private static readonly bool m_DefaultShowTuto = true;
    private static readonly float m_DefaultMusicVolume = 0.51f;
    private static readonly float m_DefaultSoundEffectVolume = 0.51f;
    /// <summary>
    /// Stays false until LoadPrefs fills it from the ShowTutorials key, which falls back to
    /// m_DefaultShowTuto when the key is absent.
    /// </summary>
    private static bool m_CurrentShowTuto;
    public static readonly bool m_ShowRadarWhenWrong = false;

    /// <summary>
    /// There are four profile slots, and names and texture numbers share an index. LoadPrefs and
    /// SavePrefs loop over m_ASlotAvatarName.Length for both arrays, so the two arrays have to stay
    /// the same length.
    /// </summary>
    public static string[] m_ASlotAvatarName = new string[4];
    public static int[] m_ASlotAvatarTexNum = new int[4];
    /// <summary>
    /// Used as an index into the four-entry slot arrays, so it is expected to hold 0 to 3; it is
    /// persisted under SlotSelected.
    /// </summary>
    public static int m_SlotSelected = 0;
    private static bool m_PracticeIsOpen = false;

    public static bool m_ConserveGUIRatio = false;
    /// <summary>
    /// Assigning this field directly leaves the card size fields unchanged; SetScreen updates both
    /// together.
    /// </summary>
    public static Screen m_Screen = Screen.Large;

    /// <summary>
    /// Computed during type initialization on every platform, from a text resource; any failure
    /// there is caught and leaves GooglePlay.
    /// </summary>
    private static AndroidStore m_AndroidStore = IdentifyAndroidStore();
	
    /// <summary>
    /// Max is the count of real sizes, not a size: NextScreen cycles modulo it, and SetScreen has
    /// no case for it.
    /// </summary>
    public enum Screen {
        Large,
        Small,
        Max,
    }
	
    /// All available Android stores.
    public enum AndroidStore {
        GooglePlay,
        Amazon,
        AndroidPit
    };

    private PrefMgr() {
    }

    /// <summary>
    /// When this body starts, the field initializers have already run, including m_StopDate's
    /// far-future default and m_AndroidStore. A non-production build then replaces the stop date
    /// with the build time plus two months, which is what GameCanRun checks.
    /// </summary>
    static PrefMgr() {
        if (!m_ProdVersion) {
            m_StopDate = BuildIdToDateTime().AddMonths(2);
        }
        LoadPrefs();
    }
	
    /// <summary>
    /// Produces the short name, an optional plus sign, a space, and then the version and build
    /// number joined by an underscore.
    /// </summary>
    public static string GetFullDisplayVersionNumber() {
		return GetProductShortName() + " " + GetFullVersionNumber();
	}
	
    public static string GetFullProductName() {
        return Version.productName + GetPlusSuffix();
    }
    
    private static string GetProductShortName() {
        return "DB" + GetPlusSuffix();
    }
	
    private static string GetPlusSuffix() {
        return isPlusVersion() ? "+" : string.Empty;
    }

    public static string GetFullVersionNumber() {
        return Version.version + "_" + Version.buildNumber;
    }

    public static AndroidStore GetAndroidStore() {
        return m_AndroidStore;
    }

    /// <summary>
    /// These card sizing values are written only by SetScreen and are exposed read-only through the
    /// properties.
    /// </summary>
    private static float m_pCardZoomFactor;
    public static float m_CardZoomFactor { get { return m_pCardZoomFactor; } }
    private static float m_pCardFingerDistY;
    public static float m_CardFingerDistY { get { return m_pCardFingerDistY; } }
    private static float m_pCardSize;
    public static float m_CardSize { get { return m_pCardSize; } }
    static TextMgr.Language m_CurrentLanguage;

    /// <summary>
    /// Steps to the next language by enum value and wraps around: with 22 languages, value 21 goes
    /// back to 0. The count is fixed here, so this assumes TextMgr.Language values run from 0 to
    /// 21.
    /// </summary>
    public static void NextLanguage() {
		int numLanguages = 22;
        int l = ((int)m_CurrentLanguage + 1) % numLanguages;
        m_CurrentLanguage = (TextMgr.Language)l;
    }
    public static void SetCurrentLanguage(TextMgr.Language _which) { m_CurrentLanguage = _which; }
    public static TextMgr.Language GetCurrentLanguage() { return m_CurrentLanguage; }

    public static bool GetShowTuto() { return m_CurrentShowTuto; }
	public static void ToggleShowTuto() {
        m_CurrentShowTuto = !m_CurrentShowTuto;
    }

    private static bool m_CanLoadFromExternDataFolder = true;
    /// <summary>
    /// This far-future default keeps GameCanRun true in production; the static constructor
    /// overrides it in other builds.
    /// </summary>
    static DateTime m_StopDate = new DateTime(3000, 1, 1);

    public static DateTime StopDate { get { return m_StopDate; } }

    /// <summary>
    /// Whether editor or development practice mode is enabled. If true, gives access to sandbox
    /// levels via the standard Plus UI.
    /// </summary>
    /// <returns><c>true</c> if this instance can support Practice Mode; otherwise, <c>false</c>.</returns>
    public static bool IsPracticeAvailable() {
        return m_PracticeEnabledInBuild;
    }
	
    /// <summary>
    /// Plus status is the same flag as practice availability, so product names, app identifiers and
    /// practice access all switch together.
    /// </summary>
    public static bool isPlusVersion() {
        return IsPracticeAvailable();
    }

    /// <summary>
    /// Gets the v3/Plus IOS App identifier.
    /// </summary>
    /// <returns>AppID for App Store</returns>
    public static string GetAppIdIOS() {
        return isPlusVersion() ? "IOS_APP_ID_PLUS" : "IOS_APP_ID";
    }

    /// <summary>
    /// Gets the v3/Plus OSX App identifier.
    /// </summary>
    /// <returns>AppID for Mac App Store</returns>
    /// <remarks>Note that this is NOT same as IOS AppId.</remarks>
    public static string GetAppIdOSX() {
        return isPlusVersion() ? "OSX_APP_ID_PLUS" : "OSX_APP_ID";
    }
    
    /// <summary> Gets the v3/Plus App name. </summary>
    /// <returns>Android app name</returns>
    public static string GetAppName() {
        return isPlusVersion() ? "com.brameno.DragonBoxPlus" : "com.brameno.DragonBox";
    }

    /// <summary> Gets the v3/Plus Metro App Identifier. </summary>
    /// <returns> PRODUCTID for Windows Store </returns>
    public static string GetAppIdMetro() {
        // Only the Plus build has a Windows Store product identifier; otherwise the literal N/A is
        // returned.
        return isPlusVersion() ? "METRO_PRODUCT_ID_PLUS" : "N/A";
    }
    
    /// <summary> Gets the DB2 IOS App Identifier. </summary>
    /// <returns> AppID for App Store </returns>
    public static string GetDB2AppIdIOS() {
        return "DB2_IOS_APP_ID";
    }

    /// <summary> Gets the DB2 App name. </summary>
    /// <returns> Android app name </returns>
    public static string GetDB2AppName() {
        return "com.brameno.DragonBox2";
    }

    /// <summary>
    /// Parses Version.buildId in an exact invariant-culture format: year-month-day, an underscore,
    /// then hour-minute-second. A null or empty id, or one that fails to parse (the failure is
    /// logged), falls back to the current time, so the stop date then lands two months after
    /// launch.
    /// </summary>
    private static DateTime BuildIdToDateTime() {
        if (Version.buildId != null && Version.buildId.Length > 0) {
            try {
                return DateTime.ParseExact(Version.buildId, "yyyy-MM-dd_HH-mm-ss", 
                    CultureInfo.InvariantCulture);
            } catch (Exception e) {
                Debug.LogError("Failed to parse Version.buildId '" + Version.buildId + "': " + e);
            }
        }
        return DateTime.Now;
    }
	
    public static void LoadPrefs() {
        // The migration runs first so that an old integer Language key has already been turned
        // into LanguageName before that key is read below.
        UpgradePrefsFormat();
        GameDataMgr.Instance.SetLevelDesignOrDefault(PlayerPrefs.GetString("LevelDesign"));
        m_CurrentShowTuto = GetBoolPref("ShowTutorials", m_DefaultShowTuto);
        // The saved screen value wins; the device size is detected only when no Screen key exists.
        SetScreen((PrefMgr.Screen)PlayerPrefs.GetInt("Screen", (int)DetectDeviceScreen()));
        // Volumes are stored as whole percentages; GetPercentPref scales them back by 0.01.
        GOMusicMgr.AddMusicVol(GetPercentPref( "MusicVol", m_DefaultMusicVolume));
        GOMusicMgr.AddSoundEffectVol(GetPercentPref( "SoundEffectVol", m_DefaultSoundEffectVolume));
        // An empty or unrecognized saved name falls back to the language mapped from the system
        // language.
        m_CurrentLanguage = StringToLanguage(PlayerPrefs.GetString("LanguageName"), DefaultSystemLanguage());
        // Slot 0 gets a default name, the other slots default to empty strings, and every texture
        // number defaults to 1.
        m_ASlotAvatarName[0] = PlayerPrefs.GetString("Slot0", "Joe");
        for (int i = 1; i < m_ASlotAvatarName.Length; i++) {
            m_ASlotAvatarName[i] = PlayerPrefs.GetString("Slot" + i, string.Empty);
        }
        for (int i = 0; i < m_ASlotAvatarName.Length; i++) {
            m_ASlotAvatarTexNum[i] = PlayerPrefs.GetInt("SlotTexNum" + i, 1);
        }
        m_SlotSelected = PlayerPrefs.GetInt("SlotSelected", 0);
        // Stored as 0 or 1. Convert.ToBoolean treats any nonzero int as true, unlike GetBoolPref,
        // which accepts only 1.
        m_PracticeIsOpen = Convert.ToBoolean(PlayerPrefs.GetInt("PracticeIsOpen", 0));
    }

    private static void UpgradePrefsFormat() {
		// Older versions of Plus stored the language as an index
		// into the language list.  Upgrade that by converting it
		// to a string.
        if (PlayerPrefs.HasKey("Language")) {
            TextMgr.Language language =
                (TextMgr.Language)PlayerPrefs.GetInt("Language");
            // On Android, these four stored languages are replaced by the system default rather
            // than kept.
            if ((language == TextMgr.Language.Norwegian ||
                 language == TextMgr.Language.Korean ||
                 language == TextMgr.Language.Spanish ||
                 language == TextMgr.Language.Swedish) &&
                 Application.platform ==
                     RuntimePlatform.Android) {
                language = DefaultSystemLanguage();
            }
            PlayerPrefs.SetString("LanguageName", language.ToString());
            // Deleting the old key makes this migration run only once.
            PlayerPrefs.DeleteKey("Language");
        }
    }
    
    // Will return defaultLanguage if languageVal is null, doesn't correspond
    // to a valid Language value, or if there's an error parsing
    // languageVal.
    private static TextMgr.Language StringToLanguage(string languageVal, TextMgr.Language defaultLanguage) {
        TextMgr.Language language = defaultLanguage;
        if (languageVal != null) {
            try {
                // IsDefined matches names case-sensitively and rejects numeric strings, so the
                // case-insensitive Parse only ever sees an exact name. For example, "english" or
                // "3" both fall back to defaultLanguage.
                if (Enum.IsDefined(typeof(TextMgr.Language), languageVal)) {
                    language = (TextMgr.Language)
                        Enum.Parse(typeof(TextMgr.Language), languageVal, true);
                }
            } catch (Exception e) {
                Debug.LogError("Couldn't convert language '" + languageVal +
                    " to Language enum: " + e.Message);
            }
        }
        return language;
    }

    /// <summary>
    /// Reads the store name from a trimmed text resource. An exact enum name selects that store;
    /// any other text, a missing resource (whose null text access throws inside the try) or a read
    /// error keeps GooglePlay.
    /// </summary>
    private static PrefMgr.AndroidStore IdentifyAndroidStore() {
        PrefMgr.AndroidStore anonymousStore = PrefMgr.AndroidStore.GooglePlay;
        string storePref = string.Empty;
        try {
            storePref = ReadAndroidStorePrefs();
            if (Enum.IsDefined(typeof(PrefMgr.AndroidStore), storePref)) {
                anonymousStore = (PrefMgr.AndroidStore)
                    Enum.Parse(typeof(PrefMgr.AndroidStore), storePref, true);
            }
        } catch (Exception e) {
            Debug.LogError("Couldn't read of convert storepref '" + storePref + 
                " to AndroidStore enum: " + e.Message);
        }
        return anonymousStore;
    }
	
    private static string ReadAndroidStorePrefs() {
        TextAsset tac = (TextAsset)Resources.Load("AndroidStore");
        return tac.text.Trim();
    }
    
    /// <summary>
    /// Maps the device language to a supported language: Chinese becomes ChineseSimplified, and any
    /// language not listed here becomes English.
    /// </summary>
    private static TextMgr.Language DefaultSystemLanguage() {
        TextMgr.Language language = TextMgr.Language.English;
        switch(Application.systemLanguage) {
            case SystemLanguage.Spanish:
                language = TextMgr.Language.Spanish;
                break;
            case SystemLanguage.Swedish:
                language = TextMgr.Language.Swedish;
                break;
            case SystemLanguage.French:
                language = TextMgr.Language.French;
                break;
            case SystemLanguage.Norwegian:
                language = TextMgr.Language.Norwegian;
                break;
            case SystemLanguage.Portuguese:
                language = TextMgr.Language.Portuguese;
                break;
            case SystemLanguage.Danish:
                language = TextMgr.Language.Danish;
                break;
            case SystemLanguage.German:
                language = TextMgr.Language.German;
                break;
            case SystemLanguage.Russian:
                language = TextMgr.Language.Russian;
                break;
            case SystemLanguage.Korean:
                language = TextMgr.Language.Korean;
                break;
            case SystemLanguage.Chinese:
                language = TextMgr.Language.ChineseSimplified;
                break;
            case SystemLanguage.Finnish:
                language = TextMgr.Language.Finnish;
                break;
            case SystemLanguage.Dutch:
                language = TextMgr.Language.Dutch;
                break;
            case SystemLanguage.Basque:
                language = TextMgr.Language.Basque;
                break;
            case SystemLanguage.Estonian:
                language = TextMgr.Language.Estonian;
                break;
            case SystemLanguage.Turkish:
                language = TextMgr.Language.Turkish;
                break;
            case SystemLanguage.Czech:
                language = TextMgr.Language.Czech;
                break;
            case SystemLanguage.Lithuanian:
                language = TextMgr.Language.Lithuanian;
                break;
            case SystemLanguage.Hungarian:
                language = TextMgr.Language.Hungarian;
                break;
            case SystemLanguage.Japanese:
                language = TextMgr.Language.Japanese;
                break;
            default:
                language = TextMgr.Language.English;
                break;
        };
        return language;
    }

    /// <summary>
    /// Writes every key that LoadPrefs reads, plus PrefsVersion, and then flushes with Save. The
    /// level design is saved as the selected loader key.
    /// </summary>
    public static void SavePrefs() {
		PlayerPrefs.SetString("LevelDesign", GetSelectedLevelDesignLoaderKey());
        SetBoolPref("ShowTutorials", m_CurrentShowTuto);
		PlayerPrefs.SetInt("Screen", (int)m_Screen);
		SetPercentPref("MusicVol", GOMusicMgr.m_MusicVol);
		SetPercentPref("SoundEffectVol", GOMusicMgr.m_SoundEffectVol );
		PlayerPrefs.SetString("LanguageName", m_CurrentLanguage.ToString());
        for (int i = 0; i < m_ASlotAvatarName.Length; i++) {
            // Slots with a null name are skipped, so whatever was stored before remains for both
            // the name and its texture number.
            if (m_ASlotAvatarName[i] != null) {
                PlayerPrefs.SetString("Slot" + i, m_ASlotAvatarName[i]);
                PlayerPrefs.SetInt("SlotTexNum" + i, m_ASlotAvatarTexNum[i]);
            }
        }
        PlayerPrefs.SetInt("SlotSelected", m_SlotSelected);
        PlayerPrefs.SetInt("PracticeIsOpen", Convert.ToInt32(m_PracticeIsOpen));
        PlayerPrefs.SetInt("PrefsVersion", m_PrefsVersion);
		PlayerPrefs.Save();
    }

    /// <summary>
    /// Only a stored 1 counts as true; any other int, such as 2, reads as false.
    /// </summary>
    private static bool GetBoolPref(string key, bool defaultValue) {
        int defaultIntValue = defaultValue ? 1 : 0;
        int value = PlayerPrefs.GetInt(key, defaultIntValue);
        return value == 1;
    }

    /// <summary>
    /// The default is turned into an integer percent by truncation, then the stored or default
    /// value is scaled by 0.01; for example, a stored 75 yields 0.75.
    /// </summary>
    private static float GetPercentPref(string key, float percentValue) {
        int defaultInt = (int) (percentValue * 100f);
        int value = PlayerPrefs.GetInt(key, defaultInt);
        return 0.01f * value;
    }

    private static void SetBoolPref(string key, bool newValue) {
        int intValue = newValue ? 1 : 0;
        PlayerPrefs.SetInt(key, intValue);
    }

    private static void SetPercentPref(string key, float percentValue) {
        // Rounded, so a volume saved and loaded again stays the same.
        int intPercent = (int) Math.Round(percentValue * 100f);
        PlayerPrefs.SetInt(key, intPercent);
    }

    public static bool GameTrackingEnabled() {
        return m_GameTrackingEnabled;
    }

    public static bool LocalGameTrackingEnabled() {
        return m_LocalGameTrackingEnabled;
    }

    public static bool CanLoadFromExternDataFolder() {
        // Always false while m_ProdVersion is true, whatever m_CanLoadFromExternDataFolder holds.
        return !m_ProdVersion && m_CanLoadFromExternDataFolder;
    }
    public static bool GameCanRunNow() { return GameCanRun(DateTime.Now); }
    public static bool GameCanRun(DateTime Now) {
        // Returns true only strictly before the stop date; at the exact stop time the game can no
        // longer run.
        return (Now.CompareTo(m_StopDate) < 0);
    }
    public static void ToggleDebug() {
        DebugMgr.ToggleDebug();
    }
    public static bool GetShowDebug() {
        // Any debug status other than Nothing counts as showing debug.
        return (DebugMgr.m_ShowDebug != DebugMgr.ShowDebugStatus.Nothing);
    }

	/// <summary> Switches to the next available level design source. </summary>
	public static void ToggleLevelDesign() {
		// Each of the three switches below first changes GameDataMgr's source and then calls
		// PlPlayerMgr.SetCurrentLevelDesign.
		GameDataMgr.Instance.NextLevelDesign();
		PlPlayerMgr.SetCurrentLevelDesign();
	}

	public static void TogglePlayLevelDesign() {
		GameDataMgr.Instance.SwitchToDefault();
		PlPlayerMgr.SetCurrentLevelDesign();
	}

	public static void TogglePracticeLevelDesign() {
		GameDataMgr.Instance.SwitchToPractice();
		PlPlayerMgr.SetCurrentLevelDesign();
	}

	public static string GetSelectedLevelDesignLoaderKey() {
		return GameDataMgr.Instance.SelectedLevelDesignLoaderKey();
	}

    /// <summary>
    /// Large uses card size 72, zoom 1 and no finger offset. Small uses card size 100, so zoom is
    /// 100/72 ≈ 1.39, with a finger offset of 70 pixels per 640 of screen height (140 on a screen
    /// 1280 pixels tall). Any other value, such as Max read from a stored pref, sets m_Screen but
    /// leaves the card values as they were.
    /// </summary>
    static void SetScreen( PrefMgr.Screen _screen) {
        m_Screen = _screen;
        switch (_screen) {
            case Screen.Large:
                m_pCardSize = 72;
                m_pCardZoomFactor = 1;
                m_pCardFingerDistY = 0;
                break;
            case Screen.Small:
                m_pCardSize = 100;
                m_pCardZoomFactor =  m_pCardSize / 72;
                m_pCardFingerDistY = 70f * UnityEngine.Screen.height / 640f;
                break;
        }
    }

    private static Screen DetectDeviceScreen() {
        return HardwareUtil.isSmallMobileDevice() ? Screen.Small : Screen.Large;
    }

    public static void NextScreen() {
        int i = (int)m_Screen;
        // Wraps modulo Max, so with two sizes it alternates: Small (1) becomes 2 % 2 = 0, which is
        // Large.
        i = (i+1) % (int)Screen.Max;
        SetScreen((Screen)i);
    }
    public static Vector2 GetCardZoomVector() {
        return new Vector2( m_CardZoomFactor, m_CardZoomFactor);
    }

    /// <summary>
    /// Opening and closing are ignored, with an error logged, in builds where practice is not
    /// available.
    /// </summary>
    public static void OpenPractice() {
        if(!IsPracticeAvailable()) {
            Debug.LogError("Trying to open practice in a non practice enabled build. Ignoring");
            return;
        }

        m_PracticeIsOpen = true;
    }

    public static void ClosePractice() {
        if(!IsPracticeAvailable()) {
            Debug.LogError("Trying to close practice in a non practice enabled build. Ignoring");
            return;
        }

        m_PracticeIsOpen = false;
    }

    public static bool CanShowPractice() {
        return IsPracticeAvailable();
    }

    /// <summary>
    /// Returns false when practice is unavailable, even if a saved PracticeIsOpen flag is true.
    /// </summary>
    public static bool PracticeIsOpen() {
        if(!CanShowPractice()) {
            return false;
        }

        return m_PracticeIsOpen;
    }
}
