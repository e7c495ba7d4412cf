using System;

namespace ZaldeRia.RulesWizard
{
	/// <summary>
	/// Holds one phrase; ToString returns it so a list control shows the phrase text.
	/// </summary>
	internal class PhraseEntry
	{
		private string m_phrase = String.Empty;
		public PhraseEntry(string sphrase)
		{
			m_phrase = sphrase;
		}
		/// <summary>
		/// Formats a word list with 'or' connectors.
		/// </summary>
		public static string ToDisplayStringOR(string[] wordlist)
		{
			return ToDisplayString(wordlist, " OR ");
		}
		/// <summary>
		/// Formats a word list with 'and' connectors.
		/// </summary>
		public static string ToDisplayStringAND(string[] wordlist)
		{
			return ToDisplayString(wordlist, " AND ");
		}
		/// <summary>
		/// Formats a word list with the specified connector.
		/// </summary>
		public static string ToDisplayString(string[] wordlist, string ssep)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// An empty array gives an empty string; a null array throws. {"a","b"} with " OR "
			// gives "a OR b".
			foreach (string s in wordlist)
			{
				// Testing the builder length means an empty first word adds no separator, so
				// {"","b"} gives "b".
				if (sb.Length > 0)
					sb.Append(ssep);
				sb.Append(s);
			}
			return sb.ToString();
		}

		public string Phrase
		{
			get { return m_phrase; }
		}

		public override string ToString()
		{
			return Phrase;
		}
	}
}
