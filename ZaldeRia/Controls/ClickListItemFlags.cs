using System;

namespace ZaldeRia.Controls
{
    /// <summary>
    /// Indicates the properties associated with the list items.
    /// </summary>
	[Flags]
	public enum ClickListItemFlags
	{
		/// <summary>
		/// No additional properties.
		/// </summary>
		None =				0x00,

		/// <summary>
		/// List item appears bold.
		/// </summary>
		BoldText =			0x01,

		/// <summary>
		/// List item appears as a separator.
		/// </summary>
		Separator =			0x02,

        /// <summary>
        /// List item appears with a CheckBox display button.
        /// </summary>
        CheckBox =          0x04,

		/// <summary>
		/// List item appears with a RadioButton display button.
		/// </summary>
		RadioType =			0x08,
		
		/// <summary>
		/// List item appears with a Button display button.
		/// </summary>
		ClickableImage =	0x10,

		/// <summary>
		/// Allows the whole row to be selectable when any portion of the 
		/// row is clicked, not just the text display.
		/// </summary>
        FullRowSelect =     0x20,

		/// <summary>
		/// Does not show the address as a link to click. 
		/// </summary>
		NoLinkClick =       0x40
    }
}
