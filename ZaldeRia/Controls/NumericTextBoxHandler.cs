using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaldeRia.Controls
{
	// The NumericTextBoxHandler makes sure that the text in a text box is always
	// numeric.  If you type anything other than numbers, it turns red.  It also
	// allows you to increment/decrement values with the up/down arrow keys.

	// For all value properties, make sure that Maximum is already set!
	internal class NumericTextBoxHandler
	{
		public NumericTextBoxHandler()
		{
		}
		public NumericTextBoxHandler(TextBox tb)
		{
			Install(tb);
		}
		public void Install(TextBox tb)
		{
			m_tb = tb;
			// The text is set before the events are hooked, so this assignment does not reach
			// tb_TextChanged.
			Value = 0;
			m_tb.TextChanged+=new EventHandler(tb_TextChanged);
			m_tb.KeyPress+=new KeyPressEventHandler(tb_KeyPress);
			m_tb.KeyDown+=new KeyEventHandler(tb_KeyDown);
			m_backcolor = m_tb.BackColor;
			// A null sender and null arguments force the colour to be applied whatever the current
			// colour is.
			tb_TextChanged(null, null);
		}

		private TextBox m_tb = null;
		private int m_maxval = Int32.MaxValue;
		public int Maximum
		{
			set{m_maxval = value;}
			get{return m_maxval;}
		}
		private int m_minval = Int32.MinValue;
		public int Minimum
		{
			set{m_minval = value;}
			get{return m_minval;}
		}
		/// <summary>
		/// Accepts any text that converts to Int64. Blank or non-numeric text fails.
		/// </summary>
		private bool Parse()
		{
			if(m_tb.Text.Trim()==string.Empty) return false;
			try
			{
				Convert.ToInt64(m_tb.Text);
			}
			catch(Exception)
			{
				return false;
			}
			return true;
		}

		private void tb_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Arrow and page keys are consumed, so the caret does not move. Holding Ctrl makes the
			// arrows step by 10. Text that does not parse counts as 0 before stepping.
			e.Handled = true;
			if(e.KeyCode==Keys.Up)
				Value = Value + (e.Control ? 10 : 1);
			else if(e.KeyCode==Keys.Down)
				Value = Value - (e.Control ? 10 : 1);
			else if(e.KeyCode==Keys.PageUp)
				Value += 100;
			else if(e.KeyCode==Keys.PageDown)
				Value -= 100;
			else e.Handled = false;
		}

		// Only allow certain keys to be pressed...
		private void tb_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only digits, '-' and control characters such as Backspace get through. Pasted text
			// skips this filter, so tb_TextChanged still has to validate.
			if(!Char.IsDigit(e.KeyChar) && e.KeyChar!='-' && !Char.IsControl(e.KeyChar))
				e.Handled = true;
		}

		Color m_backcolor;

		// Text changed - update the text box visually so that sender
		// knows whether it is otherwise correct or not...
		private void tb_TextChanged(object sender, System.EventArgs e)
		{
			// wason is true when the box still shows its normal colour.
			bool wason = m_tb.BackColor==m_backcolor;
			bool bupdate = false;
			FixValue();
			if(Parse())
			{
				if(!wason || (sender==null && e==null))
				{
					m_tb.BackColor = m_backcolor;
					bupdate = true;
				}
			}
			else if(wason || (sender==null && e==null))
			{
				// The error tint averages the normal colour with red. On a white box this gives
				// (255, 127, 127).
				m_tb.BackColor = Color.FromArgb((m_backcolor.R+Color.Red.R)/2, 
												(m_backcolor.G+Color.Red.G)/2, 
												(m_backcolor.B+Color.Red.B)/2);
				bupdate = true;
			}
			if(bupdate)
			{
				// Hiding and showing forces a repaint. Focus is set again because hiding the box
				// takes focus away.
				m_tb.Hide();
				m_tb.Show();
				m_tb.Focus();
			}
		}
		public int Value
		{
			set
			{ 
				// Setting Text raises TextChanged, which calls FixValue as well. The clamped value
				// stops this repeating because it is in range.
				m_tb.Text = Convert.ToString(value);
				FixValue();
			}
			get
			{
				try
				{
					// Text that is not a valid Int32, including an Int64 beyond its range, reads
					// as 0.
					return Convert.ToInt32(m_tb.Text);
				}
				catch(Exception)
				{
					return 0;
				}
			}
		}
		private void FixValue()
		{
			long val;
			try
			{
				val = Convert.ToInt64(m_tb.Text);
			}
			catch(Exception)
			{
				val = 0;
			}
			// Text that does not parse counts as 0 here. With Minimum set to 1, an empty box
			// becomes "1".
			if(val<Minimum) Value=Minimum;
			else if(val>Maximum)
				Value = Maximum;
		}

	}
}
