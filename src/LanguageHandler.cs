/*
 * Loads English and Portuguese string tables from XML files in Resources on Awake. It picks one by
 * the Android default locale's language and caches that table's entries in a dictionary keyed by
 * element name. Setting currentLanguage reparses the chosen XML and rebuilds the cache, so
 * Translate reflects the change at once. Translate depends on Awake having run, since
 * cachedStrings is null until a language has been set.
 */
using System.Xml;
using UnityEngine;
using System.Collections.Generic;

public class LanguageHandler : MonoBehaviour
{

  public enum Language
  {
    English = 0,
    Portuguese = 1
  }

  /// <summary>
  /// Index 0 holds English and index 1 Portuguese. Awake appends them in that order, and the
  /// currentLanguage setter reads them by those indexes.
  /// </summary>
  private static List<TextAsset> LanguageListXML = new List<TextAsset>();
  private static XmlDocument xmlDoc;

  private static Language _language;
  public static Language currentLanguage
  {
    get { return _language; }
    set
    {
      _language = value;
      switch (_language)
      {
        case Language.English:
          xmlDoc = new XmlDocument();
          xmlDoc.LoadXml(LanguageListXML[0].text);
          break;

        case Language.Portuguese:
          xmlDoc = new XmlDocument();
          xmlDoc.LoadXml(LanguageListXML[1].text);
          break;

        default:
          xmlDoc = new XmlDocument();
          xmlDoc.LoadXml(LanguageListXML[1].text);
          break;
      }
      CacheAllStrings();
    }
  }

  static Dictionary<string, string> cachedStrings;

  static void CacheAllStrings()
  {
    cachedStrings = new Dictionary<string, string>();

    // Expects a root element named Strings. Each child becomes one entry, with its element name as
    // key and its inner XML, markup included, as value. Comment nodes are skipped.
    XmlNodeList xmlStrings = xmlDoc["Strings"].ChildNodes;
    for (int i = 0; i < xmlStrings.Count; i++)
    {
      if ((xmlStrings[i].LocalName).Contains("#comment"))
        continue;

      try
      {
        cachedStrings.Add(xmlStrings[i].LocalName, xmlStrings[i].InnerXml);
      }
      catch (System.ArgumentException)
      {
        // A repeated element name keeps its first value and logs an error instead of throwing.
        Debug.LogError("Already Exists '" + xmlStrings[i].LocalName + "'!");
      }
    }
  }

  void Awake()
  {
    TextAsset enXML = Resources.Load("Strings/english") as TextAsset;
    TextAsset ptXML = Resources.Load("Strings/portuguese") as TextAsset;
    LanguageListXML.Add(enXML);
    LanguageListXML.Add(ptXML);

    getSystemLanguage();
  }

  private static void getSystemLanguage()
  {
    string systemLanguage = string.Empty;
    AndroidJavaClass localeClass = new AndroidJavaClass("java/util/Locale");
    AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
    systemLanguage = defaultLocale.Call<string>("getLanguage");

    // A bare "pt" code selects Portuguese, and so do the two regional forms. Any other language
    // falls back to English.
    if (systemLanguage.Equals("pt-PT") || systemLanguage.Equals("pt") || systemLanguage.Equals("pt-BR"))
    {
      currentLanguage = Language.Portuguese;
    }
    else
    {
      currentLanguage = Language.English;
    }
  }

  public static string Translate(string String)
  {
    if (cachedStrings.ContainsKey(String))
    {
      return cachedStrings[String];
    }
    else
    {
      // For example, Translate("TENTE_DE_NOVO") with no such entry logs a warning and returns
      // "TENTE_DE_NOVO" unchanged.
      Debug.LogWarning("Translation for '" + String + "' not found for " + _language + " language!");
      return String;
    }
  }

}
