using System;
using System.Windows.Forms;
using Xunit;
using ZaldeRia.Controls;

namespace RulWizTests
{
	/// <summary>
	/// The click list: mouse and keyboard on check boxes, radio items and links; rows that can't
	/// be selected are skipped.
	/// </summary>
	public class ClickListTests
	{
		/// <summary>
		/// A row's data whose properties "dialog" only counts the calls and, when told so,
		/// leaves the data set up.
		/// </summary>
		private class Data : ClickListItemData
		{
			public int Shown;
			public int ImageClicks;
			public bool SetsUp;

			public Data(string sform, bool bsetsup = false) : base(sform)
			{
				SetsUp = bsetsup;
			}

			public override void ShowProperties(bool bcontext)
			{
				Shown++;
				if (SetsUp)
					Initialized = true;
			}

			public override void OnImageClick(bool bcontext)
			{
				ImageClicks++;
			}
		}

		private static ClickListItem Item(ClickListHandler h, ClickListItemData data, ClickListItemFlags flags, int radiogroup = 0)
		{
			ClickListItem cli = new ClickListItem(data, flags);
			cli.RadioGroup = radiogroup;
			h.Add(cli);
			return cli;
		}

		/// <summary>
		/// Shows a form with a list box named "List" that a ClickListHandler handles, as the
		/// wizard's windows do, and runs the test on it on the Drive thread.
		/// </summary>
		private static void OnList(Action<Form, ListBox, ClickListHandler> test)
		{
			Ui.Drive(() =>
			{
				using (Form f = new Form())
				{
					ClickListGlobals.SetFont(f.Font);
					ListBox lb = new ListBox { Name = "List", Dock = DockStyle.Fill };
					f.Controls.Add(lb);
					ClickListHandler h = new ClickListHandler(lb);
					f.Show();
					Application.DoEvents();
					try
					{
						test(f, lb, h);
					}
					finally
					{
						f.Close();
					}
				}
				return true;
			});
		}

		private static bool OnCheckBox(ClickListItem cli, int x, int y) { return cli.HitTestCheckBox(x, y); }
		private static bool OnLink(ClickListItem cli, int x, int y) { return cli.HitTestLink(x, y); }
		private static bool OnImage(ClickListItem cli, int x, int y) { return cli.HitTestImage(x, y); }

		[Fact]
		public void MouseTogglesCheckBoxesChecksRadiosAndOpensLinks()
		{
			OnList((f, lb, h) =>
			{
				ClickListItem check = Item(h, new Data("A check box"), ClickListItemFlags.CheckBox);
				ClickListItem radioa = Item(h, new Data("Radio A"), ClickListItemFlags.CheckBox | ClickListItemFlags.RadioType, 1);
				ClickListItem radiob = Item(h, new Data("Radio B"), ClickListItemFlags.CheckBox | ClickListItemFlags.RadioType, 1);
				ClickListItem other = Item(h, new Data("Other group"), ClickListItemFlags.CheckBox | ClickListItemFlags.RadioType, 2);
				Data linkdata = new Data("Set %%the value%% here", true);
				ClickListItem link = Item(h, linkdata, ClickListItemFlags.CheckBox);
				other.Checked = true;

				Ui.Mouse(lb, 0, OnCheckBox);
				Assert.True(check.Checked);
				Ui.Mouse(lb, 0, OnCheckBox);
				Assert.False(check.Checked);

				Ui.Mouse(lb, 1, OnCheckBox);
				Assert.True(radioa.Checked);
				Ui.Mouse(lb, 2, OnCheckBox);
				Assert.True(radiob.Checked);
				Assert.False(radioa.Checked);
				Assert.True(other.Checked);
				// A checked radio stays checked when clicked again.
				Ui.Mouse(lb, 2, OnCheckBox);
				Assert.True(radiob.Checked);
				Assert.False(radioa.Checked);

				Assert.False(link.Checked);
				Ui.Mouse(lb, 4, OnLink);
				Assert.Equal(1, linkdata.Shown);
				Assert.True(link.Checked);

				// A check box beside a clickable image: a click on the box toggles it, one on the
				// image is the image's.
				Data imagedata = new Data("With an image");
				ClickListItem image = Item(h, imagedata, ClickListItemFlags.CheckBox | ClickListItemFlags.ClickableImage);
				image.Img = new System.Drawing.Bitmap(32, 32);
				Ui.Mouse(lb, 5, OnCheckBox);
				Assert.True(image.Checked);
				Assert.Equal(0, imagedata.ImageClicks);
				Ui.Mouse(lb, 5, OnImage);
				Assert.Equal(1, imagedata.ImageClicks);
				Assert.True(image.Checked);
			});
		}

		[Fact]
		public void SpaceTogglesCheckBoxAndEnterPrefersTheLink()
		{
			OnList((f, lb, h) =>
			{
				Data plaindata = new Data("Plain option");
				ClickListItem plain = Item(h, plaindata, ClickListItemFlags.CheckBox);
				// Its properties don't set it up, so only a toggle can check it.
				Data linkdata = new Data("Linked option %%value%%");
				ClickListItem linked = Item(h, linkdata, ClickListItemFlags.CheckBox);

				Ui.Key(f, "List", "Plain option", Keys.Space);
				Assert.True(plain.Checked);
				Ui.Key(f, "List", "Plain option", Keys.Space);
				Assert.False(plain.Checked);
				Ui.Key(f, "List", "Plain option", Keys.Enter);
				Assert.True(plain.Checked);
				Assert.Equal(0, plaindata.Shown);

				// Space prefers the check box over the link, Enter the link over the check box.
				Ui.Key(f, "List", "Linked option", Keys.Space);
				Assert.True(linked.Checked);
				Assert.Equal(0, linkdata.Shown);
				Ui.Key(f, "List", "Linked option", Keys.Enter);
				Assert.Equal(1, linkdata.Shown);
				Assert.True(linked.Checked);
			});
		}

		[Fact]
		public void RowsThatCantBeSelectedAreSkippedInTheDirectionOfTravel()
		{
			OnList((f, lb, h) =>
			{
				Item(h, new Data("First %%link%%"), ClickListItemFlags.None);
				Item(h, new Data("Heading one"), ClickListItemFlags.None);
				Item(h, new Data("Option"), ClickListItemFlags.CheckBox);
				Item(h, new Data("Heading two"), ClickListItemFlags.BoldText);
				Item(h, new Data("Last row"), ClickListItemFlags.FullRowSelect);

				// With nothing selected before, the first selectable row is taken.
				lb.SelectedIndex = 1;
				Assert.Equal(0, lb.SelectedIndex);
				lb.SelectedIndex = 1;
				Assert.Equal(2, lb.SelectedIndex);
				lb.SelectedIndex = 3;
				Assert.Equal(4, lb.SelectedIndex);
				lb.SelectedIndex = 3;
				Assert.Equal(2, lb.SelectedIndex);
				lb.SelectedIndex = 1;
				Assert.Equal(0, lb.SelectedIndex);
			});
		}

		[Fact]
		public void AnItemGoesIntoOneListOnce()
		{
			OnList((f, lb, h) =>
			{
				ClickListHandler other = new ClickListHandler(new ListBox());
				ClickListItem cli = Item(h, new Data("Option"), ClickListItemFlags.CheckBox);

				Assert.Throws<ApplicationException>(() => h.Add(cli));
				Assert.Throws<ApplicationException>(() => other.Add(cli));
				Assert.Single(lb.Items);

				// Once removed, it may go into the other list.
				h.Remove(cli);
				other.Add(cli);
				Assert.Empty(lb.Items);
			});
		}

		[Fact]
		public void FormatTakesNoneOrTwoMarkersAndSplitsPreLinkPost()
		{
			Data data = new Data("No link at all");
			Assert.Equal(new[] { "No link at all", "", "" }, data.TextParts);

			data.SetFormat("Email contains %%these words%% in the body");
			Assert.Equal(new[] { "Email contains ", "these words", " in the body" }, data.TextParts);

			Assert.Throws<ApplicationException>(() => data.SetFormat("One %% marker"));
			Assert.Throws<ApplicationException>(() => data.SetFormat("%%Three%% markers %%"));
		}
	}
}
