/*
 * Loads the game's pictures and data objects, builds the menu, starts a new game and runs the
 * steps of one turn: rolling the die, drawing suggestions and responses, and passing the turn on.
 * The init methods fill arrays indexed by the suspect, weapon, room and card enums, and later code
 * reads those arrays by the same indices. initColors samples bmpPieces, so initPieces must run
 * before it. NewGame sets the mode to choosing a character and lays out the suspect tray;
 * btnChooseSuspect_Click then resets the suspects and weapons, commits the murder, deals the cards
 * and sets the mode to dealCards. Turn steps hand over through eMode and setDelayTimer: rollDie
 * sets rollDie_animate, the animation sets rollDie_end once the die stops, and rollDie_End shows
 * the moves or ends a computer turn. The drawing methods draw on a copy of the board or die-box
 * image, put the copy in place and dispose of the image it replaced.
 */
using System;
using System.Linq;
using System.Runtime;
using System.Windows.Forms;


using PicTray;

using Wordinator;
using System.Drawing;

namespace Clue_CS2022
{
    public partial class formClue_2022 :  Form
    {
        /// <summary>
        /// Loads the six suspect portraits and builds one classSuspect per suspect, giving each a
        /// reference to this form. bmpSuspects is not created here, so it must already hold at
        /// least six slots.
        /// </summary>
        void initSuspects()
        {
            // Each portrait is a new Bitmap copied from the resource, so MakeTransparent changes
            // that copy and leaves the resource image alone.
            bmpSuspects[(int)enuSuspects.MissScarlet] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.SuspectMissScarlet); bmpSuspects[(int)enuSuspects.MissScarlet].MakeTransparent();
            bmpSuspects[(int)enuSuspects.ColMustard] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.SuspectColMustard); bmpSuspects[(int)enuSuspects.ColMustard].MakeTransparent();
            bmpSuspects[(int)enuSuspects.MrsWhite] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.SuspectMrsWhite); bmpSuspects[(int)enuSuspects.MrsWhite].MakeTransparent();
            bmpSuspects[(int)enuSuspects.RevGreen] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.SuspectRevGreen); bmpSuspects[(int)enuSuspects.RevGreen].MakeTransparent();
            bmpSuspects[(int)enuSuspects.MrsPeacock] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.SuspectMrsPeacock); bmpSuspects[(int)enuSuspects.MrsPeacock].MakeTransparent();
            bmpSuspects[(int)enuSuspects.ProfPlum] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.SuspectProfPlum); bmpSuspects[(int)enuSuspects.ProfPlum].MakeTransparent();

            cSuspects = new classSuspect[6];
            // Fills one classSuspect per enum value up to _numSuspects; the array is sized 6, so _numSuspects must
            // be 6 or higher indices throw.
            for (enuSuspects sName = enuSuspects.MissScarlet; sName < enuSuspects._numSuspects; sName++)
                cSuspects[(int)sName] = new classSuspect(sName, this);
        }
        /// <summary>
        /// Stores where each suspect's AI-level mark sits inside grbSetAI and then draws the marks.
        /// The array is indexed by enum value, but the y values follow the order of the rows in the
        /// group box, about 26 pixels apart: ColMustard at 33 at the top, down to MrsWhite at 164.
        /// drawSuspectAILevel runs only after all six points are set.
        /// </summary>
        void initSetAIGroupBox()
        {
            ptSetAI = new Point[6];
            ptSetAI[(int)enuSuspects.ColMustard] = new Point(240, 33);
            ptSetAI[(int)enuSuspects.ProfPlum] = new Point(240, 59);
            ptSetAI[(int)enuSuspects.RevGreen] = new Point(240, 85);
            ptSetAI[(int)enuSuspects.MrsPeacock] = new Point(240, 112);
            ptSetAI[(int)enuSuspects.MissScarlet] = new Point(240, 138);
            ptSetAI[(int)enuSuspects.MrsWhite] = new Point(240, 164);

            drawSuspectAILevel();
        }
        /// <summary>
        /// Builds the weapon pictures for the selection tray, one classWeapon per weapon, and a
        /// second set of pictures for drawing weapons on the board. bmpWeapons_PicTray is not
        /// created here, so it must already hold six slots.
        /// </summary>
        void initWeapons()
        {
            bmpWeapons_PicTray[(int)enuWeapons.Candlestick] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponCandlestick);
            bmpWeapons_PicTray[(int)enuWeapons.Knife] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponKnife);
            bmpWeapons_PicTray[(int)enuWeapons.LeadPipe] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponLeadPipe);
            bmpWeapons_PicTray[(int)enuWeapons.Revolver] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponRevolver);
            bmpWeapons_PicTray[(int)enuWeapons.Rope] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponRope);
            bmpWeapons_PicTray[(int)enuWeapons.Wrench] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponWrench);

            cWeapons = new classWeapon[6];
            // The loop starts at Knife and stops before _numWeapons, so Knife must be the first
            // enuWeapons value for all six slots to be filled. Unlike suspects and rooms,
            // classWeapon is not given the form.
            for (enuWeapons wName = enuWeapons.Knife; wName < enuWeapons._numWeapons; wName++)
                cWeapons[(int)wName] = new classWeapon(wName);

            bmpWeapons_Board = new Bitmap[6];
            // Board pictures make the colour of their top-left pixel transparent, so each
            // picture's corner must be background colour. Every pixel of that exact colour becomes
            // transparent, including any inside the weapon. The tray pictures above are left
            // opaque.
            bmpWeapons_Board[(int)enuWeapons.Candlestick] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponBoard_Candlestick); bmpWeapons_Board[(int)enuWeapons.Candlestick].MakeTransparent(bmpWeapons_Board[(int)enuWeapons.Candlestick].GetPixel(0, 0));
            bmpWeapons_Board[(int)enuWeapons.Knife] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponBoard_Knife); bmpWeapons_Board[(int)enuWeapons.Knife].MakeTransparent(bmpWeapons_Board[(int)enuWeapons.Knife].GetPixel(0, 0));
            bmpWeapons_Board[(int)enuWeapons.LeadPipe] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponBoard_LeadPipe); bmpWeapons_Board[(int)enuWeapons.LeadPipe].MakeTransparent(bmpWeapons_Board[(int)enuWeapons.LeadPipe].GetPixel(0, 0));
            bmpWeapons_Board[(int)enuWeapons.Revolver] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponBoard_Revolver); bmpWeapons_Board[(int)enuWeapons.Revolver].MakeTransparent(bmpWeapons_Board[(int)enuWeapons.Revolver].GetPixel(0, 0));
            bmpWeapons_Board[(int)enuWeapons.Rope] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponBoard_Rope); bmpWeapons_Board[(int)enuWeapons.Rope].MakeTransparent(bmpWeapons_Board[(int)enuWeapons.Rope].GetPixel(0, 0));
            bmpWeapons_Board[(int)enuWeapons.Wrench] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.WeaponBoard_Wrench); bmpWeapons_Board[(int)enuWeapons.Wrench].MakeTransparent(bmpWeapons_Board[(int)enuWeapons.Wrench].GetPixel(0, 0));
        }
        /// <summary>
        /// Builds one classRoom per room and stores the crime-scene picture for each room. The
        /// pictures are stored as the resource returns them, with no copy and no transparency.
        /// bmpRooms must already exist with nine slots.
        /// </summary>
        void initRooms()
        {
            cRooms = new classRoom[9];
            // Starts at Study and stops before _numRooms, so Study must be the first enuRooms value for
            // all nine slots to be filled.
            for (enuRooms rName = enuRooms.Study; rName < enuRooms._numRooms; rName++)
                cRooms[(int)rName] = new classRoom(rName, this);

            bmpRooms[(int)enuRooms.BallRoom] = the_Game_of_Clue_C__2022.Properties.Resources.CrimeSceneBallRoom;
            bmpRooms[(int)enuRooms.BilliardRoom] = the_Game_of_Clue_C__2022.Properties.Resources.CrimeSceneBilliardRoom;
            bmpRooms[(int)enuRooms.Conservatory] = the_Game_of_Clue_C__2022.Properties.Resources.CrimeSceneConservatory;
            bmpRooms[(int)enuRooms.DiningRoom] = the_Game_of_Clue_C__2022.Properties.Resources.CrimeSceneDiningRoom;
            bmpRooms[(int)enuRooms.Hall] = the_Game_of_Clue_C__2022.Properties.Resources.CrimeSceneHall;
            bmpRooms[(int)enuRooms.Kitchen] = the_Game_of_Clue_C__2022.Properties.Resources.CrimeSceneKitchen;
            bmpRooms[(int)enuRooms.Library] = the_Game_of_Clue_C__2022.Properties.Resources.CrimeSceneLibrary;
            bmpRooms[(int)enuRooms.Lounge] = the_Game_of_Clue_C__2022.Properties.Resources.CrimeSceneLounge;
            bmpRooms[(int)enuRooms.Study] = the_Game_of_Clue_C__2022.Properties.Resources.CrimeSceneStudy;
        }
        /// <summary>
        /// Gives each suspect the colour of the pixel at (5, 5) of its board piece. This needs
        /// initPieces to have run first and every piece to be at least 6 by 6 pixels.
        /// writeSuggestion uses these colours for suspect names. If that pixel is transparent after
        /// MakeTransparent, the colour read is transparent too.
        /// </summary>
        void initColors()
        {
            clrSuspects = new Color[6];
            for (enuSuspects sName = enuSuspects.MissScarlet; sName < enuSuspects._numSuspects; sName++)
                clrSuspects[(int)sName] = bmpPieces[(int)sName].GetPixel(5, 5);
        }
        /// <summary>
        /// Loads the six board pieces as copies of the resources and makes each one transparent.
        /// bmpPieces must already hold six slots.
        /// </summary>
        void initPieces()
        {
            bmpPieces[(int)enuSuspects.MissScarlet] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.Piece_MissScarlet); bmpPieces[(int)enuSuspects.MissScarlet].MakeTransparent();
            bmpPieces[(int)enuSuspects.ColMustard] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.Piece_ColMustard); bmpPieces[(int)enuSuspects.ColMustard].MakeTransparent();
            bmpPieces[(int)enuSuspects.MrsWhite] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.Piece_MrsWhite); bmpPieces[(int)enuSuspects.MrsWhite].MakeTransparent();
            bmpPieces[(int)enuSuspects.RevGreen] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.Piece_RevGreen); bmpPieces[(int)enuSuspects.RevGreen].MakeTransparent();
            bmpPieces[(int)enuSuspects.MrsPeacock] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.Piece_MrsPeacock); bmpPieces[(int)enuSuspects.MrsPeacock].MakeTransparent();
            bmpPieces[(int)enuSuspects.ProfPlum] = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.Piece_ProfPlum); bmpPieces[(int)enuSuspects.ProfPlum].MakeTransparent();
        }
        /// <summary>
        /// Builds three mouse images in cBmpDie, which is the same field initDieImages later
        /// replaces with a seven-slot array; whichever of the two runs last owns the field. Each
        /// image is read from a cached .rBMP file in the working directory when the file exists.
        /// Otherwise it is built from a resource and saved, so the next start can load it instead
        /// of building it.
        /// </summary>
        void initIntroMice()
        {
            cBmpDie = new classRotatedImage[3];
            // The index and extension are appended to this base, so slot 2 reads or writes
            // <working directory>\mouse2.rBMP. The backslash separator is Windows style.
            string sBasePath = System.IO.Directory.GetCurrentDirectory() + @"\mouse";
            {
                for (int i = 0; i < 3; i++)
                {
                    cBmpDie[i] = new classRotatedImage();
                    string sFilename = sBasePath + i.ToString() + ".rBMP";
                    if (System.IO.File.Exists(sFilename)) cBmpDie[i].loadBaseImages(sFilename);
                    else
                    {
                        // Mouse00 is the default and serves slot 0; the switch replaces it only
                        // for slots 1 and 2.
                        Bitmap bmp = the_Game_of_Clue_C__2022.Properties.Resources.Mouse00;
                        switch (i)
                        {
                            case 1: bmp = the_Game_of_Clue_C__2022.Properties.Resources.Mouse01; break;
                            case 2: bmp = the_Game_of_Clue_C__2022.Properties.Resources.Mouse02; break;
                        }
                        cBmpDie[i].createBaseImage(bmp);
                        // The file is written right after it is built, so a missing file is
                        // created on the first run and loaded on later runs. A save that fails
                        // because the directory cannot be written throws here.
                        cBmpDie[i].saveBaseImages(sFilename);
                    }
                }
            }
        }
        /// <summary>
        /// Slot 0 is never filled, so a die value from 1 to 6 indexes cBmpDie directly, as rollDie
        /// and rollDie_animate do. Faces are cached as die1.rBMP to die6.rBMP in the working
        /// directory in the same way as the mouse images.
        /// </summary>
        void initDieImages()
        {
            // Load the die image
            cBmpDie = new classRotatedImage[7];
            string sBasePath = System.IO.Directory.GetCurrentDirectory() + @"\die";
            for (int i = 1; i < 7; i++)
            {
                {
                    cBmpDie[i] = new classRotatedImage();
                    string sFilename = sBasePath + i.ToString() + ".rBMP";
                    if (System.IO.File.Exists(sFilename))
                        cBmpDie[i].loadBaseImages(sFilename);
                    else
                    {
                        // die1 is the default and serves face 1; the switch replaces it for faces
                        // 2 to 6.
                        Bitmap bmp = the_Game_of_Clue_C__2022.Properties.Resources.die1;
                        switch (i)
                        {
                            case 2: bmp = the_Game_of_Clue_C__2022.Properties.Resources.die2; break;
                            case 3: bmp = the_Game_of_Clue_C__2022.Properties.Resources.die3; break;
                            case 4: bmp = the_Game_of_Clue_C__2022.Properties.Resources.die4; break;
                            case 5: bmp = the_Game_of_Clue_C__2022.Properties.Resources.die5; break;
                            case 6: bmp = the_Game_of_Clue_C__2022.Properties.Resources.die6; break;
                        }
                        cBmpDie[i].createBaseImage(bmp);
                        cBmpDie[i].saveBaseImages(sFilename);
                    }
                }
            }
        }
        void initCards()
        {
            cCards = new classCard[21];
            // cCards is sized 21, so enuCards from MissScarlet up to _numCards must span exactly 21
            // values. Unknown is built separately in cCardUnknown and is not in the array.
            for (enuCards card = enuCards.MissScarlet; card < enuCards._numCards; card++)
            {
                // Each card is given this form and its enum value, and it sits at the index of
                // that value, so cCards[(int)card] finds it directly.
                cCards[(int)card] = new classCard(this,card);
            }

            cCardUnknown = new classCard(this, enuCards.Unknown);
        }
        /// <summary>
        /// Adds four top-level items to mnu. File opens New Game and Exit, and Options holds
        /// toggles for the AI and speed group boxes. Help and Developer have no drop-down and act
        /// as soon as the top item itself is clicked. The strip is shown white on black.
        /// </summary>
        void initMenu()
        {
            System.Windows.Forms.ToolStripMenuItem mnuFile;
            System.Windows.Forms.ToolStripMenuItem mnuOptions;
            System.Windows.Forms.ToolStripMenuItem mnuInstructions;
            System.Windows.Forms.ToolStripMenuItem mnuDebugger;

            mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            mnuFile.Text = "&File";
            mnuFile.DropDownItems.Add("&New Game", null, NewGame);
            mnuFile.DropDownItems.Add("E&xit", null, Exit);
            mnu.Items.Add(mnuFile);
            this.Controls.Add(mnu);

            mnuOptions = new System.Windows.Forms.ToolStripMenuItem();
            mnuOptions.Text = "&Options";
            mnuOptions.DropDownItems.Add("set &AI", null, SetAI);
            mnuOptions.DropDownItems.Add("&Speed", null, SetSpeed);
            mnu.Items.Add(mnuOptions);
            this.Controls.Add(mnu);

            mnuInstructions = new System.Windows.Forms.ToolStripMenuItem();
            mnuInstructions.Text = "&Help";
            mnuInstructions.Click += Instructions;
            mnu.Items.Add(mnuInstructions);
            this.Controls.Add(mnu);

            mnuDebugger = new System.Windows.Forms.ToolStripMenuItem();
            mnuDebugger.Text = "&Developer";
            mnuDebugger.Click += MnuDebugger_Click;
            mnu.Items.Add(mnuDebugger);

            mnu.BackColor = System.Drawing.Color.Black;
            mnu.ForeColor = System.Drawing.Color.White;
            mnu.Visible = true;

        }

        /// <summary>
        /// Shows the hidden solution as the window caption of the shared formCodeUpdateJournal
        /// instance, built from the enum names, for example "ProfPlum in the Library with the
        /// Rope".
        /// </summary>
        private void MnuDebugger_Click(object sender, EventArgs e)
        {
            Wordinator.formCodeUpdateJournal.instance.Text = cMurder.eSuspect.ToString() + " in the " + cMurder.eRoom.ToString() + " with the " + cMurder.eWeapon.ToString();
            Wordinator.formCodeUpdateJournal.instance.Show();
        }

        /// <summary>
        /// Creates the instructions form on first use and reuses it after that. ShowDialog blocks
        /// until the dialog is closed, so the size and position below are applied once it has
        /// closed and are in place for each later opening. Example: a 1920 by 1040 work area gives
        /// a 1344 by 728 form at left 288 and top 156.
        /// </summary>
        void Instructions(object sender, EventArgs e)
        {
            if (frmInstructions == null)
                frmInstructions = new formInstructions();

            frmInstructions.ShowDialog();

            frmInstructions.Width = (int)(Screen.PrimaryScreen.WorkingArea.Width * .7);
            frmInstructions.Height = (int)(Screen.PrimaryScreen.WorkingArea.Height * .7);
            frmInstructions.Left = Screen.PrimaryScreen.WorkingArea.Left + (Screen.PrimaryScreen.WorkingArea.Width - frmInstructions.Width) / 2;
            frmInstructions.Top = Screen.PrimaryScreen.WorkingArea.Top + (Screen.PrimaryScreen.WorkingArea.Height - frmInstructions.Height) / 2;
        }
        /// <summary>
        /// Each click flips the speed group box between shown and hidden.
        /// </summary>
        void SetSpeed(object sender, EventArgs e)
        {
            grbSpeed.Visible = !grbSpeed.Visible;
        }
        /// <summary>
        /// Each click flips the AI group box between shown and hidden.
        /// </summary>
        void SetAI(object sender, EventArgs e)
        {
            grbSetAI.Visible = !grbSetAI.Visible;
        }
        /// <summary>
        /// Disposes of the form directly instead of calling Close.
        /// </summary>
        void Exit(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// Passing the tray field by ref lets setPicTrayBackgroundImage replace the tray object
        /// itself, so the lines after it use whatever object the field then holds. The tray is
        /// raised above the board and repainted, and the two option boxes are raised again last so
        /// the tray does not cover them.
        /// </summary>
        public void setUpCLibPicTrayChooseWeapon()
        {
            setPicTrayBackgroundImage(ref cLibPicTrayWeapons);

            cLibPicTrayWeapons.Visible = true;
            cLibPicTrayWeapons.BringToFront();
            cLibPicTrayWeapons.RefreshTrayImage();

            bringControlsUpFront();
        }
        /// <summary>
        /// grbSpeed is raised last, so it sits on top where the two boxes overlap.
        /// </summary>
        void bringControlsUpFront()
        {
            grbSetAI.BringToFront();
            grbSpeed.BringToFront();
        }
        /// <summary>
        /// Same steps as the weapon tray: set the background, show and raise the tray, repaint it,
        /// then raise the option boxes above it.
        /// </summary>
        void setUpCLibPicTrayChooseSuspect()
        {
            setPicTrayBackgroundImage(ref cLibPicTraySuspects);
            cLibPicTraySuspects.Visible = true;
            cLibPicTraySuspects.BringToFront();
            cLibPicTraySuspects.RefreshTrayImage();

            bringControlsUpFront();
        }
        /// <summary>
        /// Puts the form back into the character-choosing state: it clears the accuse button, hides
        /// the room and weapon trays, shows a blank dealing board, sets up the suspect tray, blanks
        /// every note, and shows the button for playing as the selected suspect.
        /// </summary>
        public void NewGame(object sender, EventArgs e)
        {
            eMode = enuMode.chooseCharacter;
            eDealMode = enuDealCardsMode.getReady;

            // reset accuse button
            _btnAccuse.Text = "Accuse";
            AccuseButtonEnabled = false; ;
            // The round counter starts at 1; _nextPlayer adds one each time the turn comes back
            // round to seat 0.
            intNumTurns = 1;

            // turn off the pic trays for Rooms, Weapons
            cLibPicTrayRooms.Visible = cLibPicTrayWeapons.Visible = false;

            bolDisableMouseClickBoard = false;

            btnChooseSuspect.Location = new Point(260, 530);

            // The board control is resized to the blank dealing image, so it keeps that size until
            // something else changes it.
            bmpDealAnimationBoard_Base = AnimateDealCards_getBlankDealCardsImage();
            picBoard.Size = bmpDealAnimationBoard_Base.Size;
            picBoard.Image = bmpDealAnimationBoard_Base;
            picBoard.BringToFront();

            cLibPicTraySuspects.Location = new Point(0, 0);
            cLibPicTraySuspects.Options.Mirror = enuMirror.none;

            cLibPicTraySuspects.Options.makeImagesTransparent = true;  // Specifies that images should be transparent when drawn

            cLibPicTraySuspects.Options.PopUpClickPic = false;                 // These changes are to allow a selection (not a pop up) with the mouse click

            cLibPicTraySuspects.Options.SelectionMode = enuSelectionMode.click;

            // The tray spins around (351, 182) inside a 711 by 491 area. With the ellipse radii
            // below, 280 wide and 124 high, the images move over a span of 560 by 248 pixels
            // around that centre.
            cLibPicTraySuspects.Options.TrayCenter = new Point(351, 182);
            cLibPicTraySuspects.Options.Width = 711; cLibPicTraySuspects.Options.Height = 491;

            cLibPicTraySuspects.Options.Rotation.StepSize = 0.119380520836412;
            cLibPicTraySuspects.Options.Rotation.Interval = 27;
            cLibPicTraySuspects.Options.Rotation.Mode = enuRotationMode.toSelected;

            cLibPicTraySuspects.Options.Ellipse.Angle = 0d;
            cLibPicTraySuspects.Options.Ellipse.Radius_Height = 124; cLibPicTraySuspects.Options.Ellipse.Radius_Width = 280;
            cLibPicTraySuspects.Options.Front.Angle = 1.56765473414131;
            cLibPicTraySuspects.Options.Front.UserSet = enuFrontUserSet.none;

            // Image heights are kept between 35 and 343 pixels and widths between 35 and 300.
            cLibPicTraySuspects.Options.ImageSize.Height_MinMax = new classMinMax(35, 343);
            cLibPicTraySuspects.Options.ImageSize.Width_MinMax = new classMinMax(35, 300);

            cLibPicTraySuspects.Options.Caption.Show = false;
            cLibPicTraySuspects.Options.Caption.Font = new Font("Microsoft Sans Serif", 8.25F);
            cLibPicTraySuspects.Options.Caption.ForeColor = Color.FromArgb(255, 255, 255, 0);
            cLibPicTraySuspects.Options.Caption.BackColor = Color.FromArgb(255, 0, 0, 0);

            // Suspects are reset with MissScarlet before anyone is chosen; btnChooseSuspect_Click
            // resets them again with the chosen suspect.
            resetSuspects(enuSuspects.MissScarlet);
            resetPlayerNotes();

            btnWarnPlayerWhoseTurnItIs.Visible = false;
            // The button text is taken from the tray's current selection, so it has to be set
            // while a selection exists, before the tray is shown.
            setBtnChooseSuspectColorAndText();
            setUpCLibPicTrayChooseSuspect();

            // The choose button is raised above the tray, and the option boxes are raised above
            // everything last.
            btnChooseSuspect.Visible = true;
            btnChooseSuspect.BringToFront();

            bringControlsUpFront();
        }
        /// <summary>
        /// Loads a fresh copy of the blank notebook picture and sets every note, one per suspect
        /// and card, to blank. A note object is created only the first time its slot is empty;
        /// later games reuse the same objects and just blank and redraw them.
        /// </summary>
        void resetPlayerNotes()
        {
            // clear Notebook
            bmpNotebook = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.notebook);
            // reset all notes
            for (enuCards cardID = enuCards.MissScarlet; cardID < enuCards._numCards; cardID++)
            {
                for (enuSuspects sName = enuSuspects.MissScarlet; sName < enuSuspects._numSuspects; sName++)
                {
                    // Each note is given a ref to picNotebook, the suspect whose notes it holds,
                    // and its card.
                    if (cPlayerNotes[(int)sName, (int)cardID] == null) cPlayerNotes[(int)sName, (int)cardID] = new classNote(this, ref picNotebook, enuMode.any, sName, cardID);
                    cPlayerNotes[(int)sName, (int)cardID].Note = enuNote.blank;
                    cPlayerNotes[(int)sName, (int)cardID].setMyImages();
                }
            }
            picNotebook.Image = bmpNotebook;
            picNotebook.Refresh();
        }
        /// <summary>
        /// Builds the accusation from the three trays and shows it on the confirm button. The room
        /// and weapon tray indices are cast straight to the enums, so those trays must list items
        /// in enum order. The suspect index goes through cSuspects, so that tray must follow
        /// cSuspects order. All three trays need a selected image.
        /// </summary>
        void setAccusation()
        {
            cSuggestion.eRoom = (enuRooms)cLibPicTrayRooms.SelectedImage.Index;
            cSuggestion.eSuspect = cSuspects[cLibPicTraySuspects.SelectedImage.Index].eName;
            cSuggestion.eWeapon = (enuWeapons)cLibPicTrayWeapons.SelectedImage.Index;

            btnAccuse_Ok.Text = "I accuse " + cSuggestion.eSuspect.ToString() + "\r\n    in the " + cSuggestion.eRoom.ToString() + "\r\n  with the " + cSuggestion.eWeapon.ToString();
            btnAccuse_Ok.BringToFront();
            btnAccuse_Ok.Visible = true;
        }
        /// <summary>
        /// Keeps cSuggestion in step with the current picks and redraws the bubble only when at
        /// least one of the three parts changed. The room is not picked from a tray: it is always
        /// the room the suspect whose turn it is stands in. Calling this again with the same picks
        /// draws nothing.
        /// </summary>
        void setSuggestion()
        {
            bool bolChanged = false;
            if (cSuggestion.eRoom != cSuspects[intSuspectTurn].eRoom)
            {
                cSuggestion.eRoom = cSuspects[intSuspectTurn].eRoom;
                bolChanged = true;
            }
            if (cSuggestion.eSuspect != cSuspects[cLibPicTraySuspects.SelectedImage.Index].eName)
            {
                cSuggestion.eSuspect = cSuspects[cLibPicTraySuspects.SelectedImage.Index].eName;
                bolChanged = true;
            }
            if (cSuggestion.eWeapon != (enuWeapons)cLibPicTrayWeapons.SelectedImage.Index)
            {
                cSuggestion.eWeapon = (enuWeapons)cLibPicTrayWeapons.SelectedImage.Index;
                bolChanged = true;
            }

            // if changed, Write the Suggestion.
            if (bolChanged) writeSuggestion();
        }

        void writeResponse(enuCards eCard_response, enuSuspects eSuspect_responding)
        {
            Bitmap bmpText;
            Rectangle rectDest, rectSource;
            Bitmap bmpB = new Bitmap(picBoard.Image);
            using (Graphics g = Graphics.FromImage(bmpB))
            {
                //get background
                g.FillRectangle(Brushes.White, new Rectangle(ptResponseBubbleTL.X + 14, ptResponseBubbleTL.Y + 9, 330, 55));

                Font fo = new Font("blackadder itc", 36F);
                int intHeight = 40, intSpacing = intHeight - 5;
                if (eCard_response == enuCards.NoCardShown)
                {
                    bmpText = getTextImage("Sorry, no card", fo, Color.Black);
                    rectDest = new Rectangle(ptResponseBubbleTL.X + 25, ptResponseBubbleTL.Y + 15, bmpText.Width, bmpText.Height);
                    rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                    g.DrawImage(bmpText, rectDest, rectSource, GraphicsUnit.Pixel);
                }
                else
                {
                    bmpText = getTextImage("I have a card", fo, Color.Black);
                    rectDest = new Rectangle(ptResponseBubbleTL.X + 25, ptResponseBubbleTL.Y + 15, bmpText.Width, bmpText.Height);
                    rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                    g.DrawImage(bmpText, rectDest, rectSource, GraphicsUnit.Pixel);

                    Bitmap bmpCard = bmpCardBack;
                    // The card's face is drawn only when a human controls the suspect whose turn
                    // it is, or when the human's suspect is the one responding. When one computer
                    // suspect shows a card to another, the human sees only the card back.
                    if (cSuspects[intSuspectTurn].bolPlayerControlled || eSuspect_responding == getPlayerSuspect().eName) 
                        bmpCard = cCards[(int)eCard_response].cBmp.getImage(0);
                    // The card is scaled to 120 pixels wide and keeps its proportions; a 200 by
                    // 300 picture becomes 120 by 180. Its top edge sits at the bubble's bottom
                    // edge, at x 287.
                    int newWidth = 120, newHeight = (int)((double)bmpCard.Height / (double)bmpCard.Width * newWidth);
                    rectDest = new Rectangle(287, ptResponseBubbleTL.Y + bmpResponseBubble.Height, newWidth, newHeight);
                    rectSource = new Rectangle(0, 0, bmpCard.Width, bmpCard.Height);
                    g.DrawImage(bmpCard, rectDest, rectSource, GraphicsUnit.Pixel);

                }
                // Both branches assign bmpText, so one Dispose covers the text picture either way.
                bmpText.Dispose();
            }
            // The image replaced is a copy drawn for this suggestion, which nothing else holds.
            Image imgOld = picBoard.Image;
            picBoard.Image = bmpB;
            imgOld.Dispose();
            picBoard.Refresh();
        }
        void writeSuggestion()
        {
            Bitmap bmpText;
            Rectangle rectDest, rectSource;
            Bitmap bmpB = new Bitmap(picBoard.Image);
            using (Graphics g = Graphics.FromImage(bmpB))
            {
                //get background
                g.FillRectangle(Brushes.White, new Rectangle(ptSuggestionBubbleTL.X + 54, ptSuggestionBubbleTL.Y + 9, 335, 280));

                Font fo = new Font("blackadder itc", 36F);
                int intHeight = 45, intSpacing = intHeight, intRow = 0, intIndentSuggested = 50;
                int intIndentItem = 140;
                bmpText = getTextImage("I suggest", fo);
                rectDest = new Rectangle(ptSuggestionBubbleTL.X + intIndentSuggested, ptSuggestionBubbleTL.Y + intRow, bmpText.Width, bmpText.Height);
                rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                g.DrawImage(bmpText, rectDest, rectSource, GraphicsUnit.Pixel);
                bmpText.Dispose();

                // Right alignment takes the text width off the bubble's right edge. With the
                // bubble at x 400 and 400 wide, the right edge is 800, so a 150-pixel-wide name
                // starts at x 650.
                Rectangle rectFreeSpace = new Rectangle(ptSuggestionBubbleTL, bmpSuggestionBubble.Size);
                // MrsWhite's name is always drawn in gray; every other suspect's name uses the
                // colour sampled from its piece in initColors.
                bmpText = getTextImage(cSuggestion.eSuspect.ToString(), fo, cSuggestion.eSuspect == enuSuspects.MrsWhite ? Color.Gray : clrSuspects[(int)cSuggestion.eSuspect]);
                rectDest = new Rectangle(rectFreeSpace.Right - bmpText.Width, ptSuggestionBubbleTL.Y + intRow + intSpacing + 10, bmpText.Width, bmpText.Height);
                rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                g.DrawImage(bmpText, rectDest, rectSource, GraphicsUnit.Pixel);
                bmpText.Dispose();

                bmpText = getTextImage("in the", fo);
                rectDest = new Rectangle(ptSuggestionBubbleTL.X + intIndentSuggested, ptSuggestionBubbleTL.Y + intRow + 2 * intSpacing, bmpText.Width, bmpText.Height);
                rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                g.DrawImage(bmpText, rectDest, rectSource, GraphicsUnit.Pixel);
                bmpText.Dispose();

                bmpText = getTextImage(cSuggestion.eRoom.ToString(), fo);
                rectDest = new Rectangle(rectFreeSpace.Right - bmpText.Width, ptSuggestionBubbleTL.Y + intRow + 3 * intSpacing, bmpText.Width, bmpText.Height);
                rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                g.DrawImage(bmpText, rectDest, rectSource, GraphicsUnit.Pixel);
                bmpText.Dispose();

                bmpText = getTextImage("with the", fo);
                rectDest = new Rectangle(ptSuggestionBubbleTL.X + intIndentSuggested, ptSuggestionBubbleTL.Y + intRow + 4 * intSpacing, bmpText.Width, bmpText.Height);
                rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                g.DrawImage(bmpText, rectDest, rectSource, GraphicsUnit.Pixel);
                bmpText.Dispose();

                bmpText = getTextImage(cSuggestion.eWeapon.ToString(), fo);
                rectDest = new Rectangle(ptSuggestionBubbleTL.X + intIndentItem, ptSuggestionBubbleTL.Y + intRow + 5 * intSpacing, bmpText.Width, bmpText.Height);
                rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                g.DrawImage(bmpText, rectDest, rectSource, GraphicsUnit.Pixel);
                bmpText.Dispose();
            }
            // Unlike writeResponse, this does not call Refresh, so the board repaints only when
            // the control next invalidates. The image replaced is a copy drawn for this
            // suggestion, which nothing else holds.
            Image imgOld = picBoard.Image;
            picBoard.Image = bmpB;
            imgOld.Dispose();
        }

        /// <summary>
        /// The button text follows the caption of the selected tray image, for example "Play as "
        /// followed by that caption.
        /// </summary>
        void setBtnChooseSuspectColorAndText()
        {
            btnChooseSuspect.Text = "Play as " + cLibPicTraySuspects.SelectedImage.caption;
        }

        /// <summary>
        /// Starts the game with the suspect picked in the tray. The steps run in this order:
        /// suspects are reset around the picked suspect, weapons are reset, the murder is
        /// committed, and the cards are dealt. Only after all of these is the mode set to
        /// dealCards.
        /// </summary>
        private void btnChooseSuspect_Click(object sender, EventArgs e)
        {
            int intIndex = cLibPicTraySuspects.SelectedImage.Index;

            resetSuspects(cSuspects[intIndex].eName);
            resetWeapons();
            commitMurder();
            dealCards();
            
            eMode = enuMode.dealCards;
        }

        /// <summary>
        /// Only suspects not controlled by a human get setAI; the human's suspect is left as it is.
        /// </summary>
        void setSuspectsAI()
        {
            for (int i = 0; i < cSuspects.Length; i++)
                if(!cSuspects[i].bolPlayerControlled)
                    cSuspects[i].setAI();
        }

        /// <summary>
        /// Puts a plain copy of the baize, at the baize's own size, into the die box. The null
        /// check covers the first call, when the box has no image yet.
        /// </summary>
        void eraseDie()
        {
            // Every die box image is a copy made for the box, so the one replaced is disposed.
            Image imgOld = picDieBox.Image;
            picDieBox.Image = new Bitmap(bmpBaize);
            if (imgOld != null) imgOld.Dispose();
        }

        /// <summary>
        /// The face is decided here, before the animation, so setAllowableMoves can read
        /// intDieValue as soon as the die stops. The die is thrown from the left edge of the box
        /// to the right.
        /// </summary>
        public void rollDie()
        {
            RollDieButtonEnabled = false;
            eraseDie();

            // NextDouble times 1000 truncates to a whole number from 0 to 999, and the remainder
            // mod 6 plus one gives 1 to 6. For example, 0.4567 gives 456, and 456 mod 6 is 0, so
            // the face is 1.
            cRollDieInfo.intDieValue = (int)(rnd.NextDouble() * 1000) % 6 + 1;
            // The width of the upright face is also used as the height limit below, so the die
            // pictures are treated as square.
            cRollDieInfo.intDieWidth = cBmpDie[cRollDieInfo.intDieValue].getImage(0).Width;
            // The die's top-left corner stays inside these limits, so the whole die stays in the box.
            cRollDieInfo.intRightMost = picDieBox.Width - cRollDieInfo.intDieWidth;
            cRollDieInfo.intLowerMost = picDieBox.Height - cRollDieInfo.intDieWidth;
            // The die starts on the left edge at a random height from 0 up to the lowest row where
            // it still fits.
            cRollDieInfo.ptDie = new Point(0, (int)(rnd.NextDouble() * cRollDieInfo.intLowerMost));

            // The speed is 50% to 100% of intMaxVel, at an angle within 45 degrees of straight
            // right.
            cRollDieInfo.intMaxVel = 40;
            cRollDieInfo.dblVel = cRollDieInfo.intMaxVel * (0.5 + rnd.NextDouble() * 0.5);
            // The angle runs from minus a quarter pi to plus a quarter pi radians. For example, a
            // speed of 30 at 0.3 radians splits into about 28.66 across and 8.87 down.
            cRollDieInfo.dblAngle = (rnd.NextDouble() - 0.5) * Math.PI / 2;
            cRollDieInfo.dblXVel = cRollDieInfo.dblVel * Math.Cos(cRollDieInfo.dblAngle);
            cRollDieInfo.dblYVel = cRollDieInfo.dblVel * Math.Sin(cRollDieInfo.dblAngle);
            // Each frame keeps 90% of the speed, so the die stops after about 30 frames.
            cRollDieInfo.dblVelocityAttenuationFactor = 0.9;

            // The turn starts at a random one of the 16 rotation slots that rollDie_animate reads.
            cRollDieInfo.intImageIndex = (int)(rnd.NextDouble() * 1000) % 16;
            cRollDieInfo.intRollCount = 0;
            // The face shown while rolling starts as the real face and first changes on the third
            // frame.
            cRollDieInfo.intRollAnimation = cRollDieInfo.intDieValue;

            eMode = enuMode.rollDie_animate;
        }

        /// <summary>
        /// Draws one frame per delay tick: the die moves, bounces off the edges of picDieBox,
        /// slows down and turns, showing a random face, until it stops on intDieValue.
        /// </summary>
        void rollDie_animate()
        {
            // Each frame runs these steps in order: move, bounce, slow down, pick a picture, then
            // draw. The checks below assume the die was inside the box before it moved.
            cRollDieInfo.intRollCount++;
            // The speeds are truncated to whole pixels, so a component smaller than 1, such as
            // 0.8, moves nothing along that axis.
            cRollDieInfo.ptDie = new Point(cRollDieInfo.ptDie.X + (int)cRollDieInfo.dblXVel, cRollDieInfo.ptDie.Y + (int)cRollDieInfo.dblYVel);

            // A die past an edge is put back on it and its speed across that edge is reversed.
            if (cRollDieInfo.ptDie.X > cRollDieInfo.intRightMost) { cRollDieInfo.ptDie.X = cRollDieInfo.intRightMost; cRollDieInfo.dblXVel = -cRollDieInfo.dblXVel; }
            if (cRollDieInfo.ptDie.X < 0) { cRollDieInfo.ptDie.X = 0; cRollDieInfo.dblXVel = -cRollDieInfo.dblXVel; }
            if (cRollDieInfo.ptDie.Y > cRollDieInfo.intLowerMost) { cRollDieInfo.ptDie.Y = cRollDieInfo.intLowerMost; cRollDieInfo.dblYVel = -cRollDieInfo.dblYVel; }
            if (cRollDieInfo.ptDie.Y < 0) { cRollDieInfo.ptDie.Y = 0; cRollDieInfo.dblYVel = -cRollDieInfo.dblYVel; }

            cRollDieInfo.dblXVel *= cRollDieInfo.dblVelocityAttenuationFactor;
            cRollDieInfo.dblYVel *= cRollDieInfo.dblVelocityAttenuationFactor;
            // dblVel is scaled by the same factor as both components. Bounces only flip signs, so
            // dblVel stays the overall speed, and the stop test relies on that.
            cRollDieInfo.dblVel *= cRollDieInfo.dblVelocityAttenuationFactor;

            // Below one pixel per frame the die has stopped and shows its real face, upright.
            bool bolStopped = cRollDieInfo.dblVel < 1;
            if (bolStopped)
                cRollDieInfo.bmpCurrent = cBmpDie[cRollDieInfo.intDieValue].getImage(0);
            else
            {
                // The die turns one rotation slot per frame, and the face changes every third
                // frame.
                cRollDieInfo.intImageIndex = (cRollDieInfo.intImageIndex + 1) % 16;
                if (cRollDieInfo.intRollCount % 3 == 0) cRollDieInfo.intRollAnimation = (int)(rnd.NextDouble() * 1000) % 6 + 1;
                cRollDieInfo.bmpCurrent = cBmpDie[cRollDieInfo.intRollAnimation].getImage(cRollDieInfo.intImageIndex);
            }

            // The baize is stretched to the box, so the die is on baize wherever it goes.
            Bitmap bmpDieBox = new Bitmap(bmpBaize, picDieBox.Width, picDieBox.Height);
            using (Graphics g = Graphics.FromImage(bmpDieBox))
            {
                g.DrawImage(cRollDieInfo.bmpCurrent, new Rectangle(cRollDieInfo.ptDie, cRollDieInfo.bmpCurrent.Size));
            }
            Image imgOld = picDieBox.Image;
            picDieBox.Image = bmpDieBox;
            imgOld.Dispose();
            picDieBox.Refresh();

            // Once the die stops, the mode moves on to rollDie_end; otherwise the delay timer is
            // set again with 30 to schedule the next frame.
            if (bolStopped)
                eMode = enuMode.rollDie_end;
            else
                setDelayTimer(30);
        }

        /// <summary>
        /// Shows where the die lets the current suspect go. A human then clicks one of the shown
        /// tiles; a computer suspect picks its tile on the next delay tick, or ends its turn when
        /// it has nowhere to go.
        /// </summary>
        void rollDie_End()
        {
            // setAllowableMoves returns true when the die leaves the suspect nowhere to go.
            // drawBoard then shows whatever moves it marked.
            bool bolNoMoves = cSuspects[intSuspectTurn].setAllowableMoves();
            drawBoard();
            eMode = enuMode.showAllowableMoves;
            // A human suspect stays in showAllowableMoves until a tile is clicked. A computer
            // suspect either ends its turn at once when it has no moves, or gets a 1000 delay
            // before its move is made.
            if (!cSuspects[intSuspectTurn].bolPlayerControlled)
            {
                if (bolNoMoves)
                    eMode = enuMode.endTurn;
                else
                    setDelayTimer(1000);
            }
        }

        /// <summary>
        /// Only sets AutoRepeat on the ticket. The turn itself changes in _nextPlayer, which
        /// tmrNextPlayer_Tick calls after clearing AutoRepeat, so each request runs it once.
        /// </summary>
        public void nextPlayer()
        {
            cEventTicket_NextPLayer.AutoRepeat = true;
        }
        private void tmrNextPlayer_Tick(object sender, EventArgs e)
        {
            cEventTicket_NextPLayer.AutoRepeat = false;
            _nextPlayer();
        }

        /// <summary>
        /// Ends the current turn and gives the next suspect who is not eliminated the move, then
        /// sets the mode to warn the player whose turn it is.
        /// </summary>
        private void _nextPlayer()
        {
            // Enable the end Turn button
            EndTurnButtonEnabled = true;

            // Reset accuse button
            _btnAccuse.Text = "Accuse";

            RollDieButtonEnabled = true;

            // The die box and the outgoing suspect's marked moves are cleared before the board is
            // redrawn, so the old highlights do not carry over.
            eraseDie();

            cSuspects[intSuspectTurn].resetAllowableMoves();
            drawBoard();
            
            // Advance the player turn - skipping eliminated suspects
            do{
                // The turn wraps after the last seat; going from seat 5 to seat 0 also adds one to
                // intNumTurns.
                intSuspectTurn = (intSuspectTurn + 1) % (int)enuSuspects._numSuspects;
                // Count a new round when the turn comes round to the first seat again, even when
                // its suspect is eliminated and skipped.
                if (intSuspectTurn == 0)
                    intNumTurns++;
            } while (cSuspects[intSuspectTurn].bolEliminated);

            // The suspect whose turn it is must move
            cSuspects[intSuspectTurn].bolMustMove = true;

            RollDieButtonEnabled = true;
            // Suggesting is allowed only when the incoming suspect's bolCanSuggest is set.
            SuggestButtonEnabled = cSuspects[intSuspectTurn].bolCanSuggest;

            // The new suspect starts with no suggestion made and no marked moves until it rolls.
            cSuspects[intSuspectTurn].bolHasNotYetMadeASuggestionThisTurn = true;
            cSuspects[intSuspectTurn].resetAllowableMoves();

            eMode = enuMode.warnPlayerNextTurn;
        }

        /// <summary>
        /// Rebuilds the board image at the board control's size from bmpGameBoard, with the
        /// notebook drawn to its right, which removes the turn warning from the picture. The
        /// notebook goes at bmpBoard's width plus 5, so a 700-pixel-wide board puts it at x 705.
        /// The notebook is drawn from a copy that is disposed once it has been drawn.
        /// </summary>
        void eraseWarnPlayerWhoseTurnItIs()
        {
            Bitmap bmpB = new Bitmap(picBoard.Width,picBoard.Height);
            using (Graphics g = Graphics.FromImage(bmpB))
            {
                g.DrawImage(bmpGameBoard, new Point(0, 0));
                using (Bitmap bmpNotebookCopy = new Bitmap(picNotebook.Image)) g.DrawImage(bmpNotebookCopy, new Point(bmpBoard.Width + 5, 0));

            }
            picBoard.Image = bmpB;
            picBoard.Refresh();
        }
    }
}
