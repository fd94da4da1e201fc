/*
 * Shows an image in its own window that the user pans by moving the mouse near the window's edges.
 * The constructor builds a separate Form (thisForm), places an auto-sized PictureBox on it and
 * centres the view. Mouse moves near an edge shift the shared view centre udrMapCenter and start a
 * timer. The timer tick and every window resize call placeMap, which clamps that centre and
 * repositions the picture.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PicTray
{
    public class cLibPicBoxViewer : Form
    {
        /// <summary>
        /// Width in pixels of the edge band, measured inward from the window's outer left/top, in
        /// which the mouse pans the picture.
        /// </summary>
        const int conBorderSize = 50;
        /// <summary>
        /// Pixels the view centre moves per qualifying mouse event; it also offsets the mouse
        /// position in the edge test.
        /// </summary>
        const int conMapMoveStep = 5;

        public Form thisForm;
        public PictureBox picTerritoryMap = new PictureBox();
        public Timer tmrMoveMap = new Timer();

        /// <summary>
        /// View centre in picture coordinates; placeMap keeps it far enough from the picture's
        /// edges that the window stays covered when the picture is large enough.
        /// </summary>
        private Point udrMapCenter = new Point();

        /// <summary>
        /// The window shown is thisForm, not this instance; the handlers are attached only after
        /// the first placement.
        /// </summary>
        public cLibPicBoxViewer(Image thisImage, string thisText)
        {

            thisForm = new Form();
            thisForm.Visible = true;
            thisForm.Text = thisText;
            thisForm.Controls.Add(picTerritoryMap);
            // AutoSize is set before the image so the box takes the image's size, and the centre
            // computed below is the image's middle.
            picTerritoryMap.SizeMode = PictureBoxSizeMode.AutoSize;
            picTerritoryMap.Image = thisImage;
            picTerritoryMap.Visible = true;

            udrMapCenter.X = picTerritoryMap.Width / 2;
            udrMapCenter.Y = picTerritoryMap.Height / 2;
            placeMap();


            picTerritoryMap.MouseMove += new System.Windows.Forms.MouseEventHandler(picTerritoryMap_MouseMove);
            thisForm.SizeChanged += new EventHandler(thisForm_SizeChanged);
            tmrMoveMap.Tick += new System.EventHandler(this.tmrMoveMap_Tick);
        }
        private void thisForm_SizeChanged(object sender, EventArgs e)
        {
            placeMap();
        }
        /// <summary>
        /// Sets the window to the picture's width and its height plus 35, which raises SizeChanged,
        /// and then pins the picture to the top-left corner; udrMapCenter is left unchanged.
        /// </summary>
        public void resizeToFitImage()
        {
            thisForm.Width = picTerritoryMap.Width;
            thisForm.Height = picTerritoryMap.Height + 35;
            picTerritoryMap.Left = 0;
            picTerritoryMap.Top = 0;
        }

        /// <summary>
        /// One-shot timer: it turns itself off, so each burst of edge movement causes one
        /// repositioning until the mouse re-arms it.
        /// </summary>
        private void tmrMoveMap_Tick(object sender, EventArgs e)
        {
            tmrMoveMap.Enabled = false;
            placeMap();
        }

        /// <summary>
        /// Clamps the centre to [form/2, picture - form/2] on each axis, then offsets the picture
        /// so that point sits mid-window. Example: picture 1000 wide, form 400, centre 900 becomes
        /// 800 and Left = -800 + 200 = -600, so the picture's right edge meets the window's. If the
        /// picture is narrower than the form, the lower clamp wins and Left becomes 0.
        /// </summary>
        private void placeMap()
        {

            if (udrMapCenter.X > picTerritoryMap.Width - thisForm.Width / 2)
                udrMapCenter.X = picTerritoryMap.Width - thisForm.Width / 2;
            if (udrMapCenter.X < thisForm.Width / 2)
                udrMapCenter.X = thisForm.Width / 2;

            if (udrMapCenter.Y > picTerritoryMap.Height - thisForm.Height / 2)
                udrMapCenter.Y = picTerritoryMap.Height - thisForm.Height / 2;
            if (udrMapCenter.Y < thisForm.Height / 2)
                udrMapCenter.Y = thisForm.Height / 2;

            picTerritoryMap.Left = -udrMapCenter.X + thisForm.Width / 2;
            picTerritoryMap.Top = -udrMapCenter.Y + thisForm.Height / 2;
        }

        private void picTerritoryMap_MouseMove(object sender, MouseEventArgs e)
        {
            Point udrMousePos = new Point();
            // MousePosition is in screen coordinates, so subtracting the form's outer position
            // gives a position relative to the window frame, not the client area.
            udrMousePos.X = MousePosition.X - thisForm.Left - conMapMoveStep;
            udrMousePos.Y = MousePosition.Y - thisForm.Top - conMapMoveStep - 5;

            bool bMoveMap = false;
            // At most one vertical and one horizontal step per event. The centre bounds here are
            // loose; placeMap does the real clamping.
            if (udrMousePos.Y < conBorderSize && udrMapCenter.Y > 0)
            {
                udrMapCenter.Y -= conMapMoveStep;
                bMoveMap = true;
            }
            else if (udrMousePos.Y > thisForm.Height - conBorderSize && udrMapCenter.Y < picTerritoryMap.Height)
            {
                udrMapCenter.Y += conMapMoveStep;
                bMoveMap = true;
            }
            if (udrMousePos.X < conBorderSize && udrMapCenter.X > 0)
            {
                udrMapCenter.X -= conMapMoveStep;
                bMoveMap = true;
            }
            else if (udrMousePos.X > thisForm.Width - conBorderSize && udrMapCenter.X < picTerritoryMap.Width)
            {
                udrMapCenter.X += conMapMoveStep;
                bMoveMap = true;
            }

            if (bMoveMap)
                tmrMoveMap.Enabled = true;
        }
    }
}
