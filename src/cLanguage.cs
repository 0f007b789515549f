/*
 * Loads a tab-separated localization table and answers text lookups for the current language.
 * Initialize takes the language from the saved preference, or the default if the preference cannot
 * be parsed. LoadLocalizationFile then reads a downloaded copy from the cache folder if one
 * exists, otherwise the bundled LanguageFile resource. LoadLanguageData keeps only the cell under
 * the header that matches the current language for each row key, and GetText returns that text or
 * the key itself. SetLanguage saves a new language and reloads the table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class kLanguage
{
    public const string kLanguageFileName = "LanguageFile.tsv";
    public const string kMissionDescription = "MissionDescription";
    public const string kMissionShortDescription = "MissionShortDescription";
}

public enum GameLanguage
{
    EN,
    MR,
    GU,
    PU,
    DE,
    TA,
    HI,
    BN,
    IT,
    TE,
    ES,
    KN,
    TL
}

public class cLanguage : Singleton<cLanguage>
{
    /// <summary>
    /// Maps each row key to a one-entry dictionary whose "string" entry holds the translation. A
    /// row with no column for the current language maps to an empty dictionary.
    /// </summary>
    private Dictionary<string, Dictionary<string, object>> LangDict;
    private GameLanguage currentLanguage;
    /// <summary>
    /// Nothing in this class assigns this field, so it keeps EN, the enum's zero value.
    /// </summary>
    private GameLanguage defaultLanguage;

    public GameLanguage CurrentLanguage
    {
        get
        {
            return this.currentLanguage;
        }
    }

    public override void Initialize()
    {
        this.LangDict = new Dictionary<string, Dictionary<string, object>>();
        string languageName = this.defaultLanguage.ToString();

        SystemLanguage systemLanguage = Application.systemLanguage;
        string savedLanguageName = Singleton<cMasterPrefs>.Instance.CurrentLanguage.ToString();
        bool isSavedLanguageKnown = false;
        // Checks whether the saved preference names a GameLanguage member. The system language is
        // consulted only when it does not.
        foreach (GameLanguage gameLanguage in Enum.GetValues(typeof(GameLanguage)))
        {
            if (gameLanguage.ToString().Equals(savedLanguageName))
            {
                isSavedLanguageKnown = true;
                break;
            }
        }
        if (!isSavedLanguageKnown)
        {
            switch (systemLanguage)
            {
                case SystemLanguage.English:
                    currentLanguage = GameLanguage.EN;
                    break;
                default:
                    currentLanguage = this.defaultLanguage;
                    break;
            }
        }
        // The language finally used is the saved preference parsed again. If Enum.Parse throws,
        // the default language is used instead.
        languageName = Singleton<cMasterPrefs>.Instance.CurrentLanguage.ToString();
        try
        {
            this.currentLanguage = (GameLanguage)Enum.Parse(typeof(GameLanguage), languageName);
        }
        catch (Exception)
        {
            this.currentLanguage = this.defaultLanguage;
        }

        LoadLocalizationFile();
    }

    public void LoadLocalizationFile()
    {
        TextAsset textAsset = null;
        StreamReader streamReader = null;
        string languageData = string.Empty;
        string pathForDownloadedLanguageFile = GetPathForDownloadedLanguageFile();
        if (File.Exists(pathForDownloadedLanguageFile))
        {
            Debug.Log("Loading language file from download");
            streamReader = File.OpenText(pathForDownloadedLanguageFile);
            languageData = streamReader.ReadToEnd();
            streamReader.Close();
            // A downloaded file holds escaped text. Literal \r\n and \t sequences become real line
            // breaks and tabs, every double quote is removed, and doubled backslashes are halved.
            languageData = languageData.Replace("\\r\\n", "\n");
            languageData = languageData.Replace("\\t", "\t");
            languageData = languageData.Replace("\"", string.Empty);
            languageData = string.Format("{0}", languageData);
            languageData = languageData.Replace("\\\\", "\\");
        }
        else
        {
            textAsset = (Resources.Load("LanguageFile") as TextAsset);
            languageData = textAsset.text;
            Debug.Log("Loading language file from resources");
        }
        try
        {
            this.LoadLanguageData(languageData);
        }
        catch (Exception ex)
        {
            // A downloaded file that fails to parse is deleted and loading starts again, which
            // then reads the bundled resource. A failure in the bundled resource is rethrown.
            if (File.Exists(pathForDownloadedLanguageFile))
            {
                File.Delete(pathForDownloadedLanguageFile);
                this.LoadLocalizationFile();
            }
            else
            {
                throw ex;
            }
        }
        // The bundled asset is released once its text has been parsed.
        if (textAsset != null)
        {
            Resources.UnloadAsset(textAsset);
        }
        if (streamReader != null)
        {
            streamReader.Close();
        }
    }

    public static string GetPathForDownloadedLanguageFile()
    {
        // Uses the temporary cache folder, or the persistent data folder when the cache path is
        // empty.
        string directory = Application.temporaryCachePath;
        if (directory.Equals(string.Empty))
        {
            directory = Application.persistentDataPath;
        }
        return directory + "/" + kLanguage.kLanguageFileName;
    }

    private void LoadLanguageData(string data)
    {
        if (this.LangDict != null)
        {
            this.LangDict.Clear();
        }
        StringReader stringReader = new StringReader(data);
        if (stringReader == null)
        {
            Debug.Log("LanguageFile data not readable");
            return;
        }
        // The first line is the header. Column 0 holds the key, and each later header cell names a
        // language code such as EN or HI.
        string[] headerColumns = stringReader.ReadLine().Split(new char[]
        {
            '\t'
        });
        string previousLine = null;
        string line;
        while ((line = stringReader.ReadLine()) != null)
        {
            // Any data line without a tab stops the whole load with an exception, which
            // LoadLocalizationFile handles.
            if (line.IndexOf('\t') == -1)
            {
                throw new Exception("Invalid language dictionary\n" + previousLine + " }{ " + previousLine);
            }
            previousLine = line;
            string[] columns = line.Split(new char[]
            {
                '\t'
            });
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // Column 1 is the fallback: an empty cell in the current language's column takes
            // column 1's text. For example, with header Key, EN, HI and row Greeting, Hello,
            // empty, and HI current, the stored text is Hello.
            for (int i = 1; i < columns.Length && i < headerColumns.Length; i++)
            {
                if (headerColumns[i].Equals(this.currentLanguage.ToString()))
                {
                    string translation = columns[i];
                    if (translation.Equals(string.Empty))
                    {
                        translation = columns[1];
                    }
                    // Escaped \n sequences in a cell become real line breaks.
                    translation = translation.Replace("\\n", "\n");
                    dictionary["string"] = translation;
                }
            }
            // A later row with the same key replaces the earlier one.
            this.LangDict[columns[0]] = dictionary;
        }
        stringReader.Close();
    }

    public string GetText(string key)
    {

        // An unknown key returns the key itself, so a missing translation shows the raw key text.
        if (this.LangDict.ContainsKey(key))
        {
            Dictionary<string, object> dictionary = this.LangDict[key];
            if (dictionary != null)
            {
                return dictionary.GetValue("string") as string ?? key;
            }
            return key;
        }
        return key;
    }

    public string GetText(string prefix, int id)
    {
        return this.GetText(prefix, id.ToString());
    }

    /// <summary>
    /// The key is built by concatenation. For example, prefix MissionDescription with id 3 looks up
    /// MissionDescription3.
    /// </summary>
    public string GetText(string prefix, string id)
    {
        return this.GetText(prefix + id);
    }

    /// <summary>
    /// Round-trips the string through UTF-8 bytes. A null input gives an empty string.
    /// </summary>
    public string EncodeToUTF8(string myString)
    {
        if (myString != null)
        {
            System.Text.Encoding utf = System.Text.Encoding.UTF8;
            byte[] bytes = utf.GetBytes(myString);
            myString = utf.GetString(bytes, 0, bytes.Length);
            return myString;
        }
        return string.Empty;
    }

    public void RemoveNextLine(Text text)
    {
        if (text != null && text.text != null)
        {
            text.text = text.text.Replace("\n", " ");
        }
    }

    public string ReverseString(string s)
    {
        if (s != null)
        {
            char[] array = s.ToCharArray();
            Array.Reverse(array);
            return new string(array);
        }
        return string.Empty;
    }

    /// <summary>
    /// The index is cast straight to GameLanguage, so 6 selects HI. The table is saved and reloaded
    /// only when the language actually changes.
    /// </summary>
    public void SetLanguage(int index)
    {
        if (this.currentLanguage != (GameLanguage)index)
        {
            this.currentLanguage = (GameLanguage)index;
            Singleton<cMasterPrefs>.Instance.CurrentLanguage = this.CurrentLanguage;
            this.LoadLocalizationFile();
        }
    }
}
