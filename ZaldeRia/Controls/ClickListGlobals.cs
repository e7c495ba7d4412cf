using System.Drawing;

namespace ZaldeRia.Controls
{
	/// <summary>
	/// Globals that control the way things are viewed in the list.
	/// </summary>
	internal class ClickListGlobals
	{
		#region Fonts----------------------------------------------------------

		/// <summary>
		/// All four are null until SetFont is called; callers must set the font before drawing.
		/// </summary>
		private static Font s_rfnt = null;
		private static Font s_rufnt = null;
		private static Font s_bfnt = null;
		private static Font s_bufnt = null;
		
		/// <summary>
		/// Make sure to keep your own handle to the original font, as we don't dispose it.
		/// </summary>
		public static void SetFont(Font fnt)
		{
			s_rfnt = new Font(fnt, FontStyle.Regular);
			// Underline | Regular equals Underline, since Regular is zero.
			s_rufnt = new Font(fnt, FontStyle.Underline | FontStyle.Regular);
			s_bfnt = new Font(fnt, FontStyle.Bold);
			s_bufnt = new Font(fnt, FontStyle.Underline | FontStyle.Bold);
		}

		public static Font Regular
		{ get { return s_rfnt; } }

		public static Font RegularUnderline
		{ get { return s_rufnt; } }
		
		public static Font Bold
		{ get { return s_bfnt; } }
		
		public static Font BoldUnderline
		{ get { return s_bufnt; } }

		#endregion
	}
}
