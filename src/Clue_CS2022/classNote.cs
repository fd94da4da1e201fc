/*
 * Represents one cell of the notebook grid, where a suspect's column crosses a card's row, showing
 * that suspect's box marked blank, check, question or X. Its 25x25 tile is built from three
 * layers: the form's clean notebook at the cell's position, the suspect overlay and the mark. A
 * second copy of the tile adds the highlight overlay. The overlay bitmaps are static, loaded by
 * the first note constructed and shared by all notes. draw and highlight paint the tile onto a
 * copy of the PictureBox image and swap it in, releasing the old image unless it is the form's
 * bmpNotebook.
 */
using System.Drawing;
using System.Windows.Forms;
using Properties = the_Game_of_Clue_C__2022.Properties;

namespace Clue_CS2022
{
    public class classNote
    {
        public enuNote              eNote;
        private enuSuspects         eSuspect;
        private enuCards            eCard;
        private formClue_2022       mainForm;
        private PictureBox          picBox;

        public enuMode              eMode;
        public Point                pt;

        private Bitmap              bmpMyself;
        private Bitmap              bmpMyHighlight;

        /// <summary>
        /// Indexed by enuSuspects and enuNote values; initImages loads all of them together, and it
        /// runs only while bmpSuspects is null.
        /// </summary>
        private static Bitmap[]     bmpSuspects;
        private static Bitmap[]     bmpNotes;
        private static Bitmap       bmpHighlight;
        /// <summary>
        /// Starts true, but the constructor's call to setMyImages clears it; the Note setter raises
        /// it again so the next draw or highlight rebuilds the tile.
        /// </summary>
        public bool                 bolUpdateImage = true;

        public classNote(formClue_2022 MainForm, ref PictureBox picField, enuMode Mode, enuSuspects Suspect, enuCards Card)
        {
            mainForm = MainForm;
            picBox = picField;
            eMode = Mode;
            eSuspect = Suspect;
            eCard = Card;

            if (bmpSuspects == null)
                initImages();   
            
            // placeButton fixes pt and then builds the images, so the form's bmpNotebook must
            // already exist when a note is created.
            placeButton();
            return;
        }

        private void initImages()
        {
            bmpSuspects = new Bitmap[(int)enuSuspects._numSuspects];
            bmpSuspects[(int)enuSuspects.ColMustard] = new Bitmap(Properties.Resources.noteBox_ColMustard);
                bmpSuspects[(int)enuSuspects.ColMustard].MakeTransparent();
            bmpSuspects[(int)enuSuspects.MissScarlet] = new Bitmap(Properties.Resources.noteBox_MissScarlet);
                bmpSuspects[(int)enuSuspects.MissScarlet].MakeTransparent();
            bmpSuspects[(int)enuSuspects.MrsPeacock] = new Bitmap(Properties.Resources.noteBox_MrsPeacock);
                bmpSuspects[(int)enuSuspects.MrsPeacock].MakeTransparent();
            bmpSuspects[(int)enuSuspects.MrsWhite] = new Bitmap(Properties.Resources.noteBox_MrsWhite);
                bmpSuspects[(int)enuSuspects.MrsWhite].MakeTransparent();
            bmpSuspects[(int)enuSuspects.ProfPlum] = new Bitmap(Properties.Resources.noteBox_ProfPlum);
                bmpSuspects[(int)enuSuspects.ProfPlum].MakeTransparent();
            bmpSuspects[(int)enuSuspects.RevGreen] = new Bitmap(Properties.Resources.noteBox_RevGreen);
                bmpSuspects[(int)enuSuspects.RevGreen].MakeTransparent();

            bmpNotes = new Bitmap[(int)enuNote._numNotes];
            bmpNotes[(int)enuNote.blank] = new Bitmap(Properties.Resources.noteBox_blank);
                bmpNotes[(int)enuNote.blank].MakeTransparent();
            bmpNotes[(int)enuNote.check] = new Bitmap(Properties.Resources.noteBox_check);
                bmpNotes[(int)enuNote.check].MakeTransparent();
            bmpNotes[(int)enuNote.question] = new Bitmap(Properties.Resources.noteBox_questionMark);
                bmpNotes[(int)enuNote.question].MakeTransparent();
            bmpNotes[(int)enuNote.X] = new Bitmap(Properties.Resources.noteBox_X);
                bmpNotes[(int)enuNote.X].MakeTransparent();

            bmpHighlight = new Bitmap(Properties.Resources.noteBox_highlight);
                bmpHighlight.MakeTransparent();
        }

        private void placeButton()
        {
            // Rows within a group are 26 to 28 pixels apart, with larger gaps between the suspect,
            // weapon and room groups. A card not listed, such as Unknown, keeps y at 0.
            int intY = 0;

            switch (eCard)
            {
                case enuCards.ColMustard:
                    intY = 39;
                    break;
                case enuCards.ProfPlum:
                    intY = 65;
                    break;
                case enuCards.RevGreen:
                    intY = 91;
                    break;
                case enuCards.MrsPeacock:
                    intY = 119;
                    break;
                case enuCards.MissScarlet:
                    intY = 145;
                    break;
                case enuCards.MrsWhite:
                    intY = 171;
                    break;
                case enuCards.Knife:
                    intY = 221;
                    break;
                case enuCards.Candlestick:
                    intY = 247;
                    break;
                case enuCards.Revolver:
                    intY = 273;
                    break;
                case enuCards.Rope:
                    intY = 301;
                    break;
                case enuCards.LeadPipe:
                    intY = 327;
                    break;
                case enuCards.Wrench:
                    intY = 353;
                    break;
                case enuCards.Hall:
                    intY = 403;
                    break;
                case enuCards.Lounge:
                    intY = 429;
                    break;
                case enuCards.DiningRoom:
                    intY = 455;
                    break;
                case enuCards.Kitchen:
                    intY = 483;
                    break;
                case enuCards.BallRoom:
                    intY = 509;
                    break;
                case enuCards.Conservatory:
                    intY = 535;
                    break;
                case enuCards.BilliardRoom:
                    intY = 563;
                    break;
                case enuCards.Library:
                    intY = 589;
                    break;
                case enuCards.Study:
                    intY = 615;
                    break;
            }

            //Start at x-coord of the 1st column and increment by 25 for each column.
            int x = 240 + ((int)eSuspect * 25);
            pt = new Point(x, intY);

            setMyImages();
        }

    /** Properties */

        public enuSuspects Suspect
        {
            get
            {
                return (eSuspect);
            }
        }

        public enuCards Card
        {
            get
            {
                return (eCard);
            }
        }

        public enuNote Note
        {
            get
            {
                return (eNote);
            }
            set
            {
                // Setting the same value leaves the cached tile in place. Writing eNote directly
                // skips the flag, so the tile keeps the old mark until it is rebuilt.
                if (eNote != value)
                {
                    eNote = value;
                    bolUpdateImage = true;
                }
            }
        }

        public void draw()
        {
            // Nothing is drawn unless the form is in this note's mode or the note accepts any
            // mode.
            if (mainForm.eMode != eMode && eMode != enuMode.any)
            { return; }

            if (bmpMyself == null || bmpMyHighlight == null || bolUpdateImage == true) setMyImages();
            Bitmap tempMap = new Bitmap(picBox.Image);

            using (Graphics gr = Graphics.FromImage(tempMap))
                gr.DrawImage(bmpMyself, pt);

            // The old image is released unless it is the clean notebook the form keeps.
            Image imgOld = picBox.Image;
            picBox.Image = tempMap;
            if (imgOld != mainForm.bmpNotebook) imgOld.Dispose();
            // Only draw repaints the box; highlight leaves the refresh to its caller.
            picBox.Refresh();
        }

        public void highlight()
        {
            if (mainForm.eMode != eMode && eMode != enuMode.any)
            { return; }

            if (bmpMyself == null || bmpMyHighlight == null || bolUpdateImage == true) setMyImages();
            Bitmap tempMap = new Bitmap(picBox.Image);

            using (Graphics gr = Graphics.FromImage(tempMap))
                gr.DrawImage(bmpMyHighlight, pt);

            Image imgOld = picBox.Image;
            picBox.Image = tempMap;
            // The only image kept back from disposal is the form's clean notebook, so any other
            // image in the box is released on each swap.
            if (imgOld != mainForm.bmpNotebook) imgOld.Dispose();
        }

        public void setMyImages()
        {
            bolUpdateImage = false;

            // The previous tiles are disposed before being replaced, because each note keeps its
            // own pair and they are only ever drawn onto copies.
            if (bmpMyself != null) bmpMyself.Dispose();
            bmpMyself = new Bitmap(25, 25);
            using (Graphics gr = Graphics.FromImage(bmpMyself))
            {
                // Copies the 25x25 area of the notebook at pt into the tile's origin, so the tile
                // shows the clean background under the cell before the overlays go on.
                Rectangle dstRec = new Rectangle(pt.X, pt.Y, 25, 25);
                Rectangle srcRec = new Rectangle(0, 0, 25, 25);

                gr.DrawImage(mainForm.bmpNotebook, srcRec, dstRec, GraphicsUnit.Pixel);
                // The suspect overlay goes down first and the mark second, so the mark is drawn on
                // top.
                gr.DrawImage(bmpSuspects[(int)eSuspect], new Point(0, 0));
                gr.DrawImage(bmpNotes[(int)eNote], new Point(0, 0));
            }

            if (bmpMyHighlight != null) bmpMyHighlight.Dispose();
            // The highlight copy starts from the finished tile, so it shows the same mark with the
            // highlight overlay added.
            bmpMyHighlight = new Bitmap(bmpMyself);
            using (Graphics gr = Graphics.FromImage(bmpMyHighlight))
                gr.DrawImage(bmpHighlight, new Point(0, 0));
        }
    }
}
