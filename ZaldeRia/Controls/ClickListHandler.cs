/*
 * Turns a WinForms ListBox whose items are ClickListItem objects into an owner-drawn list with
 * clickable links, images and checkboxes. Install hooks the box's events; drawing, hit testing and
 * the actions themselves are left to each item, after which the handler repaints that item's
 * bounds and recomputes the horizontal scroll width through Update. Items join through Add, which
 * sets this handler as their ParentHandler, and leave through the Remove methods, which clear it;
 * Setup and CheckAndSetup refuse items without that link. Selection handling steps over items that
 * are not Selectable, using the last valid index it remembered.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaldeRia.Controls
{
	/// <summary>
	/// Hot tracking and click handling for a ListBox. Install() takes over 
	/// the DrawItem, MouseMove, MouseDown, MeasureItem, SelectedIndexChanged
	/// and KeyDown events of the ListBox.
	/// </summary>
	internal class ClickListHandler
	{
		/// <summary>
		/// Last mouse position seen by lb_MouseMove, so that move events reporting an unchanged
		/// position are ignored.
		/// </summary>
		private Point m_lastmousepos;
		#region Listview management--------------------------------------------

		ListBox m_lb;
		/// <summary>
		/// Index of the last selectable item that was selected, or -1 before any was, in which case
		/// lb_SelectedIndexChanged has no direction to search in.
		/// </summary>
		private int m_lastselectedindex = -1;

		/// <summary>
		/// Makes a handler and installs it on the listbox, one fixed height for every item.
		/// </summary>
		public ClickListHandler(ListBox lb)
		{
			Install(lb, true);
		}

		/// <summary>
		/// Install the handler on a listbox.
		/// </summary>
		public void Install(ListBox lb, bool bfixed)
		{
			m_lb = lb;
			if (bfixed)
			{
				m_lb.DrawMode = DrawMode.OwnerDrawFixed;
				m_lb.IntegralHeight = true;
				// In fixed mode every row gets ClickListItem.FixedHeight and MeasureItem is not
				// hooked; in variable mode each item reports its own height through
				// lb_MeasureItem.
				m_lb.ItemHeight = ClickListItem.FixedHeight;
			}
			else
				m_lb.DrawMode = DrawMode.OwnerDrawVariable;
			m_lb.MouseDown += new MouseEventHandler(lb_MouseDown);
			if (!bfixed)
				m_lb.MeasureItem += new MeasureItemEventHandler(lb_MeasureItem);
			m_lb.MouseMove += new MouseEventHandler(lb_MouseMove);
			m_lb.DrawItem += new DrawItemEventHandler(lb_DrawItem);
			m_lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);
			m_lb.KeyDown += new KeyEventHandler(lb_KeyDown);
		}

		/// <summary>
		/// Space prefers checkbox, then image, then link; Enter prefers link, then checkbox, then
		/// image. Other keys, and items offering none of these, leave e.Handled false so the
		/// ListBox handles the key as usual. The false argument is the same flag that a right click
		/// sets to true in lb_MouseDown.
		/// </summary>
		private void lb_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			bool bhandled = false;
			
			ClickListItem cli = (ClickListItem)m_lb.SelectedItem;
			if (cli == null)
				return;

			if (e.KeyCode == Keys.Space)
			{
				bhandled = true;
				if (cli.IsFlagSet(ClickListItemFlags.CheckBox))
					cli.OnCheckBoxClick(false);
				else if (cli.WantImageClicks)
					cli.OnImageClick(false);
				else if (cli.HasLink)
					cli.ShowProperties(false);
				else
					bhandled = false;
			}
			else if (e.KeyCode == Keys.Enter)
			{
				bhandled = true;
				if (cli.HasLink)
					cli.ShowProperties(false);
				else if (cli.IsFlagSet(ClickListItemFlags.CheckBox))
					cli.OnCheckBoxClick(false);
				else if (cli.WantImageClicks)
					cli.OnImageClick(false);
				else
					bhandled = false;
			}

			if (bhandled)
			{
				e.Handled = true;
				// The action may change the item's text or state, so the row is repainted and the
				// horizontal extent recomputed.
				m_lb.Invalidate(cli.FullBounds);
				this.Update();
			}
		}


		/// <summary>
		/// When the sizes of the items change this needs to be called, as
		/// the width of the listbox doesn't update when the width of an
		/// item updates.
		/// </summary>
		public void ForceUpdate()
		{
			// Text layout is recalculated for each item first, because Update only reads the
			// widths the items already hold.
			using (Graphics g = m_lb.CreateGraphics())
				foreach (ClickListItem cli in m_lb.Items)
					cli.CalculateTextFormat(g, true);
			Update();
		}

		public void Update()
		{
			//Update with the maximum width found.
			int nmaxwidth = 0;
			int itmwidth;
			foreach (ClickListItem cli in m_lb.Items)
			{
				itmwidth = cli.GetWidth();
				if (itmwidth > nmaxwidth)
					nmaxwidth = itmwidth;
			}

			// For example, a widest item of 420 in a 300 pixel client area turns the scrollbar on
			// with extent 420; a widest item of 250, or an empty list giving 0, turns it off.
			if (nmaxwidth > m_lb.ClientRectangle.Width)
			{
				m_lb.HorizontalScrollbar = true;
				m_lb.HorizontalExtent = nmaxwidth;
			}
			else
				m_lb.HorizontalScrollbar = false;
		}

		#endregion

		#region Event handlers-------------------------------------------------
		private void lb_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// The ListBox can raise DrawItem with index -1, e.g. when it is empty, and there is
			// then no item to draw.
			if (e.Index < 0)
				return;

			ClickListItem cli = ((ClickListItem)m_lb.Items[e.Index]);
			cli.Draw(e.Graphics, e.Bounds, (e.State & DrawItemState.Selected)==DrawItemState.Selected);
		}

		private void lb_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//If the mouse hasn't really moved, we skip this.
			if (e.X == m_lastmousepos.X && e.Y == m_lastmousepos.Y)
				return;

			m_lastmousepos.X = e.X;
			m_lastmousepos.Y = e.Y;

			int index = m_lb.IndexFromPoint(e.X, e.Y);
			if (index >= 0)
			{
				ClickListItem cli = (ClickListItem)m_lb.Items[index];
				// The item hit-tests against its stored vertical position, so it is refreshed from
				// the row's current rectangle, which moves as the list scrolls.
				cli.UpdateItemVerticalPosition(m_lb.GetItemRectangle(index).Y);
				// A link or an image under the pointer shows the hand cursor; anything else,
				// including empty space below the items, restores the default one.
				if (cli.HitTestLink(e.X, e.Y))
				{
					m_lb.Cursor = Cursors.Hand;
					return;
				}
				else if (cli.HitTestImage(e.X, e.Y))
				{
					m_lb.Cursor = Cursors.Hand;
					return;
				}
			}
			m_lb.Cursor = Cursors.Default;
			return;
		}

		private void lb_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			ClickListItem cli = (ClickListItem)m_lb.Items[e.Index];
			e.ItemHeight = cli.MeasureHeight(e.Graphics);
		}
		private void lb_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only left and right buttons act; a right click is passed to the item actions as
			// true.
			if ((e.Button & (MouseButtons.Left | MouseButtons.Right)) == 0)
				return;

			// Get the index of the listitem the cursor is on.
			int index = m_lb.IndexFromPoint(e.X, e.Y);

			// If not on an item, nothing happened
			if (index < 0)
				return;

			ClickListItem cli = (ClickListItem)m_lb.Items[index];
			cli.UpdateItemVerticalPosition(m_lb.GetItemRectangle(index).Y);
			// Link beats image and image beats checkbox: only the first area hit performs its
			// action.
			if (cli.HitTestLink(e.X, e.Y))
			{
				cli.ShowProperties((e.Button & MouseButtons.Right) == MouseButtons.Right);
				m_lb.Invalidate(cli.FullBounds);
				this.Update();
				return;
			}
			
			if (cli.HitTestImage(e.X, e.Y))
			{
				cli.OnImageClick((e.Button & MouseButtons.Right) == MouseButtons.Right);
				m_lb.Invalidate(cli.FullBounds);
				this.Update();
				return;
			}

			if (cli.HitTestCheckBox(e.X, e.Y))
			{
				cli.OnCheckBoxClick((e.Button & MouseButtons.Right) == MouseButtons.Right);
				m_lb.Invalidate(cli.FullBounds);
				this.Update();
				return;
			}
		}

		/// <summary>
		/// Keeps the selection off unselectable items. Example with items 0 and 2 selectable and 1
		/// not: moving from 0 to 1 searches forward and lands on 2, moving from 2 to 1 searches
		/// backward and lands on 0. If nothing selectable lies in that direction, the previous
		/// index is restored; with no previous index, the first selectable item from the top is
		/// chosen, and if none exists the selection stays put.
		/// </summary>
		private void lb_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ClickListItem cli = (ClickListItem)m_lb.SelectedItem;
			if (cli == null)
				return;

			int n = m_lb.SelectedIndex;
			if (!cli.Selectable)
			{
				if (m_lastselectedindex != -1)
				{
					if (m_lastselectedindex < n)
					{
						for (; n < m_lb.Items.Count; n++)
						{
							if (((ClickListItem)m_lb.Items[n]).Selectable)
							{
								m_lastselectedindex = n;
								// Setting SelectedIndex raises this event again, and that pass
								// finds a selectable item and records it at the end.
								m_lb.SelectedIndex = n;
								return;
							}
						}
					}
					else if (m_lastselectedindex > n)
					{
						for (; n >= 0; n--)
						{
							if (((ClickListItem)m_lb.Items[n]).Selectable)
							{
								m_lastselectedindex = n;
								m_lb.SelectedIndex = n;
								return;
							}
						}
					}
					m_lb.SelectedIndex = m_lastselectedindex;
					return;
				}
				n = 0;
				for (; n < m_lb.Items.Count; n++)
				{
					if (((ClickListItem)m_lb.Items[n]).Selectable)
					{
						m_lastselectedindex = n;
						m_lb.SelectedIndex = n;
						return;
					}
				}
				return;
			}
			m_lastselectedindex = m_lb.SelectedIndex;
		}
		#endregion

		#region Child list management--------------------------------------------

		/// <summary>
		/// Called by the ClickItem when it is checked.
		/// </summary>
		public void OnCheckedChangeHandler(ClickListItem cli)
		{
			// Only a radio item becoming checked affects others: every other checked radio item
			// with the same RadioGroup is unchecked and repainted. Unchecking changes nothing
			// else.
			if (cli.IsFlagSet(ClickListItemFlags.RadioType))
			{
				if (cli.Checked)
				{
					//Disable all other radiotypes of this group, if any exist
					foreach (ClickListItem cli2 in m_lb.Items)
					{
						if (cli2 != cli &&
							cli2.IsFlagSet(ClickListItemFlags.RadioType) &&
							cli2.RadioGroup == cli.RadioGroup &&
							cli2.Checked)
						{
							cli2.Checked = false;
							m_lb.Invalidate(cli2.FullBounds);
						}
					}
				}
			}
		}

		public void Add(ClickListItem cli)
		{
			if (m_lb.Items.Contains(cli))
				throw new ApplicationException("Item already contained in same list.");
			// An item's ParentHandler link allows it in only one list at a time; it is set here
			// and cleared by the Remove methods.
			if (cli.ParentHandler != null)
				throw new ApplicationException("Item can only be added in one list at a time.");

			cli.ParentHandler = this;
			m_lb.Items.Add(cli);
		}

		/// <summary>
		/// Handles the actual setup of data if neccessary.
		/// </summary>
		public bool Setup(ClickListItem cli)
		{
			if (cli.ParentHandler != this)
				throw new ApplicationException("Item is not child of handler.");

			// The item's properties are shown only while its data is uninitialized; the result
			// reflects the state afterwards, so cancelling the dialog yields false.
			if (!cli.CLID.Initialized)
			{
				cli.ShowProperties(false);
				m_lb.Invalidate(cli.FullBounds);
				this.Update();
			}

			if (!cli.CLID.Initialized)
				return false;
			return true;
		}

		public bool CheckAndSetup(ClickListItem cli)
		{
			if (cli.ParentHandler != this)
				throw new ApplicationException("Item is not child of handler.");

			bool bstillnot = true;

			// Keeps asking until the data is initialized or the user declines. The first prompt
			// reads "is not set up", later ones "is still not set up".
			while (!cli.CLID.Initialized)
			{
				if (!MsgBoxHlps.MsgBoxQuestion(
					String.Format("Item '{0}' is {1}not set up. Do you want to set it up now?",
					cli.ToString(), bstillnot ? "" : "still ")))
					return false;
				bstillnot = false;
				cli.ShowProperties(false);
				m_lb.Invalidate(cli.FullBounds);
				this.Update();
			}

			if (!cli.CLID.Initialized)
				if (!MsgBoxHlps.MsgBoxQuestion(
					String.Format("You did not set up item '{0}'", cli.ToString())))
					return false;

			return true;
		}

		public void Remove(ClickListItem cli)
		{
			if (!m_lb.Items.Contains(cli))
                throw new ApplicationException("Item not in this list.");
			// Clearing the link lets the item be added to a list again later.
			cli.ParentHandler = null;
			m_lb.Items.Remove(cli);
		}
		public void Remove(int index)
		{
			if (index < 0 || index >= m_lb.Items.Count)
				throw new ArgumentOutOfRangeException("Specified index is not in range.");
			ClickListItem cli = (ClickListItem)m_lb.Items[index];
			cli.ParentHandler = null;
			m_lb.Items.RemoveAt(index);
		}
		public void RemoveAll()
		{
			foreach (ClickListItem cli in m_lb.Items)
				cli.ParentHandler = null;
			m_lb.Items.Clear();
		}

		/// <summary>
		/// Concatenation of all the ClickListItem.ToStrings of all the
		/// listened child items.
		/// </summary>
		public override string ToString()
		{
			if (m_lb.Items.Count <= 0)
				return String.Empty;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (ClickListItem cli in m_lb.Items)
			{
				if (sb.Length > 0)
					sb.Append("\r\n");
				// Indentation becomes one space per three units, by integer division: 7 gives 2
				// spaces. Lines are joined with CRLF.
				if (cli.Indentation > 0)
					for (int i = 0; i < cli.Indentation/3; i++)
						sb.Append(' ');
				sb.Append(cli.ToString());
			}
			return sb.ToString();
		}
		#endregion
	}
}
