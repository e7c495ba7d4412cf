using System;
using System.Drawing;

namespace ZaldeRia.Controls
{
    #region Class ClickListItem
    //the other half of ClickListItem: construction and the layout of the three text sections
    //(pre-text, link, post-text) in the string format that measures and draws them.

    internal partial class ClickListItem
    {
        #region member vars
        /// <summary>
        /// The trimmed text the character ranges were last set for. Two items may share one
        /// ClickListItemData, so each item compares against its own copy.
        /// </summary>
        private string            m_formattedtext = null;
        #endregion

        #region public methods
        public ClickListItem(ClickListItemData clid, ClickListItemFlags flags)
        {
            m_clid = clid;
            m_flags = flags;
            ResetFont();
        }
        /// <summary>
        /// Sets one CharacterRange for each section of TrimTextParts. When the text has changed
        /// since the last call, or bforce is set, the sections are measured again and the back
        /// buffer is redrawn at the next Draw.
        /// </summary>
        public void CalculateTextFormat(Graphics g, bool bforce)
        {
            string[] parts = TrimTextParts;
            string stext = string.Join(string.Empty, parts);
            if(!bforce && stext == m_formattedtext)
            {
                return;
            }
            m_formattedtext = stext;

            int nstart = 0;
            for(int x = 0; x < parts.Length; x++)
            {
                m_charranges[x] = new CharacterRange(nstart, parts[x].Length);
                nstart += parts[x].Length;
            }
            m_sf.SetMeasurableCharacterRanges(m_charranges);

            CalculateAndCache(g);
            m_modified = true;
        }
        #endregion
    }
    #endregion
}
