/*
 * Plays the closing stages of a withdrawn accusation on picBoard, one frame per timer tick: three
 * card elements (weapon, room, suspect) flip face-down and slide to a common point, then the
 * accusing suspect's portrait flies to that point, shows a speech bubble and shrinks away before
 * being eliminated. Each method renders a frame from copies of stored bitmaps, swaps it into
 * picBoard, disposes the frame it replaced and calls setDelayTimer(10) to be called again.
 * Progress lives in the shared cAnimationAccusation: bolInit gates each stage's one-time setup,
 * lstElements holds per-element motion and intAnimationStep counts frames or sub-stages. HideCards
 * hands over to RetractCards, and RetractCards to WithdrawAccusingSuspect, by setting
 * eAccusationMode.
 */
#region Using directives

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PicTray;
using static System.Collections.Specialized.BitVector32;
using System.Xml.Serialization;
using Clue_CS2022;

#endregion

namespace Clue_CS2022

{
    public partial class formClue_2022 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Final stage, driven by intAnimationStep: 0 moves and grows the portrait over 20 frames
        /// and then builds the speech-bubble overlay, 1 shrinks the portrait under that overlay for
        /// 81 frames, and 2 eliminates the player. Its setup runs only if bolInit is false on
        /// entry.
        /// </summary>
        void AnimateAccusation_WithdrawAccusingSuspect()
        {
            if (!cAnimationAccusation.bolInit)
            {
                cAnimationAccusation.bolInit = true;
                // The card elements used by the earlier stages are discarded, so from here on
                // lstElements holds a single element, the moving portrait, at index 0.
                cAnimationAccusation.lstElements.Clear();
                cAnimationAccusation.lstElements.Add(new classAnimationInfo());
                Point ptStart = new Point(15, 420);
                cAnimationAccusation.lstElements[0].dblSizeFactor = 1.3;
                cAnimationAccusation.lstElements[0].bmp = new Bitmap(bmpSuspects[intSuspectTurn]);
                // The start point is the centre of a portrait whose top-left corner is at (15,
                // 420). For a 100 x 100 image, ptPos and ptStart are both (65, 470).
                cAnimationAccusation.lstElements[0].ptPos = cAnimationAccusation.lstElements[0].ptStart = new Point(15 + cAnimationAccusation.lstElements[0].bmp.Width / 2, 420 + cAnimationAccusation.lstElements[0].bmp.Height / 2);
                // This is the same destination RetractCards uses for the cards, so the portrait
                // ends on top of the stacked cards.
                cAnimationAccusation.lstElements[0].ptEnd = getRoomCenter(enuRooms._numRooms);
                // The angle and distance are computed once here and then reused by the Cos/Sin
                // interpolation in case 0, so changing ptEnd later has no effect on the path.
                cAnimationAccusation.lstElements[0].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[0].ptEnd, cAnimationAccusation.lstElements[0].ptStart);
                cAnimationAccusation.lstElements[0].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[0].ptEnd, cAnimationAccusation.lstElements[0].ptStart);
                cAnimationAccusation.lstElements[0].intMaxSteps = 20;
                cAnimationAccusation.lstElements[0].intStep = 0;
                cAnimationAccusation.intAnimationStep = 0;
            }

            // A stage that reaches its end only advances intAnimationStep; the next stage starts
            // on the following tick.
            switch (cAnimationAccusation.intAnimationStep)
            {
                case 0:
                    // intStep is incremented before it is used, so frames are drawn for steps 1
                    // through 20; the tick after that goes to the else branch.
                    if (cAnimationAccusation.lstElements[0].intStep < cAnimationAccusation.lstElements[0].intMaxSteps)
                    {
                        // Each frame starts from a fresh copy of bmpGameBoard, so the portrait
                        // drawn on earlier frames does not leave a trail.
                        Bitmap bmp = new Bitmap(bmpGameBoard);
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            cAnimationAccusation.lstElements[0].intStep++;
                            // The position is computed from ptStart and the fraction of the path
                            // covered, not by adding a velocity each frame, so rounding does not
                            // build up. At step 20 the fraction is 1 and the portrait lands on
                            // ptEnd, apart from int truncation.
                            double dblProportionOfDistanceCovered = (double)cAnimationAccusation.lstElements[0].intStep / (double)cAnimationAccusation.lstElements[0].intMaxSteps;
                            cAnimationAccusation.lstElements[0].ptPos.X = cAnimationAccusation.lstElements[0].ptStart.X + (int)(cAnimationAccusation.lstElements[0].dblTravelDistance * dblProportionOfDistanceCovered * Math.Cos(cAnimationAccusation.lstElements[0].dblTravelAngle));
                            cAnimationAccusation.lstElements[0].ptPos.Y = cAnimationAccusation.lstElements[0].ptStart.Y + (int)(cAnimationAccusation.lstElements[0].dblTravelDistance * dblProportionOfDistanceCovered * Math.Sin(cAnimationAccusation.lstElements[0].dblTravelAngle));
                            // The target is a square whose side is width times the factor, so a
                            // portrait that is not square is stretched to that square.
                            int intSize_Suspect = (int)(cAnimationAccusation.lstElements[0].bmp.Width * cAnimationAccusation.lstElements[0].dblSizeFactor);
                            Rectangle rectTarget = new Rectangle(cAnimationAccusation.lstElements[0].ptPos.X - intSize_Suspect / 2, cAnimationAccusation.lstElements[0].ptPos.Y - intSize_Suspect / 2, intSize_Suspect, intSize_Suspect);
                            Rectangle rectSource = new Rectangle(0, 0, cAnimationAccusation.lstElements[0].bmp.Width, cAnimationAccusation.lstElements[0].bmp.Height);
                            g.DrawImage(cAnimationAccusation.lstElements[0].bmp, rectTarget, rectSource, GraphicsUnit.Pixel);
                            // The factor grows by 5% per frame, from 1.3 to about 1.3 x 1.05^20 ≈
                            // 3.45 after the 20th frame; case 1 shrinks it starting from that
                            // value.
                            cAnimationAccusation.lstElements[0].dblSizeFactor *= 1.05;
                        }
                        // The frame replaced is the previous stage's last one or this stage's own.
                        Image imgOldFrame = picBoard.Image;
                        picBoard.Image = bmp;
                        picBoard.Refresh();
                        // The old image is disposed only after picBoard holds the new one, so the
                        // control never paints a disposed bitmap.
                        if (imgOldFrame != null) imgOldFrame.Dispose();
                    }

                    else
                    {
                        // This tick draws no frame. It only builds the overlay used by case 1 and
                        // rearms the step counters.
                        cAnimationAccusation.intAnimationStep++;
                        // The overlay is the size of bmpBoard and is filled white, so the white
                        // key applied at the end leaves only the bubble and the text visible.
                        cAnimationAccusation.bmpAccusationForeground = new Bitmap(bmpBoard.Width, bmpBoard.Height);
                        using (Graphics g = Graphics.FromImage(cAnimationAccusation.bmpAccusationForeground))
                        {
                            g.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, cAnimationAccusation.bmpAccusationForeground.Width, cAnimationAccusation.bmpAccusationForeground.Height));
                            // The bubble resource is scaled to 300 x 500 and then rotated a
                            // quarter turn with a flip, which gives a 500 x 300 shape; white is
                            // keyed out both before and after the rotation.
                            Bitmap bmp = new Bitmap(the_Game_of_Clue_C__2022.Properties.Resources.SuggestionBubble, 300, 500);
                            bmp.MakeTransparent(Color.White);
                            bmp.RotateFlip(RotateFlipType.Rotate90FlipX);
                            bmp.MakeTransparent(Color.White);

                            // The bubble is centred horizontally and sits against the bottom edge
                            // of the overlay.
                            Point ptBubbleTL = new Point((cAnimationAccusation.bmpAccusationForeground.Width - bmp.Width) / 2, cAnimationAccusation.bmpAccusationForeground.Height - bmp.Height);

                            Rectangle rectTarget = new Rectangle(ptBubbleTL, bmp.Size);
                            // The source rectangle skips a 1-pixel border on each side and is
                            // stretched over the full target.
                            Rectangle rectSource = new Rectangle(1, 1, bmp.Width - 2, bmp.Height - 2);
                            g.DrawImage(bmp, rectTarget, rectSource, GraphicsUnit.Pixel);



                            Bitmap bmpText;

                            // Each line is rendered to its own bitmap by getTextImage and placed
                            // at intOffsetX from the left. The lines are spaced from the
                            // intLineFeed top margin in steps of intLineSpace.
                            Font fnt = new Font("blackadder itc", 36);
                            int intLineFeed = 50;
                            int intLineSpace = 50;
                            int intOffsetX = 5;
                            bmpText = getTextImage("Forgive my indiscretion", fnt);
                            // The text is placed relative to the ptSuggestionBubbleTL field, not
                            // the ptBubbleTL computed above, so the two positions are independent.
                            rectTarget = new Rectangle(ptSuggestionBubbleTL.X + intOffsetX, ptSuggestionBubbleTL.Y + intLineFeed, bmpText.Width, bmpText.Height);
                            rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                            g.DrawImage(bmpText, rectTarget, rectSource, GraphicsUnit.Pixel);

                            bmpText = getTextImage("I shall remove ", fnt); ;
                            // The multiplier 2 leaves one empty line slot, so the three lines sit
                            // 50, 150 and 200 pixels below ptSuggestionBubbleTL.Y.
                            rectTarget = new Rectangle(ptSuggestionBubbleTL.X + intOffsetX, ptSuggestionBubbleTL.Y + intLineFeed + 2 * intLineSpace, bmpText.Width, bmpText.Height);
                            rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                            g.DrawImage(bmpText, rectTarget, rectSource, GraphicsUnit.Pixel);

                            bmpText = getTextImage("      myself from the game.", fnt);
                            rectTarget = new Rectangle(ptSuggestionBubbleTL.X + intOffsetX, ptSuggestionBubbleTL.Y + intLineFeed + 3 * intLineSpace, bmpText.Width, bmpText.Height);
                            rectSource = new Rectangle(0, 0, bmpText.Width, bmpText.Height);
                            g.DrawImage(bmpText, rectTarget, rectSource, GraphicsUnit.Pixel);


                        }
                        // The same element is reused for the shrink stage with a new budget of 80
                        // steps. Its ptPos stays where case 0 left it.
                        cAnimationAccusation.lstElements[0].intStep = 0;
                        cAnimationAccusation.lstElements[0].intMaxSteps = 80;
                        cAnimationAccusation.bmpAccusationForeground.MakeTransparent(Color.White);
                    }
                    break;


                // Each frame redraws the board, the shrinking portrait and then the overlay, so
                // the bubble always stays in front of the piece.
                case 1:
                    Bitmap bmpAnimation = new Bitmap(bmpGameBoard);

                    using (Graphics g = Graphics.FromImage(bmpAnimation))
                    {
                        cAnimationAccusation.lstElements[0].intStep++;
                        // Starting from about 3.45, 81 frames at 0.95 bring the factor to about
                        // 3.45 x 0.95^81 ≈ 0.054 of the portrait's width.
                        cAnimationAccusation.lstElements[0].dblSizeFactor *= .95;
                        int intSize_Suspect = (int)(cAnimationAccusation.lstElements[0].bmp.Width * cAnimationAccusation.lstElements[0].dblSizeFactor);
                        // The clamp keeps the target rectangle at least 1 pixel wide, so the size
                        // passed to DrawImage is never zero.
                        if (intSize_Suspect < 1) { intSize_Suspect = 1; }
                        Rectangle rectTarget = new Rectangle(cAnimationAccusation.lstElements[0].ptPos.X - intSize_Suspect / 2, cAnimationAccusation.lstElements[0].ptPos.Y - intSize_Suspect / 2, intSize_Suspect, intSize_Suspect);
                        Rectangle rectSource = new Rectangle(0, 0, cAnimationAccusation.lstElements[0].bmp.Width, cAnimationAccusation.lstElements[0].bmp.Height);
                        g.DrawImage(cAnimationAccusation.lstElements[0].bmp, rectTarget, rectSource, GraphicsUnit.Pixel);
                        g.DrawImage(cAnimationAccusation.bmpAccusationForeground, new Point(0, 0));
                    }
                    Image imgOldAnimation = picBoard.Image;
                    picBoard.Image = bmpAnimation;
                    if (imgOldAnimation != null) imgOldAnimation.Dispose();
                    // The test is > rather than >=, so frames are drawn for steps 1 through 81
                    // before case 2 runs.
                    if (cAnimationAccusation.lstElements[0].intStep > cAnimationAccusation.lstElements[0].intMaxSteps)
                    {
                        cAnimationAccusation.intAnimationStep++;
                    }
                    break;

                // Runs on the tick after the shrink finishes. It marks the accuser eliminated,
                // clears the piece from doorways and hands control back to the turn logic, without
                // re-arming the delay timer, whose tick would end the next player's warning.
                case 2:
                    cSuspects[intSuspectTurn].bolEliminated = true;
                    cSuspects[intSuspectTurn].removeSuspectFromDoorways();
                    eMode = enuMode.endTurn;
                    return;
            }
            // The ticks of this timer drive each next call. The 10 passed here is the value used
            // throughout these stages.
            setDelayTimer(10);
        }


        /// <summary>
        /// Middle stage: the three face-down cards travel in straight lines from wherever they
        /// stand to one board point over 15 frames. They are lit so that only the floodlight areas
        /// show full colour over a gray copy of the board.
        /// </summary>
        void AnimateAccusation_RetractCards()
        {
            // All three cards share this step budget, so they start and arrive together. This
            // value also sets the floodlight threshold below.
            int intMaxAccusationStepsCardRetract = 15;
            if (!cAnimationAccusation.bolInit)
            {
                // Each element's bmp becomes the face of the matching murder card; here it is used
                // only for its size, to centre the card back on ptPos.
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmp = cCards[(int)classCard.getECardFromEWeapon(cMurder.eWeapon)].cBmp.getImage(0);
                // The path starts from the element's current position, so the cards continue from
                // where the previous stage left them.
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart = cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptPos;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd = getRoomCenter(enuRooms._numRooms);
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].intMaxSteps = intMaxAccusationStepsCardRetract;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].intStep = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleTurning = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleFacing = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleTurningAttenuation = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAcceleration = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart);
                // Constant speed: distance divided by steps. For example, 300 pixels over 15 steps
                // gives 20 pixels per step, with no acceleration or turning.
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelInitialVelocity = cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelDistance / cAnimationAccusation.lstElements[(int)enuCardType.weapon].intMaxSteps;
                // The velocity is truncated to whole pixels, so the moved total can fall short of
                // the distance; the snap to ptEnd in the loop absorbs that error.
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].velTravel.X = (int)(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelInitialVelocity * Math.Cos(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle));
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].velTravel.Y = (int)(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelInitialVelocity * Math.Sin(cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle));

                cAnimationAccusation.lstElements[(int)enuCardType.room].bmp = cCards[(int)classCard.getECardFromERoom(cMurder.eRoom)].cBmp.getImage(0);
                cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart = cAnimationAccusation.lstElements[(int)enuCardType.room].ptPos;
                cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd = getRoomCenter(enuRooms._numRooms);
                cAnimationAccusation.lstElements[(int)enuCardType.room].intMaxSteps = intMaxAccusationStepsCardRetract;
                cAnimationAccusation.lstElements[(int)enuCardType.room].intStep = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleTurning = cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleFacing = cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleTurningAttenuation = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAcceleration = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelInitialVelocity = cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelDistance / cAnimationAccusation.lstElements[(int)enuCardType.room].intMaxSteps;
                cAnimationAccusation.lstElements[(int)enuCardType.room].velTravel.X = (int)(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelInitialVelocity * Math.Cos(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle));
                cAnimationAccusation.lstElements[(int)enuCardType.room].velTravel.Y = (int)(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelInitialVelocity * Math.Sin(cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle));

                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmp = cCards[(int)classCard.getECardFromESuspect(cMurder.eSuspect)].cBmp.getImage(0);
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptPos;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd = getRoomCenter(enuRooms._numRooms);
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intMaxSteps = intMaxAccusationStepsCardRetract;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intStep = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleTurning = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleFacing = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleTurningAttenuation = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAcceleration = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle = classMath.arcTan(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd, cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart);
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelInitialVelocity = cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelDistance / cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intMaxSteps;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].velTravel.X = (int)(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelInitialVelocity * Math.Cos(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle));
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].velTravel.Y = (int)(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelInitialVelocity * Math.Sin(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle));
                // Setting bolInit last means that a card index out of range above leaves the setup
                // to run again on the next call.
                cAnimationAccusation.intAnimationStep = 0;
                cAnimationAccusation.bolInit = true;
            }



            Bitmap bmpCardBack = cCardUnknown.cBmp.getImage(0);
            Bitmap bmpMurderShadow;
            // The grayscale shadow is made from a throwaway copy of the card back. The result
            // outlives that copy and is disposed after the frame is built.
            using (Bitmap bmpCardBackCopy = new Bitmap(cCardUnknown.cBmp.getImage(0))) bmpMurderShadow = MakeGrayscale(bmpCardBackCopy);
            // Two layers are built each frame: a gray base from bmpShadedAccusationBoard and a
            // coloured layer from bmpAccusationBoard. Both start as fresh copies, so cards from
            // earlier frames are not left behind.
            Bitmap bmpShadedAccusationBoard = new Bitmap(cAnimationAccusation.bmpShadedAccusationBoard);
            Bitmap bmpAccusationBoard = new Bitmap(cAnimationAccusation.bmpAccusationBoard);
            // This starts as true and any card still in motion clears it, so the stage ends only
            // on a call where all three cards are at ptEnd.
            bool bolTerminateAnimation = true;

            using (Graphics g = Graphics.FromImage(bmpShadedAccusationBoard))
            {
                using (Graphics g_bmpAccusationBoard = Graphics.FromImage(bmpAccusationBoard))
                {
                    g_bmpAccusationBoard.DrawImage(cAnimationAccusation.bmpAccusationForeground, new Point(0, 0));
                    for (enuCardType eCardType = enuCardType.weapon; eCardType < enuCardType._numCardTypes; eCardType++)
                    {
                        // Because intStep is incremented before the test, a card moves on steps 1
                        // to 14 and snaps to ptEnd on step 15. With the 300 pixel example it moves
                        // 280 pixels and then jumps the last 20.
                        cAnimationAccusation.lstElements[(int)eCardType].intStep++;
                        if (cAnimationAccusation.lstElements[(int)eCardType].intStep < cAnimationAccusation.lstElements[(int)eCardType].intMaxSteps)
                        {
                            cAnimationAccusation.lstElements[(int)eCardType].ptPos.X += cAnimationAccusation.lstElements[(int)eCardType].velTravel.X;
                            cAnimationAccusation.lstElements[(int)eCardType].ptPos.Y += cAnimationAccusation.lstElements[(int)eCardType].velTravel.Y;
                            bolTerminateAnimation = false;
                        }
                        else
                        {
                            cAnimationAccusation.lstElements[(int)eCardType].ptPos = cAnimationAccusation.lstElements[(int)eCardType].ptEnd;
                        }
                        // The same position is drawn on both layers: a gray back on the base and a
                        // coloured back on the coloured layer. Both are offset by half the card's
                        // size so that ptPos is the card's centre.
                        g.DrawImage(bmpMurderShadow, cAnimationAccusation.lstElements[(int)eCardType].ptPos.X - cAnimationAccusation.lstElements[(int)eCardType].bmp.Width / 2, cAnimationAccusation.lstElements[(int)eCardType].ptPos.Y - cAnimationAccusation.lstElements[(int)eCardType].bmp.Height / 2);

                        g_bmpAccusationBoard.DrawImage(bmpCardBack, cAnimationAccusation.lstElements[(int)eCardType].ptPos.X - cAnimationAccusation.lstElements[(int)eCardType].bmp.Width / 2, cAnimationAccusation.lstElements[(int)eCardType].ptPos.Y - cAnimationAccusation.lstElements[(int)eCardType].bmp.Height / 2);
                    }
                    // The gray foreground goes on the base only after the cards, so it covers them
                    // just as the coloured foreground sits under them on the other layer.
                    g.DrawImage(cAnimationAccusation.bmpAccusationForegroundGray, new Point(0, 0));
                }
                Point ptRoomCenter = getRoomCenter(enuRooms._numRooms);
                Bitmap bmpFloodlights_Accusation = new Bitmap(bmpFloodlights);
                using (Graphics g_BoardFloodlightsAccusation = Graphics.FromImage(bmpFloodlights_Accusation))
                {
                    bool bolShineFloodlights = cAnimationAccusation.intAnimationStep > intMaxAccusationStepsCardRetract * 4;
                    // Every floodlight in lstUdrFloodlights is drawn as a circle of radius
                    // intSizeFloodlights centred on its ptPos.
                    for (int intFloodLight = 0; intFloodLight < cAnimationAccusation.lstUdrFloodlights.Count; intFloodLight++)
                    {
                        g_BoardFloodlightsAccusation.FillEllipse(brFloodlights, new Rectangle(cAnimationAccusation.lstUdrFloodlights[intFloodLight].ptPos.X - intSizeFloodlights, cAnimationAccusation.lstUdrFloodlights[intFloodLight].ptPos.Y - intSizeFloodlights, 2 * intSizeFloodlights, 2 * intSizeFloodlights));
                    }
                }
                // Only the floodlight circles punch through. The rest of that layer is keyed out
                // by clrFloodlights.
                bmpFloodlights_Accusation.MakeTransparent(clrFloodlights);
                // The floodlight mask is laid over a copy of the coloured layer. Keying clrField
                // out of the result lets every pixel of that colour show the gray base, and
                // everything else covers it.
                Bitmap bmpAccusationBoardFloodlights = new Bitmap(bmpAccusationBoard);
                using (Graphics g_AccusationFloodlights = Graphics.FromImage(bmpAccusationBoardFloodlights))
                {
                    g_AccusationFloodlights.DrawImage(bmpFloodlights_Accusation, new Point(0, 0));
                }
                bmpFloodlights_Accusation.Dispose();
                bmpAccusationBoardFloodlights.MakeTransparent(clrField);
                g.DrawImage(bmpAccusationBoardFloodlights, new Point(0, 0));
                bmpAccusationBoardFloodlights.Dispose();
            }
            bmpMurderShadow.Dispose();
            bmpAccusationBoard.Dispose();
            // The frame replaced is the previous stage's last one or this stage's own.
            Image imgOldFrame = picBoard.Image;
            picBoard.Image = bmpShadedAccusationBoard;
            if (imgOldFrame != null) imgOldFrame.Dispose();
            // intAnimationStep counts every frame of this stage, including the one on which
            // bolTerminateAnimation ends it.
            cAnimationAccusation.intAnimationStep++;
            // The last frame still shows all cards at ptEnd before control passes to the withdraw
            // stage on the next tick.
            if (bolTerminateAnimation) { eAccusationMode = enuAccuseAnimationMode.withdrawAccusingSuspect; }
            setDelayTimer(10);
        }
        /// <summary>
        /// First stage: every card element flips in place from its face to the card back. The face
        /// narrows to a sliver over the first half of its steps, then the back widens again over
        /// the second half.
        /// </summary>
        void AnimateAccusation_HideCards()
        {
            if (!cAnimationAccusation.bolInit)
            {
                // Setup resets only intStep. Each element's intMaxSteps, ptPos and bmp are used as
                // they stand on entry to this stage.
                for (int intCard = 0; intCard < cAnimationAccusation.lstElements.Count; intCard++) cAnimationAccusation.lstElements[intCard].intStep = 0;
                cAnimationAccusation.bolInit = true;
            }

            Bitmap bmpCardBack = cCardUnknown.cBmp.getImage(0);
            Bitmap bmpAccusationBoard = new Bitmap(cAnimationAccusation.bmpAccusationBoard);
            bool bolStopAnimation = true;
            using (Graphics g_bmpAccusationBoard = Graphics.FromImage(bmpAccusationBoard))
            {


                g_bmpAccusationBoard.DrawImage(cAnimationAccusation.bmpAccusationForeground, new Point(0, 0));
                for (enuCardType eCardType = enuCardType.weapon; eCardType < enuCardType._numCardTypes; eCardType++)
                {
                    cAnimationAccusation.lstElements[(int)eCardType].intStep++;
                    // Integer halving: with intMaxSteps 20 the midpoint is 10, and with an odd
                    // count such as 21 it is also 10.
                    int intMidStep = cAnimationAccusation.lstElements[(int)eCardType].intMaxSteps / 2;
                    if (cAnimationAccusation.lstElements[(int)eCardType].intStep > intMidStep)
                    {
                        // Second half, with intMaxSteps 20: at step 15 the fraction is 5/10 = 0.5
                        // and the back is drawn at half the face's width, and at step 20 it is
                        // back at full width.
                        int intAfterMidStep = cAnimationAccusation.lstElements[(int)eCardType].intStep - intMidStep;
                        double dblProp = (double)intAfterMidStep / (double)intMidStep;
                        int intWidth = (int)(dblProp * cAnimationAccusation.lstElements[(int)eCardType].bmp.Width);
                        if (intWidth < 1) intWidth = 1;
                        Bitmap bmp_CardSide = new Bitmap(cCardUnknown.cBmp.getImage(0), intWidth, cAnimationAccusation.lstElements[(int)eCardType].bmp.Height);
                        g_bmpAccusationBoard.DrawImage(bmp_CardSide, cAnimationAccusation.lstElements[(int)eCardType].ptPos.X - bmp_CardSide.Width / 2, cAnimationAccusation.lstElements[(int)eCardType].ptPos.Y - bmp_CardSide.Height / 2);
                        bmp_CardSide.Dispose();
                    }
                    else
                    {
                        // First half: at step 5 the fraction is (10 − 5)/10 = 0.5, so the face is
                        // drawn at half the card back's width, shrinking to 0 at step 10. The
                        // height stays unchanged throughout.
                        double dblProp = (double)(intMidStep - cAnimationAccusation.lstElements[(int)eCardType].intStep) / (double)intMidStep;
                        int intWidth = (int)(dblProp * cCardUnknown.cBmp.getImage(0).Width);
                        // Clamping to 1 pixel keeps the Bitmap constructor from getting a zero
                        // width on the step where the fraction reaches 0.
                        if (intWidth < 1) intWidth = 1;
                        Bitmap bmp_CardFace = new Bitmap(cAnimationAccusation.lstElements[(int)eCardType].bmp, intWidth, cAnimationAccusation.lstElements[(int)eCardType].bmp.Height);
                        g_bmpAccusationBoard.DrawImage(bmp_CardFace, cAnimationAccusation.lstElements[(int)eCardType].ptPos.X - bmp_CardFace.Width / 2, cAnimationAccusation.lstElements[(int)eCardType].ptPos.Y - bmp_CardFace.Height / 2);
                        bmp_CardFace.Dispose();
                    }

                    // The stage finishes only once every element has reached its intMaxSteps, so
                    // elements with different budgets keep the stage running until the slowest one
                    // is done.
                    if (cAnimationAccusation.lstElements[(int)eCardType].intStep < cAnimationAccusation.lstElements[(int)eCardType].intMaxSteps) bolStopAnimation = false;
                }
            }
            Point ptRoomCenter = getRoomCenter(enuRooms._numRooms);
            Bitmap bmpFloodlights_Accusation = new Bitmap(bmpFloodlights);
            using (Graphics g_BoardFloodlightsAccusation = Graphics.FromImage(bmpFloodlights_Accusation))
            {
                // Only the first floodlight is lit in this stage, so lstUdrFloodlights must hold
                // at least one entry.
                g_BoardFloodlightsAccusation.FillEllipse(brFloodlights, new Rectangle(cAnimationAccusation.lstUdrFloodlights[0].ptPos.X - intSizeFloodlights, cAnimationAccusation.lstUdrFloodlights[0].ptPos.Y - intSizeFloodlights, 2 * intSizeFloodlights, 2 * intSizeFloodlights));
            }
            bmpFloodlights_Accusation.MakeTransparent(clrFloodlights);
            Bitmap bmpAccusationBoardFloodlights = new Bitmap(bmpAccusationBoard);
            using (Graphics g_AccusationFloodlights = Graphics.FromImage(bmpAccusationBoardFloodlights))
            {
                g_AccusationFloodlights.DrawImage(bmpFloodlights_Accusation, new Point(0, 0));
            }
            bmpFloodlights_Accusation.Dispose();
            bmpAccusationBoard.Dispose();
            bmpAccusationBoardFloodlights.MakeTransparent(clrField);

            // The keyed coloured layer is laid over the gray board to give the displayed frame,
            // the same layering that RetractCards uses.
            Bitmap bmpBoardAnimation_Base = new Bitmap(cAnimationAccusation.bmpShadedAccusationBoard);
            using (Graphics g = Graphics.FromImage(bmpBoardAnimation_Base))
            {
                g.DrawImage(bmpAccusationBoardFloodlights, new Point(0, 0));
            }
            bmpAccusationBoardFloodlights.Dispose();
            // The frame replaced is the previous stage's last one or this stage's own.
            Image imgOldFrame = picBoard.Image;
            picBoard.Image = bmpBoardAnimation_Base;
            picBoard.Refresh();
            if (imgOldFrame != null) imgOldFrame.Dispose();
            cAnimationAccusation.intAnimationStep++;
            // When the flip ends, the next tick runs RetractCards. The cards stay where they are,
            // showing their backs.
            if (bolStopAnimation) { eAccusationMode = enuAccuseAnimationMode.retractCards; }
            setDelayTimer(10);
        }


    }
}
