/*
 * A Button that recolors itself on each change of Enabled, using the enabled or disabled pair of
 * the four public color fields. The colors apply only when Enabled changes, so a new button keeps
 * its default look until the first toggle.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace Clue_CS2022
{
    public class buttonColoredEnabled : System.Windows.Forms.Button
    {
        /// <summary>
        /// Setting these fields does not recolor the button until the next Enabled change.
        /// </summary>
        public Color clrForeground_Enabled = Color.Black;
        public Color clrForeground_Disabled = Color.Gray;
        public Color clrBackground_Enabled = Color.Yellow;
        public Color clrBackground_Disabled = Color.LightGray;

        public buttonColoredEnabled() :
            base()
        {
            EnabledChanged += new EventHandler(ButtonColoredEnabled_EnabledChanged);
        }
        private void ButtonColoredEnabled_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
            {
                this.ForeColor = clrForeground_Enabled;
                this.BackColor = clrBackground_Enabled;
            }
            else
            {
                this.ForeColor = clrForeground_Disabled;
                this.BackColor = clrBackground_Disabled;
            }
        }
    }
}
