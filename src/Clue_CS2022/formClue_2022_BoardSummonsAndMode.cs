/*
 * Runs the form's timed animations and mode changes for a game of suspects, weapons and rooms, and
 * adds board geometry, card and enum conversions and a results log. Setting eMode stores the value
 * and then runs that mode's setup, so the chain animateSummonSuspect → initSummonSuspect →
 * animateSummonWeapon → initSummonWeapon → respondToSuggestion runs through assignments alone.
 * While an animation runs, each tick draws one frame onto a copy of a base bitmap, shows it in
 * picBoard and calls setDelayTimer to ask for the next tick. The summon inits call drawBoard
 * first, because every frame copies bmpGameBoard. Tiles are 28 px squares offset by ptBoardTL, and
 * room slots are placed on a circle around a table of room centres.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

using PicTray;

namespace Clue_CS2022 {
    public partial class formClue_2022 : Form {
        // animating dealing cards
        private void AnimateDealCards_SortCardsIntoTypes() {
            // check for card send
            if (cAnimateDealCards.intAnimationCounter % 8 == 0 && cAnimateDealCards.strCards.Length > 0) {
                // isolate the card we want to send
                string strCardNumber = cAnimateDealCards.strCards.Substring(0, 2);
                // strCards holds two-digit card numbers back to back. On ticks 0, 8, 16 and so on,
                // the first pair is cut off and sent, so "0712" sends card 7 now and card 12 eight
                // ticks later. A pair that is not numeric makes Convert.ToInt16 throw.
                cAnimateDealCards.strCards = cAnimateDealCards.strCards.Substring(2);
                enuCards eCard = (enuCards)Convert.ToInt16(strCardNumber);
                // add it to animation canvas
                cAnimateDealCards.lstCardsCurrentAnimation.Add(cCards[(int)eCard]);
                // The card just added is the last entry in the list, and its cAnimationInfo is
                // reset below. If the same card is sent twice, the one object is in the list twice
                // and restarts from offscreen.
                classCard cSendCard = cAnimateDealCards.lstCardsCurrentAnimation[cAnimateDealCards.lstCardsCurrentAnimation.Count - 1];
                Point ptStart = new Point(-50, -50);            // offscreen
                Point ptEnd = new Point(1, 1);
                // Each card type heads to its own pile, given as fractions of the board bitmap:
                // rooms go upper right, suspects lower right and weapons lower left. Any other
                // type keeps (1,1).
                switch (cSendCard.eType) {
                    case enuCardType.room: ptEnd = new Point((int)(bmpBoard.Width * 0.9), (int)(bmpBoard.Height * 0.25)); break;
                    case enuCardType.Suspect: ptEnd = new Point((int)(bmpBoard.Width * 0.85), (int)(bmpBoard.Height * 0.75)); break;
                    case enuCardType.weapon: ptEnd = new Point((int)(bmpBoard.Width * 0.25), (int)(bmpBoard.Height * 0.75)); break;
                }
                // The scatter limit is 10% of the board height. For example, a height of 700 gives
                // 70, and (int)(r·1000) % 70 then picks an offset size from 0 to 69.
                int intPlaceAxis = (int)(bmpBoard.Height * 0.10);
                // X and Y each draw their own size and angle, so each axis lands within
                // ±(intPlaceAxis−1) of the pile point. The scatter fills a box, not a circle.
                ptEnd = new Point((int)(ptEnd.X + (int)(rnd.NextDouble() * 1000) % intPlaceAxis * Math.Cos(rnd.NextDouble() * Math.PI * 2)), (int)(ptEnd.Y + (int)(rnd.NextDouble() * 1000) % intPlaceAxis * Math.Sin(rnd.NextDouble() * Math.PI * 2)));

                //  initialize settings
                cSendCard.cAnimationInfo.ptStart = ptStart;
                cSendCard.cAnimationInfo.ptEnd = ptEnd;
                cSendCard.cAnimationInfo.dblTravelAcceleration = -15;              // pxl/step per step
                // The direction comes from classMath.arcTan. Each step applies cos and sin of it
                // to the distance travelled.
                cSendCard.cAnimationInfo.dblTravelAngle = classMath.arcTan(ptEnd, ptStart);
                cSendCard.cAnimationInfo.dblTravelDistance = classMath.distanceBetweenTwoPoints(ptEnd, ptStart);
                // The step count and starting speed are chosen so that the speed v0 + a·n reaches
                // zero on the last step, and the card glides to a stop. Example: a distance of 300
                // gives √(600/15) = 6.32, so 7 steps and v0 = 105. The distance at step n is 105n
                // − 7.5n², which is 367.5 at n = 7, because the final distance 7.5·N² is at least
                // the straight-line distance.
                cSendCard.cAnimationInfo.intMaxSteps = (int)Math.Ceiling(Math.Sqrt(-2.0 * cSendCard.cAnimationInfo.dblTravelDistance / cSendCard.cAnimationInfo.dblTravelAcceleration));
                cSendCard.cAnimationInfo.dblTravelInitialVelocity = -cSendCard.cAnimationInfo.dblTravelAcceleration * cSendCard.cAnimationInfo.intMaxSteps;

                cSendCard.cAnimationInfo.dblAngleTurning = rnd.NextDouble() * Math.PI / 8;      // radians per step
                cSendCard.cAnimationInfo.intStep = 0;
                // The spin shrinks by 5% each step. A start of π/8 ≈ 0.39 rad falls to about 0.27
                // after 7 steps.
                cSendCard.cAnimationInfo.dblAngleTurningAttenuation = 0.95;
            }
            //  animate

            cAnimateDealCards.intAnimationCounter++;
            // The frame is rebuilt from the base bitmap each tick, so earlier card positions do
            // not smear across the board. The last frame is disposed once picBoard shows the new
            // one.
            Bitmap bmpLastFrame = bmpDealAnimationBoard;
            bmpDealAnimationBoard = new Bitmap(bmpDealAnimationBoard_Base);
            // This stays true only if every card in the list has already reached its last step.
            bool bolAnimationComplete = true;
            using (Graphics g = Graphics.FromImage(bmpDealAnimationBoard)) {
                // animate the cards
                for (int u = 0; u < cAnimateDealCards.lstCardsCurrentAnimation.Count; u++) {
                    classCard c = cAnimateDealCards.lstCardsCurrentAnimation[u];
                    // A card past its last step skips the update but is still drawn every frame,
                    // at its final position and angle.
                    if (c.cAnimationInfo.intStep < c.cAnimationInfo.intMaxSteps) {
                        bolAnimationComplete = false;
                        c.cAnimationInfo.intStep++;
                        // The distance along the path is s = v0·n + ½·a·n². It is recomputed from
                        // the step count each time, not added up, so rounding does not build up.
                        double dblDistToTravel = c.cAnimationInfo.dblTravelInitialVelocity * c.cAnimationInfo.intStep + 0.50 * c.cAnimationInfo.dblTravelAcceleration * c.cAnimationInfo.intStep * c.cAnimationInfo.intStep;
                        // calc location
                        c.cAnimationInfo.ptPos = new Point(
                            c.cAnimationInfo.ptStart.X + (int)(dblDistToTravel * Math.Cos(c.cAnimationInfo.dblTravelAngle)),
                            c.cAnimationInfo.ptStart.Y + (int)(dblDistToTravel * Math.Sin(c.cAnimationInfo.dblTravelAngle)));
                        // calc rotating card image
                        c.cAnimationInfo.dblAngleFacing += c.cAnimationInfo.dblAngleTurning;
                        while (c.cAnimationInfo.dblAngleFacing >= dblTwoPi) c.cAnimationInfo.dblAngleFacing -= dblTwoPi;
                        while (c.cAnimationInfo.dblAngleFacing < 0) c.cAnimationInfo.dblAngleFacing += dblTwoPi;
                        // The facing angle is kept in [0, 2π) for getImageIndex. The turn rate
                        // then shrinks geometrically, so the card slows its spin as it lands.
                        c.cAnimationInfo.dblAngleTurning *= c.cAnimationInfo.dblAngleTurningAttenuation;
                    }

                    // draw card
                    int intImage = getImageIndex(c.cAnimationInfo.dblAngleFacing);
                    Bitmap bmpC = c.cBmp.getImage(intImage);
                    // The image is centred on ptPos by backing off half its width and height.
                    Point ptPos = new Point(c.cAnimationInfo.ptPos.X - (bmpC.Width / 2), c.cAnimationInfo.ptPos.Y - (bmpC.Height / 2));
                    g.DrawImage(bmpC, ptPos);
                }
            }
            picBoard.Image = bmpDealAnimationBoard;
            picBoard.Refresh();
            if (bmpLastFrame != null) bmpLastFrame.Dispose();

            // The deal moves on to the next eDealMode stage only when no card is moving and no
            // card numbers remain. Resetting the counter makes the next stage start at tick 0.
            if (bolAnimationComplete && cAnimateDealCards.strCards.Length == 0) {
                eDealMode++;
                cAnimateDealCards.intAnimationCounter = 0;
            }

            // The next tick is scheduled on every call, including the call that advances
            // eDealMode.
            setDelayTimer(10);
        }


        // summoning a weapon animation
        private void initSummonWeapon() {
            // determine whether this happens or not
            if (cWeapons[(int)cSuggestion.eWeapon].eRoom == cSuspects[intSuspectTurn].eRoom) {
                // If the weapon is already in the suggesting suspect's room, there is no
                // animation. The board, the suggesting suspect and the suggestion text are
                // redrawn, and then ProveSuggestion runs. Assigning respondToSuggestion runs no
                // setup in the eMode setter.
                cWeapons[(int)cSuggestion.eWeapon].eRoom = cSuspects[intSuspectTurn].eRoom;
                eMode = enuMode.respondToSuggestion;
                drawBoard();
                DrawSuggestingSuspect();
                writeSuggestion();
                ProveSuggestion();
            } else {
                // Both ends use the weapon's own slot, chosen by weapon index, around the old room
                // centre and around the new room centre.
                cAnimationSummonWeapon.ptStart = getWeaponGraphicPositionInRoom(cSuggestion.eWeapon, cWeapons[(int)cSuggestion.eWeapon].eRoom);
                cAnimationSummonWeapon.ptEnd = getWeaponGraphicPositionInRoom(cSuggestion.eWeapon, cSuspects[intSuspectTurn].eRoom);
                cAnimationSummonWeapon.intStepCounter = 0;
                // In the first leg the image grows while it travels to ptMidway.
                // animateSummonWeapon then switches to the second leg, in which it shrinks.
                cAnimationSummonWeapon.bolMoveToCenterOfScreen = true;
                cAnimationSummonWeapon.intMaxSteps = 12;
                cAnimationSummonWeapon.dblAngleBetweenPoints = classMath.arcTan(cAnimationSummonWeapon.ptEnd.X - cAnimationSummonWeapon.ptStart.X, cAnimationSummonWeapon.ptEnd.Y - cAnimationSummonWeapon.ptStart.Y);
                // The distance stored is half the distance from start to end, so each leg covers
                // half the trip. For example, points 200 px apart store 100, and ptMidway lies 100
                // px from the start along the angle.
                cAnimationSummonWeapon.dblDistanceBetweenPoints = Math.Sqrt(Math.Pow(cAnimationSummonWeapon.ptEnd.X - cAnimationSummonWeapon.ptStart.X, 2) + Math.Pow(cAnimationSummonWeapon.ptEnd.Y - cAnimationSummonWeapon.ptStart.Y, 2)) / 2;
                cAnimationSummonWeapon.ptMidway = new Point((int)(cAnimationSummonWeapon.ptStart.X + cAnimationSummonWeapon.dblDistanceBetweenPoints * Math.Cos(cAnimationSummonWeapon.dblAngleBetweenPoints)), (int)(cAnimationSummonWeapon.ptStart.Y + cAnimationSummonWeapon.dblDistanceBetweenPoints * Math.Sin(cAnimationSummonWeapon.dblAngleBetweenPoints)));
                drawBoard();
                // The board shown after drawBoard becomes the fixed background that every frame of
                // this summon is copied from.
                bmpGameBoard = (Bitmap)picBoard.Image;
                setDelayTimer(40);
            }
        }
        /// <summary>
        /// Draws one tick of the weapon summon. The counter is raised before the test, so each leg
        /// draws frames 1 to 11 of 12, and the 12th tick either switches legs or finishes. The
        /// position moves linearly, by fraction times half-distance, along a fixed angle.
        /// </summary>
        private void animateSummonWeapon() {
            cAnimationSummonWeapon.intStepCounter++;
            if (cAnimationSummonWeapon.intStepCounter < cAnimationSummonWeapon.intMaxSteps) {
                // animate weapon being summoned
                Bitmap bmp = new Bitmap(bmpGameBoard);
                using (Graphics g = Graphics.FromImage(bmp)) {
                    // graphically drawing weapon being summoned to suggesting suspect
                    double dblFractionTraveled = (double)cAnimationSummonWeapon.intStepCounter / cAnimationSummonWeapon.intMaxSteps;
                    double dblDistanceTraveled = cAnimationSummonWeapon.dblDistanceBetweenPoints * dblFractionTraveled;
                    Point ptPos = new Point((int)(cAnimationSummonWeapon.ptStart.X + dblDistanceTraveled * Math.Cos(cAnimationSummonWeapon.dblAngleBetweenPoints)), (int)(cAnimationSummonWeapon.ptStart.Y + dblDistanceTraveled * Math.Sin(cAnimationSummonWeapon.dblAngleBetweenPoints)));
                    // calc sizes
                    int intBmpSz = bmpWeapons_Board[0].Width - 35;
                    double dblFractionGrow = (double)cAnimationSummonWeapon.intStepCounter / cAnimationSummonWeapon.intMaxSteps;
                    if (!cAnimationSummonWeapon.bolMoveToCenterOfScreen) {
                        dblFractionGrow = (double)(cAnimationSummonWeapon.intMaxSteps - cAnimationSummonWeapon.intStepCounter) / cAnimationSummonWeapon.intMaxSteps;
                    }
                    Size sz = new Size((int)(intBmpSz * dblFractionGrow) + 35, (int)(intBmpSz * dblFractionGrow) + 35);

                    // calc rectangles to copy
                    Point ptCornerToDrawPngAt = new Point(ptPos.X - sz.Width / 2, ptPos.Y - sz.Height / 2);
                    Rectangle rectDest = new Rectangle(ptCornerToDrawPngAt, sz);
                    // The whole source image is scaled into rectDest.
                    Rectangle rectSource = new Rectangle(0, 0, bmpWeapons_Board[(int)cSuggestion.eWeapon].Width, bmpWeapons_Board[(int)cSuggestion.eWeapon].Height);
                    // copy into canvas
                    g.DrawImage(bmpWeapons_Board[(int)cSuggestion.eWeapon], rectDest, rectSource, GraphicsUnit.Pixel);
                }
                // The frame replaced is disposed unless it is the background that the frames are
                // copied from.
                Image imgOld = picBoard.Image;
                picBoard.Image = bmp;
                picBoard.Refresh();
                if (imgOld != bmpGameBoard) imgOld.Dispose();
                setDelayTimer(40);
            } else {
                // When the first leg is done, the counter restarts from ptMidway with the same
                // angle and half-distance. The second leg therefore ends near ptEnd; ptMidway was
                // rounded to whole pixels.
                if (cAnimationSummonWeapon.bolMoveToCenterOfScreen) {
                    cAnimationSummonWeapon.ptStart = cAnimationSummonWeapon.ptMidway;
                    cAnimationSummonWeapon.intStepCounter = 0;
                    cAnimationSummonWeapon.bolMoveToCenterOfScreen = false;
                    cAnimationSummonWeapon.intMaxSteps = 12;
                    setDelayTimer(40);
                } else {
                    // When the second leg is done, the weapon's room changes only now. The board
                    // is then redrawn and the suggestion is proven. No further tick is scheduled
                    // on this path.
                    cWeapons[(int)cSuggestion.eWeapon].eRoom = cSuspects[intSuspectTurn].eRoom;
                    eMode = enuMode.respondToSuggestion;
                    drawBoard();
                    DrawSuggestingSuspect();
                    writeSuggestion();
                    ProveSuggestion();

                }
            }
        }

        // summoning a suspect animation
        private void initSummonSuspect() {
            // If the summoned suspect is already in the room, the code skips straight to the
            // weapon step. Assigning eMode runs initSummonWeapon.
            if (cSuspects[(int)cSuggestion.eSuspect].eRoom == cSuspects[intSuspectTurn].eRoom) {
                // pass
                eMode = enuMode.animateSummonWeapon;
            } else {
                // These two flags change when the animation starts, not when the room changes at
                // its end.
                cSuspects[(int)cSuggestion.eSuspect].bolCanSuggest = true;
                cSuspects[(int)cSuggestion.eSuspect].bolHasNotYetMadeASuggestionThisTurn = false;
                // The start point depends on where the piece stands. On a floor tile it is the
                // tile centre. At start it is the top-left corner of the first tile, with no +14
                // offset. In a room it is the piece's slot in that room.
                if (cSuspects[(int)cSuggestion.eSuspect].eRoom == enuRooms.tiles)
                    cAnimationSummonSuspect.ptStart = getTileCenter(cSuspects[(int)cSuggestion.eSuspect].ptTile);
                else if (cSuspects[(int)cSuggestion.eSuspect].eRoom == enuRooms.start)
                    cAnimationSummonSuspect.ptStart = new Point(cSuspects[(int)cSuggestion.eSuspect].ptFirstTile.X * 28 + ptBoardTL.X, cSuspects[(int)cSuggestion.eSuspect].ptFirstTile.Y * 28 + ptBoardTL.Y);
                else
                    cAnimationSummonSuspect.ptStart = getPieceGraphicPositionInRoom(cSuggestion.eSuspect, cSuspects[(int)cSuggestion.eSuspect].eRoom);
                // The end is the summoned suspect's own slot around the suggesting suspect's room.
                // Slots are chosen by suspect index, so pieces there do not share a position.
                cAnimationSummonSuspect.ptEnd = getPieceGraphicPositionInRoom(cSuggestion.eSuspect, cSuspects[intSuspectTurn].eRoom);
                cAnimationSummonSuspect.intStepCounter = 0;
                cAnimationSummonSuspect.bolMoveToCenterOfScreen = true;
                cAnimationSummonSuspect.intMaxSteps = 12;
                cAnimationSummonSuspect.dblAngleBetweenPoints = classMath.arcTan(cAnimationSummonSuspect.ptEnd.X - cAnimationSummonSuspect.ptStart.X, cAnimationSummonSuspect.ptEnd.Y - cAnimationSummonSuspect.ptStart.Y);
                cAnimationSummonSuspect.dblDistanceBetweenPoints = Math.Sqrt(Math.Pow(cAnimationSummonSuspect.ptEnd.X - cAnimationSummonSuspect.ptStart.X, 2) + Math.Pow(cAnimationSummonSuspect.ptEnd.Y - cAnimationSummonSuspect.ptStart.Y, 2)) / 2;
                cAnimationSummonSuspect.ptMidway = new Point((int)(cAnimationSummonSuspect.ptStart.X + cAnimationSummonSuspect.dblDistanceBetweenPoints * Math.Cos(cAnimationSummonSuspect.dblAngleBetweenPoints)), (int)(cAnimationSummonSuspect.ptStart.Y + cAnimationSummonSuspect.dblDistanceBetweenPoints * Math.Sin(cAnimationSummonSuspect.dblAngleBetweenPoints)));
                drawBoard();
                // As in the weapon init, the drawn board with the notebook beside it is the
                // background that every animation frame is copied from.
                bmpGameBoard = (Bitmap)picBoard.Image;
                setDelayTimer(40);
            }
        }
        /// <summary>
        /// Runs the same two-leg, 12-step, grow-then-shrink tick as the weapon summon. Here the
        /// size range comes from bmpSuspects[0].
        /// </summary>
        private void animateSummonSuspect() {
            cAnimationSummonSuspect.intStepCounter++;
            if (cAnimationSummonSuspect.intStepCounter < cAnimationSummonSuspect.intMaxSteps) {
                // animate suspect being summoned
                Bitmap bmp = new Bitmap(bmpGameBoard);
                using (Graphics g = Graphics.FromImage(bmp)) {
                    // graphically drawing suspect being summoned to suggesting suspect
                    double dblFractionTraveled = (double)cAnimationSummonSuspect.intStepCounter / cAnimationSummonSuspect.intMaxSteps;
                    double dblDistanceTraveled = cAnimationSummonSuspect.dblDistanceBetweenPoints * dblFractionTraveled;
                    Point ptPos = new Point((int)(cAnimationSummonSuspect.ptStart.X + dblDistanceTraveled * Math.Cos(cAnimationSummonSuspect.dblAngleBetweenPoints)), (int)(cAnimationSummonSuspect.ptStart.Y + dblDistanceTraveled * Math.Sin(cAnimationSummonSuspect.dblAngleBetweenPoints)));
                    // calc sizes
                    int intBmpSz = bmpSuspects[0].Width - 35;
                    double dblFractionGrow = (double)cAnimationSummonSuspect.intStepCounter / cAnimationSummonSuspect.intMaxSteps;
                    if (!cAnimationSummonSuspect.bolMoveToCenterOfScreen) {
                        dblFractionGrow = (double)(cAnimationSummonSuspect.intMaxSteps - cAnimationSummonSuspect.intStepCounter) / cAnimationSummonSuspect.intMaxSteps;
                    }
                    Size sz = new Size((int)(intBmpSz * dblFractionGrow) + 35, (int)(intBmpSz * dblFractionGrow) + 35);

                    // calc rectangles to copy
                    Point ptCornerToDrawPngAt = new Point(ptPos.X - sz.Width / 2, ptPos.Y - sz.Height / 2);
                    Rectangle rectDest = new Rectangle(ptCornerToDrawPngAt, sz);
                    Rectangle rectSource = new Rectangle(0, 0, bmpSuspects[(int)cSuggestion.eSuspect].Width, bmpSuspects[(int)cSuggestion.eSuspect].Height);
                    // copy into canvas
                    g.DrawImage(bmpSuspects[(int)cSuggestion.eSuspect], rectDest, rectSource, GraphicsUnit.Pixel);
                }
                // The frame replaced is disposed unless it is the background that the frames are
                // copied from.
                Image imgOld = picBoard.Image;
                picBoard.Image = bmp;
                picBoard.Refresh();
                if (imgOld != bmpGameBoard) imgOld.Dispose();
                setDelayTimer(40);
            } else {
                if (cAnimationSummonSuspect.bolMoveToCenterOfScreen) {
                    cAnimationSummonSuspect.ptStart = cAnimationSummonSuspect.ptMidway;
                    cAnimationSummonSuspect.intStepCounter = 0;
                    cAnimationSummonSuspect.bolMoveToCenterOfScreen = false;
                    cAnimationSummonSuspect.intMaxSteps = 12;
                    setDelayTimer(40);
                } else {
                    // The room is set only when the second leg ends. Assigning eMode then starts
                    // the weapon summon through the setter.
                    cSuspects[(int)cSuggestion.eSuspect].eRoom = cSuspects[intSuspectTurn].eRoom;
                    eMode = enuMode.animateSummonWeapon;
                }
            }
        }

        // debug log
        public void clearDebug() {
            // Empties the log file named by strDebugFilename. File.WriteAllText creates the file
            // if it does not exist.
            File.WriteAllText(strDebugFilename, "");
        }
        /// <summary>
        /// Appends a timestamped line to the log, then rebuilds the trailing statistics block from
        /// every solved-game entry in the file.
        /// </summary>
        public void appendDebug(string strMessage) {
            strDebugFilename = strDebugFilename.ToUpper().Replace("DEBUG", "RELEASE");
            const string strStatsHeading = "\r\n ----  statistics ---";
            string strText = "";
            if (File.Exists(strDebugFilename)) strText = File.ReadAllText(strDebugFilename);
            int intIndex = strText.IndexOf(strStatsHeading);
            // Anything from the statistics block onward is dropped so it can be rebuilt. The
            // heading starts with its own line break, so the entry before it stays whole.
            if (intIndex >= 0) strText = strText.Substring(0, intIndex);
            // The message goes on a new line, with DateTime.Now in parentheses straight after it.
            strText = strText + "\r\n" + strMessage + "(" + DateTime.Now.ToString() + ")";

            // count the number of turns each solved game took
            string strSearch = strText;
            const string strSolved = "Correctly in";
            intIndex = strSearch.IndexOf(strSolved);
            // This is a histogram of turn counts 0 to 99. A count outside that range still adds to
            // intNumSolved but is not put in any bin.
            int[] intTurnCounts = new int[100];
            int intNumSolved = 0;
            // Each pass skips past "Correctly in", trims, and reads up to the next space as the
            // turn count, so "Correctly in 23 turns" records 23. If no space follows, the game
            // still counts as solved but no turn count is read. A word that is not a number makes
            // Convert.ToInt16 throw.
            while (intIndex > 0) {
                intNumSolved++;
                strSearch = strSearch.Substring(intIndex + strSolved.Length).Trim();
                intIndex = strSearch.IndexOf(" ");
                if (intIndex > 0) {
                    int intTurns = Convert.ToInt16(strSearch.Substring(0, intIndex));
                    if (intTurns >= 0 && intTurns < intTurnCounts.Length) intTurnCounts[intTurns]++;
                }
                intIndex = strSearch.IndexOf(strSolved);
            }

            strText += strStatsHeading;
            for (int i = 0; i < intTurnCounts.Length; i++) {
                if (intTurnCounts[i] > 0) {
                    // Writes one line for each turn count seen, with its share of all solved
                    // games. For example, 3 of 12 games at 20 turns gives "solved in 20 turns 3
                    // times out of 12 %25.00".
                    strText = strText + "\r\nsolved in " + i.ToString() + " turns " + intTurnCounts[i].ToString() + " time" + (intTurnCounts[i] == 1 ? "" : "s") + " out of " + intNumSolved.ToString() + " %" + ((double)intTurnCounts[i] / intNumSolved * 100).ToString("f2");
                }
            }
            // The file is rewritten whole: the old entries, the new one and freshly built
            // statistics.
            File.WriteAllText(strDebugFilename, strText);
        }

        // board positions
        private Point getTileCenter(Point ptTile) {
            // Tiles are 28 px, and +14 reaches the centre. Example: ptBoardTL (10,20) and tile
            // (2,3) give (10+56+14, 20+84+14) = (80,118).
            return new Point(ptBoardTL.X + ptTile.X * 28 + 14, ptBoardTL.Y + ptTile.Y * 28 + 14);
        }
        /// <summary>
        /// Only pieces standing on floor tiles block a tile. Pieces in rooms or at start are
        /// ignored, and weapons are not checked.
        /// </summary>
        public bool floorTileIsFree(Point pt) {
            foreach (classSuspect cSuspect in cSuspects) if (cSuspect.eRoom == enuRooms.tiles && cSuspect.ptTile == pt) return false;
            return true;
        }
        /// <summary>
        /// sz is the board size in tiles. Bounds start at zero, and the width and height themselves
        /// are outside.
        /// </summary>
        private bool validTile(Point pt) {
            return pt.X >= 0 && pt.Y >= 0 && pt.X < sz.Width && pt.Y < sz.Height;
        }
        private Point getPieceGraphicPositionInRoom(enuSuspects eSuspect) {
            return getPieceGraphicPositionInRoom(eSuspect, cSuspects[(int)eSuspect].eRoom);
        }
        /// <summary>
        /// Six slots sit 60° apart on a 40 px circle around the room centre. Suspect i is at −30° −
        /// i·60°, so index 0 is at offset (34, −20), up and to the right, since screen y grows
        /// downward. Cos and sin results are truncated toward zero.
        /// </summary>
        private Point getPieceGraphicPositionInRoom(enuSuspects eSuspect, enuRooms eRoom) {
            double dblAngle = -Math.PI / 6 - (int)eSuspect * (Math.PI / 3);
            Point ptCenter = getRoomCenter(eRoom);
            double dblRadius = 40;
            return new Point(ptCenter.X + (int)(dblRadius * Math.Cos(dblAngle)), ptCenter.Y + (int)(dblRadius * Math.Sin(dblAngle)));
        }
        private Point getWeaponGraphicPositionInRoom(enuWeapons eWeapon) {
            return getWeaponGraphicPositionInRoom(eWeapon, cWeapons[(int)eWeapon].eRoom);
        }
        /// <summary>
        /// Weapon i sits at i·60° on the same 40 px circle, halfway between the suspect slots, so
        /// weapons and pieces alternate. Example: index 1 is at 60°, offset (20, 34).
        /// </summary>
        private Point getWeaponGraphicPositionInRoom(enuWeapons eWeapon, enuRooms eRoom) {
            double dblAngle = (int)eWeapon * (Math.PI / 3);
            Point ptCenter = getRoomCenter(eRoom);
            double dblRadius = 40;
            return new Point(ptCenter.X + (int)(dblRadius * Math.Cos(dblAngle)), ptCenter.Y + (int)(dblRadius * Math.Sin(dblAngle)));
        }
        /// <summary>
        /// Rebuilds the centre table on every call, then indexes it by the room's enum value. The
        /// _numRooms entry (349,328) is filled too and can be looked up like a room. Entries with
        /// no case stay (0,0), and a value of 10 or more is outside the array and throws
        /// IndexOutOfRangeException.
        /// </summary>
        private Point getRoomCenter(enuRooms eRoom) {
            ptRoomCenters = new Point[10];
            for (enuRooms eRoomCenter = enuRooms.Study; eRoomCenter <= enuRooms._numRooms; eRoomCenter++) {
                switch (eRoomCenter) {
                    case enuRooms.Study: ptRoomCenters[(int)eRoomCenter] = new Point(110, 60); break;
                    case enuRooms.Hall: ptRoomCenters[(int)eRoomCenter] = new Point(358, 100); break;
                    case enuRooms.Lounge: ptRoomCenters[(int)eRoomCenter] = new Point(596, 82); break;
                    case enuRooms.DiningRoom: ptRoomCenters[(int)eRoomCenter] = new Point(591, 332); break;
                    case enuRooms.Kitchen: ptRoomCenters[(int)eRoomCenter] = new Point(610, 580); break;
                    case enuRooms.BallRoom: ptRoomCenters[(int)eRoomCenter] = new Point(367, 564); break;
                    case enuRooms.Conservatory: ptRoomCenters[(int)eRoomCenter] = new Point(103, 611); break;
                    case enuRooms.BilliardRoom: ptRoomCenters[(int)eRoomCenter] = new Point(106, 409); break;
                    case enuRooms.Library: ptRoomCenters[(int)eRoomCenter] = new Point(122, 242); break;
                    case enuRooms._numRooms: ptRoomCenters[(int)eRoomCenter] = new Point(349, 328); break;
                }
            }
            return ptRoomCenters[(int)eRoom];
        }
        /// <summary>
        /// Composes the board as play stands on a fresh copy of bmpBoard and keeps it in
        /// bmpGameBoard, which the animations and eraseWarnPlayerWhoseTurnItIs copy from.
        /// </summary>
        public void drawBoard() {
            Bitmap bmp = new Bitmap(bmpBoard);
            using (Graphics g = Graphics.FromImage(bmp)) {
                // The current suspect's allowable moves go under the pieces, each inside its 28 px
                // tile. The secret-passage corner is one of these cells.
                classSuspect cSus = cSuspects[intSuspectTurn];
                // The highlight is the current suspect's colour at alpha 128. Each tile gets a 24
                // px square inset 2 px, with a white outline.
                using (Brush brMove = new SolidBrush(Color.FromArgb(128, clrSuspects[intSuspectTurn])))
                    for (int X = 0; X < sz.Width; X++)
                        for (int Y = 0; Y < sz.Height; Y++)
                            if (cSus.cSEAllowableMoves[X, Y] != null) {
                                Rectangle recTile = new Rectangle(ptBoardTL.X + X * 28 + 2, ptBoardTL.Y + Y * 28 + 2, 24, 24);
                                g.FillRectangle(brMove, recTile);
                                g.DrawRectangle(Pens.White, recTile);
                            }

                // Room positions are centres, so each image is drawn centred on its slot.
                for (enuWeapons eWeapon = enuWeapons.Knife; eWeapon < enuWeapons._numWeapons; eWeapon++) {
                    // Every weapon is drawn at its native size in the slot of its current room.
                    Point ptWeapon = getWeaponGraphicPositionInRoom(eWeapon);
                    Bitmap bmpWeapon = bmpWeapons_Board[(int)eWeapon];
                    g.DrawImage(bmpWeapon, new Rectangle(ptWeapon.X - bmpWeapon.Width / 2, ptWeapon.Y - bmpWeapon.Height / 2, bmpWeapon.Width, bmpWeapon.Height));
                }
                for (enuSuspects eSuspect = enuSuspects.MissScarlet; eSuspect < enuSuspects._numSuspects; eSuspect++) {
                    classSuspect cSuspect = cSuspects[(int)eSuspect];
                    Rectangle recPiece;
                    if (cSuspect.eRoom == enuRooms.tiles || cSuspect.eRoom == enuRooms.start) {
                        // A piece on the tiles fills the same 28x28 square that moveStep erases. A
                        // piece not yet moved stands on its first tile.
                        Point ptTile = cSuspect.eRoom == enuRooms.tiles ? cSuspect.ptTile : cSuspect.ptFirstTile;
                        recPiece = new Rectangle(ptBoardTL.X + ptTile.X * 28 + 2, ptBoardTL.Y + ptTile.Y * 28 + 2, 28, 28);
                    } else {
                        Point ptPiece = getPieceGraphicPositionInRoom(eSuspect);
                        // In a room, the 28 px piece is centred on its slot.
                        recPiece = new Rectangle(ptPiece.X - 14, ptPiece.Y - 14, 28, 28);
                    }
                    // Only the top-left 28×28 area of each piece bitmap is drawn.
                    g.DrawImage(bmpPieces[(int)eSuspect], recPiece, new Rectangle(0, 0, 28, 28), GraphicsUnit.Pixel);
                }
            }
            bmpGameBoard = bmp;
            // warnPlayerWhoseTurnItIs narrows picBoard; this gives back the width PlaceControls set,
            // where picBoard overlaps the notebook, so the shown image carries the notebook too.
            picBoard.Width = pnlNotebook.Left + 240;
            // This must come after bmpGameBoard is assigned, since it draws from it.
            eraseWarnPlayerWhoseTurnItIs();
        }

        // Mode Management
        public enuMode eMode {
            get {
                return _eMode;
            }
            // Every assignment runs the new mode's setup, even when the value is unchanged. _eMode
            // is stored first, so handlers and nested assignments see the new mode. A mode with no
            // case only stores the value.
            set {
                _eMode = value;
                switch (_eMode) {
                    case enuMode.chooseCharacter:
                        cLibPicTrayWeapons.Visible = false;
                        break;
                    case enuMode.Accuse:
                        // The accuse options appear only for a human player.
                        if (cSuspects[intSuspectTurn].bolPlayerControlled) {
                            ShowAccuseOptions();
                        }
                        break;
                    case enuMode.Suggest:
                        Suggest();
                        break;
                    case enuMode.animateIntroduction:
                        initAnimateIntroduction();
                        break;
                    case enuMode.animateSummonSuspect:
                        initSummonSuspect();
                        break;
                    case enuMode.animateSummonWeapon:
                        initSummonWeapon();
                        break;
                    // This mode has no setup, because the summon chain does the redraw and
                    // ProveSuggestion itself before assigning it.
                    case enuMode.respondToSuggestion:
                        break;
                    case enuMode.animateSecretPassage:
                        initAnimateSecretPassage();
                        break;
                    case enuMode.warnPlayerNextTurn:
                        // hide the controls for choosing a suspect
                        btnChooseSuspect.Visible = cLibPicTraySuspects.Visible = cLibPicTrayWeapons.Visible = false;

                        EndTurnButtonEnabled = true;
                        // Suggest is enabled only if the suspect may still suggest, for example
                        // after being summoned into a room.
                        SuggestButtonEnabled = cSuspects[intSuspectTurn].bolCanSuggest;
                        grbControls.BackColor = clrSuspects[intSuspectTurn];
                        grbControls.Refresh();
                        grbControls.Text = cSuspects[intSuspectTurn].eName.ToString();

                        picBoard.SendToBack();
                        picBoard.Refresh();

                        drawBoard();
                        warnPlayerWhoseTurnItIs();
                        setButtonsEnabled();
                        break;
                    case enuMode.beginTurn:
                        RollDieButtonEnabled = true;
                        grbControls.Visible = true;
                        eraseWarnPlayerWhoseTurnItIs();
                        picBoard.SendToBack();
                        picNotebook.Refresh();
                        // This runs before drawBoard, which paints the current suspect's allowable
                        // moves.
                        cSuspects[intSuspectTurn].allowSecretPassage();
                        drawBoard();
                        if (!cSuspects[intSuspectTurn].bolPlayerControlled) {
                            // An AI suspect plays straight away. A human's turn assigns
                            // playerTurnIdle, a nested setter call that has no case here.
                            cSuspects[intSuspectTurn].playTurn();
                        } else eMode = enuMode.playerTurnIdle;
                        break;
                    case enuMode.endTurn:
                        // The suggestion and move state are cleared for the suspect whose turn is
                        // ending, before nextPlayer runs.
                        cSuspects[intSuspectTurn].bolCanSuggest = false;
                        cSuspects[intSuspectTurn].resetAllowableMoves();
                        if (!cSuspects[intSuspectTurn].bolPlayerControlled) {
                            if (eMode != enuMode.respondToSuggestion && eMode != enuMode.Suggest) {
                                drawBoard();
                                nextPlayer();
                            }
                        } else nextPlayer();
                        break;
                    case enuMode.rollDie_animate:
                        // The die animation is driven by the timer, and this schedules its first
                        // tick.
                        setDelayTimer(5);
                        break;
                    case enuMode.rollDie_end:
                        rollDie_End();
                        break;
                    case enuMode.dealCards:
                        // hide the controls for choosing a suspect
                        btnChooseSuspect.Visible = cLibPicTraySuspects.Visible = cLibPicTrayWeapons.Visible = false;

                        cAnimateDealCards.bolQuitAnimation = false;
                        eDealMode = enuDealCardsMode.getReady;
                        eDealMode = enuDealCardsMode.SortCardsIntotypes;
                        break;
                }
            }
        }

        /// <summary>
        /// Searches by eCardName and returns true on the first match. The array is passed by ref
        /// but is not changed.
        /// </summary>
        private bool eCardIsInListeCards(ref classCard[] cCardList, enuCards eCard) {
            for (int i = 0; i < cCardList.Length; i++) if (cCardList[i].eCardName == eCard) return true;
            return false;
        }

        /// <summary>
        /// Grows the array by one on each call, copying it each time. A null array starts empty, so
        /// the first call yields a one-element array.
        /// </summary>
        private void appendCardList(ref enuCards[] eCardList, enuCards eCard) {
            if (eCardList == null) eCardList = new enuCards[0];
            Array.Resize(ref eCardList, eCardList.Length + 1);
            eCardList[eCardList.Length - 1] = eCard;
        }

        /// <summary>
        /// Adds 2 modulo 4, so values 0↔2 and 1↔3. If the four directions are listed in rotation
        /// order, each maps to its opposite.
        /// </summary>
        public enuDir getOppDir(enuDir dirIn) {
            return (enuDir)(((int)dirIn + 2) % 4);
        }

        /// <summary>
        /// Matches by enum name text, so a card must have exactly the same name as the weapon. No
        /// match returns _numCards. The suspect and room versions below work the same way.
        /// </summary>
        public enuCards getCardFromEWeapon(enuWeapons eWeapon) {
            string str = eWeapon.ToString();
            for (enuCards card = enuCards.MissScarlet; card < enuCards._numCards; card++) if (card.ToString() == str) return card;
            return enuCards._numCards;
        }

        public enuWeapons getEWeaponFromCard(enuCards eWeaponCard) {
            // Weapon cards sit 6 values after their weapons, so card 8 gives weapon 2. A card that
            // is not a weapon returns _numWeapons, and so does any exception from the check.
            try { if (classCard.eCardIsAWeapon(eWeaponCard)) return (enuWeapons)((int)eWeaponCard - 6); } catch (Exception e) { }
            return enuWeapons._numWeapons;
        }

        public enuCards getCardFromESuspect(enuSuspects eSuspect) {
            string str = eSuspect.ToString();
            for (enuCards card = enuCards.MissScarlet; card < enuCards._numCards; card++) if (card.ToString() == str) return card;
            return enuCards._numCards;
        }

        public enuSuspects getESuspectFromCard(enuCards eSuspectCard) {
            // Suspect cards have the same enum value as their suspect.
            try { if (classCard.eCardIsASuspect(eSuspectCard)) return (enuSuspects)eSuspectCard; } catch (Exception e) { }
            return enuSuspects._numSuspects;
        }

        public enuCards getCardFromERoom(enuRooms eRoom) {
            string str = eRoom.ToString();
            for (enuCards card = enuCards.MissScarlet; card < enuCards._numCards; card++) if (card.ToString() == str) return card;
            return enuCards._numCards;
        }

        public enuRooms getERoomFromCard(enuCards eRoomCard) {
            // Room cards sit 12 values after their rooms, so card 14 gives room 2.
            try { if (classCard.eCardIsARoom(eRoomCard)) return (enuRooms)((int)eRoomCard - 6 - 6); } catch (Exception e) { }
            return enuRooms._numRooms;
        }

        public Bitmap getTextImage(string strText, Font fnt) { return getTextImage(strText, fnt, Color.Black); }
        /// <summary>
        /// Renders text to a bitmap sized from lblSizer, which is read back after its text and font
        /// are set. Italic adds 30% and bold adds 20% of the font height to the width, and 5 px are
        /// added below. The text is drawn 5 px in on white, white is made transparent, and then 7
        /// px are cut from the left. Example: a 100 px label in a bold font 20 px high gives 104
        /// px, trimmed to 97.
        /// </summary>
        public Bitmap getTextImage(string strText, Font fnt, Color clr) {
            lblSizer.Text = strText;
            lblSizer.Font = fnt;
            Rectangle rectBmp = new Rectangle(
                0, 0,
                lblSizer.Width + (fnt.Italic ? (int)(fnt.Height * 0.3) : 0) + (fnt.Bold ? (int)(fnt.Height * 0.2) : 0),
                lblSizer.Height + 5);
            Bitmap bmpLbl = new Bitmap(rectBmp.Width, rectBmp.Height);
            using (Graphics g = Graphics.FromImage(bmpLbl)) {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                TextRenderer.DrawText(g,
                    strText, fnt,
                    new Point(rectBmp.X + 5, rectBmp.Y), clr, Color.White,
                    TextFormatFlags.NoPrefix);
            }
            bmpLbl.MakeTransparent(Color.White);

            // remove white space on left
            int leftMargin = 7;
            int intWidth = bmpLbl.Width - leftMargin;
            // Keeps at least a 1 px bitmap when the measured width is 7 px or less.
            if (intWidth <= 0) intWidth = 1;
            Bitmap bmp = new Bitmap(intWidth, bmpLbl.Height);
            using (Graphics g = Graphics.FromImage(bmp)) {
                Rectangle recDest = new Rectangle(0, 0, rectBmp.Width, bmp.Height);
                Rectangle recSource = new Rectangle(leftMargin, 0, rectBmp.Width, bmp.Height);
                g.DrawImage(bmpLbl, recDest, recSource, GraphicsUnit.Pixel);
            }
            bmpLbl.Dispose();

            return bmp;
        }

        /// <summary>
        /// Returns the tile one step in dir. It returns (−1,−1) when a north or west step would go
        /// below 0, when the east or south guard trips, or for a direction with no case. For
        /// example, (0,5) gives (0,4) going north and (−1,−1) going west.
        /// </summary>
        public Point movePoint(Point pt, enuDir dir) {
            const int intIgnore = -1;
            switch (dir) {
                case enuDir.north:
                    if (pt.Y < 1) return new Point(intIgnore, intIgnore);
                    return new Point(pt.X, pt.Y - 1);
                case enuDir.east:
                    if (pt.X > sz.Width - 1) return new Point(intIgnore, intIgnore);
                    return new Point(pt.X + 1, pt.Y);
                case enuDir.south:
                    if (pt.Y > sz.Height - 1) return new Point(intIgnore, intIgnore);
                    return new Point(pt.X, pt.Y + 1);
                case enuDir.west:
                    if (pt.X < 1) return new Point(intIgnore, intIgnore);
                    return new Point(pt.X - 1, pt.Y);
            }
            return new Point(intIgnore, intIgnore);
        }
        /// <summary>
        /// Returns true if pt equals one of the room's door tiles, found by scanning the list.
        /// </summary>
        private bool RoomDoor(ref classRoom cRoom, Point pt) {
            for (int i = 0; i < cRoom.ptDoors.Length; i++) {
                if (cRoom.ptDoors[i] == pt) return true;
            }
            return false;
        }
        /// <summary>
        /// Converts a pixel to a tile by removing the board offset and dividing by 28. C# integer
        /// division truncates toward zero, so offsets from −27 to 27 all give tile 0.
        /// </summary>
        private void setPtMouseTile(int intX, int intY) {
            ptMouseTile = new Point((intX - ptBoardTL.X) / 28, (intY - ptBoardTL.Y) / 28);
        }
        /// <summary>
        /// Maps the y coordinate to one of six bands about 25 px tall, and ignores x. Rows 64–65,
        /// 90–91, 118–119, 144–145 and 170–171, y ≤ 39 and y ≥ 196 fall in no band and return
        /// _numSuspects.
        /// </summary>
        private enuSuspects getMouseOverAISuspect(Point pt) {
            if (pt.Y > 39 && pt.Y < 64) {
                return enuSuspects.ColMustard;
            } else if (pt.Y > 65 && pt.Y < 90) {
                return enuSuspects.ProfPlum;
            } else if (pt.Y > 91 && pt.Y < 118) {
                return enuSuspects.RevGreen;
            } else if (pt.Y > 119 && pt.Y < 144) {
                return enuSuspects.MrsPeacock;
            } else if (pt.Y > 145 && pt.Y < 170) {
                return enuSuspects.MissScarlet;
            } else if (pt.Y > 171 && pt.Y < 196) {
                return enuSuspects.MrsWhite;
            } else return enuSuspects._numSuspects;
        }
    }
}
