// Stand-in for I2 Localization's LocalizationManager: loads the terms table from Localization.csv
// (RFC 4180 CSV shipped next to the program: header "Key,Lang1,Lang2,...", one row per term)
// and answers translations for the current language. Written from the game's calls.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string GetParameterValue(string Param);
	}

	public static class LocalizationManager
	{
		public const string TermsFileName = "Localization.csv";

		public delegate void OnLocalizeCallback();
		public static event OnLocalizeCallback OnLocalizeEvent;

		public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();

		static readonly object gate = new object();
		static bool loaded;
		static List<string> languages = new List<string>();
		// Term -> one text per language column (same order as languages).
		static Dictionary<string, string[]> terms = new Dictionary<string, string[]>();
		static string currentLanguage;

		static LocalizationManager()
		{
			EngineLoop.OnReset += OnWorldReset;
		}

		static void OnWorldReset()
		{
			currentLanguage = null;
			OnLocalizeEvent = null;
			ParamManagers.Clear();
		}

		public static string CurrentLanguage
		{
			get
			{
				EnsureLoaded();
				if (currentLanguage == null)
					currentLanguage = languages.Count > 0 ? languages[0] : string.Empty;
				return currentLanguage;
			}
			set
			{
				EnsureLoaded();
				string match = FindLanguage(value, false);
				if (match == null)
				{
					Debug.Log("LocalizationManager: language \"" + value + "\" is not in " + TermsFileName
						+ "; keeping \"" + CurrentLanguage + "\"");
					return;
				}
				currentLanguage = match;
				LocalizeAll(true);
			}
		}

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true)
		{
			if (Initialize)
				EnsureLoaded();
			return FindLanguage(Language, AllowDiscartingRegion) != null;
		}

		public static string GetTermTranslation(string Term)
		{
			return GetTermTranslation(Term, false, 0);
		}

		/// <summary>
		/// FixForRTL and maxLineLengthForRTL are ignored in this stub. I2 Localization reshapes
		/// right-to-left text when FixForRTL is set.
		/// </summary>
		public static string GetTermTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL)
		{
			if (Term == null)
				return null;
			EnsureLoaded();
			string[] texts;
			if (!terms.TryGetValue(Term, out texts))
				return Term;
			int column = languages.IndexOf(CurrentLanguage);
			if (column < 0 || column >= texts.Length || string.IsNullOrEmpty(texts[column]))
				return Term;
			return texts[column];
		}

		public static void LocalizeAll(bool Force = false)
		{
			OnLocalizeCallback handlers = OnLocalizeEvent;
			if (handlers != null)
				handlers();
		}

		// Exact name first, then case-insensitive, then (if allowed) the name without a region
		// suffix such as "English (Canada)" or "en-US".
		static string FindLanguage(string name, bool allowDiscardingRegion)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			foreach (string language in languages)
				if (language == name)
					return language;
			foreach (string language in languages)
				if (string.Equals(language, name, System.StringComparison.OrdinalIgnoreCase))
					return language;
			if (allowDiscardingRegion)
			{
				string wanted = WithoutRegion(name);
				foreach (string language in languages)
					if (string.Equals(WithoutRegion(language), wanted, System.StringComparison.OrdinalIgnoreCase))
						return language;
			}
			return null;
		}

		static string WithoutRegion(string name)
		{
			int cut = name.IndexOfAny(new[] { '(', '-', '_', '[' });
			return (cut > 0 ? name.Substring(0, cut) : name).Trim();
		}

		static void EnsureLoaded()
		{
			if (loaded)
				return;
			lock (gate)
			{
				if (loaded)
					return;
				// I2 Localization reads its terms from the language source assets in the project;
				// this stub reads a CSV file next to the program instead.
				string path = Path.Combine(System.AppContext.BaseDirectory, TermsFileName);
				if (File.Exists(path))
					Load(File.ReadAllText(path, Encoding.UTF8));
				else
					Debug.Log("LocalizationManager: " + path + " not found; terms are shown as their keys");
				loaded = true;
			}
		}

		static void Load(string csvText)
		{
			List<List<string>> rows = ParseCsv(csvText);
			var newLanguages = new List<string>();
			var columns = new List<int>();
			if (rows.Count > 0)
			{
				List<string> header = rows[0];
				for (int c = 1; c < header.Count; c++)
				{
					string language = header[c].Trim();
					if (language.Length == 0)
						continue;
					newLanguages.Add(language);
					columns.Add(c);
				}
			}

			var newTerms = new Dictionary<string, string[]>();
			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				if (row.Count == 0 || row[0].Trim().Length == 0)
					continue;
				var texts = new string[columns.Count];
				for (int i = 0; i < columns.Count; i++)
					texts[i] = columns[i] < row.Count ? row[columns[i]] : string.Empty;
				newTerms[row[0].Trim()] = texts;
			}

			languages = newLanguages;
			terms = newTerms;
		}

		// RFC 4180: fields split by commas, records by CRLF or LF; a quoted field may hold commas,
		// line breaks and doubled quotes.
		static List<List<string>> ParseCsv(string text)
		{
			var rows = new List<List<string>>();
			var row = new List<string>();
			var field = new StringBuilder();
			bool inQuotes = false;
			bool fieldStarted = false;
			int i = 0;
			if (text.Length > 0 && text[0] == '\uFEFF')
				i = 1;

			for (; i < text.Length; i++)
			{
				char ch = text[i];
				if (inQuotes)
				{
					if (ch == '"')
					{
						if (i + 1 < text.Length && text[i + 1] == '"')
						{
							field.Append('"');
							i++;
						}
						else
						{
							inQuotes = false;
						}
					}
					else
					{
						field.Append(ch);
					}
					continue;
				}

				if (ch == '"' && field.Length == 0)
				{
					inQuotes = true;
					fieldStarted = true;
				}
				else if (ch == ',')
				{
					row.Add(field.ToString());
					field.Clear();
					fieldStarted = true;
				}
				else if (ch == '\r' || ch == '\n')
				{
					if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
						i++;
					if (fieldStarted || field.Length > 0 || row.Count > 0)
					{
						row.Add(field.ToString());
						rows.Add(row);
					}
					row = new List<string>();
					field.Clear();
					fieldStarted = false;
				}
				else
				{
					field.Append(ch);
					fieldStarted = true;
				}
			}

			if (fieldStarted || field.Length > 0 || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
