/*
 * Draws a text label with a coloured border onto a shared PictureBox, and can overlay a
 * red-bordered copy of it or blank its area in white. Each of draw, highlight and erase copies the
 * box's current image, paints on the copy and swaps it in. The replaced image is disposed only
 * when it is the one a button last put there. The label images come from the form's text rendering
 * and are built either at construction or on the first draw.
 */
using System.Drawing;
using System.Windows.Forms;


namespace Clue_CS2022
{
    public class classButton
    {
        /// <summary>
        /// Created by the first button constructed and shared by all of them; erase uses it.
        /// </summary>
        static Brush brWhite;
        /// <summary>
        /// The image a button last put in its PictureBox. Nothing else holds it, so a button that
        /// finds it still there releases it when swapping in the next.
        /// </summary>
        static Image imgButtonDrawn;

        public formClue_2022    mainForm;
        public enuMode          eMode;

        public classNote        cNote;
        public enuButtons       eButtonName;


      /** Globals */
        public Point            pt;
        public Size             sz;
        public Color            clrBorder;
        public string           strText;
        public Font             fnt;

        public Bitmap           bmpMyself;
        public Bitmap           bmpMyHighlight;
        public PictureBox       picBox; 

        public classButton(formClue_2022 MainForm, ref PictureBox picField, enuMode Mode, Point Pt, Color ClrBorder, string text, Font myFont)
        {
            picBox = picField;
            eMode = Mode;
            mainForm = MainForm;
            pt = Pt;
            clrBorder = ClrBorder;
            strText = text;
            fnt = myFont;

            // With empty text or no font, both images stay null and are built on the first draw or
            // highlight.
            if (text.Length > 0 && fnt != null) setImage();

            if (brWhite == null)
                brWhite = new SolidBrush(Color.White);
        }

        /** Properties */

        public string Text         
        {
            get
            {
                return (strText);
            }
            set
            {
                strText = value;
                setImage();
            }
        }

        private void setImage()
        {
            bmpMyself = mainForm.getTextImage(strText, fnt);
            // The border rectangle is one pixel narrower and seven pixels shorter than the text
            // bitmap; an 80x30 bitmap gives a 79x23 rectangle at the origin.
            Rectangle thisRec = new Rectangle(0, 0, bmpMyself.Width - 1, bmpMyself.Height - 7);

            using (Graphics gr = Graphics.FromImage(bmpMyself))
            using (Pen penBorder = new Pen(clrBorder))
            {
                gr.DrawRectangle(penBorder, thisRec);
            }

            bmpMyHighlight = new Bitmap(bmpMyself);
            using (Graphics gr = Graphics.FromImage(bmpMyHighlight))
            {
                gr.DrawRectangle(Pens.Red, thisRec);
            }

            // erase blanks exactly this size at pt, so the bottom rows of the text bitmap below
            // the border are not cleared.
            sz = thisRec.Size;
        }

        public void draw()
        {
            // Skipped unless the form's mode matches this button's or the button accepts any mode;
            // erase has no such check.
            if (mainForm.eMode != eMode && eMode != enuMode.any)
                return;

            if (bmpMyself == null || bmpMyHighlight == null) setImage();
            Bitmap tempMap = new Bitmap(picBox.Image);

            using (Graphics gr = Graphics.FromImage(tempMap))
                gr.DrawImage(bmpMyself, pt);

            Image imgOld = picBox.Image;
            picBox.Image = tempMap;
            if (imgOld == imgButtonDrawn) imgOld.Dispose();
            imgButtonDrawn = tempMap;
            // Only draw forces a repaint; highlight and erase leave it to the caller.
            picBox.Refresh();
        }

        public void highlight()
        {
            if (mainForm.eMode != eMode && eMode != enuMode.any)
                return;

            if (bmpMyself == null || bmpMyHighlight == null) setImage();
            Bitmap tempMap = new Bitmap(picBox.Image);

            using (Graphics gr = Graphics.FromImage(tempMap))
                gr.DrawImage(bmpMyHighlight, pt);

            Image imgOld = picBox.Image;
            picBox.Image = tempMap;
            if (imgOld == imgButtonDrawn) imgOld.Dispose();
            imgButtonDrawn = tempMap;
        }

        public void erase()
        {
            Bitmap tempMap = new Bitmap(picBox.Image);

            using (Graphics gr = Graphics.FromImage(tempMap))
                gr.FillRectangle(brWhite, new Rectangle(pt, sz));

            Image imgOld = picBox.Image;
            picBox.Image = tempMap;
            if (imgOld == imgButtonDrawn) imgOld.Dispose();
            imgButtonDrawn = tempMap;
        }

        
    }
}
