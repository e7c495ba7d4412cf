/*
 * Holds the word list of a phrase-recognition item and moves it between a database record's WORDS
 * collection and the AddWordsForm dialog. LinkText is kept as the words joined with " OR ". The
 * base class handles the rest of the record first, and a false result from it stops either
 * direction.
 */
using wdbnet11;
using wiztypes;
using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	/// <summary>
	/// The click list items data for a WordsClickItem which operates on a collection
	/// of words for phrase recognition.
	/// </summary>
	internal class WordsCLID : ClickListItemData
	{
		private string[] m_wordlist = null;

		public WordsCLID(string sform) :
			base(sform)
		{}

		public override bool PopulateFromRecord(IWDBRec wdbrec)
		{
			if (!base.PopulateFromRecord(wdbrec))
				return false;

			// For a collection holding "a" and "b", the array becomes {"a","b"} and LinkText "a OR
			// b".
			IWDBCollection words = (IWDBCollection)wdbrec[DB_FLD.WORDS];
			int n = words.Count;
			m_wordlist = new string[n];
			for (int i = 0; i < n; i++)
				m_wordlist[i] = (string)words[i];
		
			LinkText = PhraseEntry.ToDisplayStringOR(m_wordlist);
			return true;
		}

		public override bool ToRecord(WDBRecClass wdbrec)
		{
			if (!base.ToRecord(wdbrec))
				return false;

			IWDBCollection words = (IWDBCollection)wdbrec[DB_FLD.WORDS];
			// The words are appended to the record's collection. m_wordlist must be set by this
			// point, since iterating a null array throws.
			foreach (string s in m_wordlist)
				words.Add(s);

			return true;
		}

		public override void ShowProperties(bool bcontext)
		{
			using (AddWordsForm awf = new AddWordsForm(this))
			{
				awf.WordList = m_wordlist;
				// Cancelling leaves the words, LinkText and Initialized unchanged and skips
				// base.ShowProperties.
				if (awf.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					return;

				m_wordlist = awf.WordList;
			}

			LinkText = PhraseEntry.ToDisplayStringOR(m_wordlist);
			Initialized = true;
			base.ShowProperties (bcontext);
		}

		public string[] WordList
		{
			get { return m_wordlist; }
			set { m_wordlist = value; }
		}
	}
}
