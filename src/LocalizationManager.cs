/*
 * Maps string ids to text for m_Language. The table is built from the Resources text file on the
 * first GetString call and then kept, so changing m_Language after that call does not change any
 * lookup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's strings for the current language, read from the strings file in Resources
/// (Localization/&lt;language&gt;), one "id=text" a line.
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
    public string m_Language = "English";

    private Dictionary<string, string> m_Strings;

    public string GetLanguage()
    {
        return m_Language;
    }

    public string GetString(string as_ID)
    {
        if (m_Strings == null)
        {
            m_Strings = new Dictionary<string, string>();
            TextAsset lo_File = Resources.Load("Localization/" + GetLanguage(), typeof(TextAsset)) as TextAsset;
            if (lo_File != null)
            {
                foreach (string ls_Line in lo_File.text.Split('\n'))
                {
                    int li_Equal = ls_Line.IndexOf('=');
                    if (li_Equal > 0)
                    {
                        // Only the first '=' splits a line, so a value may hold '='. Lines with no
                        // '=', or starting with one, are skipped, and a later duplicate id wins.
                        // The key is trimmed, but the value keeps its spaces and loses only the
                        // '\r' of CRLF files, so "TITLE = Hi\r" gives "TITLE" mapped to " Hi".
                        m_Strings[ls_Line.Substring(0, li_Equal).Trim()] = ls_Line.Substring(li_Equal + 1).TrimEnd('\r');
                    }
                }
            }
        }

        string ls_Text;
        // A missing file leaves the table empty. An unknown or null id logs a warning and returns
        // the id itself, so the raw id is what gets shown.
        if (as_ID != null && m_Strings.TryGetValue(as_ID, out ls_Text))
        {
            return ls_Text;
        }
        Debug.LogWarning("LocalizationManager: no string " + as_ID);
        return as_ID;
    }
}
