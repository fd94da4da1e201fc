/*
 * Exposes the caption settings of a classPicTray_V2 as one options object. It keeps no state of
 * its own: each property reads or writes ShowCaptionLabel or lblCaption's colours and font on the
 * stored instance, so changes take effect there directly.
 */
using System.Drawing;

namespace PicTray
{
    public class classOptions_Caption
    {
        private classPicTray_V2 cLibPicTray;

        public classOptions_Caption(ref classPicTray_V2 callingClass)
        {
            cLibPicTray = callingClass;
        }

        public bool Show
        {
            get { return cLibPicTray.ShowCaptionLabel; }
            set { cLibPicTray.ShowCaptionLabel = value; }
        }
        public Color ForeColor
        {
            get { return cLibPicTray.lblCaption.ForeColor; }
            set { cLibPicTray.lblCaption.ForeColor = value; }
        }
        public Color BackColor
        {
            get { return cLibPicTray.lblCaption.BackColor; }
            set { cLibPicTray.lblCaption.BackColor = value; }
        }
        public Font Font
        {
            get { return cLibPicTray.lblCaption.Font; }
            set { cLibPicTray.lblCaption.Font = value; }
        }
    }
}
