/*
 * Builds and runs the main game window. The constructor loads the board and notebook images,
 * places the controls and schedules a one-shot "Init" ticket. That ticket's handler runs every
 * setup routine in order, advancing a progress bar after each one, then commits the murder, deals
 * the cards and switches into the introduction animation. From then on a shared "Delay" ticket
 * drives play: setDelayTimer scales a wait by the speed factor and reschedules it, and
 * tmrDelay_Tick dispatches on the current mode. Picture-tray rotation ticks and the auto-proceed
 * tick also branch on the mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SpriteEditor_2017;
using Wordinator;
using Properties = the_Game_of_Clue_C__2022.Properties;

namespace Clue_CS2022
{
    public partial class formClue_2022 : Form
    {
        public const double dblTwoPi = 2 * Math.PI;

        /// <summary>
        /// Set by the constructor, true only when the working directory equals one fixed path.
        /// </summary>
        public bool bolDebug = false;
        /// <summary>
        /// Filled in by tmrInit_Tick as "AI test results.txt" inside the working directory.
        /// </summary>
        public string strDebugFilename;

        public PicTray.classMath cLibMath = new PicTray.classMath();
        public PictureBox picBoard = new PictureBox();

        public classButton[] cButtons;

        public Size sz;

        private Bitmap bmpBaize = Properties.Resources.baize;

        public Bitmap bmpBoard;
        public Bitmap bmpSuggestionBoard;
        public Bitmap bmpGameBoard;
        public Bitmap bmpDealAnimationBoard;
        public Bitmap bmpDealAnimationBoard_Base;
        private Bitmap bmpSuggestionBubble = Properties.Resources.SuggestionBubble;
        private formInstructions frmInstructions;
        private Bitmap bmpResponseBubble;
        public Bitmap bmpNotebook;
        private Bitmap bmpCardBack = Properties.Resources.cardback;
        public classCard cCardUnknown;
        public classCard[] cCards;
        private Bitmap bmpBannerNoCard = Properties.Resources.NoCardsToShow;
        private Bitmap bmpBannerCardToShow = Properties.Resources.CanShowACard;
        private Rectangle recBannerButton;
        public classSuspect[] cSuspects;
        public classRoom[] cRooms;
        public classWeapon[] cWeapons;
        /// <summary>
        /// These arrays hold six suspect and six weapon slots and nine room slots, which is the
        /// count the room tray loop in tmrInit_Tick walks through.
        /// </summary>
        public Bitmap[] bmpPieces = new Bitmap[6];
        public Bitmap[] bmpSuspects = new Bitmap[6];
        public Color[] clrSuspects;
        public Bitmap[] bmpWeapons_PicTray = new Bitmap[6];
        public Bitmap[] bmpWeapons_Board = new Bitmap[6];
        public Bitmap[] bmpRooms = new Bitmap[9];
        public enuCards[] eValidPlayerResponseCards;

        /// <summary>
        /// One row per suspect; the 21 columns equal 6 + 6 + 9, the suspect, weapon and room slot
        /// counts above.
        /// </summary>
        private classNote[,] cPlayerNotes = new classNote[6, 21];
        private classNote cMouseOverNote;
        private enuMode _eMode = enuMode.chooseCharacter;
        private string strCardsDealt;

        private Point[] ptAnimationTypeStackPos;

        private classMoveAnimationInfo cMoveAnimationInfo = new classMoveAnimationInfo();

        private Point ptMouseTile; // mouse over.
        public Point ptBoardTL = new Point(26, 7); // pixels from mouse over board (top left corner) to board image (top left corner).
        private Point ptMousePos;

        private bool _bolDisableMouseClickBoard = false; // Flow of the game code.

        private Point[] ptSetAI;

        private Point[] ptRoomCenters;

        private Point ptSuggestionBubbleTL;

        private Point ptResponseBubbleTL;

        public int intSuspectTurn;

        private bool bolHideOptions;

        private Label lblInitializing = new Label();

        private PictureBox picPlayerCards = new PictureBox();

        public bool bolAutoProceed = false;

        public int intNumTurns = 0;

        private int intBaseAutoProceedInterval = 3500;

        /// <summary>
        /// Multiplies every wait passed to setDelayTimer, so 1.0 keeps a 100 ms request at 100 ms
        /// and 0.5 makes it 50 ms.
        /// </summary>
        private double dblSpeedFactor = 1.0;

        public classRollDieInfo cRollDieInfo = new classRollDieInfo();

        public classSuggestionAnimation cSuggestionAnimation = new classSuggestionAnimation();
        public classAnimationSummons cAnimationSummonWeapon = new classAnimationSummons();
        public classAnimationSummons cAnimationSummonSuspect = new classAnimationSummons();

        public classAnimationSecretPassge cAnimationSecretPassage = new classAnimationSecretPassge();

        public classIntro_Animation cAnimationIntro = new classIntro_Animation();

        public classMurder cMurder = new classMurder();
        public classMurder cSuggestion = new classMurder();

        public classAnimateDealCards cAnimateDealCards = new classAnimateDealCards();

        public classAccusation_Animation cAnimationAccusation = new classAccusation_Animation();

        private Color clrFloodlights = Color.Red;
        private Bitmap bmpFloodlights;

        private Color clrField = Color.Blue;

        private Brush brFloodlights;

        private int _intSizeFloodlights = 40;

        private bool bolInit = false;
        private bool bolActivated = false;

        private bool _bolSuggestButtonEnabled = false;
        private bool _bolAccuseButtonEnabled = false;
        private bool _bolEndTurnButtonEnabled = false;
        private bool _bolRollDieButtonEnabled = false;

        public bool bolDisableMouseClickBoard
        {
            get { return _bolDisableMouseClickBoard; }
            set { _bolDisableMouseClickBoard = value; }
        }

        private System.ComponentModel.IContainer components = null;

        private GroupBox grbControls;
        private buttonColoredEnabled _btnSuggest;
        private buttonColoredEnabled _btnAccuse;
        private buttonColoredEnabled _btnEndTurn;
        private buttonColoredEnabled _btnRollDie;
        private PictureBox picDieBox;
        private Button btnChooseSuspect;
        private Button btnWarnPlayerWhoseTurnItIs;
        private Panel pnlNotebook;
        private PictureBox picNotebook;
        private GroupBox grbSetAI;
        private GroupBox grbSpeed;
        private HScrollBar hsbSpeed;
        private CheckBox chkSpeed_AutoProceed;
        private Button btnAccuse_Ok;
        private Panel pnlControls;
        public classRotatedImage[] cBmpDie;

        private Button[] btnPlayerResponse = new Button[3];

        public ProgressBar proBar = new ProgressBar();

        MenuStrip mnu = new MenuStrip();

        public Label lblSizer = new Label();

        public PicTray.classPicTray_V2 cLibPicTraySuspects = new PicTray.classPicTray_V2();

        public PicTray.classPicTray_V2 cLibPicTrayWeapons = new PicTray.classPicTray_V2();

        public PicTray.classPicTray_V2 cLibPicTrayRooms = new PicTray.classPicTray_V2();

        /// <summary>
        /// Created and quit in tmrInit_Tick, so it stays idle until setDelayTimer reschedules it;
        /// tmrDelay_Tick is its handler.
        /// </summary>
        public classEventController.classEventTicket cEventTicket_Delay = null;

        public classEventController.classEventTicket cEventTicket_AutoProceed = null;

        /// <summary>
        /// Created only once in tmrInit_Tick and quit immediately, so it fires only after something
        /// reschedules it.
        /// </summary>
        public classEventController.classEventTicket cEventTicket_NextPLayer = null;

        /// <summary>
        /// Created by the constructor with AutoRepeat on; its first tick switches AutoRepeat off,
        /// so setup runs once.
        /// </summary>
        public classEventController.classEventTicket cEventTicket_Init = null;

        public Random rnd = new Random(); // This is only a demo application - I just need it to be a little fun and unpredictable, nothing cosmological.

        /// <summary>
        /// Does only the work that must precede showing the window: the board bitmap, the size
        /// taken from the floor image and the control layout. The long setup is deferred to
        /// tmrInit_Tick through a 5 ms ticket so the progress bar can be seen while it runs.
        /// </summary>
        public formClue_2022()
        {
            InitializeComponent();

            string strPath = @"C:\C Sharp\Projects - Games\the Game of Clue C# 2022\the Game of Clue C# 2022\bin\Debug";
            string strPathCurrent = Directory.GetCurrentDirectory();
            // Debug mode depends only on where the program is started from, not on the build
            // configuration.
            bolDebug = (strPath == strPathCurrent);

            bmpNotebook = new Bitmap(Properties.Resources.notebook);
            bmpBoard = new Bitmap(Properties.Resources.ClueBoardMarble);
            sz = new Size(Properties.Resources.ClueFloor.Width, Properties.Resources.ClueFloor.Height);

            picBoard.Image = bmpBoard;
            picBoard.Refresh(); // Magic incantation - don't even know exactly what it does.

            PlaceControls();
            proBar.Visible = true;
            proBar.Maximum = 210; // Statically set based on the number of times the initialization routines advance the bar.

            // The ticket must exist before the form starts ticking; tmrInit_Tick relies on this
            // field being non-null when it clears AutoRepeat.
            cEventTicket_Init = cEC.Ticket("Init", 5, tmrInit_Tick);
            cEventTicket_Init.AutoRepeat = true;
        }

        /// <summary>
        /// Wraps instead of overflowing: with Maximum 210 a value of 209 becomes 210 % 210 = 0, so
        /// extra calls restart the bar rather than throwing.
        /// </summary>
        public void advanceProBar()
        {
            proBar.Value = (proBar.Value + 1) % proBar.Maximum;
        }

        /// <summary>
        /// Runs the whole setup in a fixed order. Later steps use what earlier ones built, for
        /// example the room tray reads cCards from initCards and the weapon tray reads
        /// bmpWeapons_PicTray.
        /// </summary>
        private void tmrInit_Tick(object sender, EventArgs e)
        {
            // Cleared first so the ticket does not fire again while this long method is still
            // running.
            cEventTicket_Init.AutoRepeat = false;
            this.Location = new Point(0, 0);
            // The form takes the primary screen's working area, which excludes the taskbar.
            this.Size = Screen.PrimaryScreen.WorkingArea.Size;
            this.Refresh();

            initIntroMice();
            advanceProBar();

            initMenu();
            advanceProBar();

            initDieImages();
            advanceProBar();

            initPieces();
            advanceProBar();

            initSuspects();
            advanceProBar();

            initWeapons();
            advanceProBar();

            initColors();
            advanceProBar();

            initRooms();
            advanceProBar();

            resetPlayerNotes();
            advanceProBar();

            initSetAIGroupBox();
            advanceProBar();

            initCards();
            advanceProBar();

            // No advanceProBar follows this call because the routine advances the bar once per
            // image parcel itself.
            initAnimationIntroBehindTheLenseImages();

            eMode = enuMode.idle;

            initResponseBubble();
            advanceProBar();

            bmpSuggestionBubble.MakeTransparent();
            bmpBannerCardToShow.MakeTransparent();
            bmpBannerNoCard.MakeTransparent();

            // The array length comes from the _numButtons sentinel, so adding an enuButtons member
            // before it grows the array.
            cButtons = new classButton[(int)enuButtons._numButtons];

            if (cEventTicket_NextPLayer == null)
            {
                cEventTicket_NextPLayer = cEC.Ticket("NextPlayer", 5, tmrNextPlayer_Tick);
                cEventTicket_NextPLayer.quit();
            }
            advanceProBar();

            ptAnimationTypeStackPos = new Point[3];
            // The three stack anchors sit at 10% of the board width and 25%, 50% and 75% of its
            // height; a 1000 by 800 board gives x 100 and y 200, 400 and 600.
            ptAnimationTypeStackPos[(int)enuAnimationTypeStack.Suggestion] = new Point((int)(bmpBoard.Width * .1), (int)(bmpBoard.Height * .25));
            ptAnimationTypeStackPos[(int)enuAnimationTypeStack.Wildlife] = new Point((int)(bmpBoard.Width * .1), (int)(bmpBoard.Height * .50));
            ptAnimationTypeStackPos[(int)enuAnimationTypeStack.Accuse] = new Point((int)(bmpBoard.Width * .1), (int)(bmpBoard.Height * .75));

            if (cEventTicket_Delay == null)
            {
                cEventTicket_Delay = cEC.Ticket("Delay", 100, tmrDelay_Tick);
            }
            // Quit even when the ticket already existed, so no stale step fires before
            // setDelayTimer is called.
            cEventTicket_Delay.quit();

            strDebugFilename = Directory.GetCurrentDirectory() + "\\AI test results.txt";

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;

            this.Size = Screen.PrimaryScreen.WorkingArea.Size;

            // Hooked here rather than in the constructor; formClue_Activated guards with
            // bolActivated, so only the first activation does any work.
            Activated += new System.EventHandler(formClue_Activated);
            advanceProBar();

            resetPlayerNotes();
            // Puts the suspects back into their starting state, passing MissScarlet as the
            // argument.
            resetSuspects(enuSuspects.MissScarlet);
            advanceProBar();

            picBoard.Controls.Add(cLibPicTrayRooms);
            cLibPicTrayRooms.BackColor = Color.Transparent;
            // The room tray shares the suspect tray's rotate handler, so rotating rooms updates
            // the suggestion or accusation in the same way.
            cLibPicTrayRooms.tmrRotate.Tick += new System.EventHandler(cLibPicTraySuspectTmrRotate_Tick);
            // Each room card's first image frame is copied into the tray and keyed by the room's
            // name; the loop stops when the room value reaches 9.
            for (enuRooms eRoom = enuRooms.Study; (int)eRoom < 9; eRoom += 1) cLibPicTrayRooms.addImageToTray(new Bitmap(cCards[(int)classCard.getECardFromERoom(eRoom)].cBmp.getImage(0)), eRoom.ToString());
            cLibPicTrayRooms.Visible = false;
            advanceProBar();

            picBoard.Controls.Add(cLibPicTraySuspects);
            cLibPicTraySuspects.Options.BackColor = Color.Transparent;
            cLibPicTraySuspects.RoundImages = true;
            cLibPicTraySuspects.tmrRotate.Tick += new System.EventHandler(cLibPicTraySuspectTmrRotate_Tick);
            // Keys are the enum names, and the loop stops at the _numSuspects sentinel.
            for (enuSuspects eSuspect = enuSuspects.MissScarlet; eSuspect < enuSuspects._numSuspects; eSuspect += 1) cLibPicTraySuspects.addImageToTray(bmpSuspects[(int)eSuspect], eSuspect.ToString());
            cLibPicTraySuspects.Visible = false;
            advanceProBar();

            picBoard.Controls.Add(cLibPicTrayWeapons);
            cLibPicTrayWeapons.Options.BackColor = Color.Transparent;
            // Only the weapon tray gets a fixed location, 355 pixels from the left of the board.
            cLibPicTrayWeapons.Location = new Point(355, 0);
            cLibPicTrayWeapons.RoundImages = true;
            // Weapons have their own rotate handler, which has no chooseCharacter case, so
            // spinning weapons while choosing a character does nothing.
            cLibPicTrayWeapons.tmrRotate.Tick += new System.EventHandler(cLibPicTrayWeaponTmrRotate_Tick);
            for (enuWeapons eWeapon = enuWeapons.Knife; eWeapon < enuWeapons._numWeapons; eWeapon += 1) cLibPicTrayWeapons.addImageToTray(new Bitmap(bmpWeapons_PicTray[(int)eWeapon]), eWeapon.ToString());
            cLibPicTrayWeapons.Visible = false;

            // Sized to the board so the overlay lines up pixel for pixel with bmpBoard.
            bmpFloodlights = new Bitmap(bmpBoard.Width, bmpBoard.Height);
            // Every pixel is filled with clrField. The MakeTransparent call then clears only
            // pixels in clrFloodlights, so areas painted later with brFloodlights show the board through the
            // field colour.
            using (Graphics g = Graphics.FromImage(bmpFloodlights))
            {
                g.FillRectangle(new SolidBrush(clrField), new System.Drawing.Rectangle(0, 0, bmpBoard.Width, bmpBoard.Height));
            }
            bmpFloodlights.MakeTransparent(clrFloodlights);
            brFloodlights = new SolidBrush(clrFloodlights);
            advanceProBar();

            // Runs only after the cards, images and trays exist, and the deal follows the murder.
            commitMurder();
            dealCards();

            eMode = enuMode.idle;
            eDealMode = enuDealCardsMode.SortCardsIntotypes;

            // The bar and the initializing label are hidden only after every step is done, and
            // bolInit marks setup complete before the intro mode is entered.
            proBar.Visible = false; // Blank form.
            lblInitializing.Visible = false;
            bolInit = true;

            eMode = enuMode.animateIntroduction;
        }

        /// <summary>
        /// On the first activation only, the form is moved to the top left corner and fresh copies
        /// of the baize and notebook images are placed in the die box and notebook boxes.
        /// </summary>
        private void formClue_Activated(object sender, EventArgs e)
        {
            if (bolActivated) return;
            this.Location = new System.Drawing.Point(0, 0);
            picDieBox.Image = new Bitmap(Properties.Resources.baize);
            picNotebook.Image = new Bitmap(Properties.Resources.notebook);
            bolActivated = true;
        }

        /// <summary>
        /// Scales the request by dblSpeedFactor and truncates it, with a floor of 1 ms; for
        /// example, 3 ms at a factor of 0.2 gives 0.6, truncated to 0, then raised to 1. If the
        /// Delay ticket has not been created yet, which happens before tmrInit_Tick runs, the call
        /// does nothing.
        /// </summary>
        public void setDelayTimer(int intMilliseconds)
        {
            int intMilli = (int)(intMilliseconds * dblSpeedFactor);
            if (intMilli < 1) intMilli = 1;
            if (cEventTicket_Delay == null) return;
            cEventTicket_Delay.Milliseconds_ConditionTestDelay = intMilli;
            cEventTicket_Delay.Reschedule();
        }

        /// <summary>
        /// Auto-proceed is switched off first, so each tick acts at most once. When a player must
        /// show a card and only one card is valid, the first response button is clicked with a
        /// synthetic left-click. With several valid cards the banner click is used instead, and
        /// every other mode takes the suggestion-response OK path.
        /// </summary>
        private void tmrAutoProceed_Tick(object sender, EventArgs e)
        {
            this.autoProceedEnabled = false;
            switch (eMode)
            {
                case enuMode.playerChoosesCardToShow:
                    if (eValidPlayerResponseCards.Length == 1) btnPlayerResponse_Click(btnPlayerResponse[0], new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 1));
                    else PlayerChoosesCardToShowBannerClick();
                    break;
                default:
                    btnRespondSuggestion_OK_click();
                    break;
            }
        }

        /// <summary>
        /// The main game loop step. Each tick runs the routine for the current mode, and that
        /// routine can call setDelayTimer to schedule the next tick.
        /// </summary>
        private void tmrDelay_Tick(object sender, EventArgs e)
        {
            cEventTicket_Delay.AutoRepeat = false; // One time only trigger
            switch (eMode)
            {
                case enuMode.warnPlayerNextTurn:
                    eMode = enuMode.beginTurn;
                    break;
                case (enuMode.animateMove):
                    moveStep();
                    break;
                case (enuMode.showAllowableMoves):
                    cSuspects[intSuspectTurn].endShowAllowableMoves();
                    break;
                case (enuMode.rollDie_animate):
                    rollDie_animate();
                    break;
                case (enuMode.animateIntroduction):
                    animateIntroduction();
                    break;
                case (enuMode.animateSummonSuspect):
                    animateSummonSuspect();
                    break;
                case enuMode.animateSummonWeapon:
                    animateSummonWeapon();
                    break;
                case (enuMode.Accuse):
                // Both accusation modes share one animation routine.
                case (enuMode.Accuse_Animation):
                    animateAccusation();
                    break;
                case enuMode.animateSecretPassage:
                    AnimateSecretPassage();
                    break;
                case (enuMode.gameOver):
                    // After a game ends, the next delay tick restarts the introduction, so the
                    // program loops without closing.
                    this.eMode = enuMode.animateIntroduction; // Back to the beginning again!!!
                    break;
                // The idle and dealCards modes both run the deal animation step.
                case enuMode.idle:
                case enuMode.dealCards:
                    animateDealCards();
                    break;
            }
        }

        /// <summary>
        /// Serves both the suspect and room trays. While a suggestion or accusation is being set
        /// up, a rotation updates it, and while choosing a character it refreshes the
        /// choose-suspect button.
        /// </summary>
        private void cLibPicTraySuspectTmrRotate_Tick(object sender, EventArgs e)
        {
            switch (this.eMode)
            {
                case (enuMode.Accuse):
                    setAccusation();
                    break;
                case (enuMode.Suggest):
                    setSuggestion();
                    break;
                case (enuMode.chooseCharacter):
                    setBtnChooseSuspectColorAndText();
                    break;
            }
        }

        private void cLibPicTrayWeaponTmrRotate_Tick(object sender, EventArgs e)
        {
            switch (this.eMode)
            {
                case (enuMode.Accuse):
                    setAccusation();
                    break;
                case (enuMode.Suggest):
                    setSuggestion();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Setting the mode also clears the intro's bolInit, so the next intro step treats the new
        /// mode as not yet initialized.
        /// </summary>
        private enuIntroAnimationMode eIntroMode
        {
            get
            {
                return cAnimationIntro.eMode;
            }
            set
            {
                cAnimationIntro.eMode = value;
                cAnimationIntro.bolInit = false;
            }
        }

        /// <summary>
        /// Cuts the hidden scene into overlapping tiles for the magnifying glass. n = floor(scene
        /// width / (2 × lens width)) gives tiles of width / n, placed every half tile, with 2n − 1
        /// of them across. For a 2000-pixel scene and a 250-pixel lens, n is 4, tiles are 500 wide
        /// and seven columns start at 0, 250 and so on up to 1500. The scene must be at least twice
        /// the lens size in each dimension, or n is 0.
        /// </summary>
        private void initAnimationIntroBehindTheLenseImages()
        {
            Bitmap bmpBehindScene = new Bitmap(Properties.Resources.Board_Under_Lense);

            cAnimationIntro.cMagnifyingGlass = new classIntro_MagnifyingGlass();

            cAnimationIntro.cMagnifyingGlass.bmpLense = new Bitmap(Properties.Resources.magnifying_glass);
            cAnimationIntro.cMagnifyingGlass.bmpHandle = new Bitmap(Properties.Resources.magnifying_handle);
            // The handle's top-left pixel colour is treated as its background and made
            // transparent.
            cAnimationIntro.cMagnifyingGlass.bmpHandle.MakeTransparent(cAnimationIntro.cMagnifyingGlass.bmpHandle.GetPixel(0,0));

            int intBoardWidth = (int)Math.Floor((double)bmpBehindScene.Width / (2.0 * (double)Properties.Resources.magnifying_glass.Width));
            int intBoardHeight = (int)Math.Floor((double)bmpBehindScene.Height / (2.0 * (double)Properties.Resources.magnifying_glass.Height));
            cAnimationIntro.cBoardUnderLense = new classIntro_Animation_Board();
            cAnimationIntro.cBoardUnderLense.szArray = new Size(2 * intBoardWidth - 1, 2 * intBoardHeight - 1);
            cAnimationIntro.cBoardUnderLense.cArrayParcels = new classIntro_Animation_BoardParcel[cAnimationIntro.cBoardUnderLense.szArray.Width, cAnimationIntro.cBoardUnderLense.szArray.Height];
            cAnimationIntro.cBoardUnderLense.szParcels = new Size(bmpBehindScene.Width / intBoardWidth, bmpBehindScene.Height / intBoardHeight);
            Rectangle recSource = new Rectangle(0, 0, cAnimationIntro.cBoardUnderLense.szParcels.Width, cAnimationIntro.cBoardUnderLense.szParcels.Height);
            for (int intX = 0; intX < cAnimationIntro.cBoardUnderLense.szArray.Width; intX++)
            {
                for (int intY = 0; intY < cAnimationIntro.cBoardUnderLense.szArray.Height; intY++)
                {
                    cAnimationIntro.cBoardUnderLense.cArrayParcels[intX, intY] = new classIntro_Animation_BoardParcel();
                    cAnimationIntro.cBoardUnderLense.cArrayParcels[intX, intY].bmp = new Bitmap(cAnimationIntro.cBoardUnderLense.szParcels.Width, cAnimationIntro.cBoardUnderLense.szParcels.Height);
                    // Offsets step by half a tile, so neighbouring tiles overlap by half their
                    // size.
                    cAnimationIntro.cBoardUnderLense.cArrayParcels[intX, intY].rec = new Rectangle(intX * cAnimationIntro.cBoardUnderLense.szParcels.Width/2,
                                                                                                   intY * cAnimationIntro.cBoardUnderLense.szParcels.Height/2,
                                                                                                   cAnimationIntro.cBoardUnderLense.szParcels.Width,
                                                                                                   cAnimationIntro.cBoardUnderLense.szParcels.Height);
                    using (Graphics g = Graphics.FromImage(cAnimationIntro.cBoardUnderLense.cArrayParcels[intX, intY].bmp))
                    {
                        // recSource is the destination here, so each tile's rec region of the
                        // scene is copied to the tile bitmap's top-left corner.
                        g.DrawImage(bmpBehindScene, recSource, cAnimationIntro.cBoardUnderLense.cArrayParcels[intX, intY].rec, GraphicsUnit.Pixel);
                    }
                    advanceProBar();
                }
            }
        }

        /// <summary>
        /// Builds the intro picture: the board, a 5-pixel gap, the notebook, and the logo centred
        /// over both. It replaces picBoard's image and size with this picture and reads the lens
        /// centre and two lens colours. It loads the two intro sprites at fixed positions, sets the
        /// first intro mode and starts the delay loop with a scaled 10 ms wait.
        /// </summary>
        private void initAnimateIntroduction()
        {
            Bitmap bmp = new Bitmap(bmpBoard.Width + bmpNotebook.Width + 5, bmpBoard.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.DrawImage(bmpBoard, new Point(0, 0));
                g.DrawImage(bmpNotebook, new Point(bmpBoard.Width + 5, 0));
                Bitmap bmpClueSign = new Bitmap(Properties.Resources.clue_logo);
                bmpClueSign.MakeTransparent();
                g.DrawImage(bmpClueSign, (bmp.Width - bmpClueSign.Width) / 2, (bmp.Height - bmpClueSign.Height) / 2);
            }

            picBoard.Size = bmp.Size;
            picBoard.Image = bmp;
            picBoard.BringToFront();
            cAnimationIntro.bmpBoard = bmp;

            cAnimationIntro.cMagnifyingGlass.ptCenterLense = new Point(cAnimationIntro.cMagnifyingGlass.bmpLense.Width / 2, cAnimationIntro.cMagnifyingGlass.bmpLense.Height / 2);
            // The corner pixel is taken as the lens background colour and the centre pixel as the
            // glass colour.
            cAnimationIntro.cMagnifyingGlass.clrBackground = cAnimationIntro.cMagnifyingGlass.bmpLense.GetPixel(0, 0);
            cAnimationIntro.cMagnifyingGlass.clrLense = cAnimationIntro.cMagnifyingGlass.bmpLense.GetPixel(cAnimationIntro.cMagnifyingGlass.ptCenterLense.X, cAnimationIntro.cMagnifyingGlass.ptCenterLense.Y);

            classSpriteMaker spmkr = new classSpriteMaker();
            cAnimationIntro.lstSprites = new List<classIntro_Animation_Sprites>();

            // If no sprite file is found, strFilename is an empty string when passed to Load.
            string strFilename = getSpriteFilename(enuIntroAnimationSprites.waldo.ToString());
            classIntro_Animation_Sprites cSprites = new classIntro_Animation_Sprites();
            cSprites.cSpriteData = new classSpriteData();
            cSprites.cSpriteData.cAnimationData.cSprite = spmkr.Load(strFilename);
            cSprites.cSpriteData.cAnimationData.cSprite.UseRamCache = true;
            cSprites.udrAniInfo.ptPos = new Point(336, 1784);
            cAnimationIntro.lstSprites.Add(cSprites);

            strFilename = getSpriteFilename(enuIntroAnimationSprites.BettyBoop.ToString());
            cSprites = new classIntro_Animation_Sprites();
            cSprites.cSpriteData = new classSpriteData();
            cSprites.cSpriteData.cAnimationData.cSprite = spmkr.Load(strFilename);
            cSprites.cSpriteData.cAnimationData.cSprite.UseRamCache = true;
            cSprites.udrAniInfo.ptPos = new Point(420, 708);
            cAnimationIntro.lstSprites.Add(cSprites);

            eIntroMode = enuIntroAnimationMode.moveToBawdyMansion;
            setDelayTimer(10);

        }

        /// <summary>
        /// Looks for name.sp6 in the working directory, then in each parent directory in turn.
        /// Starting from C:\a\b it tries C:\a\b, then C:\a, then C:. Once no backslash is left past
        /// index 0, it returns an empty string.
        /// </summary>
        private string getSpriteFilename(string strFilename)
        {
            string strDir = Directory.GetCurrentDirectory();
            string strSprite = strDir + "\\" + strFilename + ".sp6";
            while (strSprite.Length > 0 && !File.Exists(strSprite))
            {
                int intIndex = strDir.LastIndexOf("\\");
                if (intIndex > 0)
                {
                    strDir = strDir.Substring(0, intIndex);
                    strSprite = strDir + "\\" + strFilename + ".sp6";
                } else strSprite = "";
            }
            return strSprite;
        }
    }
}
