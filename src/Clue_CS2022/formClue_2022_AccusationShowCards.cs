/*
 * Animates the accusation stage of the Clue form, in which the three murder cards are dealt out
 * from the room centre and then flipped face up under moving spotlight circles.
 * AnimateAccusation_PrepareToShowCards and AnimateAccusation_ShowCards each draw one frame per
 * call. Both keep their progress in the shared cAnimationAccusation object, run their setup only
 * while its bolInit flag is false, and re-arm the timer with setDelayTimer. Each frame is built
 * from a coloured board and a grayscale board: bmpFloodlights masks the coloured one, and the
 * grayscale board shows through wherever the mask leaves clrField. When a stage ends it changes
 * eAccusationMode to pick the next stage.
 */
using PicTray;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using static Clue_CS2022.classAccusation_Animation;

namespace Clue_CS2022 {
    public partial class formClue_2022 : Form {
        /// <summary>
        /// Draws one frame of the card flip. Each card narrows from the unknown-card back to one
        /// pixel wide, then widens again as the real murder card. When every card has finished, it
        /// chooses the newspaper stage for a correct accusation or the hide-cards stage otherwise.
        /// </summary>
        private void AnimateAccusation_ShowCards() {
            // Steps per card for the whole flip; half of them (15) are the back narrowing and half
            // the face widening.
            const int delay = 30;
            // Setup runs only while bolInit is false; otherwise the elements keep the step counts
            // of earlier frames, which drive the flip.
            if (!cAnimationAccusation.bolInit) {
                cAnimationAccusation.bolInit = true;

                #region Setting up card animation
                // Each element's image is the real card for the actual murder (cMurder), not the
                // accused card, so the flip reveals the solution.
                cAnimationAccusation.lstElements[(int)enuCardType.room].bmp = cCards[(int)(classCard.getECardFromERoom(cMurder.eRoom))
                ].cBmp.getImage(0);
                // Start and end are set to the current ptPos, so each card flips in place wherever
                // the previous stage left it.
                cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart = cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd = cAnimationAccusation.lstElements[(int)enuCardType.room].ptPos;
                cAnimationAccusation.lstElements[(int)enuCardType.room].intMaxSteps = delay;
                cAnimationAccusation.lstElements[(int)enuCardType.room].intStep = 0;
                // All turning and travel values are zeroed, so velTravel below works out to (0,0)
                // and the card does not move.
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleTurning = cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleTurningAttenuation = cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleFacing = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAcceleration = cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle = cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelDistance = cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelInitialVelocity = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].velTravel.X = (int)(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelInitialVelocity * Math.Cos(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle));
                cAnimationAccusation.lstElements[(int)enuCardType.room].velTravel.Y = (int)(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelInitialVelocity * Math.Sin(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle));

                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmp = cCards[(int)(classCard.getECardFromESuspect(cMurder.eSuspect))
                ].cBmp.getImage(0);
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptPos;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intMaxSteps = delay;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intStep = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleTurning = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleTurningAttenuation = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleFacing = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAcceleration = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelDistance = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelInitialVelocity = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].velTravel.X = (int)(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelInitialVelocity * Math.Cos(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle));
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].velTravel.Y = (int)(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelInitialVelocity * Math.Sin(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle));

                cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmp = cCards[(int)(classCard.getECardFromEWeapon(cMurder.eWeapon))
                ].cBmp.getImage(0);
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart = cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd = cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptPos;

                cAnimationAccusation.lstElements[(int)enuCardType.weapon].intMaxSteps = delay;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].intStep = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleTurning = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleTurningAttenuation = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleFacing = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAcceleration = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelDistance = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelInitialVelocity = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].velTravel.X = (int)(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelInitialVelocity * Math.Cos(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle));
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].velTravel.Y = (int)(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelInitialVelocity * Math.Sin(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle));

                // Restarts the stage's frame counter, which is advanced once per call at the end
                // of the method.
                cAnimationAccusation.intAnimationStep = 0;
                #endregion
                cAnimationAccusation.bolInit = true;

                // The grayscale board is MakeGrayscale of bmpGameBoard with the gray foreground on
                // top. The accusing suspect and speech bubble are drawn over it in colour, as they
                // are on the coloured board below.
                cAnimationAccusation.bmpShadedAccusationBoard = MakeGrayscale(bmpGameBoard);
                using (Graphics g = Graphics.FromImage(cAnimationAccusation.bmpShadedAccusationBoard)) {
                    g.DrawImage(cAnimationAccusation.bmpAccusationForegroundGray, new Point(0, 0));

                    Rectangle rctWhiteArea = new Rectangle(279, 231, 139, 195);
                    // Paints the fixed rectangle with the colour sampled at the centre pixel of
                    // bmpBoard, covering whatever the foreground drew in that area.
                    g.FillRectangle(new SolidBrush(bmpBoard.GetPixel(bmpBoard.Width / 2, bmpBoard.Height / 2)), rctWhiteArea);

                    Bitmap bmpSuspect = getAccusingSuspectAndBubbleImage((enuSuspects)intSuspectTurn, cAnimationAccusation.udrAccusation);
                    // White becomes transparent so only the suspect and bubble shapes cover the
                    // board.
                    bmpSuspect.MakeTransparent(Color.White);
                    g.DrawImage(bmpSuspect, new Point(0, 0));
                }
                // The coloured counterpart of the board above; the per-frame code copies it and
                // shows it only inside the floodlight circles.
                cAnimationAccusation.bmpAccusationBoard = new Bitmap(bmpGameBoard);
                using (Graphics g = Graphics.FromImage(cAnimationAccusation.bmpAccusationBoard)) {
                    g.DrawImage(cAnimationAccusation.bmpAccusationForeground, new Point(0, 0));

                    Rectangle rctWhiteArea = new Rectangle(279, 231, 139, 195);
                    g.FillRectangle(new SolidBrush(bmpBoard.GetPixel(bmpBoard.Width / 2, bmpBoard.Height / 2)), rctWhiteArea);

                    Bitmap bmpSuspect = getAccusingSuspectAndBubbleImage((enuSuspects)intSuspectTurn, cAnimationAccusation.udrAccusation);
                    bmpSuspect.MakeTransparent(Color.White);
                    g.DrawImage(bmpSuspect, new Point(0, 0));
                }
            }

            Bitmap bmpUnknown = cCardUnknown.cBmp.getImage(0);

            // A fresh copy per frame, so the cards drawn in this frame do not pile up on the
            // stored board.
            Bitmap bmpBoardTemp = new Bitmap(cAnimationAccusation.bmpAccusationBoard);

            // Draw 3 cards at given positions between two images:
            bool bolAllReachedEnd = true;
            // Collects the centre of each card in loop order; the floodlight code below indexes it
            // by floodlight number.
            List<Point> lstPtPos = new List<Point>();
            using (Graphics g = Graphics.FromImage(bmpBoardTemp)) {
                g.DrawImage(cAnimationAccusation.bmpAccusationForeground, new Point(0, 0)); // Necessary to restore elements that have been deleted while "drawing" the cards on the board

                // Steps every card element once per call, so after 30 calls each card's intStep
                // reaches intMaxSteps.
                for (enuCardType i = enuCardType.weapon; i < enuCardType._numCardTypes; i++) {
                    cAnimationAccusation.lstElements[(int)i].intStep++;

                    // With intMaxSteps 30 this is 15; steps 1 to 15 show the back and steps 16 to
                    // 30 show the face.
                    int intStepHalfWay = cAnimationAccusation.lstElements[(int)i].intMaxSteps / 2;

                    if (cAnimationAccusation.lstElements[(int)i].intStep > intStepHalfWay) {
                        // Card rotating towards being fully shown
                        int intDeltaStep = cAnimationAccusation.lstElements[(int)i].intStep - intStepHalfWay;
                        // Fraction of the face already turned; for example step 20 gives (20 - 15)
                        // / 15 = 0.33 of the card width.
                        double dblProportionToHalfWay = ((double)intDeltaStep) / intStepHalfWay;
                        int intOrientationWidthInPixels = (int)(dblProportionToHalfWay * cAnimationAccusation.lstElements[(int)i].bmp.Width);
                        // The width is clamped to at least 1 pixel because a Bitmap cannot be
                        // created with zero width, which a fraction near 0 would give.
                        if (intOrientationWidthInPixels < 1) intOrientationWidthInPixels = 1;
                        // A temporary scaled copy at the current width and full height; it is
                        // drawn centred on ptPos and then disposed.
                        Bitmap bmpChangingWidth = new Bitmap(cAnimationAccusation.lstElements[(int)i].bmp, intOrientationWidthInPixels, cAnimationAccusation.lstElements[(int)i].bmp.Height);

                        g.DrawImage(bmpChangingWidth, cAnimationAccusation.lstElements[(int)i].ptPos.X - bmpChangingWidth.Width / 2, cAnimationAccusation.lstElements[(int)i].ptPos.Y - bmpChangingWidth.Height / 2);
                        bmpChangingWidth.Dispose();

                        Point ptPos = cAnimationAccusation.lstElements[(int)i].ptPos;
                        lstPtPos.Add(ptPos);
                    } else {
                        // Card rotating and about to deliver its message
                        double dblProportionToHalfWay = ((double)(intStepHalfWay - cAnimationAccusation.lstElements[(int)i].intStep)) / ((double)intStepHalfWay);
                        // Mirror of the face branch: step 5 gives (15 - 5) / 15 = 0.67 of the
                        // unknown card's width, and step 15 gives 0, clamped to 1.
                        int intOrientationWidthInPixels = (int)(dblProportionToHalfWay * cCardUnknown.cBmp.getImage(0).Width);
                        if (intOrientationWidthInPixels < 1) intOrientationWidthInPixels = 1;
                        // The height comes from the real card's bitmap, so the back is stretched
                        // to the face's height if the two differ.
                        Bitmap bmpChangingWidth = new Bitmap(cCardUnknown.cBmp.getImage(0), intOrientationWidthInPixels, cAnimationAccusation.lstElements[(int)i].bmp.Height);

                        g.DrawImage(bmpChangingWidth, cAnimationAccusation.lstElements[(int)i].ptPos.X - bmpChangingWidth.Width / 2, cAnimationAccusation.lstElements[(int)i].ptPos.Y - bmpChangingWidth.Height / 2);
                        bmpChangingWidth.Dispose();

                        Point ptPos = cAnimationAccusation.lstElements[(int)i].ptPos;
                        lstPtPos.Add(ptPos);
                    }

                    // Any card still short of its last step keeps the stage running for another
                    // frame.
                    if (cAnimationAccusation.lstElements[(int)i].intStep < cAnimationAccusation.lstElements[(int)i].intMaxSteps) bolAllReachedEnd = false;
                }
            }

            #region Floodlights
            Point ptCenterRoom = getRoomCenter(enuRooms._numRooms);
            // A per-frame copy of the floodlight mask, so the circles drawn on it do not stay in
            // bmpFloodlights.
            Bitmap bmpFloodlightsForCards = new Bitmap(bmpFloodlights);
            using (Graphics g = Graphics.FromImage(bmpFloodlightsForCards)) {
                for (int i = 0; i < cAnimationAccusation.lstUdrFloodlights.Count; i++) {
                    classAnimationInfo udrAnimationFacingMove = cAnimationAccusation.lstUdrFloodlights[i];
                    // Floodlights that finished their last move are parked on a card: floodlight i
                    // lights card i modulo the card count. With three floodlights and three cards,
                    // each card gets one light.
                    if (cAnimationAccusation.lstUdrFloodlights[i].intStep >= cAnimationAccusation.lstUdrFloodlights[i].intMaxSteps) {
                        Point ptPos = lstPtPos[i % lstPtPos.Count];
                        g.FillEllipse(brFloodlights, new Rectangle(ptPos.X - intSizeFloodlights, ptPos.Y - intSizeFloodlights, 2 * intSizeFloodlights, 2 * intSizeFloodlights));
                    }
                }
                // Floodlight 0's own position is always lit, so lstUdrFloodlights must hold at
                // least one entry, as PrepareToShowCards creates.
                g.FillEllipse(brFloodlights, new Rectangle(cAnimationAccusation.lstUdrFloodlights[0].ptPos.X - intSizeFloodlights, cAnimationAccusation.lstUdrFloodlights[0].ptPos.Y - intSizeFloodlights, 2 * intSizeFloodlights, 2 * intSizeFloodlights));
            }

            // Pixels painted in clrFloodlights become see-through, so the coloured board shows
            // inside the circles.
            bmpFloodlightsForCards.MakeTransparent(clrFloodlights);
            Bitmap bmpBoardFloodlightsUnk = new Bitmap(bmpBoardTemp);
            using (Graphics g = Graphics.FromImage(bmpBoardFloodlightsUnk)) {
                g.DrawImage(bmpFloodlightsForCards, new Point(0, 0));
            }
            bmpFloodlightsForCards.Dispose();
            bmpBoardTemp.Dispose();
            // Wherever the combined image holds clrField, the grayscale board drawn next shows
            // through instead.
            bmpBoardFloodlightsUnk.MakeTransparent(clrField);
            Bitmap bmpBoardFloodlightsGrayUnk = new Bitmap(cAnimationAccusation.bmpShadedAccusationBoard);
            using (Graphics g = Graphics.FromImage(bmpBoardFloodlightsGrayUnk)) {
                g.DrawImage(bmpBoardFloodlightsUnk, new Point(0, 0));
            }
            bmpBoardFloodlightsUnk.Dispose();
            #endregion
            // The frame replaced is the previous stage's last one or this stage's own.
            Image imgOldFrame = picBoard.Image;
            // Shows the new frame before disposing the old one, so the PictureBox never holds a
            // disposed image.
            picBoard.Image = bmpBoardFloodlightsGrayUnk;
            picBoard.Refresh();
            if (imgOldFrame != null) imgOldFrame.Dispose();

            // Counts frames of this stage; the counter is not used for the end test here, only the
            // cards' own steps.
            cAnimationAccusation.intAnimationStep++;

            if (bolAllReachedEnd) {
                // procede to different final animation depending on whether murder is correct or not
                if (compareTwoMurderScenes(cAnimationAccusation.udrAccusation, cMurder)) {
                    // Cards reaching their target, the revelation of the murder is about to be announced
                    eAccusationMode = enuAccuseAnimationMode.showNewspaper;
                    // Keeps a snapshot of the final revealed frame as the accusation board, for
                    // the newspaper stage that follows.
                    cAnimationAccusation.bmpAccusationBoard = new Bitmap(picBoard.Image);
                } else {
                    // A wrong accusation goes on to hide the cards again.
                    eAccusationMode = enuAccuseAnimationMode.hideCards;
                }
            }

            setDelayTimer(10); // This function is called from AI or HMI, which know the difficulty level, and can shorten this delay accordingly.
        }
        /// <summary>
        /// True only when suspect, room and weapon all match; the two arguments are not checked for
        /// null.
        /// </summary>
        private bool compareTwoMurderScenes(classMurder udrMurderA, classMurder udrMurderB) {
            return udrMurderA.eSuspect == udrMurderB.eSuspect && udrMurderA.eRoom == udrMurderB.eRoom && udrMurderA.eWeapon == udrMurderB.eWeapon;
        }

        /// <summary>
        /// Radius in pixels of every floodlight circle; each circle is drawn in a square of side 2
        /// * intSizeFloodlights.
        /// </summary>
        private int intSizeFloodlights {
            get {
                return _intSizeFloodlights;
            }

            set {
                _intSizeFloodlights = value;
            }
        }
        /// <summary>
        /// Draws one frame in which three unknown cards slide out from the room centre while three
        /// spotlight circles roam the upper board. Near the end the circles converge on the centre,
        /// and the stage ends once one has arrived there.
        /// </summary>
        private void AnimateAccusation_PrepareToShowCards() {
            // The circles grow by 2 pixels every frame, with no upper limit in this method, so
            // they keep widening for the whole stage.
            intSizeFloodlights += 2;
            // Steps for a card's slide; distances are divided by this to get the per-step
            // velocity.
            const int delay = 15;
            if (!cAnimationAccusation.bolInit) {
                #region Setting up card animations
                cAnimationAccusation.lstElements[(int)enuCardType.room].bmp = cCards[(int)(classCard.getECardFromERoom(cMurder.eRoom))
                ].cBmp.getImage(0);
                // getRoomCenter is given the _numRooms value rather than a real room, and every
                // card starts at the point it returns.
                cAnimationAccusation.lstElements[(int)enuCardType.room].ptPos = cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart = getRoomCenter(enuRooms._numRooms);
                // The room card's target is one card width away horizontally at the same height,
                // and the weapon card's target is one card width the other way. The suspect card's
                // target equals its start.
                cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd = new Point(cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart.X - cAnimationAccusation.lstElements[(int)enuCardType.room].bmp.Width, getRoomCenter(enuRooms._numRooms).Y);
                cAnimationAccusation.lstElements[(int)enuCardType.room].intMaxSteps = delay;
                cAnimationAccusation.lstElements[(int)enuCardType.room].intStep = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleTurning = cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleTurningAttenuation = cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleFacing = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAcceleration = 0;
                // The angle and distance from start to end give a constant velocity of distance /
                // 15 per step.
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelInitialVelocity = cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelDistance / cAnimationAccusation.lstElements[(int)enuCardType.room].intMaxSteps;
                // Velocity components are truncated to int. For a 100-pixel-wide card, 100 / 15 =
                // 6.67 becomes 6, so 14 steps cover 84 pixels and the last step snaps to ptEnd.
                cAnimationAccusation.lstElements[(int)enuCardType.room].velTravel.X = (int)(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelInitialVelocity * Math.Cos(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle));
                cAnimationAccusation.lstElements[(int)enuCardType.room].velTravel.Y = (int)(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelInitialVelocity * Math.Sin(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle));

                cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmp = cCards[(int)(classCard.getECardFromEWeapon(cMurder.eWeapon))
                ].cBmp.getImage(0);
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart = cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptPos = getRoomCenter(enuRooms._numRooms);
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd = new Point(cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart.X + cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmp.Width, getRoomCenter(enuRooms._numRooms).Y);
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].intMaxSteps = delay;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].intStep = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleTurning = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleTurningAttenuation = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleFacing = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAcceleration = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelInitialVelocity = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelDistance / cAnimationAccusation.lstElements[(int)enuCardType.weapon].intMaxSteps;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].velTravel.X = (int)(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelInitialVelocity * Math.Cos(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle));
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].velTravel.Y = (int)(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelInitialVelocity * Math.Sin(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle));

                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmp = cCards[(int)(classCard.getECardFromESuspect(cMurder.eSuspect))
                ].cBmp.getImage(0);
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptPos = getRoomCenter(enuRooms._numRooms);
                // ptEnd equals ptStart here, so distance and velocity are 0 and the suspect card
                // stays at the centre.
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd = new Point(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart.X, getRoomCenter(enuRooms._numRooms).Y);
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intMaxSteps = delay;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intStep = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleTurning = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleTurningAttenuation = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleFacing = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAcceleration = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelInitialVelocity = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelDistance / cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intMaxSteps;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].velTravel.X = (int)(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelInitialVelocity * Math.Cos(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle));
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].velTravel.Y = (int)(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelInitialVelocity * Math.Sin(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle));

                // Exactly three floodlights are created here, which ShowCards' modulo mapping onto
                // the cards relies on.
                cAnimationAccusation.lstUdrFloodlights = new List<classAnimationInfo>();
                int intFloodlights = 3;
                for (int i = 0; i < intFloodlights; i++) {
                    cAnimationAccusation.lstUdrFloodlights.Add(new classAnimationInfo());
                    classAnimationInfo udrAnimationFacingMove = cAnimationAccusation.lstUdrFloodlights[i];
                    // Each light starts 50 pixels off the left or right edge, picked by the parity
                    // of a random number, at a random height within the board.
                    udrAnimationFacingMove.ptPos = udrAnimationFacingMove.ptEnd = udrAnimationFacingMove.ptStart = new Point(((((int)(rnd.NextDouble() * 1000)) % 2) == 0) ? bmpBoard.Width + 50 : -50, (int)(rnd.NextDouble() * bmpBoard.Height));
                    // Setting intMaxSteps and intStep to 0 makes intStep >= intMaxSteps on the
                    // first frame, so every light picks a target immediately.
                    udrAnimationFacingMove.intMaxSteps = udrAnimationFacingMove.intStep = 0;
                }

                cAnimationAccusation.intAnimationStep = 0;

                cAnimationAccusation.bolInit = true;
                #endregion
            }

            Bitmap bmpCardUnknown = cCardUnknown.cBmp.getImage(0);
            Bitmap bmpCardUnknownGray;
            // The grayscale back is built from a temporary copy, which the using block disposes;
            // the gray result is disposed after drawing.
            using (Bitmap bmpCardUnknownCopy = new Bitmap(cCardUnknown.cBmp.getImage(0))) bmpCardUnknownGray = MakeGrayscale(bmpCardUnknownCopy);

            // Both boards are copied, so the frame's cards and lights do not change the stored
            // boards.
            Bitmap bmpShadedAccusationBoard = new Bitmap(cAnimationAccusation.bmpShadedAccusationBoard);
            Bitmap bmpAccusationBoard = new Bitmap(cAnimationAccusation.bmpAccusationBoard);

            // Draw 3 cards at given positions between two images:
            bool bolAllReachedEnd = false;
            // g draws on the grayscale frame that will be displayed, and g2 on the coloured frame
            // that is shown only through the floodlights.
            using (Graphics g = Graphics.FromImage(bmpShadedAccusationBoard)) {
                using (Graphics g2 = Graphics.FromImage(bmpAccusationBoard)) {
                    // On the coloured copy the foreground goes under the cards, while on the gray
                    // copy it is drawn over them after the loop.
                    g2.DrawImage(cAnimationAccusation.bmpAccusationForeground, new Point(0, 0)); // Necessary to restore elements that have been deleted while "drawing" the cards on the board

                    for (enuCardType i = enuCardType.weapon; i < enuCardType._numCardTypes; i++) {
                        // Cards wait until intAnimationStep exceeds 20, so they stay stacked at
                        // the centre for the first 21 frames.
                        if (cAnimationAccusation.intAnimationStep > 20) {
                            cAnimationAccusation.lstElements[(int)i].intStep++;
                            // On its last step a card is placed exactly at ptEnd, which absorbs
                            // the error from the truncated velocity.
                            if (cAnimationAccusation.lstElements[(int)i].intStep >= cAnimationAccusation.lstElements[(int)i].intMaxSteps) {
                                cAnimationAccusation.lstElements[(int)i].ptPos = cAnimationAccusation.lstElements[(int)i].ptEnd;
                            } else {
                                cAnimationAccusation.lstElements[(int)i].ptPos.X += cAnimationAccusation.lstElements[(int)i].velTravel.X;
                                cAnimationAccusation.lstElements[(int)i].ptPos.Y += cAnimationAccusation.lstElements[(int)i].velTravel.Y;
                            }
                        }
                        // The card back is centred using the real card's dimensions, so each card
                        // stays centred on ptPos for whichever image is drawn.
                        g.DrawImage(bmpCardUnknownGray, cAnimationAccusation.lstElements[(int)i].ptPos.X - cAnimationAccusation.lstElements[(int)i].bmp.Width / 2, cAnimationAccusation.lstElements[(int)i].ptPos.Y - cAnimationAccusation.lstElements[(int)i].bmp.Height / 2);
                        g2.DrawImage(bmpCardUnknown, cAnimationAccusation.lstElements[(int)i].ptPos.X - cAnimationAccusation.lstElements[(int)i].bmp.Width / 2, cAnimationAccusation.lstElements[(int)i].ptPos.Y - cAnimationAccusation.lstElements[(int)i].bmp.Height / 2);
                    }
                    g.DrawImage(cAnimationAccusation.bmpAccusationForegroundGray, new Point(0, 0)); // Necessary to restore elements that have been deleted while "drawing" the cards on the board
                }

                #region Floodlights
                Point ptCenterRoom = getRoomCenter(enuRooms._numRooms);
                Bitmap bmpFloodlightsForCards = new Bitmap(bmpFloodlights);
                using (Graphics g2 = Graphics.FromImage(bmpFloodlightsForCards)) {
                    // True after 60 frames (delay * 4), when every light that finishes a move is
                    // sent to the room centre.
                    bool bolFinalQuarertDelay = cAnimationAccusation.intAnimationStep > delay * 4;

                    for (int i = 0; i < cAnimationAccusation.lstUdrFloodlights.Count; i++) {
                        classAnimationInfo udrAnimationFacingMove = cAnimationAccusation.lstUdrFloodlights[i];
                        // A light that has used up its steps is placed exactly on its target
                        // before it is given a new one.
                        if (cAnimationAccusation.lstUdrFloodlights[i].intStep >= cAnimationAccusation.lstUdrFloodlights[i].intMaxSteps) {
                            udrAnimationFacingMove.dblTravelDistance = 0;
                            udrAnimationFacingMove.ptPos = cAnimationAccusation.lstUdrFloodlights[i].ptEnd;
                            // Ends the stage as soon as any light sits exactly on the centre in
                            // the final phase; break skips the remaining lights for this frame.
                            if (bolFinalQuarertDelay && cAnimationAccusation.lstUdrFloodlights[i].ptPos == ptCenterRoom) {
                                g2.FillEllipse(brFloodlights, new Rectangle(cAnimationAccusation.lstUdrFloodlights[i].ptPos.X - intSizeFloodlights, cAnimationAccusation.lstUdrFloodlights[i].ptPos.Y - intSizeFloodlights, 2 * intSizeFloodlights, 2 * intSizeFloodlights));
                                bolAllReachedEnd = true;
                                break;
                            } else {
                                bool bolRepeat = true;
                                // The body runs exactly once: dblTravelDistance was just set to 0,
                                // and both branches clear bolRepeat.
                                while (cAnimationAccusation.lstUdrFloodlights[i].dblTravelDistance < 200 & bolRepeat) {
                                    udrAnimationFacingMove.intStep = 0;
                                    udrAnimationFacingMove.ptStart = udrAnimationFacingMove.ptPos; // Not really necessary; it should have already been set
                                    // Outside the final phase, the target x is within two thirds
                                    // of the board width, offset by one sixth of the baize width,
                                    // and y lies between 10% and 50% of the board height.
                                    if (bolFinalQuarertDelay) udrAnimationFacingMove.ptEnd = ptCenterRoom;
                                        else udrAnimationFacingMove.ptEnd = new Point((int)(rnd.NextDouble() * 10000) % (int)(bmpBoard.Width * 2.0 / 3.0) + (int)(bmpBaize.Width * 1.0 / 6.0), (int)(rnd.NextDouble() * 10000) % (int)(bmpBoard.Height * 0.4) + (int)(bmpBoard.Height * 0.1));
                                    udrAnimationFacingMove.dblAngleTurning = udrAnimationFacingMove.dblAngleTurningAttenuation = udrAnimationFacingMove.dblAngleFacing = 0;

                                    udrAnimationFacingMove.dblTravelAngle = classMath.arcTan(udrAnimationFacingMove.ptEnd, udrAnimationFacingMove.ptStart);
                                    // The distance is needed both for the snap test and for the
                                    // step count.
                                    udrAnimationFacingMove.dblTravelDistance = classMath.distanceBetweenTwoPoints(udrAnimationFacingMove.ptEnd, udrAnimationFacingMove.ptStart);

                                    int intSnapDistance = 20;
                                    // A target closer than 20 pixels is taken in one jump instead
                                    // of getting a step count of 0.
                                    if (udrAnimationFacingMove.dblTravelDistance < intSnapDistance) {
                                        udrAnimationFacingMove.ptPos = udrAnimationFacingMove.ptEnd;
                                        bolRepeat = false;
                                    } else {
                                        // About 20 pixels per step: a 250-pixel move gets 12 steps
                                        // at 250 / 12 = 20.8, truncated to 20 per axis when the
                                        // move is horizontal.
                                        udrAnimationFacingMove.intMaxSteps = (int)(udrAnimationFacingMove.dblTravelDistance / 20);
                                        udrAnimationFacingMove.dblTravelInitialVelocity = udrAnimationFacingMove.dblTravelDistance / udrAnimationFacingMove.intMaxSteps;
                                        udrAnimationFacingMove.velTravel.X = (int)(udrAnimationFacingMove.dblTravelInitialVelocity * Math.Cos(udrAnimationFacingMove.dblTravelAngle));
                                        udrAnimationFacingMove.velTravel.Y = (int)(udrAnimationFacingMove.dblTravelInitialVelocity * Math.Sin(udrAnimationFacingMove.dblTravelAngle));

                                        bolRepeat = false;
                                    }
                                }
                            }
                        }
                        // Every light moves by its velocity each frame, including the frame in
                        // which it was given a new target.
                        udrAnimationFacingMove.ptPos.X += udrAnimationFacingMove.velTravel.X;
                        udrAnimationFacingMove.ptPos.Y += udrAnimationFacingMove.velTravel.Y;
                        udrAnimationFacingMove.intStep++;

                        // Each light's circle is drawn after its move, so the mask matches the
                        // positions stored for the next frame.
                        g2.FillEllipse(brFloodlights, new Rectangle(cAnimationAccusation.lstUdrFloodlights[i].ptPos.X - intSizeFloodlights, cAnimationAccusation.lstUdrFloodlights[i].ptPos.Y - intSizeFloodlights, 2 * intSizeFloodlights, 2 * intSizeFloodlights));
                    }
                }

                // The floodlight layer is cut out by color. Pixels painted in clrFloodlights
                // become transparent, so after drawing, only the unlit part of bmpFloodlights
                // covers the board.
                bmpFloodlightsForCards.MakeTransparent(clrFloodlights);
                // The coloured board with the cards, covered by the mask, so only the lit circles
                // keep their colour.
                Bitmap bmpBoardFloodlightsUnk = new Bitmap(bmpAccusationBoard);
                using (Graphics g2 = Graphics.FromImage(bmpBoardFloodlightsUnk)) {
                    g2.DrawImage(bmpFloodlightsForCards, new Point(0, 0));
                }
                bmpFloodlightsForCards.Dispose();
                // Wherever the masked image holds clrField, the grayscale frame underneath stays
                // visible.
                bmpBoardFloodlightsUnk.MakeTransparent(clrField);
                g.DrawImage(bmpBoardFloodlightsUnk, new Point(0, 0));
                bmpBoardFloodlightsUnk.Dispose();
                #endregion
            }
            // The coloured copy was only an intermediate; the shaded copy becomes the displayed
            // frame and must not be disposed here.
            bmpCardUnknownGray.Dispose();
            bmpAccusationBoard.Dispose();
            // The frame replaced is the previous stage's last one or this stage's own.
            Image imgOldFrame = picBoard.Image;
            // The previous frame is disposed only after the new one is assigned.
            picBoard.Image = bmpShadedAccusationBoard;
            if (imgOldFrame != null) imgOldFrame.Dispose();
            // Advances the counter that drives the 20-frame hold and the 60-frame final phase.
            cAnimationAccusation.intAnimationStep++;

            // Terminate animation:
            if (bolAllReachedEnd) {
                // Player-controlled accusers and correct accusations go on to the card flip; a
                // computer accuser with a wrong accusation skips the reveal.
                if (cSuspects[intSuspectTurn].bolPlayerControlled || compareTwoMurderScenes(cAnimationAccusation.udrAccusation, cMurder)) {
                    // hide cards and withdraw forefinger:
                    eAccusationMode = enuAccuseAnimationMode.showCards;
                } else {
                    // withdraw forefinger:
                    eAccusationMode = enuAccuseAnimationMode.withdrawAccusingSuspect;
                }
            }

            setDelayTimer(10); // This function is called from AI or HMI, which know the difficulty level, and can shorten this delay accordingly.
        }




        /// <summary>
        /// Returns a new bitmap of the same size in which each pixel's R, G and B become 0.3R +
        /// 0.59G + 0.11B, with alpha unchanged. For pure red (255,0,0) the result is gray with
        /// about 76 in each channel. The caller owns the result; the original is left untouched.
        /// </summary>
        public Bitmap MakeGrayscale(Bitmap original) {

            //create a blank bitmap the same size as original
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);

            //get a graphics object from the new image
            Graphics g = Graphics.FromImage(newBitmap);

            //create the grayscale ColorMatrix
            System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
               new float[][]
               {
                  new float[] {.3f, .3f, .3f, 0, 0},
                  new float[] {.59f, .59f, .59f, 0, 0},
                  new float[] {.11f, .11f, .11f, 0, 0},
                  new float[] {0, 0, 0, 1, 0},
                  new float[] {0, 0, 0, 0, 1}
               });

            //create some image attributes
            System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

            //set the color matrix attribute
            attributes.SetColorMatrix(colorMatrix);

            //draw the original image on the new image
            //using the grayscale color matrix
            g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
               0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

            //dispose the Graphics object
            g.Dispose();
            // The Graphics object has been disposed, but the bitmap stays valid and passes to the
            // caller.
            return newBitmap;
        }
    }
}
