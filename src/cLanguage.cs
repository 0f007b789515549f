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
    private Dictionary<string, Dictionary<string, object>> LangDict;
    private GameLanguage currentLanguage;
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
        string name = this.defaultLanguage.ToString();

        SystemLanguage language = Application.systemLanguage;
        string language2 = Singleton<cMasterPrefs>.Instance.CurrentLanguage.ToString(); ;
        bool flag = false;
        foreach (object obj in Enum.GetValues(typeof(GameLanguage)))
        {
            int num = (int)obj;
            if (((GameLanguage)num).ToString().Equals(language2))
            {
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            switch (language)
            {
                case SystemLanguage.English:
                    currentLanguage = GameLanguage.EN;
                    break;
                default:
                    currentLanguage = this.defaultLanguage;
                    break;
            }
        }
        name = Singleton<cMasterPrefs>.Instance.CurrentLanguage.ToString();
        try
        {
            this.currentLanguage = (GameLanguage)Enum.Parse(typeof(GameLanguage), name);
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
        string text = string.Empty;
        string pathForDownloadedLanguageFile = GetPathForDownloadedLanguageFile();
        if (File.Exists(pathForDownloadedLanguageFile))
        {
            Debug.Log("Loading language file from download");
            streamReader = File.OpenText(pathForDownloadedLanguageFile);
            text = streamReader.ReadToEnd();
            streamReader.Close();
            text = text.Replace("\\r\\n", "\n");
            text = text.Replace("\\t", "\t");
            text = text.Replace("\"", string.Empty);
            text = string.Format("{0}", text);
            text = text.Replace("\\\\", "\\");
        }
        else
        {
            textAsset = (Resources.Load("LanguageFile") as TextAsset);
            text = textAsset.text;
            Debug.Log("Loading language file from resources");
        }
        try
        {
            this.LoadLanguageData(text);
        }
        catch (Exception ex)
        {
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
        string text = Application.temporaryCachePath;
        if (text.Equals(string.Empty))
        {
            text = Application.persistentDataPath;
        }
        return text + "/" + kLanguage.kLanguageFileName;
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
        string[] array = stringReader.ReadLine().Split(new char[]
        {
            '\t'
        });
        string text = null;
        string text2;
        while ((text2 = stringReader.ReadLine()) != null)
        {
            if (text2.IndexOf('\t') == -1)
            {
                throw new Exception("Invalid language dictionary\n" + text + " }{ " + text);
            }
            text = text2;
            string[] array2 = text2.Split(new char[]
            {
                '\t'
            });
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            for (int i = 1; i < array2.Length && i < array.Length; i++)
            {
                if (array[i].Equals(this.currentLanguage.ToString()))
                {
                    string text3 = array2[i];
                    if (text3.Equals(string.Empty))
                    {
                        text3 = array2[1];
                    }
                    text3 = text3.Replace("\\n", "\n");
                    dictionary["string"] = text3;
                }
            }
            this.LangDict[array2[0]] = dictionary;
        }
        stringReader.Close();
    }

    public string GetText(string key)
    {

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

    public string GetText(string prefix, string id)
    {
        return this.GetText(prefix + id);
    }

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

    public void SetLanguage(int index)
    {
        if (this.currentLanguage != (GameLanguage)Enum.ToObject(typeof(GameLanguage), index))
        {
            this.currentLanguage = (GameLanguage)Enum.ToObject(typeof(GameLanguage), index);
            Singleton<cMasterPrefs>.Instance.CurrentLanguage = this.CurrentLanguage;
            this.LoadLocalizationFile();
        }
    }
}
