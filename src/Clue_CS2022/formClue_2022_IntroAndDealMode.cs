/*
 * Draws two of the main form's animations. animateIntroduction draws one intro frame per call. It
 * moves a magnifying-glass lens over a board three times the normal scale (the mega board) and
 * fills the lens with the matching board parcel plus any animated sprites near the lens. It then
 * pastes the lens and its handle onto a copy of the regular board, shows that copy in picBoard,
 * and once a leg's travel and hover frames are spent it advances eIntroMode. The eDealMode setter
 * runs one-time setup for each phase of the card-dealing animation. That setup rebuilds
 * bmpDealAnimationBoard_Base from AnimateDealCards_getBlankDealCardsImage with the settled stacks
 * or dealt cards pre-drawn, and resets bolInit or intAnimationCounter in cAnimateDealCards.
 * animateIntroduction always ends by calling setDelayTimer(100).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PicTray;

using static System.Windows.Forms.MessageBoxButtons;
using static System.Windows.Forms.MessageBoxIcon;
using static System.Windows.Forms.DialogResult;

namespace Clue_CS2022
{
    public partial class formClue_2022 : Form
    {
        /// <summary>
        /// Draws one intro frame per call. A call that finds bolInit false first plans a straight
        /// path for the lens center across the mega board. Then, like every call, it moves the lens
        /// one step and composes and shows the frame. Once the steps are spent it counts hover
        /// frames before moving eIntroMode on to the next leg.
        /// </summary>
        private void animateIntroduction()
        {
            // ///////////////////////////////////////////////////////////////////////
            // ////                                                               ////
            // ////          setup magnifying glass lense                         ////
            // ////                                                               ////
            // ///////////////////////////////////////////////////////////////////////

            if (!cAnimationIntro.bolInit)
            {
                // Every leg except moveToBawdyMansion starts wherever the lens now is (ptPos);
                // that one starts off the left edge at (-550, 50). ptEnd is the target center in
                // mega-board pixels, and intHoverMax is how many extra frames the lens rests there
                // after arriving.
                switch (cAnimationIntro.eMode)
                {
                    case enuIntroAnimationMode.moveToBawdyMansion:
                        cAnimationIntro.cMagnifyingGlass.ptStart = new Point(-550, 50);
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(1092, 60);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 00;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 10;
                        break;
                    case enuIntroAnimationMode.moveToRat:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(1059, 418);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 0;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 5;
                        break;
                    case enuIntroAnimationMode.moveToTheButlerDidIt:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(2720, 244);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 00;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 6;
                        break;
                    case enuIntroAnimationMode.moveToCKLovesTalise:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(2632, 1568);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 00;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 6;
                        break;
                    case enuIntroAnimationMode.moveToSpider:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(1904, 1687);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 00;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 3;
                        break;
                    case enuIntroAnimationMode.moveToCheese:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(2076, 2020);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 0;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 3;
                        break;
                    case enuIntroAnimationMode.moveToCat:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(1100, 2044);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 0;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 4;
                        break;
                    case enuIntroAnimationMode.moveToWaldo:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(336, 1784);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 0;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 15;
                        break;
                    case enuIntroAnimationMode.moveToBettyBoop:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(420, 700);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 0;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 15;
                        break;
                    case enuIntroAnimationMode.moveToWrittenBy:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(884, 952);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 00;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 5;
                        break;
                    case enuIntroAnimationMode.moveToChristBridelio:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(2299, 1265);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 00;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 20;
                        break;
                    case enuIntroAnimationMode.moveToYear:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(289, 1429);
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 00;
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 4;
                        break;
                    case enuIntroAnimationMode.moveToEnd:
                        cAnimationIntro.cMagnifyingGlass.ptStart = cAnimationIntro.cMagnifyingGlass.ptPos;
                        // The closing leg leaves toward x -550, off the left edge, 50 pixels above
                        // the bottom of the mega board image, and has no hover.
                        cAnimationIntro.cMagnifyingGlass.ptEnd = new Point(-550, the_Game_of_Clue_C__2022.Properties.Resources.Board_Under_Lense.Height - 50);
                        cAnimationIntro.cMagnifyingGlass.intHoverMax = 0;
                        cAnimationIntro.cMagnifyingGlass.intHoverStep = 0;
                        break;
                }

                // Resetting intStep restarts travel for the new leg; the switch above has already
                // reset intHoverStep.
                cAnimationIntro.cMagnifyingGlass.intStep = 0;
                cAnimationIntro.cMagnifyingGlass.dblTravelAngle = classMath.arcTan(cAnimationIntro.cMagnifyingGlass.ptEnd, cAnimationIntro.cMagnifyingGlass.ptStart);
                cAnimationIntro.cMagnifyingGlass.dblTravelDistance = classMath.distanceBetweenTwoPoints(cAnimationIntro.cMagnifyingGlass.ptEnd, cAnimationIntro.cMagnifyingGlass.ptStart);
                // The lens moves at most 60 mega-board pixels per frame, and the ceiling keeps
                // every step at or under that. For example, (-550, 50) to (1092, 60) is about
                // 1642.03 pixels, so intMaxSteps = ceil(27.37) = 28.
                cAnimationIntro.cMagnifyingGlass.intMaxSteps = (int)Math.Ceiling(cAnimationIntro.cMagnifyingGlass.dblTravelDistance / 60);
                // Marks the leg as planned, so the switch and path calculation are skipped until
                // bolInit is cleared again.
                cAnimationIntro.bolInit = true;
            }

            // When ptStart equals ptEnd, the distance and intMaxSteps are both 0, so this block is
            // skipped and the lens goes straight to hovering.
            if (cAnimationIntro.cMagnifyingGlass.intStep < cAnimationIntro.cMagnifyingGlass.intMaxSteps)
            {
                cAnimationIntro.cMagnifyingGlass.intStep++;

                // Each position is recomputed from ptStart rather than added to the last one, so
                // the int truncation on X and Y never accumulates. With 28 steps, step 14 gives
                // dblPCT 0.5 and puts the lens half the distance along dblTravelAngle; step 28
                // gives 1.0 and the full distance.
                double dblPCT = (double)cAnimationIntro.cMagnifyingGlass.intStep / cAnimationIntro.cMagnifyingGlass.intMaxSteps;
                cAnimationIntro.cMagnifyingGlass.ptPos.X = (int)(cAnimationIntro.cMagnifyingGlass.ptStart.X + dblPCT * cAnimationIntro.cMagnifyingGlass.dblTravelDistance * Math.Cos(cAnimationIntro.cMagnifyingGlass.dblTravelAngle));
                cAnimationIntro.cMagnifyingGlass.ptPos.Y = (int)(cAnimationIntro.cMagnifyingGlass.ptStart.Y + dblPCT * cAnimationIntro.cMagnifyingGlass.dblTravelDistance * Math.Sin(cAnimationIntro.cMagnifyingGlass.dblTravelAngle));
            }

            // ///////////////////////////////////////////////////////////////////////
            // ////                                                               ////
            // ////          Draw Lense Content: The Board Under The Lense        ////
            // ////                                                               ////
            // ///////////////////////////////////////////////////////////////////////

            Bitmap bmpTemp = new Bitmap(cAnimationIntro.cMagnifyingGlass.bmpLense.Width, cAnimationIntro.cMagnifyingGlass.bmpLense.Height);
            Rectangle dest, source;
            source = new Rectangle(0, 0, bmpTemp.Width, bmpTemp.Height);
            // dest is the lens rectangle in mega-board pixels: its top-left is the lens center
            // minus ptCenterLense, and its size is the lens bitmap's. The initial source rectangle
            // is replaced below.
            dest = new Rectangle(getMagnifyingLenseTLOnMegaBoard(cAnimationIntro.cMagnifyingGlass.ptPos), bmpTemp.Size);

            // The mega board is held as a grid of parcel bitmaps, szArray parcels wide and high.
            // The scan starts at the last parcel and steps left, then up, while that parcel's rec
            // begins right of or below dest's top-left. It stops on the parcel holding that
            // corner, or at index 0 on either axis.
            using (Graphics g = Graphics.FromImage(bmpTemp))
            {
                // figure out which parcel we need to start the drawing on...
                Point ptParcelCounters = new Point(cAnimationIntro.cBoardUnderLense.szArray.Width - 1, cAnimationIntro.cBoardUnderLense.szArray.Height - 1);
                while (ptParcelCounters.X > 0 && cAnimationIntro.cBoardUnderLense.cArrayParcels[ptParcelCounters.X, ptParcelCounters.Y].rec.Left > dest.Left) ptParcelCounters.X--;
                while (ptParcelCounters.Y > 0 && cAnimationIntro.cBoardUnderLense.cArrayParcels[ptParcelCounters.X, ptParcelCounters.Y].rec.Top > dest.Top) ptParcelCounters.Y--;

                // now that we have a single, start parcel, we can adjust for our our start point...
                int intStartParcelX = (cAnimationIntro.cMagnifyingGlass.ptPos.X > 0) ? (int)Math.Floor((double)cAnimationIntro.cMagnifyingGlass.ptPos.X / ((double)cAnimationIntro.cBoardUnderLense.szParcels.Width / 2.0)) : 0;
                int intStartParcelY = (cAnimationIntro.cMagnifyingGlass.ptPos.Y > 0) ? (int)Math.Floor((double)cAnimationIntro.cMagnifyingGlass.ptPos.Y / ((double)cAnimationIntro.cBoardUnderLense.szParcels.Height / 2.0)) : 0;

                // source is dest expressed in the chosen parcel's own pixels. For example, a
                // parcel whose rec starts at (1000, 0) with dest at (1200, 30) gives a lens-sized
                // source starting at (200, 30). Only this one parcel's bitmap is drawn into
                // bmpTemp.
                source = new Rectangle((dest.Left - cAnimationIntro.cBoardUnderLense.cArrayParcels[ptParcelCounters.X, ptParcelCounters.Y].rec.Left), (dest.Top - cAnimationIntro.cBoardUnderLense.cArrayParcels[ptParcelCounters.X, ptParcelCounters.Y].rec.Top), dest.Width, dest.Height);
                // Source and destination are both lens-sized, so the parcel pixels are copied at
                // 1:1 scale.
                g.DrawImage(cAnimationIntro.cBoardUnderLense.cArrayParcels[ptParcelCounters.X, ptParcelCounters.Y].bmp, new Rectangle(0, 0, bmpTemp.Width, bmpTemp.Height), source, GraphicsUnit.Pixel);

                // ///////////////////////////////////////////////////////////////////////
                // ////                                                               ////
                // ////          Draw Lense Content: Animation Sprites                ////
                // ////                                                               ////
                // ///////////////////////////////////////////////////////////////////////

                Point ptSprite = cAnimationIntro.cMagnifyingGlass.ptPos;

                for (int i = 0; i < cAnimationIntro.lstSprites.Count; i++)
                {
                    // Sprites are stored in enuIntroAnimationSprites order, so list position i is
                    // read directly as that enum value.
                    enuIntroAnimationSprites eSprite = (enuIntroAnimationSprites)i;
                    // Only sprites within 200 mega-board pixels of the lens center are animated
                    // and drawn this frame. Sprites farther away keep their frame index unchanged
                    // until the lens comes near.
                    double dblDistance = classMath.distanceBetweenTwoPoints(ptSprite, cAnimationIntro.lstSprites[i].udrAniInfo.ptPos);

                    if (dblDistance < 200)
                    {
                        // Converts the sprite's mega-board position into bmpTemp coordinates by
                        // subtracting dest's top-left.
                        Point ptSpriteDest = new Point(cAnimationIntro.lstSprites[i].udrAniInfo.ptPos.X - (dest.Left), cAnimationIntro.lstSprites[i].udrAniInfo.ptPos.Y - (dest.Top));

                        SpriteEditor_2017.classSpriteData cSD = cAnimationIntro.lstSprites[(int)eSprite].cSpriteData;

                        // Data Functions
                        {
                            switch (eSprite)
                            {
                                case enuIntroAnimationSprites.BettyBoop:
                                    // On first sight the sprite gets its starting animation.
                                    // Later, when the next frame would run past the end, a new
                                    // animation is picked by a coin toss.
                                    if (cSD.cAnimationData.cAnimation == null)
                                    {
                                        cSD.cAnimationData.cAnimation = cAnimationIntro.lstSprites[(int)eSprite].cSpriteData.cAnimationData.cSprite.lstAnimations[4];
                                    }
                                    else
                                    {
                                        // The test uses the frame index before the shared advance
                                        // below. A new animation is therefore chosen on the frame
                                        // where the old one would otherwise wrap around.
                                        if ((cSD.cAnimationData.intFrameIndex + 1 >= cSD.cAnimationData.cAnimation.lstFrames.Count))
                                        {
                                            Random rndNumber = new Random();
                                            // intNumber is a value from 0 to 99 derived from
                                            // NextDouble, and its parity acts as a coin: even
                                            // keeps animation 4, odd switches to animation 5.
                                            int intNumber = (int)(100000 * rndNumber.NextDouble()) % 100;

                                            if (intNumber % 2 == 0)
                                            {
                                                cSD.cAnimationData.cAnimation = cAnimationIntro.lstSprites[(int)eSprite].cSpriteData.cAnimationData.cSprite.lstAnimations[4];                  // idle lr
                                            }
                                            else
                                            {
                                                cSD.cAnimationData.cAnimation = cAnimationIntro.lstSprites[(int)eSprite].cSpriteData.cAnimationData.cSprite.lstAnimations[5];                  // idle  rl
                                            }
                                        }
                                    }
                                    break;

                                case enuIntroAnimationSprites.waldo:
                                    // On first sight waldo starts on animation 0; later, at the
                                    // end of each run, the same parity coin picks animation 0 or
                                    // 1.
                                    if (cSD.cAnimationData.cAnimation == null)
                                        cSD.cAnimationData.cAnimation = cAnimationIntro.lstSprites[(int)eSprite].cSpriteData.cAnimationData.cSprite.lstAnimations[0];
                                    else
                                    {
                                        if ((cSD.cAnimationData.intFrameIndex + 1 >= cSD.cAnimationData.cAnimation.lstFrames.Count))
                                        {
                                            Random rndNumber = new Random();
                                            int intNumber = (int)(100000 * rndNumber.NextDouble()) % 100;

                                            if (intNumber % 2 == 0)
                                            {
                                                cSD.cAnimationData.cAnimation = cAnimationIntro.lstSprites[(int)eSprite].cSpriteData.cAnimationData.cSprite.lstAnimations[0];                 // left
                                            }
                                            else
                                            {
                                                cSD.cAnimationData.cAnimation = cAnimationIntro.lstSprites[(int)eSprite].cSpriteData.cAnimationData.cSprite.lstAnimations[1];                // right
                                            }
                                        }
                                    }
                                    break;
                                    default: break;
                            }
                            // Advances the frame for every sprite in view, wrapping to 0. After a
                            // swap the index wraps by the new animation's length; for example,
                            // index 7 becomes (7 + 1) % 8 = 0 for an eight-frame animation.
                            cSD.cAnimationData.intFrameIndex = (cSD.cAnimationData.intFrameIndex + 1) % cSD.cAnimationData.cAnimation.lstFrames.Count;      // do this for all enuIntroAnimationSprites
                            // dblDrawSizeFactor is set on every frame before Draw, so any other
                            // value is overwritten while the sprite is near the lens.
                            cSD.cAnimationData.dblDrawSizeFactor = .5;
                        }

                        // Draw
                        List<Bitmap> lstSprite = cSD.Draw();

                        SpriteEditor_2017.classSprite_Limb cTorsoLimb = (SpriteEditor_2017.classSprite_Limb)cSD.cAnimationData.cSprite.cCostumeInfo_Default.cBT_Limbs.Search("torso");
                        // Only the first bitmap returned by Draw is used; an empty list means
                        // nothing is drawn for this sprite this frame.
                        if (lstSprite.Count > 0)
                        {
                            // The frame record is read with intFrameIndex already advanced above.
                            SpriteEditor_2017.classAnimation_Frame cFrame = cSD.cAnimationData.cAnimation.lstFrames[cSD.cAnimationData.intFrameIndex];

                            Bitmap bmpSprite = lstSprite[0];
                            // The frame's ptTL offsets the bitmap from the sprite's position; both
                            // are in bmpTemp coordinates.
                            Point ptFrame = new Point(ptSpriteDest.X + cFrame.ptTL.X, ptSpriteDest.Y + cFrame.ptTL.Y);
                            g.DrawImage(bmpSprite, ptFrame);
                        }
                    }
                }

                // ///////////////////////////////////////////////////////////////////////
                // ////                                                               ////
                // ////          Draw Lense Content: Lens Base                        ////
                // ////                                                               ////
                // ///////////////////////////////////////////////////////////////////////

                cAnimationIntro.cMagnifyingGlass.bmpLense.MakeTransparent(cAnimationIntro.cMagnifyingGlass.clrLense);
                // The lens artwork is drawn last so it covers the board and sprites. Its clrLense
                // pixels were made transparent just before, so the content underneath shows
                // through them.
                g.DrawImage(cAnimationIntro.cMagnifyingGlass.bmpLense, new Point(0, 0));
            }

            // ///////////////////////////////////////////////////////////////////////
            // ////                                                               ////
            // ////          Draw Board and magnifying glass lesne                ////
            // ////                                                               ////
            // ///////////////////////////////////////////////////////////////////////

            // Render the magnifying glass
            bmpTemp.MakeTransparent(cAnimationIntro.cMagnifyingGlass.clrBackground);

            //      New copy of the original background image so we don't draw over the original
            Bitmap bmpFrame = new Bitmap(cAnimationIntro.bmpBoard);

            // Pixels of clrBackground in bmpTemp were made transparent just above, so only the
            // lens shape covers the board copy.
            using (Graphics g = Graphics.FromImage(bmpFrame))
            {
                // The lens is placed on the regular board at one third of its mega-board position.
                Point ptLenseDest = getMagnifyingLenseTLOnRegularBoard(cAnimationIntro.cMagnifyingGlass.ptPos);
                g.DrawImage(bmpTemp, ptLenseDest);
                // The handle is drawn after the lens, so it lies on top, and it keeps a fixed
                // offset from the lens top-left so it moves rigidly with it.
                g.DrawImage(cAnimationIntro.cMagnifyingGlass.bmpHandle, new Point(ptLenseDest.X - 198, ptLenseDest.Y + 229));
            }
            // bmpTemp is rebuilt on every call, so it is disposed as soon as it has been
            // composited.
            bmpTemp.Dispose();

            // The frame replaced here is the previous frame, or on the first frame the intro's own
            // bmpBoard, which every frame is copied from and so is kept.
            Image imgOld = picBoard.Image;
            picBoard.Image = bmpFrame;
            if (imgOld != null && imgOld != cAnimationIntro.bmpBoard) imgOld.Dispose();
            // Refresh repaints picBoard immediately rather than waiting for a later paint message.
            picBoard.Refresh();

            // Hover counting starts on the frame where travel completes. With intHoverMax 10,
            // intHoverStep climbs from 1 to 10 over ten frames, and the mode advances on the
            // eleventh frame counted from arrival.
            if (cAnimationIntro.cMagnifyingGlass.intStep >= cAnimationIntro.cMagnifyingGlass.intMaxSteps)
            {
                if (cAnimationIntro.cMagnifyingGlass.intHoverStep < cAnimationIntro.cMagnifyingGlass.intHoverMax)
                {
                    cAnimationIntro.cMagnifyingGlass.intHoverStep += 1;
                }
                else
                {
                    // The modulo wraps eIntroMode from the last mode back to the enum's first
                    // value, so the intro repeats.
                    eIntroMode = (enuIntroAnimationMode)(((int)(eIntroMode + 1)) % (int)enuIntroAnimationMode._numIntroMode);
                }
            }

            // Called on every intro frame with 100, after the travel and hover bookkeeping above.
            setDelayTimer(100);

        }

        /// <summary>
        /// Maps a lens center on the mega board to the lens image's top-left on picBoard's regular
        /// board, which is one third the scale. For example, center (1092, 60) becomes (364, 20)
        /// before ptCenterLense is subtracted. Integer division truncates toward zero, so x -550
        /// gives -183.
        /// </summary>
        private Point getMagnifyingLenseTLOnRegularBoard(Point ptLenseCenterOnMegaBoard)
        {
            Point ptBoardUnderLenseCenter = new Point(ptLenseCenterOnMegaBoard.X / 3, ptLenseCenterOnMegaBoard.Y / 3);
            return new Point(ptBoardUnderLenseCenter.X - cAnimationIntro.cMagnifyingGlass.ptCenterLense.X, ptBoardUnderLenseCenter.Y - cAnimationIntro.cMagnifyingGlass.ptCenterLense.Y);
        }

        /// <summary>
        /// The same top-left calculation without scaling; it places the lens rectangle in
        /// mega-board pixels for the parcel and sprite lookups.
        /// </summary>
        private Point getMagnifyingLenseTLOnMegaBoard(Point ptLenseCenterOnMegaBoard)
        {
            return new Point(ptLenseCenterOnMegaBoard.X - cAnimationIntro.cMagnifyingGlass.ptCenterLense.X, ptLenseCenterOnMegaBoard.Y - cAnimationIntro.cMagnifyingGlass.ptCenterLense.Y);
        }

        /// <summary>
        /// Reading returns the stored deal phase. Assigning a different phase stores it and then
        /// runs that phase's one-time setup. Assigning the current phase returns before any setup
        /// runs.
        /// </summary>
        enuDealCardsMode eDealMode
        {
            get { return cAnimateDealCards._eMode; }
            set
            {

                // Half the width and height of card 0's first image, used to turn card center
                // positions into top-left draw points for every card drawn below. These are read
                // before the equality check, so cCards[0] must exist even when the assignment
                // changes nothing.
                int intOffsetX = cCards[0].cBmp.getImage(0).Width / 2;
                int intOffsetY = cCards[0].cBmp.getImage(0).Height / 2;

                if (cAnimateDealCards._eMode == value) return;

                // The phase is stored before the switch, so the switch reads the new value back
                // through the getter.
                cAnimateDealCards._eMode = value;


                // initializations...
                switch (eDealMode)
                {
                    case enuDealCardsMode.SortCardsIntotypes:
                        // The sorting phase gets a fresh shuffle in strCards, a restarted counter
                        // and an empty list of cards being animated.
                        cAnimateDealCards.strCards = shuffleCards(false
                            );
                        cAnimateDealCards.intAnimationCounter = 0;

                        cAnimateDealCards.lstCardsCurrentAnimation = new List<classCard>();
                        cAnimateDealCards.lstCardsCurrentAnimation.Clear();

                        // give cards a little nap...then wakey wakey
                        setDelayTimer(100);
                        break;

                    case enuDealCardsMode.gatherTypes:
                        // Only the animation counter is restarted for the gather phase.
                        cAnimateDealCards.intAnimationCounter = 0;
                        break;
                    case enuDealCardsMode.spreadWeaponCardsFaceUp:

                        // The old base bitmap is disposed before being replaced with a fresh
                        // board-plus-notebook image, which later draw phases paint over.
                        bmpDealAnimationBoard_Base.Dispose();
                        bmpDealAnimationBoard_Base = AnimateDealCards_getBlankDealCardsImage();        // use this for all draw phases through remainder of deal

                        // draw the last of each of the stacks onto the background
                        using (Graphics g = Graphics.FromImage(bmpDealAnimationBoard_Base))
                        {
                            // Suspect and room cards stay stacked face up while weapons are dealt.
                            // The last card of each ordered list is baked into the background,
                            // centered on its ptPos by the half-size offsets.
                            classCard cCard = cAnimateDealCards.udrTypeOrder.lstSuspects[cAnimateDealCards.udrTypeOrder.lstSuspects.Count - 1];
                            Point pt = new Point(cCard.cAnimationInfo.ptPos.X - intOffsetX, cCard.cAnimationInfo.ptPos.Y - intOffsetY);
                            g.DrawImage(cCard.cBmp.getImage(0), pt);

                            cCard = cAnimateDealCards.udrTypeOrder.lstRooms[cAnimateDealCards.udrTypeOrder.lstRooms.Count - 1];
                            pt = new Point(cCard.cAnimationInfo.ptPos.X - intOffsetX, cCard.cAnimationInfo.ptPos.Y - intOffsetY);
                            g.DrawImage(cCard.cBmp.getImage(0), pt);
                        }

                        cAnimateDealCards.intAnimationCounter = 0;
                        break;
                    case enuDealCardsMode.flipWeaponcards:
                        // Clearing bolInit marks this phase as not yet set up. Flip and shuffle
                        // phases also restart intAnimationCounter, while gather, spread and select
                        // phases only clear bolInit.
                        cAnimateDealCards.bolInit = false;
                        cAnimateDealCards.intAnimationCounter = 0;
                        break;
                    case enuDealCardsMode.shuffleWeaponCards:
                        cAnimateDealCards.bolInit = false;
                        cAnimateDealCards.intAnimationCounter = 0;
                        break;
                    case enuDealCardsMode.gatherFaceDownWeapons:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.spreadWeapondsCardsFaceDown:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.selectWeapon:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.gatherFaceDownWeapons_LessMurderWeapon:
                        cAnimateDealCards.bolInit = false;
                        break;

                    case enuDealCardsMode.spreadSuspectCardsFaceUp:

                        cAnimateDealCards.intAnimationCounter = 0;

                        bmpDealAnimationBoard_Base.Dispose();
                        bmpDealAnimationBoard_Base = AnimateDealCards_getBlankDealCardsImage();        // use this for all draw phases through remainder of deal

                        // draw the last of each of the stacks onto the background
                        using (Graphics g = Graphics.FromImage(bmpDealAnimationBoard_Base))
                        {
                            classCard cCard = cAnimateDealCards.udrTypeOrder.lstSuspects[cAnimateDealCards.udrTypeOrder.lstSuspects.Count - 1];
                            // The weapon stack is now shown as a face-down card back
                            // (cCardUnknown) at its type stack position, while the room stack
                            // still shows its last card face up.
                            Point pt = new Point(ptAnimationTypeStackPos[(int)enuCardType.weapon].X - intOffsetX, ptAnimationTypeStackPos[(int)enuCardType.weapon].Y - intOffsetY);
                            g.DrawImage(cCardUnknown.cBmp.getImage(0), pt);

                            cCard = cAnimateDealCards.udrTypeOrder.lstRooms[cAnimateDealCards.udrTypeOrder.lstRooms.Count - 1];
                            pt = new Point(cCard.cAnimationInfo.ptPos.X - intOffsetX, cCard.cAnimationInfo.ptPos.Y - intOffsetY);
                            g.DrawImage(cCard.cBmp.getImage(0), pt);
                        }
                        break;
                    case enuDealCardsMode.flipSuspectcards:
                        cAnimateDealCards.bolInit = false;
                        cAnimateDealCards.intAnimationCounter = 0;
                        break;
                    case enuDealCardsMode.shuffleSuspectCards:
                        cAnimateDealCards.bolInit = false;
                        cAnimateDealCards.intAnimationCounter = 0;
                        break;
                    case enuDealCardsMode.gatherFaceDownSuspects:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.spreadSuspectdsCardsFaceDown:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.selectSuspect:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.gatherFaceDownSuspects_LessMurderSuspect:
                        cAnimateDealCards.bolInit = false;
                        break;

                    case enuDealCardsMode.spreadRoomCardsFaceUp:

                        cAnimateDealCards.intAnimationCounter = 0;

                        bmpDealAnimationBoard_Base.Dispose();
                        bmpDealAnimationBoard_Base = AnimateDealCards_getBlankDealCardsImage();        // use this for all draw phases through remainder of deal

                        // draw the last of each of the stacks onto the background
                        using (Graphics g = Graphics.FromImage(bmpDealAnimationBoard_Base))
                        {
                            // Weapons and suspects are now both represented by card backs at their
                            // type stack positions; no room card is baked into this base.
                            Point pt = new Point(ptAnimationTypeStackPos[(int)enuCardType.weapon].X - intOffsetX, ptAnimationTypeStackPos[(int)enuCardType.weapon].Y - intOffsetY);
                            g.DrawImage(cCardUnknown.cBmp.getImage(0), pt);

                            pt = new Point(ptAnimationTypeStackPos[(int)enuCardType.Suspect].X - intOffsetX, ptAnimationTypeStackPos[(int)enuCardType.Suspect].Y - intOffsetY);
                            g.DrawImage(cCardUnknown.cBmp.getImage(0), pt);
                        }
                        break;
                    case enuDealCardsMode.flipRoomcards:
                        cAnimateDealCards.bolInit = false;
                        cAnimateDealCards.intAnimationCounter = 0;
                        break;
                    case enuDealCardsMode.shuffleRoomCards:
                        cAnimateDealCards.bolInit = false;
                        cAnimateDealCards.intAnimationCounter = 0;
                        break;
                    case enuDealCardsMode.gatherFaceDownRooms:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.spreadRoomdsCardsFaceDown:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.selectRoom:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.gatherFaceDownRooms_LessMurderRoom:
                        cAnimateDealCards.bolInit = false;
                        break;

                    case enuDealCardsMode.shuffleCards:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.joinCardsAfterShuffle:
                        cAnimateDealCards.bolInit = false;
                        break;
                    case enuDealCardsMode.dealToPlayers:
                        cAnimateDealCards.bolInit = false;
                        int intCardPos;

                        // set the three death cards to max steps so we don't draw them...
                        intCardPos = (int)classCard.getECardFromEWeapon(cMurder.eWeapon);
                        // Each getECardFromE* call turns one part of the murder (weapon, room or
                        // suspect) into an enuCards value, which is used as the index into cCards.
                        cCards[intCardPos].cAnimationInfo.intStep = cCards[intCardPos].cAnimationInfo.intMaxSteps;
                        intCardPos = (int)classCard.getECardFromERoom(cMurder.eRoom);
                        cCards[intCardPos].cAnimationInfo.intStep = cCards[intCardPos].cAnimationInfo.intMaxSteps;
                        intCardPos = (int)classCard.getECardFromESuspect(cMurder.eSuspect);
                        cCards[intCardPos].cAnimationInfo.intStep = cCards[intCardPos].cAnimationInfo.intMaxSteps;

                        // From this phase on, dealing follows strCardsDealt instead of the earlier
                        // shuffle.
                        cAnimateDealCards.strCards = strCardsDealt;
                        break;

                    case enuDealCardsMode.moveMurderCardsToCenter:
                        bmpDealAnimationBoard_Base.Dispose();
                        bmpDealAnimationBoard_Base = AnimateDealCards_getBlankDealCardsImage();        // use this for all draw phases through remainder of deal

                        // The current animation list is emptied and refilled with exactly the
                        // three murder cards, in suspect, room, weapon order.
                        cAnimateDealCards.lstCardsCurrentAnimation.Clear();

                        cAnimateDealCards.lstCardsCurrentAnimation.Add(cCards[(int)classCard.getECardFromESuspect(cMurder.eSuspect)]);
                        cAnimateDealCards.lstCardsCurrentAnimation.Add(cCards[(int)classCard.getECardFromERoom(cMurder.eRoom)]);
                        cAnimateDealCards.lstCardsCurrentAnimation.Add(cCards[(int)classCard.getECardFromEWeapon(cMurder.eWeapon)]);


                        enuCards eWeapon, eSuspect, eRoom;
                        eWeapon = classCard.getECardFromEWeapon(cMurder.eWeapon);
                        eSuspect = classCard.getECardFromESuspect(cMurder.eSuspect);

                        eRoom = classCard.getECardFromERoom(cMurder.eRoom);
                        using (Graphics g = Graphics.FromImage(bmpDealAnimationBoard_Base))
                        {
                            // Every card already held by a suspect is baked into the new base at
                            // its current position and facing. The image index comes from the
                            // card's facing angle.
                            for (enuSuspects esuspect = enuSuspects.MissScarlet; esuspect < enuSuspects._numSuspects; esuspect++)
                            {
                                for (int k = 0; k < cSuspects[(int)esuspect].cCards.Length; k++)
                                {
                                    classCard card = cSuspects[(int)esuspect].cCards[k];
                                    int intImageIndex = getImageIndex(card.cAnimationInfo.dblAngleFacing);
                                    // Cards of player-controlled suspects show their face; all
                                    // other dealt cards show the card back.
                                    Bitmap bmp = ((card.cSuspect.bolPlayerControlled) ? card.cBmp.getImage(intImageIndex) : cCardUnknown.cBmp.getImage(intImageIndex));
                                    Point ptAdd = new Point(card.cAnimationInfo.ptPos.X - bmp.Width / 2, card.cAnimationInfo.ptPos.Y - bmp.Height / 2);
                                    g.DrawImage(bmp, ptAdd);
                                    // Each baked card's intStep is advanced by one here.
                                    card.cAnimationInfo.intStep++;
                                }
                            }
                        }

                        // bolInit is cleared only after the base has been rebuilt and the murder
                        // card list filled.
                        cAnimateDealCards.bolInit = false;
                        break;

                    case enuDealCardsMode.endDealCardsAnimation:

                        // The deal restarts only when the form's eMode is idle. The nested
                        // assignment goes back through this setter, so the SortCardsIntotypes
                        // setup (new shuffle, empty list, setDelayTimer(100)) runs at once.
                        if (eMode == enuMode.idle)
                        {
                            eDealMode = enuDealCardsMode.SortCardsIntotypes;
                        }
                        break;


                }

            }
        }

        /// <summary>
        /// Builds a new bitmap wide enough for the board plus the notebook: pnlNotebook.Left + 240
        /// wide and as tall as picBoard. bmpBoard is drawn at the origin and the notebook resource
        /// is drawn top-aligned at x = pnlNotebook.Left. The caller owns the result, and each
        /// caller in this file disposes the old bmpDealAnimationBoard_Base before storing the new
        /// one.
        /// </summary>
        Bitmap AnimateDealCards_getBlankDealCardsImage()
        {
            Bitmap bmp = new Bitmap(pnlNotebook.Left + 240, picBoard.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.DrawImage(bmpBoard, 0, 0);
                g.DrawImage(the_Game_of_Clue_C__2022.Properties.Resources.notebook, pnlNotebook.Left, 0);
            }
            return bmp;
        }

    }
}
