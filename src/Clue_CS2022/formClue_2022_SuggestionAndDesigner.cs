/*
 * Runs a suggestion round on the main form. btnSuggestion_Click puts the human's turn into Suggest
 * mode, and Suggest draws the suggester's portrait and bubble, the suspect and weapon trays, and
 * the OK and Cancel buttons. ProveSuggestion turns the trays to the chosen cards, bakes them into
 * the snapshot bmpSuggestionBoard, and asks the suspects after the suggester one by one as
 * intProveSuggestionCycleCounter steps on. A computer responder answers at once; for the human,
 * showPlayerResponseOptions offers a button per matching card and btnPlayerResponse_Click returns
 * the pick. ProveSuggestion_ReceiveResponse draws the answer, passes each computer suspect what it
 * may learn, and moves the counter on, to 6 once a card is shown. The die, end-turn and
 * turn-warning buttons and the designer layout sit here too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PicTray;
using System.ComponentModel;
using Wordinator;
using System.Linq;


namespace Clue_CS2022
{
    public partial class formClue_2022 : Form
    {
        /// <summary>
        /// Static, so every formClue_2022 instance shares this one controller.
        /// </summary>
        public static classEventController cEC = new classEventController();

        /// <summary>
        /// Both trays are turned to the chosen cards first, so the images painted into the snapshot
        /// below show the suggestion.
        /// </summary>
        public void ProveSuggestion()
        {
            cLibPicTraySuspects.setSelectedImage((int)cSuggestion.eSuspect);
            // Subtracting the item's place on the tray from FrontAngle rotates that item to the
            // front: a front of 0.08 and an item at 1.00 give an angle of -0.92.
            cLibPicTraySuspects.Angle =
                (cLibPicTraySuspects.FrontAngle -
                    cLibPicTraySuspects.Tray[(int)cSuggestion.eSuspect].angleOnTray);
            cLibPicTraySuspects.RefreshTrayImage();

            cLibPicTrayWeapons.setSelectedImage((int)cSuggestion.eWeapon);
            cLibPicTrayWeapons.Angle =
                (cLibPicTrayWeapons.FrontAngle -
                    cLibPicTrayWeapons.Tray[(int)cSuggestion.eWeapon].angleOnTray);
            cLibPicTrayWeapons.RefreshTrayImage();
            cSuggestionAnimation.intProveSuggestionCycleCounter
              = 1;
            // From here the suggester can't suggest again this turn, and eMode marks the response
            // phase.
            eMode = enuMode.respondToSuggestion;
            cSuspects[intSuspectTurn].bolCanSuggest = false;
            cSuspects[intSuspectTurn].bolHasNotYetMadeASuggestionThisTurn
                = false;
            // Every later response drawing starts from a fresh copy of this snapshot, so the trays
            // must be painted into it before they are hidden.
            bmpSuggestionBoard =
              new Bitmap(picBoard.Image);

            using (Graphics g =
              Graphics.FromImage(bmpSuggestionBoard))
            {
                Rectangle rectImageSource = new Rectangle(0, 0, cLibPicTraySuspects.Width, cLibPicTraySuspects.Height);
                Rectangle rectImageDest =
                    new Rectangle(cLibPicTraySuspects.Left, cLibPicTraySuspects.Top, cLibPicTraySuspects.Width, cLibPicTraySuspects.Height);
                // The tray's own image is copied and drawn at the control's place and size on the
                // board, so hiding the control leaves its picture where it stood.
                using (Bitmap bmpTray = new Bitmap(cLibPicTraySuspects.Image))
                    g.DrawImage(bmpTray,
                        rectImageDest, rectImageSource, GraphicsUnit.Pixel);
                cLibPicTraySuspects.Visible = false;

                rectImageSource = new Rectangle(0, 0, cLibPicTrayWeapons.Width, cLibPicTrayWeapons.Height);
                rectImageDest =
                    new Rectangle(cLibPicTrayWeapons.Left,
                    cLibPicTrayWeapons.Top, cLibPicTrayWeapons.Width, cLibPicTrayWeapons.Height);
                using (Bitmap bmpTray = new Bitmap(cLibPicTrayWeapons.Image))
                    g.DrawImage(bmpTray,
                        rectImageDest, rectImageSource, GraphicsUnit.Pixel);
                cLibPicTrayWeapons.Visible = false;
            }

            // Counter 1 makes the suspect right after the suggester the first to answer.
            cSuggestionAnimation.intProveSuggestionCycleCounter = 1;
            ProveSuggestion_CycleThroughSuspects();
        }
        private void ProveSuggestion_CycleThroughSuspects()
        {
            // The responder is the suggester's eName plus the counter, wrapped by the number of
            // suspects: with 6 suspects, suggester 4 and counter 3 give (4+3)%6 = 1. cSuspects is
            // indexed by the enum value here, so its order must follow enuSuspects.
            enuSuspects eRespondingSuspect =
                (enuSuspects)(((int)cSuspects[intSuspectTurn].eName + cSuggestionAnimation.intProveSuggestionCycleCounter)%(int)enuSuspects._numSuspects);
            // A human responder holds the round until a response button is clicked; a computer's
            // answer is handled right away.
            if (cSuspects[(int)eRespondingSuspect].bolPlayerControlled==true)
            {
                eMode = enuMode.playerChoosesCardToShow;
                showPlayerResponseOptions();
            }
            else
            {
                enuCards eResponse = cSuspects[(int)eRespondingSuspect].RespondToSuggestion();
                ProveSuggestion_ReceiveResponse(eRespondingSuspect, eResponse);
            }
        }
        private void showPlayerResponseOptions()
        {
            eValidPlayerResponseCards = new enuCards[0];
            classSuspect cPlayerSuspect = getPlayerSuspect();

            #region eValidPlayerResponseCards
            // Room, suspect and weapon are checked one by one, so the list holds from 0 to 3 cards
            // the human holds, in that order.
            enuCards eCardTemp = classCard.getECardFromERoom(cSuggestion.eRoom);
            if (eCardIsInListeCards(ref cPlayerSuspect.cCards, eCardTemp))
                appendCardList(ref eValidPlayerResponseCards, eCardTemp);
            eCardTemp = classCard.getECardFromESuspect(cSuggestion.eSuspect);
            if (eCardIsInListeCards(ref cPlayerSuspect.cCards, eCardTemp))
                appendCardList(ref eValidPlayerResponseCards, eCardTemp);
            eCardTemp = classCard.getECardFromEWeapon(cSuggestion.eWeapon);
            if (eCardIsInListeCards(ref cPlayerSuspect.cCards, eCardTemp))
                appendCardList(ref eValidPlayerResponseCards, eCardTemp);
            #endregion

            #region option #2 from post
            // The banner spans from x 100 to 5 pixels short of the board's right edge, its height
            // set by the banner's aspect ratio: a 700-wide board and a 1200 by 300 banner give 595
            // by 148, the height truncated.
            double dblRatio =
                (double)bmpBannerCardToShow.Width /
                (double)bmpBannerCardToShow.Height;
            Point ptUpperLeftStart = new Point(100, 135);
            int intWidth = bmpBoard.Width - ptUpperLeftStart.X - 5;
            int intHeight = (int)(intWidth / dblRatio);
            Size szControlSize = new Size(intWidth, intHeight);
            Rectangle recPictureArea = new Rectangle(ptUpperLeftStart,
                szControlSize);
            Bitmap bmpTemporary = new Bitmap(
                szControlSize.Width, szControlSize.Height);
            // bmpTemporary starts as the snapshot's strip under the banner, so the banner is drawn
            // over the board rather than over blank pixels.
            using (Graphics g = Graphics.FromImage(bmpTemporary))
            {
                Rectangle recSource = new Rectangle(0, 0,
                    bmpTemporary.Width, bmpTemporary.Height);
                g.DrawImage(bmpSuggestionBoard, recSource,
                    recPictureArea, GraphicsUnit.Pixel);
                // With no matching card, only the no-card banner is drawn and no button is placed.
                if (eValidPlayerResponseCards.Length > 0)
                {
                    g.DrawImage(bmpBannerCardToShow, recSource,
                        new Rectangle(0, 0, bmpBannerCardToShow.Width, bmpBannerCardToShow.Height),
                        GraphicsUnit.Pixel);

                    int intControlTop = 2;
                    int intControlLeft = 10;
                    int intControlWidth = 120;
                    Point[] ptsControls = new Point[eValidPlayerResponseCards.Length];
                    // Button places, all 2 pixels from the top: one card is centred; two sit 10
                    // pixels either side of the centre; three have the middle one centred and the
                    // others 130 pixels either side. On a 700-wide board these give x 290; 220 and
                    // 360; 290, 160 and 420.
                    switch (eValidPlayerResponseCards.Length)
                    {
                        case 1:
                            ptsControls[0] = new Point((bmpBoard.Width - intControlWidth) / 2,
                                intControlTop);
                            break;
                        case 2:
                            ptsControls[0] = new Point(bmpBoard.Width / 2 - intControlWidth
                                - intControlLeft, intControlTop);
                            ptsControls[1] =
                              new Point(bmpBoard.Width / 2 +
                              intControlLeft, intControlTop);
                            break;
                        case 3:
                            ptsControls[0] =
                              new Point((bmpBoard.Width - intControlWidth) / 2,
                              intControlTop);
                            ptsControls[1] =
                              new Point(ptsControls[0].X - intControlWidth - intControlLeft,
                              intControlTop);
                            ptsControls[2] =
                              new Point(ptsControls[0].X + intControlWidth + intControlLeft,
                              intControlTop);
                            break;
                    }
                    for (int intTemp = 0; intTemp < eValidPlayerResponseCards.Length; intTemp++)
                    {
                        // Each button is 120 wide with a height that keeps the card image's ratio,
                        // plus 3 pixels each way, and its Tag holds the classCard that
                        // btnPlayerResponse_Click reads back.
                        double dblControlWidthHeightRatio = (double)cCards[(int)eValidPlayerResponseCards[intTemp]].cBmp.getImage(0).Height /
                          (double)cCards[(int)eValidPlayerResponseCards[intTemp]].cBmp.getImage(0).Width;
                        int intControlHeight = (int)(intControlWidth * dblControlWidthHeightRatio);
                        Size szControl = new Size(intControlWidth, intControlHeight);
                        Bitmap bmpTemporary_Card =
                          new Bitmap(cCards[(int)eValidPlayerResponseCards[intTemp]].cBmp.getImage(0), intControlWidth, intControlHeight);
                        btnPlayerResponse[intTemp].BackgroundImage = bmpTemporary_Card;
                        btnPlayerResponse[intTemp].Width = szControl.Width + 3;
                        btnPlayerResponse[intTemp].Height = szControl.Height + 3;
                        btnPlayerResponse[intTemp].Tag = cCards[(int)eValidPlayerResponseCards[intTemp]];
                        btnPlayerResponse[intTemp].Location = ptsControls[intTemp];
                        btnPlayerResponse[intTemp].BringToFront();
                        btnPlayerResponse[intTemp].Visible = true;
                        btnPlayerResponse[intTemp].Refresh();
                    }
                    // Auto proceed is allowed only when a single card can be shown, as there is
                    // nothing to choose; with no card it follows bolAutoProceed alone.
                    autoProceedEnabled =
                      (bolAutoProceed && (eValidPlayerResponseCards.Length == 1));
                }
                else
                {
                    g.DrawImage(bmpBannerNoCard, recSource,
                        new Rectangle(0, 0, bmpBannerNoCard.Width, bmpBannerNoCard.Height),
                        GraphicsUnit.Pixel);
                    autoProceedEnabled = bolAutoProceed;
                }
            }
            #endregion
            #region Copied from ProveSuggestion_ReceiveResponse
            // The strip is pasted onto a copy, leaving bmpSuggestionBoard unmarked for
            // btnPlayerResponse_Click to put back.
            Bitmap bmpCopyOfBoard = new Bitmap(bmpSuggestionBoard);
            using (Graphics g = Graphics.FromImage(bmpCopyOfBoard))
            {
                g.DrawImage(bmpTemporary, recPictureArea, new Rectangle(0, 0,
                    bmpTemporary.Width, bmpTemporary.Height), GraphicsUnit.Pixel);
            }
            bmpTemporary.Dispose();
            // recBannerButton lies at fixed offsets inside the banner area, so it moves with
            // recPictureArea.
            recBannerButton = new Rectangle
                (recPictureArea.Left + 127, recPictureArea.Top + 29, 363, 68);

            picBoard.Image = bmpCopyOfBoard;
            picBoard.Refresh();
            #endregion
        }
        private void btnPlayerResponse_Click(object sender, MouseEventArgs e)
        {
            // The snapshot goes back on the board, wiping the banner, before the pick is passed on
            // as the human suspect's response.
            autoProceedEnabled = false;
            picBoard.Image = bmpSuggestionBoard;
            picBoard.Refresh();
            Button btn = (Button)sender;
            classCard cCard;
            for (int intTemp = 0; intTemp < btnPlayerResponse.Length; intTemp++)
                btnPlayerResponse[intTemp].Visible = false;
            // Tag was set in showPlayerResponseOptions, so it holds the card behind the clicked
            // button.
            cCard =  (classCard)btn.Tag;
            eMode = enuMode.respondToSuggestion;
            for (int intTemp = 0; intTemp < btnPlayerResponse.Length; intTemp++)
              btnPlayerResponse[intTemp].Visible = false;
            #region Copied from ProveSuggestion_ReceiveResponse
            ProveSuggestion_ReceiveResponse(getPlayerSuspect().eName, cCard.eCardName);
            #endregion
        }
        /// <summary>
        /// Only computer suspects other than the responder are told the result. The suggester
        /// learns the real card, the others learn Unknown when a card was shown, and each of them
        /// hears NoCardShown when none was.
        /// </summary>
        private void ProveSuggestion_ReceiveResponse(enuSuspects eRespondingSuspect, enuCards eResponse)
        {
            DrawRespondingSuspect(eRespondingSuspect);
            writeResponse(eResponse,eRespondingSuspect);

            for (enuSuspects eSuspect = enuSuspects.MissScarlet; eSuspect < enuSuspects._numSuspects; eSuspect++)
                if (cSuspects[(int)eSuspect].bolPlayerControlled == false
                    && eRespondingSuspect != eSuspect)
                {
                    enuCards eCardToSend = eResponse;
                    // The suggester is matched by eName against the suspect at intSuspectTurn; a
                    // human suggester is already left out by the bolPlayerControlled test.
                    if (eSuspect != cSuspects[intSuspectTurn].eName)
                    {
                        if (eResponse != enuCards.NoCardShown)
                        {
                            eCardToSend = enuCards.Unknown;
                        }
                    }
                    cSuspects[(int)eSuspect].ResponseToSuggestion(eRespondingSuspect, eCardToSend);
                }
            // The counter steps to the next responder, but a shown card sets it straight to 6.
            cSuggestionAnimation.intProveSuggestionCycleCounter++;
            if (eResponse != enuCards.NoCardShown)
            {
              cSuggestionAnimation.intProveSuggestionCycleCounter = 6;
            }
        }
        private void btnSuggestion_Click(object sender, EventArgs e)
        {
            // Only the human suggests through this button, on its own turn, from inside a room it
            // may still suggest in.
            if (cSuspects[intSuspectTurn].bolPlayerControlled && cSuspects[intSuspectTurn].bolCanSuggest
                && cSuspects[intSuspectTurn].eRoom < enuRooms._numRooms)
            {
                // The button is switched off before Suggest mode takes over the turn.
                SuggestButtonEnabled = false;
                eMode = enuMode.Suggest;
            }
        }
        /// <summary>
        /// Opens the suggestion of the suspect whose turn it is: its portrait and bubble, the
        /// suspect and weapon trays, and the OK and Cancel buttons. A computer suspect has already
        /// picked its cards and turned the trays to them in makeSuggestion.
        /// </summary>
        void Suggest()
        {
            // The suggestion's room is always the suggester's current room.
            cSuggestion.eRoom = cSuspects[intSuspectTurn].eRoom;
            drawBoard();
            DrawSuggestingSuspect();

            // Both trays take the places and shapes ShowAccuseOptions gives them for the
            // accusation, the weapon tray mirroring the suspect tray.
            foreach (classPicTray_V2 cLibTray in new classPicTray_V2[] { cLibPicTraySuspects, cLibPicTrayWeapons })
            {
                cLibTray.Options.Mirror = enuMirror.none;
                cLibTray.Options.makeImagesTransparent = true;
                cLibTray.Options.TrayCenter = new Point(-3, 144);
                cLibTray.Options.Width = 355;
                cLibTray.Options.Height = 422;
                cLibTray.Options.Rotation.StepSize = 0.120951317163207;
                cLibTray.Options.Rotation.Interval = 27;
                cLibTray.Options.Rotation.Mode = enuRotationMode.toSelected;
                cLibTray.Options.Ellipse.Angle = 1.77499984927823;
                cLibTray.Options.Ellipse.Radius_Height = 102;
                cLibTray.Options.Ellipse.Radius_Width = 119;
                cLibTray.Options.Front.Angle = 8.16814089933346E-02;
                cLibTray.Options.ImageSize.Height_MinMax = new classMinMax(75, 250);
                cLibTray.Options.ImageSize.Width_MinMax = new classMinMax(75, 151);
                cLibTray.Options.ImageSize.Size_Control = enuSizeControl.both;
                cLibTray.Options.Caption.Show = false;
                cLibTray.Top = 0;
            }
            // The loop has reset Mirror to none on both trays, so only the weapon tray ends up
            // mirrored.
            cLibPicTrayWeapons.Options.Mirror = enuMirror.horizontal;
            cLibPicTraySuspects.Left = picBoard.Left;
            // The weapon tray sits flush against the suspect tray's right edge.
            cLibPicTrayWeapons.Left = cLibPicTraySuspects.Left + cLibPicTraySuspects.Width;

            // The human's cards are read from the trays, and tray turns update them; a computer's
            // are kept. The bubble is written either way, since setSuggestion writes only a
            // change. It is written before the trays copy their backgrounds from the board, as
            // the suspect tray overlaps the bubble's top line.
            if (cSuspects[intSuspectTurn].bolPlayerControlled)
                setSuggestion();
            writeSuggestion();
            setUpCLibPicTrayChooseSuspect();
            setUpCLibPicTrayChooseWeapon();

            // The buttons sit right of the bubble, below the trays. They are drawn on computer
            // turns too, where btnMakeSuggestion_OK_click erases them straight away.
            if (cButtons[(int)enuButtons.MakeSuggestion_Ok] == null)
            {
                // Built only on the first suggestion; later calls just redraw the same two
                // buttons.
                Font fntButton = new Font("blackadder itc", 24);
                Point ptButton = new Point(ptSuggestionBubbleTL.X + bmpSuggestionBubble.Width + 10, ptSuggestionBubbleTL.Y + 185);
                cButtons[(int)enuButtons.MakeSuggestion_Ok] = new classButton(this, ref picBoard, enuMode.Suggest, ptButton, Color.Black, "OK", fntButton);
                // Cancel sits 50 pixels below OK.
                cButtons[(int)enuButtons.MakeSuggestion_Cancel] = new classButton(this, ref picBoard, enuMode.Suggest, new Point(ptButton.X, ptButton.Y + 50), Color.Black, "Cancel", fntButton);
            }
            cButtons[(int)enuButtons.MakeSuggestion_Ok].draw();
            cButtons[(int)enuButtons.MakeSuggestion_Cancel].draw();
        }
        /// <summary>
        /// Draws the suggester's portrait at the bottom left of the board with the bubble beside
        /// it, placed as getAccusingSuspectAndBubbleImage places the accuser's. writeSuggestion
        /// fills the bubble from ptSuggestionBubbleTL.
        /// </summary>
        void DrawSuggestingSuspect()
        {
            Bitmap bmpB = new Bitmap(picBoard.Image);
            using (Graphics g = Graphics.FromImage(bmpB))
            {
                Point ptPortrait = new Point(15, 420);
                // The portrait fills a square 1.3 times its image width, and the bubble starts 50
                // pixels before that square ends: a 100-wide portrait gives a 130 square and a
                // bubble left edge at 15 + 130 - 50 = 95.
                int intScale = (int)(bmpSuspects[intSuspectTurn].Width * 1.3);
                ptSuggestionBubbleTL = new Point(ptPortrait.X + intScale - 50, 405);
                g.DrawImage(bmpSuspects[intSuspectTurn], new Rectangle(ptPortrait.X, ptPortrait.Y, intScale, intScale),
                    new Rectangle(0, 0, bmpSuspects[intSuspectTurn].Width, bmpSuspects[intSuspectTurn].Height), GraphicsUnit.Pixel);
                // Drawn at its own size, the size writeSuggestion lays its lines out in.
                g.DrawImage(bmpSuggestionBubble, new Rectangle(ptSuggestionBubbleTL, bmpSuggestionBubble.Size),
                    new Rectangle(0, 0, bmpSuggestionBubble.Width, bmpSuggestionBubble.Height), GraphicsUnit.Pixel);
            }
            picBoard.Image = bmpB;
            picBoard.Refresh();
        }
        /// <summary>
        /// Draws the responder's portrait at the right of the board, above the suggestion, with
        /// the response bubble pointing at it; writeResponse writes in the bubble and puts the
        /// shown card below it. Then the OK button, which asks the next responder or ends the
        /// round.
        /// </summary>
        void DrawRespondingSuspect(enuSuspects eResponder)
        {
            // Drawn on a fresh copy of the snapshot, so the previous responder's bubble and card
            // are gone.
            Bitmap bmpB = new Bitmap(bmpSuggestionBoard);
            Point ptPortrait;
            int intScale = (int)(bmpSuspects[(int)eResponder].Width * 1.3);
            using (Graphics g = Graphics.FromImage(bmpB))
            {
                // The portrait sits 15 pixels from the board's right edge at y 105, and the bubble
                // ends 50 pixels inside it. On a 700-wide board, a 100-wide portrait and a
                // 300-wide bubble give portrait x 555 and bubble x 305, ending at 605.
                ptPortrait = new Point(bmpBoard.Width - 15 - intScale, 105);
                ptResponseBubbleTL = new Point(ptPortrait.X + 50 - bmpResponseBubble.Width, ptPortrait.Y);
                g.DrawImage(bmpSuspects[(int)eResponder], new Rectangle(ptPortrait.X, ptPortrait.Y, intScale, intScale),
                    new Rectangle(0, 0, bmpSuspects[(int)eResponder].Width, bmpSuspects[(int)eResponder].Height), GraphicsUnit.Pixel);
                g.DrawImage(bmpResponseBubble, new Rectangle(ptResponseBubbleTL, bmpResponseBubble.Size),
                    new Rectangle(0, 0, bmpResponseBubble.Width, bmpResponseBubble.Height), GraphicsUnit.Pixel);
            }
            picBoard.Image = bmpB;

            // Created on the first response only and placed under that responder's portrait; later
            // responders reuse the same spot even if their portraits differ in width.
            if (cButtons[(int)enuButtons.RespondToSuggestion_Ok] == null)
                cButtons[(int)enuButtons.RespondToSuggestion_Ok] = new classButton(this, ref picBoard, enuMode.respondToSuggestion,
                    new Point(ptPortrait.X + intScale / 2 - 20, ptPortrait.Y + intScale + 5), Color.Black, "OK", new Font("blackadder itc", 24));
            cButtons[(int)enuButtons.RespondToSuggestion_Ok].draw();
            // Without it only the OK button leads on from a computer's response.
            autoProceedEnabled = bolAutoProceed;
        }
        private void btnWarnPlayerWhoseTurnItIs_Click(object sender, EventArgs e)
        {
            btnWarnPlayerWhoseTurnItIs.Visible = false;
            AccuseButtonEnabled = true;
            RollDieButtonEnabled = true;
            // The turn opens with suggesting off and with rolling, accusing and ending the turn
            // on.
            SuggestButtonEnabled = false;
            EndTurnButtonEnabled = true;
            eMode = enuMode.beginTurn;
            setButtonsEnabled();
        }
        /// <summary>
        /// _nextPlayer enables the buttons on computer turns too, so a roll counts only on the
        /// human's own turn, while it is idle.
        /// </summary>
        private void btnRollDie_Click(object sender, EventArgs e)
        {
            if (cSuspects[intSuspectTurn].bolPlayerControlled && eMode == enuMode.playerTurnIdle)
                rollDie();
        }
        /// <summary>
        /// The human may end its own turn while idle or instead of moving where the die allows.
        /// </summary>
        private void btnEndTurn_Click(object sender, EventArgs e)
        {
            if (cSuspects[intSuspectTurn].bolPlayerControlled && (eMode == enuMode.playerTurnIdle || eMode == enuMode.showAllowableMoves))
                eMode = enuMode.endTurn;
        }
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formClue_2022));
            this.grbControls = new System.Windows.Forms.GroupBox();
            this.pnlControls = new System.Windows.Forms.Panel();
            this._btnEndTurn = new buttonColoredEnabled();
            this._btnRollDie = new buttonColoredEnabled();
            this._btnSuggest = new buttonColoredEnabled();
            this.picDieBox = new System.Windows.Forms.PictureBox();
            this._btnAccuse = new buttonColoredEnabled();
            this.btnChooseSuspect = new System.Windows.Forms.Button();
            this.btnWarnPlayerWhoseTurnItIs = new System.Windows.Forms.Button();
            this.pnlNotebook = new System.Windows.Forms.Panel();
            this.picNotebook = new System.Windows.Forms.PictureBox();
            this.grbSetAI = new System.Windows.Forms.GroupBox();
            this.grbSpeed = new System.Windows.Forms.GroupBox();
            this.hsbSpeed = new System.Windows.Forms.HScrollBar();
            this.chkSpeed_AutoProceed = new System.Windows.Forms.CheckBox();
            this.btnAccuse_Ok = new System.Windows.Forms.Button();
            this.grbControls.SuspendLayout();
            this.pnlControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDieBox)).BeginInit();
            this.pnlNotebook.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picNotebook)).BeginInit();
            this.grbSpeed.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbControls
            // 
            this.grbControls.BackColor = System.Drawing.Color.White;
            this.grbControls.Controls.Add(this.pnlControls);
            this.grbControls.Controls.Add(this.picDieBox);
            this.grbControls.Controls.Add(this._btnAccuse);
            this.grbControls.Font = new System.Drawing.Font("Blackadder ITC", 14.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbControls.ForeColor = System.Drawing.Color.Black;
            this.grbControls.Location = new System.Drawing.Point(12, 15);
            this.grbControls.Name = "grbControls";
            this.grbControls.Size = new System.Drawing.Size(191, 394);
            this.grbControls.TabIndex = 3;
            this.grbControls.TabStop = false;
            this.grbControls.Text = "Controls";
            this.grbControls.Visible = false;
            //
            // pnlControls
            //
            this.pnlControls.Controls.Add(this._btnEndTurn);
            this.pnlControls.Controls.Add(this._btnRollDie);
            this.pnlControls.Controls.Add(this._btnSuggest);
            this.pnlControls.Location = new System.Drawing.Point(6, 19);
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Size = new System.Drawing.Size(157, 277);
            this.pnlControls.TabIndex = 18;
            // 
            // _btnEndTurn
            //
            this._btnEndTurn.Font = new System.Drawing.Font("Blackadder ITC", 14.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnEndTurn.ForeColor = System.Drawing.Color.Black;
            this._btnEndTurn.BackColor = System.Drawing.Color.White;
            this._btnEndTurn.Location = new System.Drawing.Point(12, 198);
            this._btnEndTurn.Name = "btnEndTurn";
            this._btnEndTurn.Size = new System.Drawing.Size(125, 70);
            this._btnEndTurn.TabIndex = 7;
            this._btnEndTurn.Text = "End Turn";
            this._btnEndTurn.UseVisualStyleBackColor = true;
            this._btnEndTurn.Click += new System.EventHandler(this.btnEndTurn_Click);
            //
            // _btnRollDie
            //
            this._btnRollDie.AutoSize = true;
            this._btnRollDie.ForeColor = System.Drawing.Color.Black;
            this._btnRollDie.BackColor = System.Drawing.Color.Yellow;
            this._btnRollDie.Location = new System.Drawing.Point(12, 122);
            this._btnRollDie.Name = "btnRollDie";
            this._btnRollDie.Size = new System.Drawing.Size(126, 70);
            this._btnRollDie.ForeColor = System.Drawing.Color.Black;
            this._btnRollDie.BackColor = System.Drawing.Color.Pink;
            this._btnRollDie.TabIndex = 8;
            this._btnRollDie.Text = "Roll Die";
            this._btnRollDie.UseVisualStyleBackColor = true;
            this._btnRollDie.Click += new System.EventHandler(this.btnRollDie_Click);
            //
            // _btnSuggest
            //
            this._btnSuggest.ForeColor = System.Drawing.Color.Black;
            this._btnSuggest.Location = new System.Drawing.Point(12, 11);
            this._btnSuggest.Name = "btnSuggest";
            this._btnSuggest.Size = new System.Drawing.Size(139, 50);
            this._btnSuggest.TabIndex = 5;
            this._btnSuggest.Text = "Suggest";
            this._btnSuggest.UseVisualStyleBackColor = true;
            this._btnSuggest.Click += new System.EventHandler(this.btnSuggestion_Click);
            //
            // picDieBox
            //
            this.picDieBox.Location = new System.Drawing.Point(6, 283);
            this.picDieBox.Name = "picDieBox";
            this.picDieBox.Size = new System.Drawing.Size(100, 50);
            this.picDieBox.TabIndex = 9;
            this.picDieBox.TabStop = false;
            //
            // btnAccuse
            //
            this._btnAccuse.ForeColor = System.Drawing.Color.Black;
            this._btnAccuse.Location = new System.Drawing.Point(17, 338);
            this._btnAccuse.Name = "btnAccuse";
            this._btnAccuse.Size = new System.Drawing.Size(139, 50);
            this._btnAccuse.TabIndex = 6;
            this._btnAccuse.Text = "Accuse";
            this._btnAccuse.UseVisualStyleBackColor = true;
            this._btnAccuse.Click += new System.EventHandler(this.btnAccuse_Click);
            //
            // btnChooseSuspect
            //
            this.btnChooseSuspect.BackColor = System.Drawing.Color.Transparent;
            this.btnChooseSuspect.Font =
                new System.Drawing.Font("Blackadder ITC", 15.75F, System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChooseSuspect.ForeColor =
                System.Drawing.SystemColors.ControlText;
            this.btnChooseSuspect.Location = new System.Drawing.Point(4, 415);
            this.btnChooseSuspect.Name = "btnChooseSuspect";
            this.btnChooseSuspect.Size = new System.Drawing.Size(199, 101);
            this.btnChooseSuspect.TabIndex = 11;
            this.btnChooseSuspect.Text = "select Suspect";
            this.btnChooseSuspect.UseVisualStyleBackColor = false;
            this.btnChooseSuspect.Visible = false;
            //
            // btnWarnPlayerWhoseTurnItIs
            //
            this.btnWarnPlayerWhoseTurnItIs.BackColor =
                System.Drawing.Color.Transparent;
            this.btnWarnPlayerWhoseTurnItIs.Font = 
                new System.Drawing.Font("Blackadder ITC", 15.75F, 
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnWarnPlayerWhoseTurnItIs.ForeColor = System.Drawing.Color.Black;
            this.btnWarnPlayerWhoseTurnItIs.BackColor = System.Drawing.Color.White;
            this.btnWarnPlayerWhoseTurnItIs.Location =
                new System.Drawing.Point(4, 510);
            this.btnWarnPlayerWhoseTurnItIs.Name = "btnWarnPlayerWhoseTurnItIs";
            this.btnWarnPlayerWhoseTurnItIs.Size = new System.Drawing.Size(199, 101);
            this.btnWarnPlayerWhoseTurnItIs.TabIndex = 13;
            this.btnWarnPlayerWhoseTurnItIs.Text = "Your Turn";
            this.btnWarnPlayerWhoseTurnItIs.UseVisualStyleBackColor = false;
            this.btnWarnPlayerWhoseTurnItIs.Visible = false;
            this.btnWarnPlayerWhoseTurnItIs.Click +=
                new EventHandler(btnWarnPlayerWhoseTurnItIs_Click);
            //
            // pnlNotebook
            //
            this.pnlNotebook.Controls.Add(this.picNotebook);
            this.pnlNotebook.Location = new System.Drawing.Point(344, 15);
            this.pnlNotebook.Name = "pnlNotebook";
            this.pnlNotebook.Size = new System.Drawing.Size(407, 652);
            this.pnlNotebook.TabIndex = 14;
            // 
            // picNotebook
            //
            this.picNotebook.Location = new System.Drawing.Point(0, 0);
            this.picNotebook.Name = "picNotebook";
            this.picNotebook.Size = new System.Drawing.Size(407, 652);
            this.picNotebook.TabIndex = 12;
            this.picNotebook.TabStop = false;
            //
            // grbSetAI
            //
            // Transparent, because a runtime that fills a group box with its BackColor would
            // paint over the background image that carries the AI levels.
            this.grbSetAI.BackColor = System.Drawing.Color.Transparent;
            this.grbSetAI.Location = new System.Drawing.Point(757, 12);
            this.grbSetAI.Name = "grbSetAI";
            this.grbSetAI.Size = new System.Drawing.Size(413, 206);
            this.grbSetAI.TabIndex = 15;
            this.grbSetAI.TabStop = false;
            this.grbSetAI.Text = "Set Artificial Intelligence";
            this.grbSetAI.Visible = false;
            //
            // grbSpeed
            // 
            this.grbSpeed.Controls.Add(this.hsbSpeed);
            this.grbSpeed.Controls.Add(this.chkSpeed_AutoProceed);
            this.grbSpeed.ForeColor = System.Drawing.Color.Yellow;
            this.grbSpeed.Location = new System.Drawing.Point(757, 239);
            this.grbSpeed.Name = "grbSpeed";
            this.grbSpeed.Size = new System.Drawing.Size(402, 96);
            this.grbSpeed.TabIndex = 16;
            this.grbSpeed.TabStop = false;
            this.grbSpeed.Text = "Speed";
            this.grbSpeed.Visible = false;
            //
            // hsbSpeed
            //
            this.hsbSpeed.LargeChange = 25;
            this.hsbSpeed.Location = new System.Drawing.Point(13, 33);
            this.hsbSpeed.Maximum = 200;
            this.hsbSpeed.Minimum = 1;
            this.hsbSpeed.Name = "hsbSpeed";
            this.hsbSpeed.Size = new System.Drawing.Size(378, 17);
            this.hsbSpeed.TabIndex = 1;
            this.hsbSpeed.Value = 100;
            // 
            // chkSpeed_AutoProceed
            //
            this.chkSpeed_AutoProceed.AutoSize = true;
            this.chkSpeed_AutoProceed.Location =
                new System.Drawing.Point(268, 59);
            this.chkSpeed_AutoProceed.Name = "chkSpeed_AutoProceed";
            this.chkSpeed_AutoProceed.Size = new System.Drawing.Size(129, 32);
            this.chkSpeed_AutoProceed.TabIndex = 0;
            this.chkSpeed_AutoProceed.Text = "Auto Proceed";
            this.chkSpeed_AutoProceed.UseVisualStyleBackColor = true;
            //
            // btnAccuse_Ok
            //
            this.btnAccuse_Ok.BackColor = System.Drawing.Color.Transparent;
            this.btnAccuse_Ok.Font =
                new System.Drawing.Font("Blackadder ITC", 15.75F, System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAccuse_Ok.ForeColor =
                System.Drawing.SystemColors.ControlText;
            this.btnAccuse_Ok.Location = new System.Drawing.Point(209, 510);
            this.btnAccuse_Ok.Name = "btnAccuse_Ok";
            this.btnAccuse_Ok.RightToLeft =
                System.Windows.Forms.RightToLeft.Yes;
            this.btnAccuse_Ok.Size = new System.Drawing.Size(199, 101);
            this.btnAccuse_Ok.TabIndex = 17;
            this.btnAccuse_Ok.Text =
                "I accuse ColMustard\r\nin the Lounge \r\nwith the Wrench\r\n";
            this.btnAccuse_Ok.UseVisualStyleBackColor = false;
            this.btnAccuse_Ok.Visible = false;
            this.btnAccuse_Ok.Click += new System.EventHandler(this.btnAccuse_Ok_Click);
            //
            // formClue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(1156, 664);
            this.Controls.Add(this.btnAccuse_Ok);
            this.Controls.Add(this.grbSpeed);
            this.Controls.Add(this.grbSetAI);
            this.Controls.Add(this.pnlNotebook);
            this.Controls.Add(this.btnWarnPlayerWhoseTurnItIs);
            this.Controls.Add(this.btnChooseSuspect);
            this.Controls.Add(this.grbControls);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "formClue";
            this.Text = "Clue";
            this.grbControls.ResumeLayout(false);
            this.pnlControls.ResumeLayout(false);
            this.pnlControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDieBox)).EndInit();
            this.pnlNotebook.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picNotebook)).EndInit();
            this.grbSpeed.ResumeLayout(false);
            this.grbSpeed.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
