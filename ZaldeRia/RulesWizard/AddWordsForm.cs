/*
 * Dialog that edits a list of words or phrases for a ClickListItemData. The caller preloads the
 * list through WordList. Each Add runs the text through the item's Validate and inserts the result
 * at the top, and Remove or the Delete key drops the selected row. OK copies the phrases into the
 * array the WordList getter returns. Input length is capped by the item's TextMaxLen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZaldeRia.RulesWizard
{
	public class AddWordsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox WordsEdit;
		private System.Windows.Forms.Label WordsEditLabel;
		private System.Windows.Forms.ListBox WordsList;
		private System.Windows.Forms.Label WordsListLabel;
		private System.Windows.Forms.Button AddBtn;
		private System.Windows.Forms.Button RemoveBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKBtn;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private ZaldeRia.Controls.ClickListItemData m_clid = null;
		/// <summary>
		/// Stays null until OK succeeds, so after Cancel the WordList getter returns null.
		/// </summary>
		private string[] m_wordlist = null;

		public AddWordsForm(Controls.ClickListItemData clid)
		{
			m_clid = clid;
			InitializeComponent();
			WordsEdit.MaxLength = m_clid.TextMaxLen;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.WordsEdit = new System.Windows.Forms.TextBox();
			this.WordsEditLabel = new System.Windows.Forms.Label();
			this.AddBtn = new System.Windows.Forms.Button();
			this.WordsList = new System.Windows.Forms.ListBox();
			this.WordsListLabel = new System.Windows.Forms.Label();
			this.RemoveBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OKBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// WordsEdit
			//
			this.WordsEdit.Location = new System.Drawing.Point(16, 32);
			this.WordsEdit.Name = "WordsEdit";
			this.WordsEdit.Size = new System.Drawing.Size(288, 21);
			this.WordsEdit.TabIndex = 1;
			this.WordsEdit.Text = "";
			//
			// WordsEditLabel
			//
			this.WordsEditLabel.Location = new System.Drawing.Point(16, 16);
			this.WordsEditLabel.Name = "WordsEditLabel";
			this.WordsEditLabel.Size = new System.Drawing.Size(280, 14);
			this.WordsEditLabel.TabIndex = 0;
			this.WordsEditLabel.Text = "Specify &words or phrases:";
			//
			// AddBtn
			//
			this.AddBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddBtn.Location = new System.Drawing.Point(312, 32);
			this.AddBtn.Name = "AddBtn";
			this.AddBtn.Size = new System.Drawing.Size(90, 24);
			this.AddBtn.TabIndex = 2;
			this.AddBtn.Text = "&Add";
			this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
			//
			// WordsList
			//
			this.WordsList.ItemHeight = 14;
			this.WordsList.Location = new System.Drawing.Point(16, 72);
			this.WordsList.Name = "WordsList";
			this.WordsList.Size = new System.Drawing.Size(288, 88);
			this.WordsList.TabIndex = 4;
			this.WordsList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WordsList_KeyDown);
			//
			// WordsListLabel
			//
			this.WordsListLabel.Location = new System.Drawing.Point(16, 56);
			this.WordsListLabel.Name = "WordsListLabel";
			this.WordsListLabel.Size = new System.Drawing.Size(280, 14);
			this.WordsListLabel.TabIndex = 3;
			this.WordsListLabel.Text = "Search &list:";
			//
			// RemoveBtn
			//
			this.RemoveBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RemoveBtn.Location = new System.Drawing.Point(312, 88);
			this.RemoveBtn.Name = "RemoveBtn";
			this.RemoveBtn.Size = new System.Drawing.Size(90, 24);
			this.RemoveBtn.TabIndex = 5;
			this.RemoveBtn.Text = "&Remove";
			this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
			//
			// CancelBtn
			//
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelBtn.Location = new System.Drawing.Point(312, 168);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(90, 24);
			this.CancelBtn.TabIndex = 7;
			this.CancelBtn.Text = "&Cancel";
			//
			// OKBtn
			//
			this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OKBtn.Location = new System.Drawing.Point(216, 168);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(90, 24);
			this.OKBtn.TabIndex = 6;
			this.OKBtn.Text = "&OK";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			//
			// AddWordsForm
			//
			this.AcceptButton = this.OKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(418, 204);
			this.Controls.Add(this.WordsList);
			this.Controls.Add(this.AddBtn);
			this.Controls.Add(this.WordsEditLabel);
			this.Controls.Add(this.WordsEdit);
			this.Controls.Add(this.WordsListLabel);
			this.Controls.Add(this.RemoveBtn);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.Font = new System.Drawing.Font("Arial", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddWordsForm";
			this.ShowInTaskbar = false;
			this.Text = "Words";
			this.Load += new System.EventHandler(this.AddWordsForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
		private void AddWordsForm_Load(object sender, System.EventArgs e)
		{
			CenterToParent();
		}

		private void AddBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				bool bvalid = true;
				// The validator's output replaces the box text even when it fails, but nothing is
				// added unless bvalid stays true.
				WordsEdit.Text = m_clid.Validate(WordsEdit.Text, out bvalid);
				if (!bvalid)
					return;
				
				// insert at the beginning
				WordsList.Items.Insert(0, new PhraseEntry(WordsEdit.Text.Trim()));
				WordsEdit.Text = string.Empty;
			}
			finally
			{
				// Focus returns to the edit box on every path, including the early return after
				// failed validation.
				WordsEdit.Focus();
			}
		}
		private void RemoveBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				int cursel = WordsList.SelectedIndex;
				if (cursel >= 0)
				{
					WordsList.Items.RemoveAt(cursel);
					int count = WordsList.Items.Count - 1;
					if (count >= 0)
					{
						if (cursel > count)
							cursel = count;
						WordsList.SelectedIndex = cursel;
					}
				}
			}
			finally
			{
				WordsList.Focus();
			}
		}

		private void WordsList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				RemoveBtn_Click(sender, e);
				e.Handled = true;		// definitely, this is a key we have already handled
			}
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			// OK is the AcceptButton, so Enter typed in a non-empty edit box adds the text instead
			// of closing.
			if (WordsEdit.Focused && WordsEdit.Text.Trim() != string.Empty)
			{
				AddBtn_Click(sender, e);
				return;
			}
			if (WordsList.Items.Count <= 0)
				ZaldeRia.Controls.MsgBoxHlps.MsgBoxError("Please add some words into list");
			else
			{
				// Array order follows the list top to bottom, newest additions first.
				m_wordlist = new string[WordsList.Items.Count];
				for (int i = 0; i < WordsList.Items.Count; i++)
					m_wordlist[i] = ((PhraseEntry)WordsList.Items[i]).Phrase;
				DialogResult = DialogResult.OK;

				if (Modal)
					Hide();			// calling app will close the form
				else
					Close();
			}
		}
		#region Exposed Things
		public string[] WordList
		{ 
			get { return m_wordlist; }
			set
			{
				if (value == null)
					return;
				
				// Inserting from last to first at index 0 preserves the array order ahead of
				// existing rows.
				for (int i = value.Length - 1; i >= 0; i--)
					WordsList.Items.Insert(0, new PhraseEntry(value[i]));
			}
		}

		#endregion
	}
}
