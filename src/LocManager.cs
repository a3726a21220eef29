/*
 * Loads a localization list that pairs each language key with a table name, then loads one string
 * table for each listed language. GetText picks a table from the device's system language through
 * GetLanguageAB and finds a string by its numeric id. Initlize must run before GetText; until then
 * every lookup returns null. GetCurLangStr separately turns the system language into a plain
 * English name.
 */
using System.Collections.Generic;
using LMGame;
using UnityEngine;

public class LocManager : LMMonoSignleton<LocManager>
{
    /// <summary>
    /// Resource folder prefix: with "Localization" it forms "Export/Localization", and each table
    /// name read from the list is prefixed the same way.
    /// </summary>
    private string mPath = "Export/";
    /// <summary>
    /// Maps each language key to the table name read from the localization list.
    /// </summary>
    private Dictionary<enLocalization, string> mLocDic = new Dictionary<enLocalization,string>();
    /// <summary>
    /// Per-language string tables, filled only for languages whose table load returned a list.
    /// </summary>
    private Dictionary<enLocalization, List<LanguageItem>> mLanguageDic = new Dictionary<enLocalization,List<LanguageItem>>();
    
    public void Initlize()
    {
        // Loaded without the second flag, the same way as each language table below.
        GameRes.GetInstance().LoadData<Localization, LocalizationItem>(mPath + "Localization", false);
        List<LocalizationItem> locList = GameRes.GetInstance().GetData<LocalizationItem>();
        // If the list is missing, both dictionaries stay empty and GetText always returns null.
        if (locList != null)
        {
            for (int i = 0; i < locList.Count; i++)
            {
                // Rows are keyed by their mID cast to enLocalization; a repeated mID overwrites
                // the earlier row.
                mLocDic[(enLocalization)locList[i].mID] = locList[i].mLanguage;

                GameRes.GetInstance().LoadData<Language, LanguageItem>(mPath + locList[i].mLanguage, false);
                // GetData is read right after the matching LoadData call, before the next table is
                // loaded.
                List<LanguageItem> languageList = GameRes.GetInstance().GetData<LanguageItem>();
                if (languageList != null)
                {
                    mLanguageDic[(enLocalization)locList[i].mID] = languageList;
                }
            }
        }
    }

    public string GetText(enLanguage type)
    {
        string value = null;
        // The language is read from the device on every call, so no choice is stored; a Korean
        // system, for example, looks only in the KEY_KR table, and if that table is missing the
        // result is null with no English fallback.
        enLocalization el = GetLanguageAB(Application.systemLanguage);
        if (mLanguageDic.ContainsKey(el))
        {
            List<LanguageItem> li = mLanguageDic[el];
            if (li != null)
            {
                // Linear scan; the first row whose mID equals the enum value wins.
                for (int i = 0; i < li.Count; i++)
                {
                    if (li[i].mID == (int)type)
                    {
                        value = li[i].mValue;
                        break;
                    }
                }
            }
        }
       
        // Null when the language table or the id is absent.
        return value;
    }


    /// <summary>
    /// Only the listed languages get their own key; Ukrainian, Portuguese and every unlisted
    /// language, including ChineseTraditional, fall back to KEY_EN.
    /// </summary>
    public static enLocalization GetLanguageAB(SystemLanguage language)
    {
        switch (language)
        {
            // Generic and simplified Chinese share KEY_CN.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return enLocalization.KEY_CN;
            case SystemLanguage.Ukrainian:
                return enLocalization.KEY_EN;
            case SystemLanguage.Japanese:
                return enLocalization.KEY_JP;
            case SystemLanguage.Korean:
                return enLocalization.KEY_KR;
            case SystemLanguage.French:
                return enLocalization.KEY_FR;
            case SystemLanguage.German:
                return enLocalization.KEY_GE;
            case SystemLanguage.Italian:    // 意大利语
                return enLocalization.KEY_IT;
            case SystemLanguage.Portuguese:
                return enLocalization.KEY_EN;
            case SystemLanguage.Russian: // 俄文
                return enLocalization.KEY_RU;
            case SystemLanguage.Spanish:    // 西班牙语
                return enLocalization.KEY_SP;
            default:
                return enLocalization.KEY_EN;
        }
    }
    /// <summary>
    /// Turns Application.systemLanguage into an English name; languages not listed, such as
    /// ChineseSimplified, ChineseTraditional or Unknown, give "Unknown".
    /// </summary>
    public static string GetCurLangStr()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:
                return "Afrikaans";
            case SystemLanguage.Arabic:
                return "Arabic";
            case SystemLanguage.Basque:
                return "Basque";
            case SystemLanguage.Belarusian:
                return "Belarusian";
            case SystemLanguage.Bulgarian:
                return "Bulgarian";
            case SystemLanguage.Catalan:
                return "Catalan";
            case SystemLanguage.Chinese:
                return "Chinese";
            case SystemLanguage.Czech:
                return "Czech";
            case SystemLanguage.Danish:
                return "Danish";
            case SystemLanguage.Dutch:
                return "Dutch";
            case SystemLanguage.English:
                return "English";
            case SystemLanguage.Estonian:
                return "Estonian";
            case SystemLanguage.Faroese:
                return "Faroese";
            case SystemLanguage.Finnish:
                return "Finnish";
            case SystemLanguage.French:
                return "French";
            case SystemLanguage.German:
                return "German";
            case SystemLanguage.Greek:
                return "Greek";
            case SystemLanguage.Hebrew:
                return "Hebrew";
            case SystemLanguage.Icelandic:
                return "Icelandic";
            case SystemLanguage.Indonesian:
                return "Indonesian";
            case SystemLanguage.Italian:
                return "Italian";
            case SystemLanguage.Japanese:
                return "Japanese";
            case SystemLanguage.Korean:
                return "Korean";
            case SystemLanguage.Latvian:
                return "Latvian";
            case SystemLanguage.Lithuanian:
                return "Lithuanian";
            case SystemLanguage.Norwegian:
                return "Norwegian";
            case SystemLanguage.Polish:
                return "Polish";
            case SystemLanguage.Portuguese:
                return "Portuguese";
            case SystemLanguage.Romanian:
                return "Romanian";
            case SystemLanguage.Russian:
                return "Russian";
            case SystemLanguage.SerboCroatian:
                return "SerboCroatian";
            case SystemLanguage.Slovak:
                return "Slovak";
            case SystemLanguage.Slovenian:
                return "Slovenian";
            case SystemLanguage.Spanish:
                return "Spanish";
            case SystemLanguage.Swedish:
                return "Swedish";
            case SystemLanguage.Thai:
                return "Thai";
            case SystemLanguage.Turkish:
                return "Turkish";
            case SystemLanguage.Ukrainian:
                return "Ukrainian";
            case SystemLanguage.Vietnamese:
                return "Vietnamese";
            default:
                return "Unknown";
        }
    }
}
