/*
 * Loads localized strings from XML text assets under Resources. The constructor reads a
 * configuration asset to find the folder and file name. SetCurrentLanguage fills an id-to-text
 * cache from the chosen language's file, and GetString answers only from that cache, so it returns
 * "KEY NOT FOUND" until a language has been set. GetStringByLanguage parses a language's file
 * directly and never touches the cache.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public class LocalLanguageDAO : ILanguageDAO
{
	private string m_pathLanguage = string.Empty;

	private string m_nameFile = string.Empty;

	/// <summary>
	/// Cleared and refilled on each SetCurrentLanguage call.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, string> m_languageCurrentChached = new System.Collections.Generic.Dictionary<string, string>();

	public LocalLanguageDAO()
	{
		TextAsset textAsset = Resources.Load("Language/Configuration", typeof(TextAsset)) as TextAsset;
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, external entities and DTDs are not fetched while parsing.
		xmlDocument.XmlResolver = null;
		try
		{
			// Only IOException is caught here, so a missing asset or malformed XML propagates out
			// of the constructor.
			xmlDocument.LoadXml(textAsset.text);
			m_nameFile = getXMLelementByAttribute(xmlDocument, "namefile");
			m_pathLanguage = getXMLelementByAttribute(xmlDocument, "pathstrings");
		}
		catch (IOException ex)
		{
			Debug.LogError("Error load file Configuration " + textAsset + "\n" + ex.Message);
		}
	}

	private string getXMLelementByAttribute(XmlDocument xmlDocument, string id)
	{
		// Matches on each node's first attribute. With duplicate ids the last match wins, and no
		// match gives an empty string.
		string text = string.Empty;
		if (xmlDocument != null)
		{
			XmlNodeList stringNodes = xmlDocument.GetElementsByTagName("string");
			if (stringNodes != null)
			{
				foreach (XmlNode item in stringNodes)
				{
					if (item.Attributes[0].InnerText.Equals(id))
					{
						text = item.InnerText;
					}
				}
			}
		}
		return text;
	}

	public string GetString(string id)
	{
		// An empty id yields an empty string rather than the missing-key text.
		if (id.Equals(string.Empty))
		{
			return string.Empty;
		}
		if (m_languageCurrentChached.ContainsKey(id))
		{
			return m_languageCurrentChached[id];
		}
		return "KEY NOT FOUND";
	}

	public void SetCurrentLanguage(SystemLanguage language)
	{
		m_languageCurrentChached.Clear();
		// The path joins the configured folder, the enum name such as French, and the configured
		// file name.
		TextAsset textAsset = Resources.Load(m_pathLanguage + "/" + language.ToString() + "/" + m_nameFile, typeof(TextAsset)) as TextAsset;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		try
		{
			xmlDocument.LoadXml(textAsset.text);
			XmlNodeList stringNodes = xmlDocument.GetElementsByTagName("string");
			if (stringNodes == null)
			{
				return;
			}
			foreach (XmlNode item in stringNodes)
			{
				// Add throws on a duplicate id; the general catch then logs it, and the entries
				// added before it are kept.
				m_languageCurrentChached.Add(item.Attributes[0].InnerText, item.InnerText);
			}
		}
		catch (IOException ex)
		{
			Debug.LogErrorFormat("Error: language {0} not support", language.ToString() + "\n\n" + ex.Message);
		}
		catch (XmlException ex3)
		{
			Debug.LogError(ex3.Message);
		}
		catch (Exception ex2)
		{
			Debug.LogError("Error Fatal.\n " + ex2.Message);
		}
	}

	public string GetStringByLanguage(string stringId, SystemLanguage language)
	{
		TextAsset textAsset = Resources.Load(m_pathLanguage + "/" + language.ToString() + "/" + m_nameFile, typeof(TextAsset)) as TextAsset;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		try
		{
			xmlDocument.LoadXml(textAsset.text);
			return getXMLelementByAttribute(xmlDocument, stringId);
		}
		catch (IOException ex)
		{
			Debug.LogErrorFormat("Error: language {0} not support", language.ToString() + "\n\n" + ex.Message);
		}
		catch (XmlException ex3)
		{
			Debug.LogError(ex3.Message);
		}
		catch (Exception ex2)
		{
			Debug.LogError("Error Fatal.\n " + ex2.Message);
		}
		// Reached only after an exception has been logged.
		return string.Empty;
	}
}
