/*
 * Renders one row of a click list and answers hit tests against it. The row's text comes from its
 * ClickListItemData in three sections, and the middle section is drawn as an underlined link. Draw
 * measures these sections with MeasureCharacterRanges and paints the row into a cached bitmap.
 * That bitmap is redrawn only when a setter, a selection change or a resize marks it modified. Hit
 * tests reuse the rectangles stored by the last Draw, so they depend on Draw having run with
 * current bounds; checkbox or radio state, fonts, flags and an optional left-hand image are kept
 * here, and check changes are reported to a parent handler.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ZaldeRia.Controls
{
    #region Class ClickListItem
    //the ClickListItem class encapsulates a single line of text/data displayed in a ClickList.
    //basicly, it has one row of text with up to three sections with separate colors,
    //a description on the left, a link inline with the description and a value to the right with no
    //label.

    //the height of the bounds rectangle passed to the draw function will also be the item's height.

    //the nopropclid is used to 'toggle' certain options off and on. for example if a rule needs some
    //options other rules may not, such as matching conditions. this is in seperate class with no storable properties,
    //making it act like an internal option value supported through the clickwindow and clistitem class.

    internal partial class ClickListItem
    {
        #region member vars
        /// <summary>
        /// Bounds of the whole row in the list's coordinates, as last passed to Draw; its Y is
        /// added back in hit tests to turn buffer-relative rectangles into list coordinates.
        /// </summary>
        private Rectangle         m_fullbounds = Rectangle.Empty;
        /// <summary>
        /// Row bounds relative to the back buffer: inset 4 pixels on each side, with Y shifted so
        /// the row starts at the buffer's top.
        /// </summary>
        private Rectangle         m_bounds = Rectangle.Empty;
        /// <summary>
        /// Measured rectangle of each of the three text sections, in back buffer coordinates;
        /// filled by CalculateAndCache and read by drawing, GetWidth and HitTestLink.
        /// </summary>
        private Rectangle[]       m_textbounds = { Rectangle.Empty, Rectangle.Empty, Rectangle.Empty };
        private ClickListItemData m_clid = null;
        private Font              m_tfnt;      //normal + all unlinked section(s)
        private Font              m_ufnt;      //underlined, the linked section in the center
        private CharacterRange[]  m_charranges = new CharacterRange[3];
        private StringFormat      m_sf = new StringFormat();
        private Bitmap            m_image = null;      //represents an image displayed on the left where the checkbox is
        private bool              m_checked = false;
        private Bitmap            m_backbuffer = null;
        private bool              m_selected = false;  //updated every paint operation
        private int               m_indent = 0;        //update, indentation in pixels - pre-checkbox/image location
        /// <summary>
        /// Holds the X of the visible clip at the last Draw; hit tests add it to the caller's x.
        /// </summary>
        private int               m_xmargin = 0;        //updated every paint operation
        /// <summary>
        /// Dirty flag: while true the next Draw re-measures and repaints the back buffer; it starts
        /// true so the first Draw always renders.
        /// </summary>
        private bool              m_modified = true;
        private ClickListItemFlags m_flags = ClickListItemFlags.None;
        private ClickListHandler  m_parenthandler = null;      //in case we're a part of a radiogroup
        private int               m_radiogroup = 0;    //if this isn't 0 it's a radiogroup member
        /// <summary>
        /// Scratch array filled by TrimTextParts and, in summary mode, by TextParts; both return
        /// this same array, so its contents change on every call to either getter.
        /// </summary>
        private string[]          m_textparts = { string.Empty, string.Empty, string.Empty };
        private bool              m_summarymode = false;
        private string            m_summaryprefix = string.Empty;
        #endregion

        #region public methods
        /// <summary>
        /// Row height for fixed layouts: the underlined regular font's height, raised to at least
        /// 16 so a 16-pixel checkbox or image fits, plus 2; a 13-pixel font gives 18, a 20-pixel
        /// font gives 22.
        /// </summary>
        public static int FixedHeight
        {
            get
            {
                return Math.Max((int)ClickListGlobals.RegularUnderline.GetHeight(), 16) + 2;
            }
        }
        /// <summary>
        /// Moves the stored row position without repainting, so hit tests stay aligned with the
        /// row; only Y changes.
        /// </summary>
        public virtual void UpdateItemVerticalPosition(int y)
        {
            m_fullbounds.Y = y;
        }
        /// <summary>
        /// Paints the row at bounds from a cached bitmap, rebuilding it when the size changes, the
        /// selection changes or the item was modified. The back buffer is recreated whenever width
        /// or height differ from the last call, which also forces a repaint.
        /// </summary>
        public virtual void  Draw(Graphics g, Rectangle bounds, bool bselected)
        {
            if(m_backbuffer == null || m_fullbounds.Width != bounds.Width || m_fullbounds.Height != bounds.Height)
            {
                if(m_backbuffer != null)
                    m_backbuffer.Dispose();
                m_backbuffer = new Bitmap(bounds.Width, bounds.Height, g);
                m_modified = true;
            }
            
            //m_bounds is the size of our buffer, while bounds will be the size of our client area.
            m_fullbounds = bounds;
            //m_bounds = bounds shrunk horizontally, relative to the buffer
            m_bounds = bounds;
            // Example: bounds (0, 40, 200, 18) gives m_bounds (4, 0, 192, 18), 4 pixels inset on
            // each side and Y made relative to the buffer, whose top is the row's top.
            m_bounds.Inflate(-4, 0);
            m_bounds.Y -= m_fullbounds.Y;

            //make sure the backbuffer was created
            if(m_backbuffer == null)
            {
                return;
            }

            //get the haxies
            CalculateTextFormat();
            // Remembered so hit tests can shift the incoming x by the same offset the visible area
            // had during this paint.
            m_xmargin = (int)g.VisibleClipBounds.X;

            // A selection change alone invalidates the cache, because selection alters the
            // highlight, the checkbox fill and the text colours.
            if(bselected != m_selected)
            {
                m_selected = bselected;
                m_modified = true;
            }

            if(m_modified)
            {
                Graphics bg = Graphics.FromImage(m_backbuffer);
                try
                {
                    // Measuring must come before drawing, since DrawToBackBuffer places the text
                    // and the link frame using the rectangles just computed.
                    CalculateAndCache(bg);
                    DrawToBackBuffer(bg);
                }
                finally
                {
                    if(bg != null)
                    {
                        bg.Dispose();
                    }
                }

                m_modified = false;
            }

            //draw our buffered image
            g.DrawImageUnscaled(m_backbuffer, m_fullbounds.X, m_fullbounds.Y);
        }
        /// <summary>
        /// Renders the whole row into the back buffer at buffer-relative coordinates, in this
        /// order: background, selection highlight, separator line, checkbox or radio button, image,
        /// link focus frame, then the text sections.
        /// </summary>
        private void DrawToBackBuffer(Graphics g)
        {
            g.TextRenderingHint = TextRenderingHint.SystemDefault;
            g.CompositingMode = CompositingMode.SourceOver;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle bounds;
            Rectangle cldrawbounds = m_bounds;

            // When selected, the highlight area starts just past the indent, checkbox and image,
            // and is cut down to the text width plus 6 if that is narrower. Example: no indent, a
            // checkbox (18) and no image move X by 19; sections 40 and 30 wide give a highlight 76
            // wide.
            if(m_selected)
            {
                cldrawbounds.Y += 1;
                cldrawbounds.Height -= 2;
                cldrawbounds.X += Indentation + CheckBoxWidth + ImageWidth + 1;
                cldrawbounds.Width -= Indentation + CheckBoxWidth + ImageWidth + 1;

                int numtxtwidth = 0;
                for(int x = 0; x < TrimTextParts.Length; x++)
                {
                    if(TrimTextParts[x] != string.Empty)
                        numtxtwidth += m_textbounds[x].Width;
                }

                if(numtxtwidth > 0)
                {
                    numtxtwidth += 6;
                    if(numtxtwidth < cldrawbounds.Width)
                    {
                        cldrawbounds.Width = numtxtwidth;
                    }
                }
            }

            //clear our bounds of old images - SystemBrushes are faster
            g.FillRectangle(SystemBrushes.Window, 0, 0, m_backbuffer.Width, m_backbuffer.Height);

            //draw the highlight/selection
            if(m_selected && IsFlagSet(ClickListItemFlags.FullRowSelect))
            {
                bounds = cldrawbounds;
                g.FillRectangle(SystemBrushes.Highlight, bounds);
            }

            //if we're a separator, do a little bit more :)
            if(IsFlagSet(ClickListItemFlags.Separator))
            {
                // A one-pixel line along the row's bottom, fading horizontally from the dark
                // control colour to the window colour; MeasureHeight adds 3 pixels for separators.
                Rectangle sepbounds = new Rectangle(m_bounds.Left, m_bounds.Bottom - 1, m_bounds.Width, 1);
                using(LinearGradientBrush lgbSep = new LinearGradientBrush(sepbounds, SystemColors.ControlDark, SystemColors.Window, LinearGradientMode.Horizontal))
                    g.FillRectangle(lgbSep, sepbounds);
            }

            if(IsFlagSet(ClickListItemFlags.CheckBox))
            {
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // The 16x16 box sits after the indent. Successive insets leave a highlight ring
                // (only when selected) around a 12x12 dark square or circle, a 10x10
                // control-coloured face inside it, and a 6x6 mark when checked.
                bounds = new Rectangle(m_bounds.Left + m_indent + 1, m_bounds.Top + 1, 16, 16);
                if(m_selected)
                {
                    if(IsFlagSet(ClickListItemFlags.RadioType))
                    {
                        g.FillEllipse(SystemBrushes.Highlight, bounds);
                    }
                    else
                    {
                        g.FillRectangle(SystemBrushes.Highlight, bounds);
                    }

                }

                //make a recessed border and fill the center white
                bounds.Inflate(-1, -1);
                if(IsFlagSet(ClickListItemFlags.RadioType))
                {
                    bounds.Inflate(-1, -1);
                    g.FillEllipse(SystemBrushes.ControlDark, bounds);
                    bounds.Inflate(-1, -1);
                    g.FillEllipse(SystemBrushes.Control, bounds);

                    //draw a smaller block in the center of the box if we're checked
                    bounds.Inflate(-2, -2);
                    if(Checked)
                        g.FillEllipse(SystemBrushes.ControlText, bounds);
                }
                else
                {
                    bounds.Inflate(-1, -1);
                    g.FillRectangle(SystemBrushes.ControlDark, bounds);
                    bounds.Inflate(-1, -1);
                    g.FillRectangle(SystemBrushes.Control, bounds);

                    //draw a smaller checkmark if we're checked
                    bounds.Inflate(-2, -2);
                    if(Checked)
                        g.FillRectangle(SystemBrushes.ControlText, bounds);
                }
            }

            // The image is drawn 16 pixels high and ImageWidth wide, right after the checkbox
            // slot; HitTestImage uses the same rectangle.
            if(m_image != null)
            {
                //draw image given by argument
                g.DrawImage(m_image, m_bounds.Left + CheckBoxWidth + m_indent + 1, m_bounds.Top + 1, ImageWidth, 16);
            }

            //if we're not full row select, draw indented rectangular frame for center section
            if(m_selected && !IsFlagSet(ClickListItemFlags.FullRowSelect) && HasLink)
            {
                // Without full-row select, selection shows as a dotted frame 2 pixels outside the
                // link section, drawn with a half-tone hatch on a transparent background;
                // antialiasing is switched off for this one-pixel frame.
                g.PixelOffsetMode = PixelOffsetMode.Default;
                g.SmoothingMode = SmoothingMode.Default;
                bounds = m_textbounds[1];
                bounds.Inflate(2, 1);
                bounds.Width -= 1;
                bounds.Height -= 1;
                using(HatchBrush hb = new HatchBrush(HatchStyle.Percent50, SystemColors.WindowText, Color.FromArgb(0, 0, 0, 0)))
                using(Pen pen = new Pen(hb, 1))
                    g.DrawRectangle(pen, bounds);
            }

            //We need to figure out a decent place to start, since the first section might not have any text
            if(FullText == string.Empty)
            {
                return;
            }

            //expect textbounds and sections 0-2
            bounds = m_textbounds[0];
            // Takes the first non-empty section as the drawing origin; only its Left, Top and
            // Height are used below, so the width of 1000 has no effect on placement.
            for(int x = 0; x < TrimTextParts.Length; x++)
            {
                if(TrimTextParts[x] != string.Empty)
                {
                    bounds = m_textbounds[x];
                    bounds.Width = 1000;
                    break;
                }
            }

            // The current clip is saved here and put back after the section loop, which replaces
            // it once per section.
            Region clip = g.Clip;
            for(int x = 0; x < TrimTextParts.Length; x++)
            {
                // Stops at the first section that starts left of the previous section or beyond
                // the row's right edge; no later section is drawn.
                if( (x > 0 && m_textbounds[x].Left < m_textbounds[x - 1].Left) || m_textbounds[x].Left > m_bounds.Right)
                {
                    break;
                }

                if(TrimTextParts[x] != string.Empty)
                {
                    // The full trimmed string is drawn once per section, clipped to that section's
                    // rectangle, so each section shows in its own font and colour while character
                    // positions follow the single measurement.
                    g.SetClip(m_textbounds[x]);
                    Font f = x == 1 ? m_ufnt : m_tfnt;
                    Brush cbrush = SystemBrushes.WindowText;
                    // Full-row selection draws every section in highlight text; otherwise the link
                    // section uses the hot-track colour and the others window text.
                    if(m_selected && IsFlagSet(ClickListItemFlags.FullRowSelect))
                        cbrush = SystemBrushes.HighlightText;
                    else if(x == 1)
                        cbrush = SystemBrushes.HotTrack;
                    
                    g.DrawString(TrimFullText, f, cbrush, bounds.Left - 2, bounds.Top + bounds.Height/2, m_sf);
                }
            }
            
            g.Clip = clip;
            clip.Dispose();
        }
        /// <summary>
        /// Height needed for the content: underlined font height plus 4 when there is text, raised
        /// to the image height plus 2 if the image is taller, plus 3 for a separator. Example: a
        /// 13-pixel font gives 17, a 20-pixel image makes it 22, and as a separator it is 25. With
        /// no text and no image it is 0, or 3 for a separator.
        /// </summary>
        public virtual int MeasureHeight(Graphics g)
        {
            int height = 0;
            if(FullText != string.Empty)
                height = (int)(m_ufnt.GetHeight() + 4);

            if(m_image != null && (m_image.Height) > height)
                height = m_image.Height + 2;

            // I know this looks retarded, but trust me, it's cuter this way
            if(IsFlagSet(ClickListItemFlags.Separator))    //OK, it's a HACK :)
            {
                height += 3;
            }

            return height;
        }
        /// <summary>
        /// Width the row needs: the three measured sections plus 10, the indent, the image and the
        /// checkbox. With no text it returns the width from the last Draw, or 0 before any Draw.
        /// </summary>
        public virtual int GetWidth()
        {
            if(FullText == string.Empty)
                return m_fullbounds.Width;

            CalculateTextFormat();

            return m_textbounds[0].Width + m_textbounds[1].Width + m_textbounds[2].Width + 10 + m_indent + ImageWidth + CheckBoxWidth;
        }
        /// <summary>
        /// The display string: sections joined after summary prefixing and link truncation. It is
        /// what gets measured and drawn, so m_textbounds refers to positions in this string, not in
        /// FullText.
        /// </summary>
        public string TrimFullText
        {
            get
            {
                return string.Join(string.Empty, TrimTextParts);
            }
        }
        /// <summary>
        /// The untrimmed text, used for emptiness checks and ToString.
        /// </summary>
        public string FullText
        {
            get
            {
                return string.Join(string.Empty, TextParts);
            }
        }
        public override string ToString()
        {
            return FullText;
        }
        /// <summary>
        /// Picks the shared regular or bold font pair according to the BoldText flag; changing
        /// BoldText through SetFlag does not swap fonts until this or SetCustomFont runs.
        /// </summary>
        public void ResetFont()
        {
            if(IsFlagSet(ClickListItemFlags.BoldText))
            {
                m_tfnt = ClickListGlobals.Bold;
                m_ufnt = ClickListGlobals.BoldUnderline;
            }
            else
            {
                m_tfnt = ClickListGlobals.Regular;
                m_ufnt = ClickListGlobals.RegularUnderline;
            }

            m_modified = true;
        }
        /// <summary>
        /// Builds a font pair from fnt. With BoldText both fonts are bold and the link one is also
        /// underlined; otherwise fnt itself is used for plain text. A null font throws
        /// ArgumentNullException.
        /// </summary>
        public void SetCustomFont(Font fnt)
        {
            if(fnt == null)
            {
                throw new ArgumentNullException();
            }

            if(IsFlagSet(ClickListItemFlags.BoldText))
            {
                m_tfnt = new Font(fnt, FontStyle.Bold);
                m_ufnt = new Font(fnt, FontStyle.Underline | FontStyle.Bold);
            }
            else
            {
                m_tfnt = fnt;
                m_ufnt = new Font(fnt, FontStyle.Underline);
            }

            m_modified = true;
        }
        /// <summary>
        /// Tests a point in list coordinates against the link section measured at the last Draw.
        /// The rectangle is moved down by the row's Y and the point right by the remembered clip X.
        /// Returns false when there is no link text or NoLinkClick is set.
        /// </summary>
        public virtual bool HitTestLink(int x, int y)
        {
            if(m_clid.LinkText == string.Empty)   //not a link (on second thought, we might not need to check)
            {
                return false;
            }

            if(IsFlagSet(ClickListItemFlags.NoLinkClick))
            {
                return false;
            }

            //test the link area
            Rectangle bounds = m_textbounds[1];
            bounds.Y += m_fullbounds.Y;

            return bounds.Contains(x + m_xmargin, y);
        }
        /// <summary>
        /// True only when an image is present, ClickableImage is set and the point falls on the
        /// image rectangle drawn by DrawToBackBuffer.
        /// </summary>
        public virtual bool HitTestImage(int x, int y)
        {
            if(m_image == null)
                return false;

            if(!WantImageClicks)
                return false;

            // Where DrawToBackBuffer draws the image: after the checkbox slot, at its scaled width.
            Rectangle bounds = new Rectangle(m_bounds.Left + CheckBoxWidth + m_indent + 1, m_bounds.Top + 1, ImageWidth, 16);
            bounds.Y += m_fullbounds.Y;

            return bounds.Contains(x + m_xmargin, y);
        }
        /// <summary>
        /// The hit area is the 14x14 interior of the 16x16 box, one pixel in from its edge, moved
        /// into list coordinates the same way as in HitTestLink.
        /// </summary>
        public virtual bool HitTestCheckBox(int x, int y)
        {
            if(!IsFlagSet(ClickListItemFlags.CheckBox))
            {
                return false;
            }

            Rectangle bounds = new Rectangle(m_bounds.Left + m_indent + 2, m_bounds.Top + 2, 14, 14);
            bounds.Y += m_fullbounds.Y;

            return bounds.Contains(x + m_xmargin, y);
        }
        /// <summary>
        /// After the data object shows its properties, an initialized item with a checkbox is
        /// checked, which also notifies the parent handler.
        /// </summary>
        public virtual void ShowProperties(bool bcontext)
        {
            m_clid.ShowProperties(bcontext);
            if(m_clid.Initialized && IsFlagSet(ClickListItemFlags.CheckBox))
                Checked = true;
        }
        public virtual void OnImageClick(bool bcontext)
        {
            m_clid.OnImageClick(bcontext);
        }
        /// <summary>
        /// The check state is toggled before the data object is told of the click.
        /// </summary>
        public virtual void OnCheckBoxClick(bool bcontext)
        {
            ToggleCheckState();
            m_clid.OnCheckBoxClick(bcontext);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Measures where each text section of TrimFullText falls, using the character ranges on
        /// m_sf, and stores one rectangle per returned region in m_textbounds by index. Measuring
        /// starts after the image, indent and checkbox, and the layout rectangle is widened by 1000
        /// so no-wrap text is never cut short. With g null it measures on a Graphics made from the
        /// back buffer. With no text, or with no Graphics and no buffer, the previous rectangles
        /// are kept.
        /// </summary>
        private void CalculateAndCache(Graphics g)
        {
            if(FullText == string.Empty)
            {
                return;
            }

            if(g == null && m_backbuffer == null)
            {
                return;
            }

            //set up the string format handler
            m_sf.FormatFlags = StringFormatFlags.NoWrap;
            m_sf.HotkeyPrefix = HotkeyPrefix.None;
            m_sf.Trimming = StringTrimming.None;
            m_sf.Alignment = StringAlignment.Near;
            m_sf.LineAlignment = StringAlignment.Center;

            //use bounds starting from offset up
            Rectangle drawbounds = this.m_bounds;
            drawbounds.X += ImageWidth + m_indent + CheckBoxWidth;
            drawbounds.Width += 1000;

            if(g == null)
            {
                using(Graphics newg = Graphics.FromImage(m_backbuffer))
                {
                    Region[] rgns = newg.MeasureCharacterRanges(TrimFullText, m_tfnt, drawbounds, m_sf);
                    for(int x = 0; x < rgns.Length; x++)
                    {
                        m_textbounds[x] = Rectangle.Round(rgns[x].GetBounds(newg));
                        rgns[x].Dispose();
                    }
                }
            }
            else
            {
                Region[] rgns = g.MeasureCharacterRanges(TrimFullText, m_tfnt, drawbounds, m_sf);
                for(int x = 0; x < rgns.Length; x++)
                {
                    m_textbounds[x] = Rectangle.Round(rgns[x].GetBounds(g));
                    rgns[x].Dispose();
                }
            }
        }
        private void CalculateTextFormat()
        {
            CalculateTextFormat(null, false);
        }
        #endregion

        #region property code

        /// <summary>
        /// Without the CheckBox flag, reads return false and writes are ignored. Each accepted
        /// write marks the row for repaint and reports to ParentHandler, even when the value is
        /// unchanged.
        /// </summary>
        public bool Checked
        {
            get
            {
                if(!IsFlagSet(ClickListItemFlags.CheckBox))
                {
                    return false;
                }
                return m_checked;
            }
            set
            {
                if(!IsFlagSet(ClickListItemFlags.CheckBox))
                {
                   return; 
                }
                
                m_checked = value;
                m_modified = true;

                if(ParentHandler != null)
                {
                    ParentHandler.OnCheckedChangeHandler(this);
                }
            }
        }
        /// <summary>
        /// In summary mode the prefix is put before the first section. A link section longer than
        /// 64 characters is cut to 64 and followed by "...", so a 70-character link shows as 67
        /// characters.
        /// </summary>
        public string[] TrimTextParts
        {
            get
            {
                if(m_summarymode)
                {
                    m_textparts[0] = m_summaryprefix + CLID.TextParts[0];
                    m_textparts[1] = CLID.TextParts[1];
                    m_textparts[2] = CLID.TextParts[2];
                }
                else
                {
                    m_textparts[0] = CLID.TextParts[0];
                    m_textparts[1] = CLID.TextParts[1];
                    m_textparts[2] = CLID.TextParts[2];
                }

                if(m_textparts[1].Length > 64)
                {
                    m_textparts[1] = m_textparts[1].Substring(0, 64) + "...";
                }

                return m_textparts;
            }
        }
        /// <summary>
        /// Returns the data object's own array unless in summary mode, where it returns the shared
        /// scratch array with the prefix added; the link is never truncated here.
        /// </summary>
        public string[] TextParts
        {
            get
            {
                if(m_summarymode)
                {
                    m_textparts[0] = m_summaryprefix + CLID.TextParts[0];
                    m_textparts[1] = CLID.TextParts[1];
                    m_textparts[2] = CLID.TextParts[2];

                    return m_textparts;
                }

                return CLID.TextParts;
            }
        }
        public bool WantImageClicks
        {
            get
            {
                if(m_image == null)
                    return false;

                return IsFlagSet(ClickListItemFlags.ClickableImage);
            }
        }
        /// <summary>
        /// A row can be selected if it has full-row select, a link, a checkbox or a clickable
        /// image.
        /// </summary>
        public bool Selectable
        {
            get
            {
                return IsFlagSet(ClickListItemFlags.FullRowSelect) || HasLink || IsFlagSet(ClickListItemFlags.CheckBox) || WantImageClicks;
            }
        }
        /// <summary>
        /// Image width scaled to a 16-pixel height, plus 2: a 32x32 image gives 18 and a 48x16
        /// image gives 50; a zero-height image uses its raw width.
        /// </summary>
        protected int ImageWidth
        {
            get
            {
                if(m_image == null)
                    return 0;

                return ((m_image.Height > 0 ? (m_image.Width * 16) / m_image.Height : m_image.Width) + 2);
            }
        }
        public bool HasLink
        {
            get
            {
                return m_clid.LinkText != string.Empty;
            }
        }
        /// <summary>
        /// 18 pixels reserved for the 16-pixel box and its spacing, or 0 without the CheckBox flag.
        /// </summary>
        protected int CheckBoxWidth
        {
            get
            {
                if(!IsFlagSet(ClickListItemFlags.CheckBox))
                    return 0;

                return 18;
            }
        }
        public int Indentation
        {
            get
            {
                return m_indent;
            }
            set
            {
                m_indent = value;
            }
        }
        public Rectangle FullBounds
        {
            get
            {
                return m_fullbounds;
            }
        }
        /// <summary>
        /// A checked radio button stays checked when clicked, so a click can only turn a radio item
        /// on.
        /// </summary>
        protected void ToggleCheckState()
        {
            if(!IsFlagSet(ClickListItemFlags.CheckBox))
                return;

            if(IsFlagSet(ClickListItemFlags.RadioType) && Checked)
                return;

            Checked = !Checked;
        }
        public Bitmap Img
        {
            get
            {
                return m_image;
            }
            set
            {
                m_image = value;
                m_modified = true;
            }
        }
        /// <summary>
        /// True only if every bit of clif is set, so a combined mask requires all of its flags.
        /// </summary>
        public bool IsFlagSet(ClickListItemFlags clif)
        {
            return (m_flags & clif) == clif;
        }
        /// <summary>
        /// Sets or clears the bits of clif and marks the row for repaint.
        /// </summary>
        public void SetFlag(ClickListItemFlags clif, bool bset)
        {
            if(bset)
            {
                m_flags = m_flags | clif;
            }
            else
            {
                m_flags = m_flags & ~clif;
            }

            m_modified = true;
        }
        public ClickListHandler ParentHandler
        {
            get
            {
                return m_parenthandler;
            }
            set
            {
                m_parenthandler = value;
            }
        }
        public int RadioGroup
        {
            get
            {
                return m_radiogroup;
            }
            set
            {
                m_radiogroup = value;
            }
        }
        public ClickListItemData CLID
        {
            get
            {
                return m_clid;
            }
        }
        public bool SummaryMode
        {
            get
            {
                return m_summarymode;
            }
            set
            {
                m_summarymode = value;
            }
        }
        public string SummaryPrefix
        {
            get
            {
                return m_summaryprefix;
            }
            set
            {
                m_summaryprefix = value;
            }
        }
        #endregion

  }
    #endregion
}
