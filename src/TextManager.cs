/*
 * Keeps one persistent localization manager holding per-language string tables imported in the
 * editor, the selected language, and each language's fonts and materials. Lines are looked up by
 * position against locIDs, so every language table must keep the same order. A language change
 * runs through the flags: buttonClick swaps the languages of flag 0 and another flag, and the
 * flags animate and raise Flag.mStartRotate. Each TextSettings then calls refreshLanguage
 * mid-rotation, and SelectLanguage broadcasts UpdateLanguage under guiPaths. On the first run,
 * refreshLanguage picks the flag matching the device language.
 */
using UnityEngine;
using System.IO;

public class TextManager : MonoBehaviour
{
    //holds language arrrays
    public string[] locEN;
    public string[] locFR;
    public string[] locIT;
    public string[] locES;
    public string[] locDE;
    public string[] locJP;
    public string[] locCS;
    public string[] locPL;
    public string[] locAR;
    /// <summary>
    /// Text IDs in import order; the index of an ID selects the same line in every language table.
    /// </summary>
    public string[] locIDs;
    //holds parsed language
    public string[] lines;
    public RegionID regionID;
    public LanguageID selectedLanguage;
    public GameObject[] guiPaths;
    /// <summary>
    /// Counts Awake calls across scene loads. A value above 1 means a duplicate was created, and
    /// Update later resets it.
    /// </summary>
    public static int instanceID;
    public Font CS_FONT;
    public Font JP_FONT;
    public Font AR_FONT;
    public Font UN_FONT;
    public Font CS_MAIL_FONT;
    public Font JP_MAIL_FONT;
    public Material CS_MAT;
    public Material JP_MAT;
    public Material AR_MAT;
    public Material UN_MAT;
    public Material CS_MAIL_MAT;
    public Material JP_MAIL_MAT;
    public Material CS_MAIL_SCR_MAT;
    public Material JP_MAIL_SCR_MAT;
    public Material AR_SCR_MAT;
    public Material UN_SCR_MAT;
    public Slider slider;
    public Flag[] buttonsPics;
    public Material mFadeMaterial;
    public LanguageID systemLanguage;
    /// <summary>
    /// Set per language by SelectLanguage: for example 43 for English, 41 for German, 24 for
    /// Japanese and 21 for Simplified Chinese.
    /// </summary>
    public int MaxLineLength = 44;

    public static TextManager instance = null;		       //Static instance of TextManager which allows it to be accessed by any other script.

    void Awake()
    {
        // instanceID is static, so a manager created when its scene loads again sees 2 here.
        instanceID++;

        if (instanceID > 1)
        {
            // the kept manager takes this scene's language panel
            instance.slider = slider;
            instance.buttonsPics = buttonsPics;
            instance.guiPaths = guiPaths;
            // DestroyImmediate removes the duplicate before its Start runs, so it never rebinds
            // the static managers or refreshes the language.
            DestroyImmediate(this.gameObject);
            Debug.Log("Error:  Already an instance of a manager. Should only be one", this);
            return;
        }

        instance = this;

        // Unsupported device languages become Unknown, which makes refreshLanguage skip the
        // automatic choice.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                systemLanguage = LanguageID.English;
                break;
            case SystemLanguage.French:
                systemLanguage = LanguageID.French;
                break;
            case SystemLanguage.Spanish:
                systemLanguage = LanguageID.Spanish;
                break;
            case SystemLanguage.German:
                systemLanguage = LanguageID.German;
                break;
            case SystemLanguage.Italian:
                systemLanguage = LanguageID.Italian;
                break;
            case SystemLanguage.Japanese:
                systemLanguage = LanguageID.Japanese;
                break;
            case SystemLanguage.Chinese:
                systemLanguage = LanguageID.SimplifiedChinese;
                break;
            case SystemLanguage.Polish:
                systemLanguage = LanguageID.Polish;
                break;
            case SystemLanguage.Arabic:
                systemLanguage = LanguageID.Arabic;
                break;
            default:
                systemLanguage = LanguageID.Unknown;
                break;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // Gives TextSettings and Email this manager before the first language refresh, which
        // broadcasts to them.
        TextSettings.textManager = this;
        Email.textManager = this;
        refreshLanguage();
    }

    void Update()
    {
        // Runs after a duplicate was destroyed and resets the count to 1. If the first flag entry
        // is null, as after its scene unloads, it looks up MainFlag, GUI and GUI Camera Holder in
        // the new scene and rebinds the static managers.
        if (instanceID > 1)
        {
            instanceID = 1;
            if (buttonsPics[0] == null)
            {
                GameObject flaga = GameObject.Find("MainFlag");
                if (flaga)
                {
                    buttonsPics[0] = (Flag)flaga.GetComponent(typeof(Flag));
                }

                TextSettings.textManager = this;
                Email.textManager = this;

                guiPaths[0] = GameObject.Find("GUI");
                guiPaths[1] = GameObject.Find("GUI Camera Holder");
            }
        }
    }

    public Font getFont()
    {
        // Reads the singleton's language rather than this object's. Chinese, Japanese and Arabic
        // get their own fonts, and all others share UN_FONT.
        switch (TextManager.instance.selectedLanguage)
        {
            case LanguageID.SimplifiedChinese:
                {
                    return CS_FONT;
                }
            case LanguageID.Japanese:
                {
                    return JP_FONT;
                }
            case LanguageID.Arabic:
                {
                    return AR_FONT;
                }
            default:
                {
                    return UN_FONT;
                }
        }
    }

    public Font getMailFont()
    {
        // Only Chinese and Japanese have separate mail fonts; Arabic and the default case reuse
        // the regular fonts.
        switch (TextManager.instance.selectedLanguage)
        {
            case LanguageID.SimplifiedChinese:
                {
                    return CS_MAIL_FONT;
                }
            case LanguageID.Japanese:
                {
                    return JP_MAIL_FONT;
                }
            case LanguageID.Arabic:
                {
                    return AR_FONT;
                }
            default:
                {
                    return UN_FONT;
                }
        }
    }

    public Material getMaterial()
    {
        switch (TextManager.instance.selectedLanguage)
        {
            case LanguageID.SimplifiedChinese:
                {
                    return CS_MAT;
                }
            case LanguageID.Japanese:
                {
                    return JP_MAT;
                }
            case LanguageID.Arabic:
                {
                    return AR_MAT;
                }
            default:
                {
                    return UN_MAT;
                }
        }
    }

    public Material getMailMaterial()
    {
        // As with getMailFont, Arabic and other languages reuse AR_MAT and UN_MAT.
        switch (TextManager.instance.selectedLanguage)
        {
            case LanguageID.SimplifiedChinese:
                {
                    return CS_MAIL_MAT;
                }
            case LanguageID.Japanese:
                {
                    return JP_MAIL_MAT;
                }
            case LanguageID.Arabic:
                {
                    return AR_MAT;
                }
            default:
                {
                    return UN_MAT;
                }
        }
    }

    public Material getScrollMaterial()
    {
        switch (TextManager.instance.selectedLanguage)
        {
            case LanguageID.SimplifiedChinese:
                {
                    return CS_MAIL_SCR_MAT;
                }
            case LanguageID.Japanese:
                {
                    return JP_MAIL_SCR_MAT;
                }
            case LanguageID.Arabic:
                {
                    return AR_SCR_MAT;
                }
            default:
                {
                    return UN_SCR_MAT;
                }
        }
    }

    //get string by id
    public string GetStringByID(string aTextID)
    {
        // Linear search. lines must be the active table set by SelectLanguage, and an unknown ID
        // yields the NO TEXT!!! marker.
        for (int i = 0; i < locIDs.Length; i++)
            if (locIDs[i] == aTextID)
                return lines[i];

        return "NO TEXT!!!";
    }

    //parse the string to lines
    public void ParseLanguage(string loc, LanguageID lang)
    {
        // Splitting on carriage returns leaves the line feed of CRLF text at the start of each
        // later line, and the loop strips it: "a\r\nb" gives "a" and "b".
        lines = loc.Split('\r');
        for (int i = 1; i < lines.Length; ++i)
        {
            lines[i] = lines[i].Remove(0, 1);
        }

        switch (lang)
        {
            case LanguageID.English:
                {
                    locEN = lines;
                    break;
                }
            case LanguageID.French:
                {
                    locFR = lines;
                    break;
                }
            case LanguageID.Spanish:
                {
                    locES = lines;
                    break;
                }
            case LanguageID.German:
                {
                    locDE = lines;
                    break;
                }
            case LanguageID.Italian:
                {
                    locIT = lines;
                    break;
                }
            case LanguageID.Japanese:
                {
                    locJP = lines;
                    break;
                }
            case LanguageID.SimplifiedChinese:
                {
                    locCS = lines;
                    break;
                }
            case LanguageID.Polish:
                {
                    locPL = lines;
                    break;
                }
            case LanguageID.Arabic:
                {
                    locAR = lines;
                    break;
                }
            case LanguageID.LanguageIDs:
                {
                    locIDs = lines;
                    break;
                }
        }

        // Cleared so the parse scratch is not taken for the active table; SelectLanguage must run
        // before any lookups.
        lines = null;
    }

    //changes to proper language version
    public void refreshLanguage()
    {

        int langAlreadySelected;
        // A value of -1 means no language has been chosen yet, which is the first run.
        langAlreadySelected = PlayerPrefs.GetInt("ChooseDeviceLanguage", -1);
        if (langAlreadySelected == -1)
        {
            if (systemLanguage != LanguageID.Unknown)
            {
                for (int i = 0; i < buttonsPics.Length; i++)
                {
                    if (buttonsPics[i].mLanguage == systemLanguage)
                    {
                        // Starts the flag swap. The text refresh follows when TextSettings calls
                        // back into refreshLanguage mid-rotation, and that call takes the later
                        // branch.
                        buttonClick(i);
                        PlayerPrefs.SetInt("ChooseDeviceLanguage", 1);
                        return;
                    }
                }
            }
        }

        // Later calls, including the ones from TextSettings, apply whatever language flag 0 now
        // shows; buttonsPics needs at least one flag.
        PlayerPrefs.SetInt("ChooseDeviceLanguage", 1);

        SelectLanguage(buttonsPics[0].getLanguage());
    }

    public void SelectLanguage(LanguageID lang)
    {
        // Unknown or unlisted languages fall back to the English table.
        switch (lang)
        {
            case LanguageID.English:
                {
                    lines = locEN;
                    MaxLineLength = 43;
                    break;
                }
            case LanguageID.French:
                {
                    lines = locFR;
                    MaxLineLength = 43;
                    break;
                }
            case LanguageID.Spanish:
                {
                    lines = locES;
                    MaxLineLength = 43;
                    break;
                }
            case LanguageID.German:
                {
                    lines = locDE;
                    MaxLineLength = 41;
                    break;
                }
            case LanguageID.Italian:
                {
                    lines = locIT;
                    MaxLineLength = 43;
                    break;
                }
            case LanguageID.Japanese:
                {
                    lines = locJP;
                    MaxLineLength = 24;
                    break;
                }
            case LanguageID.SimplifiedChinese:
                {
                    lines = locCS;
                    MaxLineLength = 21;
                    break;
                }
            case LanguageID.Polish:
                {
                    lines = locPL;
                    MaxLineLength = 42;
                    break;
                }
            case LanguageID.Arabic:
                {
                    lines = locAR;
                    MaxLineLength = 43;
                    break;
                }
            default:
                {
                    lines = locEN;
                    MaxLineLength = 43;
                    break;
                }
        }

        // Set before the broadcast so that the receivers and the font and material getters see the
        // new language.
        selectedLanguage = lang;

        // Every object under each GUI root receives UpdateLanguage. DontRequireReceiver stops
        // objects without the method from logging errors, and null roots are skipped.
        foreach (GameObject go in guiPaths)
        {
            if (go)
                go.BroadcastMessage("UpdateLanguage", SendMessageOptions.DontRequireReceiver);
        }
    }

    //loads languages
    [ContextMenu("Import Languages")]
    public void ImportLocalization()
    {
        // Editor-time import from the project's _Teksty folder. The filled arrays are public, so
        // Unity serializes them with the component.
        string path = Application.dataPath + "/_Teksty/";

        StreamReader reader = null;

        //english
        reader = new StreamReader(path + "loc_en.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.English);
        reader.Close();

        //french
        reader = new StreamReader(path + "loc_fr.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.French);
        reader.Close();

        //german
        reader = new StreamReader(path + "loc_de.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.German);
        reader.Close();

        //spanish
        reader = new StreamReader(path + "loc_es.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.Spanish);
        reader.Close();

        //italian
        reader = new StreamReader(path + "loc_it.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.Italian);
        reader.Close();

        //jp
        reader = new StreamReader(path + "loc_jp.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.Japanese);
        reader.Close();

        //cs
        reader = new StreamReader(path + "loc_cs.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.SimplifiedChinese);
        reader.Close();

        //pl
        reader = new StreamReader(path + "loc_pl.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.Polish);
        reader.Close();

        //ar
        reader = new StreamReader(path + "loc_ar.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.Arabic);
        reader.Close();

        //LanguageIDs
        reader = new StreamReader(path + "loc_ids.txt");
        ParseLanguage(reader.ReadToEnd(), LanguageID.LanguageIDs);
        reader.Close();

    }

    public void toggle()
    {
        // Flips the language panel between shown and hidden; Slider eases it into place.
        slider.hide = !slider.hide;
    }

    public void setHide(bool aHide)
    {
        slider.hide = aHide;
    }

    public void buttonClick(int aButtonNr)
    {
        // Ignored while flag 0 is animating. For example, clicking flag 2 when flag 0 shows
        // English and flag 2 French swaps them, and both flags shrink and regrow.
        if (buttonsPics[0].mState == FlagState.idle)
        {
            LanguageID lOld = buttonsPics[0].getLanguage();
            LanguageID lNew = buttonsPics[aButtonNr].getLanguage();

            buttonsPics[0].mNewLanguage = lNew;
            buttonsPics[aButtonNr].mNewLanguage = lOld;

            buttonsPics[0].mState = FlagState.disappearing;
            buttonsPics[aButtonNr].mState = FlagState.disappearing;
        }
    }
}
