/*
 * Loads a comma-separated localisation table from the Resources asset "data/LocalizeList" and
 * builds one LocalStrings record per row, with the ID first and one column per language. It then
 * indexes the records by ID in a static map. GetString reads that shared map, so Initialize must
 * run before any lookup. The entry returned is picked by Property.LanguageIndex.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

// 言語データを管理するクラス
public class GameString : EL_Singleton<GameString>
{
	public const string FileEncoding = "utf-8";

	// インスペクタで表示する
	public float[] characterSpacings;
	public float[] lineSpacings;
	public LocalStrings[] Strings;
	
	// staticの変数
	private static LocalStrings[] sStrings;
	/// <summary>
	/// Built in Initialize from sStrings; GetString reads it directly and has nothing to fall back
	/// on before it is assigned.
	/// </summary>
	private static EL_IDMap<string, LocalStrings> sStringMap;

	[Serializable]
	public class LocalStrings : EL_IDMapValue<string>, IComparable<LocalStrings>
	{
		public string ID;
		/// <summary>
		/// One slot per entry in Property.languages, sized when the record is constructed.
		/// </summary>
		public string[] Strings = new string[ Property.languages.Length ];

		public LocalStrings()
		{
			ID = string.Empty;
			for (int i = 0; i < Property.languages.Length; i++)
			{
				Strings[ i ] = string.Empty;
			}
		}

		public string GetID() {
			return ID;
		}

		public int CompareTo(LocalStrings other)
		{
			// string.CompareTo is culture-sensitive, so ordering follows the current culture
			// rather than raw character codes.
			return ID.CompareTo(other.ID);
		}
	}

	/// <summary>
	/// Returns empty when the ID is unknown, the language index is past this record's array, or the
	/// entry is empty; otherwise literal backslash-n becomes a line break and surrounding
	/// whitespace, including a trailing carriage return, is trimmed.
	/// </summary>
	public static string GetString(string iID)
	{
        if (!sStringMap.ContainsKey(iID)) {
            return string.Empty;
        }
        string result = string.Empty;
        LocalStrings loc = sStringMap[iID];
        if( Property.LanguageIndex < loc.Strings.Length )
            result = loc.Strings[Property.LanguageIndex];
        

        if (string.IsNullOrEmpty(result))
		{
			return string.Empty;
		}

		return sStringMap[iID].Strings[Property.LanguageIndex].Replace("\\n", "\n").Trim();
	}

    protected override void Initialize()
    {

        // Must precede the copy into sStrings, since ImportCSV replaces Strings.
        ImportCSV();
        sStrings = Strings;

        // 検索を可能にする
        sStringMap = new EL_IDMap<string, LocalStrings>(sStrings, string.Empty);

		enabled = false;
    }

    // csvを読み込んで、Stringsを作成
    void ImportCSV()
    {
        List<LocalStrings> _strings = new List<LocalStrings>();

        Encoding enc = System.Text.Encoding.GetEncoding(FileEncoding);
        TextAsset ta = Resources.Load("data/LocalizeList") as TextAsset;
        StreamReader sr = new StreamReader(new MemoryStream(ta.bytes, false), enc);
        string rt = sr.ReadToEnd();
        string[] sa_read = ta.text.Split('\n');
        sr.Close();
        Resources.UnloadAsset(ta);

        // With only a header row or nothing, Strings keeps its inspector-assigned contents.
        if( sa_read.Length <= 1 ) {
            return;
        }

        for (int i = 1; i < sa_read.Length; i++) // 1行目を飛ばす
        {
            // Split on every comma with no quote handling: column 0 is the ID, column j+1 is
            // language j.
            string[] str_read = sa_read[i].Split(',');
            // Skips rows with fewer than two columns, such as a blank final line.
            if (str_read.Length < 2)
            {
                continue;
            }
            LocalStrings _s = new LocalStrings();
            _s.ID = str_read[0];
            for (int j = 0; j < _s.Strings.Length; j++)
            {
                // Missing trailing columns keep the constructor's empty string, and extra columns
                // are ignored.
                if (str_read.Length > j + 1)
                {
                    _s.Strings[j] = str_read[j + 1];
                }
            }
            _strings.Add(_s);
        }
        Strings = _strings.ToArray();
    }

}
