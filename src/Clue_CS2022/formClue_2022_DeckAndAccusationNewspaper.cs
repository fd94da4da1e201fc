/*
 * Drives the board-side flow of a game from the deal to the end: the turn alert overlay, shuffling
 * and dealing the cards, the player's notebook marks and hand, choosing the murder, resetting
 * pieces, the accusation buttons, and the closing newspaper animation. shuffleCards reads cMurder
 * to leave the three solution cards out of the deck, so commitMurder has to have run first for the
 * dealt hands to exclude the real answer. Every animation method draws its frame on a fresh copy
 * of a stored board bitmap and puts it into picBoard. The newspaper sequence keeps its progress in
 * cAnimationAccusation and re-arms itself with setDelayTimer(10) after each frame. Once the
 * newspaper has grown past scale 15 it calls GameOver, which shows the winner and stops the turn
 * machinery.
 */
namespace Clue_CS2022
{
    using PicTray;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class formClue_2022 : Form
    {
        /// <summary>
        /// Builds an oval frame with the current suspect's portrait inside it and lays it over a
        /// copy of the board and notebook in picBoard. A human player then gets a "Your turn"
        /// button; a computer player gets a 3-second delay timer instead.
        /// </summary>
        private void warnPlayerWhoseTurnItIs()
        {
            // Accusing is switched off while the alert is on screen.
            AccuseButtonEnabled = false;
            var dblWarnerScale = 1.5;
            // The frame resource is scaled by 1.5 and truncated to int, so a 200 x 100 frame
            // becomes 300 x 150.
            var sizWarner = new Size((int)(global::the_Game_of_Clue_C__2022.Properties.Resources.picture_frame_oval.Width * dblWarnerScale),
                (int)(global::the_Game_of_Clue_C__2022.Properties.Resources.picture_frame_oval.Height * dblWarnerScale));
            var bmpWarner = new Bitmap(global::the_Game_of_Clue_C__2022.Properties.Resources.picture_frame_oval, sizWarner);
            
            // The corner colour is sampled before any transparency is applied, because it is
            // needed later to clear the area outside the oval on the composite.
            var clrWarnerCorner = bmpWarner.GetPixel(0, 0);
            var clrWarnerCenter = bmpWarner.GetPixel(bmpWarner.Width / 2, bmpWarner.Height / 2);
            // Making the centre colour transparent opens the middle of the oval, so the portrait
            // drawn underneath shows through it.
            bmpWarner.MakeTransparent(clrWarnerCenter);

            // Order matters on this second bitmap: the portrait goes down first and the frame on
            // top, so the oval's rim covers the portrait's edges.
            var bmpWarner2 = new Bitmap(bmpWarner.Width, bmpWarner.Height);

            using (var g = Graphics.FromImage(bmpWarner2))
            {
                // The portrait is a square 80% of the frame's height, centred across and placed at
                // 60% of the leftover height. For a 150 px frame that is a 120 px square at y =
                // (150 - 120) * 0.6 = 18.
                var intPicSize = (int)(0.8 * bmpWarner.Height);
                var recDest = new Rectangle((bmpWarner.Width - intPicSize) / 2, (int)((bmpWarner.Height - intPicSize) * .6), intPicSize, intPicSize);
                // The whole suspect bitmap is the source and is stretched into the square
                // destination, so a portrait that is not square gets distorted.
                var recSource = new Rectangle(0, 0, bmpSuspects[intSuspectTurn].Width, bmpSuspects[intSuspectTurn].Height);

                g.DrawImage(bmpSuspects[intSuspectTurn], recDest, recSource, GraphicsUnit.Pixel);
                g.DrawImage(bmpWarner, new Point(0, 0));
            }
            
            // After compositing, the colour sampled from the corner is removed. This clears the
            // background outside the oval, and also any portrait pixel that happens to share that
            // colour.
            bmpWarner2.MakeTransparent(clrWarnerCorner);

            // The alert bitmap matches the picBoard control's size, not the board image's size.
            var bmpAlert = new Bitmap(picBoard.Width, picBoard.Height);
            // X is centred on the primary screen's working area rather than on the board, and y is
            // fixed at 100.
            var ptWarnerPos = new Point((Screen.PrimaryScreen.WorkingArea.Width - bmpWarner2.Width) / 2, 100);
            // Clamps x so that at most half of the frame can run past the right edge. With an 800
            // px board and a 300 px frame, x cannot go above 650.
            if (ptWarnerPos.X > bmpAlert.Width - bmpWarner2.Width / 2) ptWarnerPos.X = bmpAlert.Width - bmpWarner2.Width / 2;

            using (Graphics g = Graphics.FromImage(bmpAlert))
            {
                // The board and notebook images are copied into temporary bitmaps, drawn, and
                // disposed of straight away.
                using (var bmpBoardCopy = new Bitmap(picBoard.Image)) g.DrawImage(bmpBoardCopy, new Point(0, 0));
                // The notebook is drawn at its panel's left offset, so the alert shows it where it
                // sits beside the board.
                using (var bmpNotebookCopy = new Bitmap(picNotebook.Image)) g.DrawImage(bmpNotebookCopy, new Point(pnlNotebook.Left, 0));
                // bmpWarner2 has the same size as sizWarner. The source rectangle is one pixel
                // narrower and shorter than that, and it is stretched over the full sizWarner
                // destination.
                g.DrawImage(bmpWarner2, new Rectangle(ptWarnerPos, sizWarner),
                    new Rectangle(new Point(0, 0), new Size(sizWarner.Width - 1, sizWarner.Height - 1)), GraphicsUnit.Pixel);
            }

            // Brought to the front so the alert covers the other controls until
            // bringControlsUpFront runs at the end.
            picBoard.BringToFront();
            // The image replaced is the one drawBoard has just shown, which nothing else holds.
            var imgOld = picBoard.Image;
            picBoard.Image = bmpAlert;
            imgOld.Dispose();
            picBoard.Refresh();
            // Resizes the control to end 10 px past the frame's right edge.
            picBoard.Width = ptWarnerPos.X + sizWarner.Width + 10;

            // Only a human-controlled suspect gets the button. A computer turn simply moves on
            // after a 3000 ms delay.
            if (cSuspects[intSuspectTurn].bolPlayerControlled)
            {
                btnWarnPlayerWhoseTurnItIs.AutoSize = true;
                btnWarnPlayerWhoseTurnItIs.AutoSizeMode = AutoSizeMode.GrowOnly;
                btnWarnPlayerWhoseTurnItIs.Text = "Your turn " + cSuspects[intSuspectTurn].eName.ToString();
                // Centres the button under the frame and 50 px below it. bmpWarner has the frame's
                // scaled size, so its width and height match what was drawn.
                btnWarnPlayerWhoseTurnItIs.Location = new Point(ptWarnerPos.X + bmpWarner.Width / 2 - btnWarnPlayerWhoseTurnItIs.Width / 2, ptWarnerPos.Y + bmpWarner.Height + 50);
                btnWarnPlayerWhoseTurnItIs.BackgroundImage = null;
                btnWarnPlayerWhoseTurnItIs.Visible = true;
                btnWarnPlayerWhoseTurnItIs.BringToFront();
            }
            else setDelayTimer(3000);
            // Runs last, so the controls are raised after picBoard was brought to the front.
            bringControlsUpFront();
        }

        /// <summary>
        /// Used for dealing: the three murder cards are always left out.
        /// </summary>
        private string shuffleCards()
        {
            return shuffleCards(true);
        }

        /// <summary>
        /// Builds a deck as a string of two-digit card numbers, such as "000512" for cards 0, 5 and
        /// 12, and cuts it 10000 times. Parsing depends on every enum value fitting in two digits.
        /// </summary>
        private string shuffleCards(bool bolExcludeMurderCards)
        {
            var shuffledCards = "";
            // The solution is read from cMurder, so it must already be chosen when excluding.
            var murderCardWeapon = classCard.getECardFromEWeapon(cMurder.eWeapon);
            var murderCardSuspect = classCard.getECardFromESuspect(cMurder.eSuspect);
            var murderCardRoom = classCard.getECardFromERoom(cMurder.eRoom);
            var numCard = 0;


            // Walks the enum values from MissScarlet up to, but not including, the _numCards
            // sentinel.
            for (var eCard = enuCards.MissScarlet; eCard < enuCards._numCards; eCard++)
            {
                if (bolExcludeMurderCards && (eCard == murderCardWeapon || eCard == murderCardSuspect || eCard == murderCardRoom))
                {
                    continue; //exclude murder cards
                }
                shuffledCards += ((int)eCard).ToString("d2");

            }//end for count == enuCards.MissScarlet

            // Two characters per card: 18 cards give a 36-character string and numCard = 18.
            numCard = shuffledCards.Length / 2;

            //shuffle them
            for (var intShuffle = 0; intShuffle < 10000; intShuffle++)
            {
                //pick 2 random card numbers
                var intChosen1 = 0;
                var intChosen2 = 0;
                // Draws again until the first index is strictly smaller than the second. With one
                // card both indices are always 0 and this never ends; with none, the modulo by
                // zero throws.
                while (intChosen1 >= intChosen2)
                {
                    // The random fraction is scaled to 0..999 and reduced modulo the card count.
                    // With 18 cards, 0.4567 gives 456 % 18 = 6.
                    intChosen1 = (int)(rnd.NextDouble() * 1000) % numCard;
                    intChosen2 = (int)(rnd.NextDouble() * 1000) % numCard;
                } //end while intChosen1>=intCHosen2
                //cut the deck into three parts at the chosen cards and put them back in reverse order (2 chars per card)
                var strFirst = shuffledCards.Substring(0, intChosen1 * 2);
                var strMiddle = shuffledCards.Substring(strFirst.Length, ((intChosen2 - intChosen1) * 2));
                var strLast = shuffledCards.Substring(strFirst.Length + strMiddle.Length);
                shuffledCards = strLast + strMiddle + strFirst;
            } //next intShuffle

            return shuffledCards;
        }

        /// <summary>
        /// Deals the shuffled deck round-robin, one card at a time, starting with MissScarlet. The
        /// same string is kept in strCardsDealt. Eighteen cards among six suspects give three each;
        /// if the count does not divide evenly, the earlier suspects get one extra.
        /// </summary>
        private void dealCards()
        {
            var shuffledCards = strCardsDealt = shuffleCards();

            var eReceivingSuspect = enuSuspects.MissScarlet;

            while (shuffledCards.Length > 0)
            {
                var strCard = shuffledCards.Substring(0, 2);
                shuffledCards = shuffledCards.Substring(2);
                // The two digits are the card's enum value, which is used directly as its index
                // into cCards.
                var intCard = Convert.ToInt16(strCard);
                var cCard = cCards[intCard];
                // The card goes through a local variable, so anything receiveCard assigns to its
                // ref parameter does not change cCards.
                cSuspects[(int)eReceivingSuspect].receiveCard(ref cCard);
                // Wraps back to the first suspect after the last one.
                eReceivingSuspect = (enuSuspects)(((int)eReceivingSuspect + 1) % (int)enuSuspects._numSuspects);
            }

        }

        /// <summary>
        /// Marks in the player's notebook what their own hand proves. Each card they hold is
        /// checked in their own row and crossed for every other suspect. Every other card is then
        /// crossed in their own row. Each affected cell is redrawn.
        /// </summary>
        private void setPlayerNoteBook()
        {
            var cPlayer = getPlayerSuspect();
            for (var card = 0; card < cPlayer.cCards.Length; card++)
            {
                for (var suspect = enuSuspects.MissScarlet; suspect < enuSuspects._numSuspects; suspect++)
                {
                    var noteChange = enuNote.X;
                    // Matched by reference against the object getPlayerSuspect returned.
                    if (cSuspects[(int)suspect] == cPlayer) noteChange = enuNote.check;
                    // The notes are indexed by suspect name first and card second. A note is only
                    // assigned when it differs, but it is drawn either way.
                    if (cPlayerNotes[(int)cSuspects[(int)suspect].eName, (int)cPlayer.cCards[card].eCardName].Note != noteChange)
                    {
                        cPlayerNotes[(int)cSuspects[(int)suspect].eName, (int)cPlayer.cCards[card].eCardName].Note = noteChange;
                    }
                    cPlayerNotes[(int)cSuspects[(int)suspect].eName, (int)cPlayer.cCards[card].eCardName].draw();
                }
            }
            for (var card = enuCards.MissScarlet; card < enuCards._numCards; card++)
            {
                // Runs after the hand loop, so the player's own checks survive and only the cards
                // they do not hold become X.
                if (cPlayerNotes[(int)cPlayer.eName, (int)card].Note != enuNote.check) cPlayerNotes[(int)cPlayer.eName, (int)card].Note = enuNote.X;
                cPlayerNotes[(int)cSuspects[(int)cPlayer.eName].eName, (int)card].draw();
            }
        }

        /// <summary>
        /// Lays the player's hand face up in a row in its own picture box under the controls, so
        /// drawBoard replacing picBoard's image leaves it in view. Each new game's hand is a fresh
        /// image, which replaces the previous game's.
        /// </summary>
        void drawPlayerCards()
        {
            // The card size is taken from the first card, so the hand must not be empty, and every
            // card is drawn as if it had that size.
            var cPlayer = getPlayerSuspect();
            var szCard = cPlayer.cCards[0].cBmp.getImage(0).Size;
            // Each card takes its width plus a 5 px gap. Three 100 px cards give a 315 px strip,
            // with the third card at x = 210.
            var bmpHand = new Bitmap(cPlayer.cCards.Length * (szCard.Width + 5), szCard.Height);
            using (var g = Graphics.FromImage(bmpHand))
            {
                for (var card = 0; card < cPlayer.cCards.Length; card++)
                    g.DrawImage(cPlayer.cCards[card].cBmp.getImage(0), card * (szCard.Width + 5), 0);
            }
            // Placed 5 px below the control group box.
            picPlayerCards.Location = new Point(grbControls.Left, grbControls.Bottom + 5);
            picPlayerCards.Size = bmpHand.Size;
            picPlayerCards.Image = bmpHand;
            picPlayerCards.Visible = true;
        }

        /// <summary>
        /// Picks each part of the solution by scaling a random fraction to 0..9999 and reducing it
        /// modulo the category count. For six suspects, 0.12345 gives 1234 % 6 = 4.
        /// </summary>
        private void commitMurder()
        {
            cMurder.eSuspect = (enuSuspects)(((int)(rnd.NextDouble() * 10000)) % (int)enuSuspects._numSuspects);
            cMurder.eRoom = (enuRooms)(((int)(rnd.NextDouble() * 10000)) % (int)enuRooms._numRooms);
            cMurder.eWeapon = (enuWeapons)(((int)(rnd.NextDouble() * 10000)) % (int)enuWeapons._numWeapons);
        }

        private void resetWeapons()
        {
            // Each weapon is set to the _numRooms sentinel, which is past every real room.
            for (var weapon = enuWeapons.Knife; weapon < enuWeapons._numWeapons; weapon++) cWeapons[(int)weapon].eRoom = enuRooms._numRooms;
        }

        /// <summary>
        /// Clears every suspect back to a new-game state: empty hand, start room, fresh notes and
        /// moves, all moving and not eliminated. Only ePlayerCharacter becomes player-controlled,
        /// which getPlayerSuspect relies on.
        /// </summary>
        private void resetSuspects(enuSuspects ePlayerCharacter)
        {
            for (var suspect = enuSuspects.MissScarlet; suspect < enuSuspects._numSuspects; suspect++)
            {
                cSuspects[(int)suspect].bolCanSuggest = false;
                cSuspects[(int)suspect].bolEliminated = false;
                cSuspects[(int)suspect].bolMustMove = true;
                cSuspects[(int)suspect].bolPlayerControlled = suspect == ePlayerCharacter;
                cSuspects[(int)suspect].cCards = new classCard[0];
                cSuspects[(int)suspect].eRoom = enuRooms.start;
                cSuspects[(int)suspect].resetAllowableMoves();
                cSuspects[(int)suspect].initNotes();
            }
        }

        /// <summary>
        /// The suspect the human plays; callers compare it by reference.
        /// </summary>
        private classSuspect getPlayerSuspect()
        {
            // Returns the first player-controlled suspect, or null if there is none.
            return Array.Find(cSuspects, cSuspect => cSuspect.bolPlayerControlled);
        }

        #region event handlers
        /// <summary>
        /// Toggles accuse mode, but only on the human's own turn and only while they are not
        /// eliminated.
        /// </summary>
        private void btnAccuse_Click(object sender, EventArgs e)
        {
            if (cSuspects[intSuspectTurn].bolPlayerControlled && !cSuspects[intSuspectTurn].bolEliminated)
            {
                if (eMode != enuMode.Accuse)
                {
                    // The current mode is saved so that cancelling can return to exactly that
                    // mode.
                    cAnimationAccusation.eRestoreMode = eMode;
                    eMode = enuMode.Accuse;
                    _btnAccuse.Text = "cancel Accuse";
                }
                else
                {
                    eMode = cAnimationAccusation.eRestoreMode;
                    // Cancelling also hides the three selection trays and the OK button.
                    btnAccuse_Ok.Visible = cLibPicTrayWeapons.Visible =
                    cLibPicTrayRooms.Visible= cLibPicTraySuspects.Visible = false;
                    _btnAccuse.Text = "Accuse";
                }                
            }
        }

        /// <summary>
        /// Turns the three tray selections into an accusation and hands it to Accuse under the
        /// player's name. Each tray's selected index is cast straight to its enum, so the tray
        /// order has to match the enum order.
        /// </summary>
        public void btnAccuse_Ok_Click(object sender, EventArgs e)
        {
            var murder = new classMurder();
            murder.eWeapon = (enuWeapons)cLibPicTrayWeapons.SelectedImage.Index;
            murder.eSuspect = (enuSuspects)cLibPicTraySuspects.SelectedImage.Index;
            murder.eRoom = (enuRooms)cLibPicTrayRooms.SelectedImage.Index;
            // Hides the trays and stops their rotation timers before the accusation is played out.
            cLibPicTrayRooms.Visible = cLibPicTrayRooms.tmrRotate.Enabled = 
                cLibPicTrayWeapons.Visible = cLibPicTrayWeapons.tmrRotate.Enabled =
                cLibPicTraySuspects.Visible = cLibPicTraySuspects.tmrRotate.Enabled = 
                btnAccuse_Ok.Visible = false;
            AccuseButtonEnabled = false;

            setButtonsEnabled();
            Accuse(getPlayerSuspect().eName, murder);
        }
        #endregion //event handlers

        /// <summary>
        /// Runs the stage of the accusation animation named by _eMode. A value not listed here does
        /// nothing on this tick.
        /// </summary>
        private void animateAccusation()
        {
            switch (cAnimationAccusation._eMode)
            {
                case enuAccuseAnimationMode.drawAccusation:
                    AnimateAccusation_drawAccusation();
                    break;
                case enuAccuseAnimationMode.prepareToShowCards:
                    AnimateAccusation_PrepareToShowCards();
                    break;
                case enuAccuseAnimationMode.showCards:
                    AnimateAccusation_ShowCards();
                    break;
                case enuAccuseAnimationMode.hideCards:
                    AnimateAccusation_HideCards();
                    break;
                case enuAccuseAnimationMode.retractCards:
                    AnimateAccusation_RetractCards();
                    break;
                case enuAccuseAnimationMode.withdrawAccusingSuspect:
                    AnimateAccusation_WithdrawAccusingSuspect();
                    break;
                case enuAccuseAnimationMode.showNewspaper:
                    AnimateAccusation_ShowNewspaper();
                    break;
            }
        }

        #region Animate Accusation
        #region show newspaper
        /// <summary>
        /// On its first call it builds two sprites, the culprit's portrait and the prison bars.
        /// Step 0 moves both to the board's centre while the culprit grows and the bars shrink,
        /// then composes a grey prison photo and a newspaper page. Step 1 slides the photo onto the
        /// page. Later steps spin and enlarge the page. Each frame schedules the next one 10 ms
        /// later.
        /// </summary>
        private void AnimateAccusation_ShowNewspaper()
        {
            if (!cAnimationAccusation.bolInit)
            {
                cAnimationAccusation.intAnimationStep = 0;
                cAnimationAccusation.lstElements.Clear();
                cAnimationAccusation.lstElements.Add(new classAnimationInfo());
                cAnimationAccusation.lstElements.Add(new classAnimationInfo());
                #region build suspect meeting prison
                // The culprit's portrait is copied onto a canvas filled with its top-middle
                // pixel's colour, so any transparent parts of the portrait take that colour. The
                // corner colour is then made transparent.
                cAnimationAccusation.lstElements[0].bmp = new Bitmap(bmpSuspects[(int)cMurder.eSuspect].Width, bmpSuspects[(int)cMurder.eSuspect].Height);
                //This is to make it easier when resizing.
                var corFillColor = bmpSuspects[(int)cMurder.eSuspect].GetPixel(bmpSuspects[(int)cMurder.eSuspect].Width / 2, 0);
                using (var g = Graphics.FromImage(cAnimationAccusation.lstElements[0].bmp))
                {
                    g.FillRectangle(new SolidBrush(corFillColor), new Rectangle(0, 0, cAnimationAccusation.lstElements[0].bmp.Width, cAnimationAccusation.lstElements[0].bmp.Height));
                    g.DrawImage(bmpSuspects[(int)cMurder.eSuspect], new Point(0, 0));
                }
                cAnimationAccusation.lstElements[0].bmp.MakeTransparent(cAnimationAccusation.lstElements[0].bmp.GetPixel(0, 0));

                var intSuspectWidth = 200;
                // Scales the portrait to 200 px wide: a 400 px bitmap gets 0.5.
                cAnimationAccusation.lstElements[0].dblSizeFactor = (double)intSuspectWidth / cAnimationAccusation.lstElements[0].bmp.Width;
                // Starts at the board's horizontal centre, 200 * 0.55 + 20 = 130 px down, and ends
                // at the centre of the board after 30 steps.
                var intSuspectYOffset = (int)(intSuspectWidth * .55);
                var ptSuspectStart = new Point((int)(bmpBoard.Width * .5), intSuspectYOffset + 20);
                cAnimationAccusation.lstElements[0].ptPos = cAnimationAccusation.lstElements[0].ptStart = ptSuspectStart;

                cAnimationAccusation.lstElements[0].ptEnd = new Point((int)(bmpBoard.Width * .5), (int)(bmpBoard.Height * .5));
                cAnimationAccusation.lstElements[0].intMaxSteps = 30;

                // The angle and distance from start to end let each step place the sprite at start
                // + step / max * distance * (cos, sin).
                cAnimationAccusation.lstElements[0].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[0].ptEnd, cAnimationAccusation.lstElements[0].ptStart);
                cAnimationAccusation.lstElements[0].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[0].ptEnd, cAnimationAccusation.lstElements[0].ptStart);
                cAnimationAccusation.lstElements[0].intStep = 0;
                #endregion //build suspect meeting prison

                #region build prison bars
                // The bars start at 20% of the board's width and half its height, at 17.5 times
                // their size, and also finish at the centre after 30 steps.
                cAnimationAccusation.lstElements[1].bmp = new Bitmap(global::the_Game_of_Clue_C__2022.Properties.Resources.prison_bars_large);
                cAnimationAccusation.lstElements[1].bmp.MakeTransparent(Color.White);
                cAnimationAccusation.lstElements[1].ptPos = cAnimationAccusation.lstElements[1].ptStart = new Point((int)(bmpBoard.Width * .2), (int)(bmpBoard.Height * .5)); ;
                cAnimationAccusation.lstElements[1].ptEnd = new Point((int)(bmpBoard.Width * .5), (int)(bmpBoard.Height * .5));
                cAnimationAccusation.lstElements[1].intMaxSteps = 30;
                cAnimationAccusation.lstElements[1].dblSizeFactor = 17.5;
                cAnimationAccusation.lstElements[1].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[1].ptEnd, cAnimationAccusation.lstElements[1].ptStart);
                cAnimationAccusation.lstElements[1].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[1].ptEnd, cAnimationAccusation.lstElements[1].ptStart);
                cAnimationAccusation.lstElements[1].intStep = 0;
                #endregion //prison bars
                cAnimationAccusation.bolInit = true;
            }

            switch (cAnimationAccusation.intAnimationStep)
            {
                #region case 0
                case 0:     //Moving suspect into prison, and bars.
                    // bolMoveOn stays true only when no sprite advanced this frame. Each frame
                    // starts from a clean copy of the accusation board, so earlier frames leave no
                    // trails.
                    var bolMoveOn = true;
                    var bmpFrame = new Bitmap(cAnimationAccusation.bmpAccusationBoard);

                    using (var g = Graphics.FromImage(bmpFrame))
                    {
                        for (var intCount = 0; intCount < cAnimationAccusation.lstElements.Count; intCount++)
                        {
                            if (cAnimationAccusation.lstElements[intCount].intStep < cAnimationAccusation.lstElements[intCount].intMaxSteps)
                            {
                                cAnimationAccusation.lstElements[intCount].intStep++;
                                // With a distance of 300 and an angle of 0, step 15 of 30 puts x
                                // at start + 150.
                                cAnimationAccusation.lstElements[intCount].ptPos.X = cAnimationAccusation.lstElements[intCount].ptStart.X + (int)((double)cAnimationAccusation.lstElements[intCount].intStep / cAnimationAccusation.lstElements[intCount].intMaxSteps * cAnimationAccusation.lstElements[intCount].dblTravelDistance * Math.Cos(cAnimationAccusation.lstElements[intCount].dblTravelAngle));
                                cAnimationAccusation.lstElements[intCount].ptPos.Y = cAnimationAccusation.lstElements[intCount].ptStart.Y + (int)((double)cAnimationAccusation.lstElements[intCount].intStep / cAnimationAccusation.lstElements[intCount].intMaxSteps * cAnimationAccusation.lstElements[intCount].dblTravelDistance * Math.Sin(cAnimationAccusation.lstElements[intCount].dblTravelAngle));
                                bolMoveOn = false;
                            } //end cAnimationAccusation.lstElements[intCount].intStep<cAnimationAccusation.lstElements[intCount].intMaxSteps

                            switch (intCount)
                            {
                                case 0:
                                    var dblStart = 200.0 / cAnimationAccusation.lstElements[intCount].bmp.Width;
                                    var dblFinish = 2.0;
                                    // Over 30 steps the culprit grows linearly from the 200 px
                                    // start scale to 2.0; a 150 px picture is at 1.67 by step 15.
                                    cAnimationAccusation.lstElements[intCount].dblSizeFactor = dblStart + (dblFinish - dblStart) * ((double)cAnimationAccusation.lstElements[intCount].intStep / cAnimationAccusation.lstElements[intCount].intMaxSteps);
                                    break;
                                case 1:
                                    // The bars shrink linearly from 17.5 to 1. At step 15 of 30
                                    // they are at 9.25.
                                    dblStart = 17.5;
                                    dblFinish = 1;
                                    cAnimationAccusation.lstElements[intCount].dblSizeFactor = dblStart + (dblFinish - dblStart) * ((double)cAnimationAccusation.lstElements[intCount].intStep / cAnimationAccusation.lstElements[intCount].intMaxSteps);
                                    break;
                            }

                            var szElement = new Size((int)(cAnimationAccusation.lstElements[intCount].bmp.Width * cAnimationAccusation.lstElements[intCount].dblSizeFactor),
                                (int)(cAnimationAccusation.lstElements[intCount].bmp.Height * cAnimationAccusation.lstElements[intCount].dblSizeFactor));

                            // ptPos is the sprite's centre, so it is drawn offset by half its
                            // scaled size.
                            var ptElement = new Point(cAnimationAccusation.lstElements[intCount].ptPos.X - szElement.Width / 2, cAnimationAccusation.lstElements[intCount].ptPos.Y - szElement.Height / 2);
                            g.DrawImage(cAnimationAccusation.lstElements[intCount].bmp, new Rectangle(ptElement, szElement));
                        } //next intCount
                    } //end using graphics

                    picBoard.Image = bmpFrame;
                    picBoard.Refresh();

                    //If everything is ready to move on, prepare the next step (the newspaper)
                    if (bolMoveOn)
                    {
                        // With both sprites in place, a photo the size of the bars bitmap is
                        // built. It has a brown background, the culprit centred at the final 2.0
                        // scale, and the bars at scale 1 over the whole frame. It is then turned
                        // to grayscale and becomes sprite 1.
                        var bmpPrisonScene = new Bitmap(cAnimationAccusation.lstElements[1].bmp.Width, cAnimationAccusation.lstElements[1].bmp.Height);
                        using (var g = Graphics.FromImage(bmpPrisonScene))
                        {
                            g.FillRectangle(new SolidBrush(Color.Brown), new Rectangle(0, 0, bmpPrisonScene.Width, bmpPrisonScene.Height));
                            var szSuspect = new Size((int)(cAnimationAccusation.lstElements[0].bmp.Width * cAnimationAccusation.lstElements[0].dblSizeFactor),
                                (int)(cAnimationAccusation.lstElements[0].bmp.Height * cAnimationAccusation.lstElements[0].dblSizeFactor));

                            var ptCenter = new Point((bmpPrisonScene.Width - szSuspect.Width) / 2, (bmpPrisonScene.Height - szSuspect.Height) / 2);

                            g.DrawImage(cAnimationAccusation.lstElements[0].bmp, new Rectangle(ptCenter, szSuspect));

                            var szBars = new Size((int)(cAnimationAccusation.lstElements[1].bmp.Width * cAnimationAccusation.lstElements[1].dblSizeFactor),
                            (int)(cAnimationAccusation.lstElements[1].bmp.Height * cAnimationAccusation.lstElements[1].dblSizeFactor));

                            var ptBarsStart = new Point(0, 0);

                            g.DrawImage(cAnimationAccusation.lstElements[1].bmp, new Rectangle(ptBarsStart, szBars));
                        }

                        cAnimationAccusation.lstElements[1].bmp = MakeGrayscale(bmpPrisonScene);
                        // Sprite 0 is replaced by the newsprint page, with the culprit and room on
                        // one line and the weapon 6 px lower.
                        cAnimationAccusation.lstElements[0].bmp = new Bitmap(global::the_Game_of_Clue_C__2022.Properties.Resources.newsprint);

                        using (var g = Graphics.FromImage(cAnimationAccusation.lstElements[0].bmp))
                        {
                            var fntMurderInfo = new Font("Franklin Gothic Demi", 12);
                            var ptText = new Point(9, 167);

                            // Each caption is rendered to a bitmap and drawn at half size. A 240 x
                            // 40 text image lands as 120 x 20 at (9, 167).
                            var bitMurderSuspectRoom = getTextImage(cMurder.eSuspect.ToString() + " in the " + cMurder.eRoom.ToString(), fntMurderInfo);
                            var recDest = new Rectangle(ptText.X, ptText.Y, bitMurderSuspectRoom.Width / 2, bitMurderSuspectRoom.Height / 2);
                            var recSource = new Rectangle(0, 0, bitMurderSuspectRoom.Width, bitMurderSuspectRoom.Height);

                            g.DrawImage(bitMurderSuspectRoom, recDest, recSource, GraphicsUnit.Pixel);

                            var bitMurderWeapon = getTextImage("with the " + cMurder.eWeapon.ToString(), fntMurderInfo);
                            recDest = new Rectangle(ptText.X, ptText.Y + 6, bitMurderWeapon.Width / 2, bitMurderWeapon.Height / 2);
                            recSource = new Rectangle(0, 0, bitMurderWeapon.Width, bitMurderWeapon.Height);

                            g.DrawImage(bitMurderWeapon, recDest, recSource, GraphicsUnit.Pixel);
                        }

                        // The page sits still at the board's centre at scale 1. Zero max steps
                        // keep it out of any movement.
                        cAnimationAccusation.lstElements[0].ptPos = cAnimationAccusation.lstElements[0].ptStart = cAnimationAccusation.lstElements[0].ptEnd = new Point(bmpBoard.Width / 2, bmpBoard.Height / 2);
                        cAnimationAccusation.lstElements[0].dblSizeFactor = 1;
                        cAnimationAccusation.lstElements[0].intMaxSteps = cAnimationAccusation.lstElements[0].intStep = 0;

                        cAnimationAccusation.lstElements[1].ptStart = cAnimationAccusation.lstElements[1].ptPos;
                        cAnimationAccusation.lstElements[1].ptEnd = new Point(cAnimationAccusation.lstElements[0].ptEnd.X - cAnimationAccusation.lstElements[0].bmp.Width / 2 + 9 + 75, cAnimationAccusation.lstElements[0].ptEnd.Y - cAnimationAccusation.lstElements[0].bmp.Height / 2 + 82 + 40);
                        cAnimationAccusation.lstElements[1].dblSizeFactor = 1;
                        cAnimationAccusation.lstElements[1].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[1].ptEnd, cAnimationAccusation.lstElements[1].ptStart);
                        cAnimationAccusation.lstElements[1].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[1].ptEnd, cAnimationAccusation.lstElements[1].ptStart);
                        cAnimationAccusation.lstElements[1].intStep = 0;
                        // The slide takes 20 steps.
                        cAnimationAccusation.lstElements[1].intMaxSteps = 20;

                        cAnimationAccusation.intAnimationStep++;
                    } //end should move on
                    break;
                #endregion //case 0
                #region case 1
                // The page is drawn at its natural size around its centre, while the photo moves
                // and shrinks from scale 1 to 150 px wide.
                case 1:     //Move the prison picture onto the newspaper.
                    bolMoveOn = true;
                    bmpFrame = new Bitmap(cAnimationAccusation.bmpAccusationBoard);

                    using (var g = Graphics.FromImage(bmpFrame))
                    {
                        for (var intCount = 0; intCount < cAnimationAccusation.lstElements.Count; intCount++)
                        {
                            switch (intCount)
                            {
                                case 0:
                                    g.DrawImage(cAnimationAccusation.lstElements[intCount].bmp,
                                        cAnimationAccusation.lstElements[intCount].ptPos.X - cAnimationAccusation.lstElements[intCount].bmp.Width / 2,
                                        cAnimationAccusation.lstElements[intCount].ptPos.Y - cAnimationAccusation.lstElements[intCount].bmp.Height / 2);
                                    break;
                                case 1:
                                    if (cAnimationAccusation.lstElements[intCount].intStep < cAnimationAccusation.lstElements[1].intMaxSteps)
                                    {
                                        cAnimationAccusation.lstElements[intCount].intStep++;
                                        cAnimationAccusation.lstElements[intCount].ptPos.X = cAnimationAccusation.lstElements[intCount].ptStart.X +
                                            (int)((double)cAnimationAccusation.lstElements[intCount].intStep / cAnimationAccusation.lstElements[intCount].intMaxSteps *
                                            cAnimationAccusation.lstElements[intCount].dblTravelDistance * Math.Cos(cAnimationAccusation.lstElements[intCount].dblTravelAngle));

                                        cAnimationAccusation.lstElements[intCount].ptPos.Y = cAnimationAccusation.lstElements[intCount].ptStart.Y +
                                            (int)((double)cAnimationAccusation.lstElements[intCount].intStep /
                                            cAnimationAccusation.lstElements[intCount].intMaxSteps * cAnimationAccusation.lstElements[intCount].dblTravelDistance * Math.Sin(cAnimationAccusation.lstElements[intCount].dblTravelAngle));
                                        bolMoveOn = false;
                                    }
                                    var dblStart = 1;
                                    // For a 600 px wide photo the finish scale is 0.25, so at step
                                    // 10 of 20 it is 0.625.
                                    var dblFinish = 150.0 / cAnimationAccusation.lstElements[intCount].bmp.Width;

                                    cAnimationAccusation.lstElements[intCount].dblSizeFactor = dblStart + (dblFinish - dblStart) * ((double)cAnimationAccusation.lstElements[intCount].intStep / cAnimationAccusation.lstElements[intCount].intMaxSteps);

                                    var szPhoto = new Size((int)(cAnimationAccusation.lstElements[intCount].bmp.Width * cAnimationAccusation.lstElements[intCount].dblSizeFactor),
                                        (int)(cAnimationAccusation.lstElements[intCount].bmp.Height * cAnimationAccusation.lstElements[intCount].dblSizeFactor));

                                    var ptPhoto = new Point(cAnimationAccusation.lstElements[intCount].ptPos.X - szPhoto.Width / 2, cAnimationAccusation.lstElements[intCount].ptPos.Y - szPhoto.Height / 2);

                                    g.DrawImage(cAnimationAccusation.lstElements[intCount].bmp, new Rectangle(ptPhoto, szPhoto));

                                    break;
                            }
                        } //next intCount
                    }//end using graphics

                    picBoard.Image = bmpFrame;
                    picBoard.Refresh();

                    if (bolMoveOn)
                    {
                        // Once the slide ends, the photo is baked into a copy of the page at (9,
                        // 82). The step now equals the maximum, so the scale is exactly the 150 px
                        // finish value.
                        var bitMurderWeaponSuspectOnNewspaper = new Bitmap(cAnimationAccusation.lstElements[0].bmp.Width, cAnimationAccusation.lstElements[0].bmp.Height);
                        using (var g = Graphics.FromImage(bitMurderWeaponSuspectOnNewspaper))
                        {
                            g.DrawImage(cAnimationAccusation.lstElements[0].bmp, 0, 0);

                            var dblStart = 1;
                            var dblFinish = 150.0 / cAnimationAccusation.lstElements[1].bmp.Width;

                            cAnimationAccusation.lstElements[1].dblSizeFactor = dblStart + (dblFinish - dblStart) * ((double)cAnimationAccusation.lstElements[1].intStep / cAnimationAccusation.lstElements[1].intMaxSteps);

                            var szPrison = new Size((int)(cAnimationAccusation.lstElements[1].bmp.Width * cAnimationAccusation.lstElements[1].dblSizeFactor),
                                (int)(cAnimationAccusation.lstElements[1].bmp.Height * cAnimationAccusation.lstElements[1].dblSizeFactor));

                            var ptPrison = new Point(9, 82);

                            g.DrawImage(cAnimationAccusation.lstElements[1].bmp, new Rectangle(ptPrison, szPrison));
                        }//end using graphics

                        // The finished page becomes a rotatable image stored at half size with its
                        // aspect kept, so 600 x 400 is stored as 300 x 200. A size factor of 2
                        // first shows it at the composite's full size.
                        cAnimationAccusation.cNewspaper.cBmp = new classRotatedImage();
                        var dblNewspaperAspectRatio = (double)bitMurderWeaponSuspectOnNewspaper.Width / bitMurderWeaponSuspectOnNewspaper.Height;
                        cAnimationAccusation.cNewspaper.dblSizeFactor = 2;
                        var dblNewspaperModifySize = 1.0 / cAnimationAccusation.cNewspaper.dblSizeFactor;
                        var intNewspaperWidth = (int)(bitMurderWeaponSuspectOnNewspaper.Width * dblNewspaperModifySize);
                        var intNewspaperHeight = (int)(intNewspaperWidth / dblNewspaperAspectRatio);

                        cAnimationAccusation.cNewspaper.cBmp.createBaseImage(new Bitmap(bitMurderWeaponSuspectOnNewspaper, intNewspaperWidth, intNewspaperHeight));
                        // The three right-angle rotations are requested here, before the spin
                        // frames fetch images by index.
                        cAnimationAccusation.cNewspaper.cBmp.getImage(classRotatedImage.enuFlipRotateType.rotate270);
                        cAnimationAccusation.cNewspaper.cBmp.getImage(classRotatedImage.enuFlipRotateType.rotate180);
                        cAnimationAccusation.cNewspaper.cBmp.getImage(classRotatedImage.enuFlipRotateType.rotate90);

                        cAnimationAccusation.cNewspaper.ptPos = new Point(bmpBoard.Width / 2, bmpBoard.Height / 2);

                        cAnimationAccusation.intAnimationStep++;
                    } //end bolMoveOn
                    break;
                #endregion //case 1
                // Every step past 1 lands here: the counter keeps rising, and each frame
                // multiplies the page's scale by 1.1 and moves to the next of 16 images, wrapping
                // back to 0.
                default:
                    cAnimationAccusation.intAnimationStep++;
                    //spin and grow the newspaper

                    var bmpNews = new Bitmap(cAnimationAccusation.bmpAccusationBoard);
                    using (var g = Graphics.FromImage(bmpNews))
                    {
                        cAnimationAccusation.cNewspaper.dblSizeFactor *= 1.1;
                        cAnimationAccusation.cNewspaper.intImage = (cAnimationAccusation.cNewspaper.intImage + 1) % 16;
                        var bmpToSize = cAnimationAccusation.cNewspaper.cBmp.getImage(cAnimationAccusation.cNewspaper.intImage);

                        var newspaperSize = new Size((int)(bmpToSize.Width * cAnimationAccusation.cNewspaper.dblSizeFactor), (int)(bmpToSize.Height * cAnimationAccusation.cNewspaper.dblSizeFactor));
                        var newspaperPos = new Point(cAnimationAccusation.cNewspaper.ptPos.X - newspaperSize.Width / 2, cAnimationAccusation.cNewspaper.ptPos.Y - newspaperSize.Height / 2);

                        g.DrawImage(bmpToSize, new Rectangle(newspaperPos, newspaperSize));
                    }//end using graphics

                    picBoard.Image = bmpNews;
                    picBoard.Refresh();

                    // From scale 2, the page passes 15 on the 22nd spin frame, since 2 * 1.1^22 is
                    // about 16.3.
                    if (cAnimationAccusation.cNewspaper.dblSizeFactor > 15)
                    {
                        // Returning skips the 10 ms re-arm below, which ends the loop; GameOver
                        // sets its own delay.
                        GameOver();
                        return;
                    }
                    break;
            }//end switch intAnimationStep

            // Schedules the next frame of this sequence.
            setDelayTimer(10);
        } //end AnimateAccusation_ShowNewspaper()

        /// <summary>
        /// Ends the game on the last newspaper frame: the turn machinery stops, the in-game
        /// controls and the hand are hidden, and the winner, the suspect whose turn it is, is shown
        /// with the Winner badge. After the delay tmrDelay_Tick goes back to the introduction.
        /// </summary>
        void GameOver()
        {
            // No queued turn or auto-proceed may act on the finished game.
            autoProceedEnabled = false;
            // Cancels the pending next-player event so the finished game takes no further turns.
            cEventTicket_NextPLayer.quit();
            grbControls.Visible = picPlayerCards.Visible = btnWarnPlayerWhoseTurnItIs.Visible = btnAccuse_Ok.Visible =
                cLibPicTrayRooms.Visible = cLibPicTrayWeapons.Visible = cLibPicTraySuspects.Visible = false;

            // The winner is drawn over a copy of the last newspaper frame.
            var bmpWinner = new Bitmap(picBoard.Image);
            using (var g = Graphics.FromImage(bmpWinner))
            {
                // The portrait sits at the top centre of the board, the badge on its corner and
                // the caption below it.
                var ptWinner = new Point((bmpBoard.Width - bmpSuspects[intSuspectTurn].Width) / 2, 20);
                g.DrawImage(bmpSuspects[intSuspectTurn], ptWinner);
                g.DrawImage(global::the_Game_of_Clue_C__2022.Properties.Resources.Winner, ptWinner);
                // The caption is rendered at 36 pt and placed directly under the portrait.
                g.DrawImage(getTextImage(cSuspects[intSuspectTurn].eName.ToString() + " wins", new Font("blackadder itc", 36)),
                    ptWinner.X, ptWinner.Y + bmpSuspects[intSuspectTurn].Height);
            }
            picBoard.Image = bmpWinner;
            picBoard.Refresh();

            // Switches to the game-over mode before the 5-second delay starts.
            eMode = enuMode.gameOver;
            setDelayTimer(5000);
        }
        #endregion
        #endregion //Animate Accusation
    }
} //end namespace
