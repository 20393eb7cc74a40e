/*
 * Generic localization store where each concrete TLocalize gets one lazily created instance. On
 * first use that instance loads a CSV TextAsset from Resources and caches the parsed grid and its
 * key list. Lookups index the grid as [language, key], with the language taken from the device
 * language enum. LocalizedString holds only a key and resolves its text on every string
 * conversion, and SearchIndexOf finds the cell that best matches a word. RefrashLocalicationFile
 * clears the caches so the next access reloads the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Isometric.Extentions;
using System.Text.RegularExpressions;

namespace Localization
{
	public abstract class LocalizationBase<TLocalize, TString>
		where TLocalize : LocalizationBase<TLocalize, TString>, new()
		where TString : LocalizationBase<TLocalize, TString>.LocalizedString
	{
		private const string m_ResourcesFilePath = "Localization";
		
		public const string CommaKey = "<comma>";
		public const string CommaValue = ",";

		/// <summary>
		/// A static field on a generic type, so each closed TLocalize/TString pair has its own
		/// singleton.
		/// </summary>
		internal static TLocalize m_Data;
		protected TextAsset m_File;
		private string[] m_Keys;

		protected abstract string ResourcesFileName { get; }

		protected string[,] m_Local = new string[0, 0];

		protected static string FullLocalizationPath => $"{m_ResourcesFilePath}/{Data.ResourcesFileName}";

		protected static TLocalize Data
		{
			get
			{
				if (m_Data == null)
				{
					m_Data = new TLocalize();
				}
				return m_Data;
			}
		}

		private string[,] LocalizationGrid
		{
			get
			{
				// Unity's object check treats an unset file as false, so parsing happens only on
				// first access or after the caches are cleared.
				if (!m_File)
				{
					m_File = Resources.Load<TextAsset>(FullLocalizationPath);
					m_Local = CSVReader.SplitCsvGrid(m_File.text);
				}
				return m_Local;
			}
		}

		public static void WriteConsole()
		{
			CSVReader.DebugOutputGrid(Data.LocalizationGrid);
		}

		public string[] Keys
		{
			get
			{
				// Refetched whenever null or empty, which includes after RefrashLocalicationFile.
				if (m_Keys.IsNullOrEmpty())
				{
					m_Keys = Data.LocalizationGrid.GetRow(0);
				}
				return m_Keys;
			}
		}

		#region Helpers

		private static Languages GetDeviceLang()
		{
			// Always EN, so every lookup uses that enum value as the language index.
			return Languages.EN;
		}

		#endregion

		public static void RefrashLocalicationFile()
		{
			// Clearing m_File is what triggers the reload in LocalizationGrid, which replaces
			// m_Local before it is read again.
			Data.m_File = null;
			Data.m_Local = null;
			Data.m_Keys = null;
		}

		protected static int GetDeviceLangIndex()
		{
			return (int)GetDeviceLang();
		}

		protected static string GetLocalizedText(int key_index, int local_index)
		{
			// An index at or past the grid's size in that dimension logs an error and yields an
			// empty string.
			if (local_index >= Data.LocalizationGrid.GetLength(0))
			{
				Debug.LogErrorFormat("Invalid localization index {0}", local_index);
				return string.Empty;
			}

			if (key_index >= Data.LocalizationGrid.GetLength(1))
			{
				Debug.LogErrorFormat("Invalid localization index {0}", key_index);
				return string.Empty;
			}
			return Data.LocalizationGrid[local_index, key_index];
		}

		protected static string GetLocalizedText(string key, int local_index)
		{
			if (local_index >= Data.LocalizationGrid.GetLength(0))
			{
				Debug.LogErrorFormat("Invalid localization index {0}", local_index);
				return string.Empty;
			}

			if (string.IsNullOrEmpty(key))
				return string.Empty;

			// Case-insensitive ordinal match, so "Title" finds "title"; an unknown key falls back
			// to key index 0 rather than failing.
			var key_index = Data.Keys.ToList().FindIndex(s => string.Equals(s, key, StringComparison.OrdinalIgnoreCase));
			
			if (key_index == -1)
			{
				key_index = 0;
			}

			return Data.LocalizationGrid[local_index, key_index];
		}
		
		protected static int SearchIndexOf(string word)
		{
			WordComparier comparer = WordComparier.Create(word);
			
			var list = Data.LocalizationGrid.ToList<string, WordInfo>(MatrixSelector);

			// Cells that match come first, shorter matched words before longer ones, and
			// non-matches come last; List.Sort is unstable, so ties have no fixed order.
			list.Sort(comparer);

			// matches sort first: the first cell is a hit only if it sorts before an empty one
			var first = list.FirstOrDefault();
			// An empty grid yields a default WordInfo, which compares equal to itself and so
			// returns -1.
			return comparer.Compare(first, default(WordInfo)) < 0 ? first.X : -1;
		}

		private static WordInfo MatrixSelector(int x, int y, string source)
		{
			return new WordInfo(x, y, source);
		}
		
		private struct WordInfo
		{
			public int X;
			public int Y;

			public string Word;

			public WordInfo(int x, int y, string word)
			{
				X = x;
				Y = y;
				Word = word;
			}

			public static implicit operator string(WordInfo local_string)
			{
				return local_string.Word;
			}
		}

		private class WordComparier : IComparer<WordInfo>
		{
			private readonly Regex m_Regex;

			private WordComparier(string original)
			{
				// With \w* on both sides, the match stretches to the whole word around the query,
				// so "cat" inside "catalog" matches with length 7.
				m_Regex = new Regex(string.Format(@"\w*{0}\w*", Regex.Escape(original)), RegexOptions.IgnoreCase |
																		   RegexOptions.Compiled);
			}

			/// <summary>
			/// WordInfo is a struct passed by copy, so turning null words into empty strings here
			/// leaves the list being sorted unchanged.
			/// </summary>
			public int Compare(WordInfo x, WordInfo y)
			{
				if (string.IsNullOrEmpty(x.Word))
				{
					x.Word = string.Empty;
				}

				if (string.IsNullOrEmpty(y.Word))
				{
					y.Word = string.Empty;
				}

				var match_1 = m_Regex.Match(x.Word);
				var match_2 = m_Regex.Match(y.Word);

				if (!match_1.Success &&
					!match_2.Success)
				{
					return 0;
				}

				if (!match_1.Success)
				{
					return 1;
				}

				if (!match_2.Success)
				{
					return -1;
				}

				// Between two matches, the shorter matched word sorts first: "cat" (3) against
				// "catalog" (7) gives -4.
				return match_1.Length - match_2.Length;
			}

			public static WordComparier Create(string original)
			{
				return new WordComparier(original);
			}
		}

		[Serializable]
		public abstract class LocalizedString
		{
			[SerializeField, Sirenix.OdinInspector.ValueDropdown(nameof(GetAllKeys))]
			protected string m_Key;

			protected LocalizedString()
			{
				m_Key = "Leng";
			}

			protected LocalizedString(string key)
			{
				m_Key = key;
			}

			protected LocalizedString(int key_index)
			{
				// Resolves the key from the shared key list at construction, and an index outside
				// that list throws.
				m_Key = Data.Keys[key_index];
			}

			public string Key => m_Key;


			private string[] GetAllKeys()
			{
				return Data.Keys;
			}

			/// <summary>
			/// Each use runs the implicit conversion, so Length and ToLower reflect a fresh lookup.
			/// </summary>
			private string Text => this;

			public int Length => Text.Length;

			public string ToLower()
			{
				return Text.ToLower();
			}


			public override string ToString()
			{
				return this;
			}

			public string ToString(string format)
			{
				// string.Format calls the ToString override on the boxed value, so {0} becomes the
				// localized text.
				return string.Format(format, this);
			}

			public static implicit operator string(LocalizedString local_string)
			{
				// No text is stored on the instance: every conversion looks up the key again in
				// the device language.
				var lang = GetDeviceLangIndex();
				return GetLocalizedText(local_string.m_Key, lang);
			}
		}
	}
}
