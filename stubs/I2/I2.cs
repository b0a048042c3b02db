// Stand-in for I2 Localization: terms from the game's terms file (Resources/Terms.csv), the current language, and the Localize component.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	// The terms file: a Key column, then one column per language; a blank cell gives the English text.
	internal static class Terms
	{
		static string[] languages;
		static Dictionary<string, string[]> rows;

		internal static string[] Languages { get { Load(); return languages; } }

		internal static string[] Row(string key)
		{
			Load();
			string[] row;
			return key != null && rows.TryGetValue(key, out row) ? row : null;
		}

		// A term the file lacks comes back as its key.
		internal static string Get(string key, string language)
		{
			string[] row = Row(key);
			if (row == null) return key ?? "";
			int i = Array.IndexOf(languages, language);
			return i > 0 && row[i] != "" ? row[i] : row[0];
		}

		static void Load()
		{
			if (rows != null) return;
			rows = new Dictionary<string, string[]>();
			string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Terms.csv"));
			languages = Cells(lines[0]).GetRange(1, 9).ToArray();
			for (int i = 1; i < lines.Length; i++)
			{
				List<string> cells = Cells(lines[i]);
				if (cells.Count < 2) continue;
				while (cells.Count < 10) cells.Add("");
				rows[cells[0]] = cells.GetRange(1, 9).ToArray();
			}
		}

		// Cells are split on commas; a quoted cell may hold commas and doubled quotes.
		static List<string> Cells(string line)
		{
			List<string> cells = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
				else if (c == '"') quoted = !quoted;
				else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
				else cell.Append(c);
			}
			cells.Add(cell.ToString());
			return cells;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term) { return Terms.Get(Term, LocalizationManager.CurrentLanguage); }
	}

	public static class LocalizationManager
	{
		public static string CurrentLanguage = "English";
		public static List<LanguageSource> Sources = new List<LanguageSource> { new LanguageSource() };
	}

	public class TermData
	{
		public string[] Languages;
	}

	public class LanguageSource
	{
		public TermData GetTermData(string term, bool allowCategoryMistmatch)
		{
			string[] row = Terms.Row(term);
			if (row == null) return null;
			string[] texts = new string[row.Length];
			for (int i = 0; i < row.Length; i++) texts[i] = row[i] != "" ? row[i] : row[0];
			return new TermData { Languages = texts };
		}

		public int GetLanguageIndex(string language, bool AllowDiscartingRegion, bool SkipDisabled)
		{
			return Array.IndexOf(Terms.Languages, language);
		}
	}

	public class Localize : MonoBehaviour
	{
		public string Term = "";
		public void SetTerm(string primary) { Term = primary; }
	}
}
