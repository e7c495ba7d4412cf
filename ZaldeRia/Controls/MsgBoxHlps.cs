/*
 * Static helpers show modal message boxes that share one caption. IPTextBoxHandler attaches to a
 * TextBox, lets through only digits, dots and control keys, and checks the text as a dotted IPv4
 * address on every change. While the text does not parse, the box is tinted halfway toward red,
 * and the color captured at install is restored once it does. The parsed address is exposed
 * through IP. Install must run before the handler is used, because it captures the base color and
 * runs the first check.
 */
using System;
using System.Windows.Forms;

namespace ZaldeRia.Controls
{
	internal class MsgBoxHlps
	{
		/// <summary>
		/// Every helper reads this, so setting Caption changes the title of all later boxes.
		/// </summary>
		private static string s_caption = "Application";
		
		public static void MsgBoxError(string serrortext)
		{
			MessageBox.Show(serrortext, s_caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void MsgBoxInfo(string serrortext)
		{
			MessageBox.Show(serrortext, s_caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Returns true only for Yes; any other result counts as No.
		/// </summary>
		public static bool MsgBoxQuestion(string stext)
		{
			return MessageBox.Show(stext, s_caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		public static bool MsgBoxQuestionWarning(string stext)
		{
			return MessageBox.Show(stext, s_caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
		}

		/// <summary>
		/// stext is a composite format string, so literal braces must be doubled or String.Format
		/// throws FormatException.
		/// </summary>
		public static void MsgBoxDebug(string stext, params object[] parms)
		{
			MessageBox.Show(String.Format(stext, parms), s_caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		public static string Caption
		{
			get
			{
				return s_caption;
			}
			set
			{
				s_caption = value;
			}
		}
	}

	internal class IPTextBoxHandler
	{
		private TextBox m_tb = null;
		private System.Net.IPAddress m_ipaddr = null;
		private System.Drawing.Color m_backcolor;

		/// <summary>
		/// Checks only the shape: four dot-separated groups of one to three digits, with optional
		/// whitespace around them. Group ranges are left to IPAddress.Parse.
		/// </summary>
		System.Text.RegularExpressions.Regex m_ipregex = new System.Text.RegularExpressions.Regex(@"^\s*(\d{1,3})\.(\d{1,3})\.(\d{1,3})\.(\d{1,3})\s*$");

		public IPTextBoxHandler() {}

		public IPTextBoxHandler(TextBox tb)
		{
			Install(tb);
		}

		public void Install(TextBox tb)
		{
			m_tb = tb;
			m_tb.TextChanged += new EventHandler(tb_TextChanged);
			m_tb.KeyPress += new KeyPressEventHandler(tb_KeyPress);
			// Captured before the first check, so the red tint is always computed from the
			// untinted color.
			m_backcolor = m_tb.BackColor;
			// A null sender and null args mark the initial call, which applies the color whatever
			// the earlier state was.
			tb_TextChanged(null, null);
		}

		/// <summary>
		/// m_ipaddr is cleared first, so any failure leaves IP null. Returns true only when the
		/// text matches the regex and IPAddress.Parse accepts it.
		/// </summary>
		private bool Parse()
		{
			m_ipaddr = null;
			if(m_tb.Text.Trim() == String.Empty)
				return false;

			System.Text.RegularExpressions.Match m = m_ipregex.Match(m_tb.Text);
			if(m.Success == false)
				return false;

			try
			{
				m_ipaddr = System.Net.IPAddress.Parse(m_tb.Text);
			}
			catch(FormatException)
			{
				m_ipaddr = null;
				return false;
			}
			return true;
		}

		private void tb_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Digits, dots and control characters such as Backspace pass through, and every other
			// key is swallowed. Pasted text is still checked in tb_TextChanged.
			if(Char.IsDigit(e.KeyChar) || e.KeyChar == '.' || Char.IsControl(e.KeyChar))
				return;
			e.Handled = true;
		}

		private void tb_TextChanged(object sender, EventArgs e)
		{
			// The old validity must be read before Parse overwrites m_ipaddr, because color
			// changes only on a valid/invalid transition or on the initial call.
			bool bwasok = m_ipaddr != null;
			bool brefresh = false;

			if(Parse() == false)
			{
				if(bwasok || sender == null && e == null)
				{
					// Averages each channel with pure red (255,0,0); a white background
					// (255,255,255) becomes (127,127,127)+... i.e. (255,127,127).
					m_tb.BackColor = System.Drawing.Color.FromArgb((m_backcolor.R + System.Drawing.Color.Red.R) / 2, (m_backcolor.G + System.Drawing.Color.Red.G) / 2, (m_backcolor.B + System.Drawing.Color.Red.B) / 2);
					brefresh = true;
				}
			}
			else
			{
				if(bwasok == false || (sender == null && e == null))
				{
					m_tb.BackColor = m_backcolor;
					brefresh = true;
				}
			}
			// Runs only after a color change. Focus returns the caret to the box after Hide.
			if(brefresh)
			{
				m_tb.Hide();
				m_tb.Show();
				m_tb.Focus();
			}
		}

		/// <summary>
		/// Null while the text is empty or invalid.
		/// </summary>
		public System.Net.IPAddress IP
		{
			get
			{
				return m_ipaddr;
			}
		}
	}
}
