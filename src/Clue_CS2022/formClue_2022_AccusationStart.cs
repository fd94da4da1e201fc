/*
 * Runs the opening stage of an accusation. Accuse records the three accused cards and sets the
 * shared accusation mode, and the mode's setter clears the stage flag bolInit and starts the delay
 * timer. On each timer tick AnimateAccusation_drawAccusation runs. On its first call it builds a
 * grayscale board overlaid with the accusing suspect and a speech bubble from
 * getAccusingSuspectAndBubbleImage, plus gray and color card images. On every call it slides the
 * three gray cards one step toward their resting spots, and once all have landed it saves gray and
 * color card overlays in cAnimationAccusation and switches to prepareToShowCards.
 * ShowAccuseOptions separately lays out the three picture trays used to choose an accusation and
 * gives each tray the board pixels under it as its background.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Clue_CS2022
{
    public partial class formClue_2022 : Form
    {
        /// <summary>
        /// Called once per delay-timer tick while the mode is drawAccusation. The bolInit flag in
        /// cAnimationAccusation splits the one-time setup from the per-frame drawing, and the
        /// eAccusationMode setter clears that flag whenever a stage starts.
        /// </summary>
        private void AnimateAccusation_drawAccusation()
        {
            intSizeFloodlights = 40;
            // Only a frame of this stage's own is disposed when replaced. On the first tick the
            // picture box still shows the game's board image, which fields may hold.
            Image imgOldFrame = cAnimationAccusation.bolInit ? picBoard.Image : null;
            // The setup branch runs only on the first tick after the mode setter cleared bolInit.
            // Setting the flag at once sends every later tick straight to the frame drawing below.
            if (!cAnimationAccusation.bolInit)
            {
                cAnimationAccusation.bolInit = true;
                btnAccuse_Ok.Visible = false;

                // Hides the three trays and stops their rotation timers so they stop animating
                // over the accusation picture.
                cLibPicTrayRooms.tmrRotate.Enabled = cLibPicTrayRooms.Visible =
                    cLibPicTrayWeapons.tmrRotate.Enabled = cLibPicTrayWeapons.Visible =
                    cLibPicTraySuspects.tmrRotate.Enabled = cLibPicTraySuspects.Visible =
                    false;

                // getAccusingSuspectAndBubbleImage sizes its canvas from bmpAccusationBoard, so
                // this copy must exist before that call. The grayscale twin is the base every
                // frame starts from.
                cAnimationAccusation.bmpAccusationBoard = new Bitmap(picBoard.Image);
                cAnimationAccusation.bmpShadedAccusationBoard = MakeGrayscale(cAnimationAccusation.bmpAccusationBoard);

                Bitmap bmpSuspectAccusing = getAccusingSuspectAndBubbleImage(
                        (enuSuspects)intSuspectTurn,
                        cAnimationAccusation.udrAccusation
                    );

                // The overlay comes back on a white canvas. Making white transparent leaves only
                // the portrait, bubble and text, so drawing it at (0,0) over the two same-sized
                // boards changes nothing else. Any pure white pixel inside the portrait or bubble
                // also turns transparent.
                bmpSuspectAccusing.MakeTransparent(Color.White);

                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.bmpAccusationBoard))
                { gfx.DrawImage(bmpSuspectAccusing, new Point(0, 0)); }
                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.bmpShadedAccusationBoard))
                { gfx.DrawImage(bmpSuspectAccusing, new Point(0, 0)); }
                // The overlay is only scratch: both boards now hold its pixels, so it can be
                // freed.
                bmpSuspectAccusing.Dispose();

                // Card layout in pixels: cards are 200 square, the side cards end 168 px
                // (200*0.84) left and right of center, and the top row sits at y 110 (200*0.55).
                // Example: on a 700 px wide board the room card ends centered at (182, 110), the
                // suspect at (350, 130) and the weapon at (518, 110).
                int intCardSize = 200;
                int intCardsMargin = (int)(intCardSize * 0.84);
                int intCardsTopY = (int)(intCardSize * 0.55);

                // The suspect card takes 20 ticks, and the room and weapon cards take 30 (20*1.5),
                // so the middle card lands first and the side cards arrive ten ticks later.
                int intSteps = 20;

                cAnimationAccusation.lstElements.Clear();
                // One element per card type, indexed by casting enuCardType to int. Clearing first
                // drops the elements of any earlier accusation.
                for (int pic = 0; pic < (int)enuCardType._numCardTypes; pic++) cAnimationAccusation.lstElements.Add(new classAnimationInfo());

                //Set values for Room Picture
                cAnimationAccusation.lstElements[(int)enuCardType.room].ptPos =
                    cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart =
                    new Point(-50, -50);

                // The room card starts off the top-left corner at (-50, -50) and ends left of the
                // board's center.
                cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd =
                    new Point((int)(bmpBoard.Width * 0.5) - intCardsMargin, intCardsTopY);

                cAnimationAccusation.lstElements[(int)enuCardType.room].intMaxSteps = (int)(intSteps * 1.5);

                // No spin, turning or acceleration: the frame loop below reads only the travel
                // angle and distance, so the card moves in a straight line at a steady speed.
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleFacing = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleTurning = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblAngleTurningAttenuation = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAcceleration = 0;
                // The angle and distance between ptStart and ptEnd come from the PicTray math
                // helpers. Each frame moves the card dblTravelDistance * step / intMaxSteps along
                // this angle from ptStart, so it sits on ptEnd at the last step when the angle
                // points from start to end.
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelAngle =
                    PicTray.classMath.arcTan(
                        cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd,
                        cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart
                        );
                cAnimationAccusation.lstElements[(int)enuCardType.room].dblTravelDistance =
                    PicTray.classMath.distanceBetweenTwoPoints(
                        cAnimationAccusation.lstElements[(int)enuCardType.room].ptEnd,
                        cAnimationAccusation.lstElements[(int)enuCardType.room].ptStart
                        );

                // new Bitmap(image, 200, 200) scales the room picture to card size. The scaled
                // copy only feeds MakeGrayscale and is disposed when the using block ends.
                using (Bitmap bmpResized = new Bitmap(
                            bmpRooms[(int)cAnimationAccusation.udrAccusation.eRoom],
                            intCardSize, intCardSize))
                    cAnimationAccusation.lstElements[(int)enuCardType.room].bmpGray = MakeGrayscale(bmpResized);

                //Make a border around the gray picture, which will be in the foreground of the image
                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.lstElements[(int)enuCardType.room].bmpGray))
                using (Pen penBorder = new Pen(cAnimationAccusation.lstElements[(int)enuCardType.room].bmpGray.GetPixel(0, 0), 2))
                {
                    // The 2-pixel pen uses the top-left pixel's color, so the card's outer edge
                    // takes that color. The MakeTransparent below then clears that edge together
                    // with every other pixel of exactly that color.
                    gfx.DrawRectangle(
                        penBorder,
                        new Rectangle(0, 0, intCardSize - 1, intCardSize - 1)
                        );
                }

                cAnimationAccusation.lstElements[(int)enuCardType.room].bmpGray.MakeTransparent(
                    cAnimationAccusation.lstElements[(int)enuCardType.room].bmpGray.GetPixel(0, 0)
                    );

                // The color card gets the same scaling, edge and corner-color transparency. It is
                // not drawn during the slide; it feeds the final color overlay and supplies the
                // centering offsets.
                cAnimationAccusation.lstElements[(int)enuCardType.room].bmp = new Bitmap(
                    bmpRooms[(int)cAnimationAccusation.udrAccusation.eRoom],
                    intCardSize, intCardSize);

                //Make a border around the color picture, which will be in the background of the image
                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.lstElements[(int)enuCardType.room].bmp))
                using (Pen penBorder = new Pen(cAnimationAccusation.lstElements[(int)enuCardType.room].bmp.GetPixel(0, 0), 2))
                {
                    gfx.DrawRectangle(
                        penBorder,
                        new Rectangle(0, 0, intCardSize - 1, intCardSize - 1)
                        );
                }

                cAnimationAccusation.lstElements[(int)enuCardType.room].bmp.MakeTransparent(
                    cAnimationAccusation.lstElements[(int)enuCardType.room].bmp.GetPixel(0, 0)
                    );

                // Starts at 0; the frame loop increments before computing positions, so even the
                // first drawn frame is already at step 1.
                cAnimationAccusation.lstElements[(int)enuCardType.room].intStep = 0;

                //Set values for Suspect Picture
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptPos =
                    cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart =
                    new Point(bmpBoard.Width / 2, -50);

                // The suspect card drops straight down from above the board's center and ends 20
                // px lower than the side cards. Example: start y -50, end y 130, distance 180; at
                // step 10 of 20 it has moved 90 px, to y 40.
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd =
                    new Point((int)(bmpBoard.Width * 0.5) + 0, intCardsTopY + 20);

                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intMaxSteps = intSteps;

                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleFacing = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleTurning = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblAngleTurningAttenuation = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAcceleration = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelAngle =
                    PicTray.classMath.arcTan(
                        cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd,
                        cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart
                        );
                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].dblTravelDistance =
                    PicTray.classMath.distanceBetweenTwoPoints(
                        cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptEnd,
                        cAnimationAccusation.lstElements[(int)enuCardType.Suspect].ptStart
                        );

                // Built from bmpSuspects indexed by the accused suspect, not the accusing one, in
                // the same way as the room card.
                using (Bitmap bmpResized = new Bitmap(
                                bmpSuspects[(int)cAnimationAccusation.udrAccusation.eSuspect],
                                intCardSize, intCardSize))
                    cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmpGray = MakeGrayscale(bmpResized);

                //Make a border around the gray picture, which will be in the foreground of the image
                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmpGray))
                using (Pen penBorder = new Pen(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmpGray.GetPixel(0, 0), 2))
                {
                    gfx.DrawRectangle(
                        penBorder,
                        new Rectangle(0, 0, intCardSize - 1, intCardSize - 1)
                        );
                }

                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmpGray.MakeTransparent(
                    cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmpGray.GetPixel(0, 0)
                    );

                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmp = new Bitmap(
                            bmpSuspects[(int)cAnimationAccusation.udrAccusation.eSuspect],
                            intCardSize, intCardSize);

                //Make a border around the color picture, which will be in the background of the image
                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmp))
                using (Pen penBorder = new Pen(cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmp.GetPixel(0, 0), 2))
                {
                    gfx.DrawRectangle(
                        penBorder,
                        new Rectangle(0, 0, intCardSize - 1, intCardSize - 1)
                        );
                }

                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmp.MakeTransparent(
                    cAnimationAccusation.lstElements[(int)enuCardType.Suspect].bmp.GetPixel(0, 0)
                    );

                cAnimationAccusation.lstElements[(int)enuCardType.Suspect].intStep = 0;

                //Set values for Weapon Picture
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptPos =
                    cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart =
                    new Point(bmpBoard.Width + 50, -50);

                // The weapon card mirrors the room card: it starts off the top-right corner at
                // (width+50, -50) and ends right of center.
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd =
                    new Point((int)(bmpBoard.Width * 0.5) + intCardsMargin, intCardsTopY);

                cAnimationAccusation.lstElements[(int)enuCardType.weapon].intMaxSteps = (int)(intSteps * 1.5);

                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleFacing = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleTurning = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblAngleTurningAttenuation = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAcceleration = 0;
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelAngle =
                    PicTray.classMath.arcTan(
                        cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd,
                        cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart
                        );
                cAnimationAccusation.lstElements[(int)enuCardType.weapon].dblTravelDistance =
                    PicTray.classMath.distanceBetweenTwoPoints(
                        cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptEnd,
                        cAnimationAccusation.lstElements[(int)enuCardType.weapon].ptStart
                        );

                // Weapon images come from bmpWeapons_PicTray indexed by the accused weapon. The
                // scaling, edge and transparency steps match the room card.
                using (Bitmap bmpResized = new Bitmap(bmpWeapons_PicTray[(int)cAnimationAccusation.udrAccusation.eWeapon],
                            intCardSize, intCardSize))
                    cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmpGray = MakeGrayscale(bmpResized);

                //Make a border around the gray picture, which will be in the foreground of the image
                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmpGray))
                using (Pen penBorder = new Pen(cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmpGray.GetPixel(0, 0), 2))
                {
                    gfx.DrawRectangle(
                        penBorder,
                        new Rectangle(0, 0, intCardSize - 1, intCardSize - 1)
                        );
                }

                cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmpGray.MakeTransparent(
                    cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmpGray.GetPixel(0, 0)
                    );

                cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmp = new Bitmap(
                            bmpWeapons_PicTray[(int)cAnimationAccusation.udrAccusation.eWeapon],
                            intCardSize, intCardSize);

                //Make a border around the color picture, which will be in the background of the image
                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmp))
                using (Pen penBorder = new Pen(cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmp.GetPixel(0, 0), 2))
                {
                    gfx.DrawRectangle(
                        penBorder,
                        new Rectangle(0, 0, intCardSize - 1, intCardSize - 1)
                        );
                }

                cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmp.MakeTransparent(
                    cAnimationAccusation.lstElements[(int)enuCardType.weapon].bmp.GetPixel(0, 0)
                    );

                cAnimationAccusation.lstElements[(int)enuCardType.weapon].intStep = 0;
            }

            // Each frame starts from a fresh copy of the gray board, so cards drawn in earlier
            // frames leave no trails. This bitmap becomes picBoard's image and is disposed as
            // imgOldFrame on the next tick.
            Bitmap bmpAccusation = new Bitmap(cAnimationAccusation.bmpShadedAccusationBoard);
            // Stays true only if every card has reached its last step on this tick.
            bool bolAnimationDone = true;

            using (Graphics gfx = Graphics.FromImage(bmpAccusation))
            {
                // Walks the card types from weapon up to the _numCardTypes end marker. The two
                // overlay loops below use the same range, so the overlays match the last frame.
                for (enuCardType eCurrent = enuCardType.weapon; eCurrent < enuCardType._numCardTypes; eCurrent++)
                {
                    // The step advances, then clamps at intMaxSteps, so a card that has landed
                    // stays put while the others finish. With 20 and 30 steps the stage ends on
                    // the 30th tick.
                    cAnimationAccusation.lstElements[(int)eCurrent].intStep++;
                    if (cAnimationAccusation.lstElements[(int)eCurrent].intStep < cAnimationAccusation.lstElements[(int)eCurrent].intMaxSteps)
                        bolAnimationDone = false;
                    else cAnimationAccusation.lstElements[(int)eCurrent].intStep = cAnimationAccusation.lstElements[(int)eCurrent].intMaxSteps;

                    // Linear interpolation along the path: the offset is distance * step/max,
                    // split into x and y by the cosine and sine of the travel angle and truncated
                    // to int on each axis. Example: the room card at step 15 of 30 is half way
                    // along its path.
                    cAnimationAccusation.lstElements[(int)eCurrent].ptPos.X = cAnimationAccusation.lstElements[(int)eCurrent].ptStart.X +
                        (int)(
                        cAnimationAccusation.lstElements[(int)eCurrent].dblTravelDistance * ((double)cAnimationAccusation.lstElements[(int)eCurrent].intStep /
                        (double)cAnimationAccusation.lstElements[(int)eCurrent].intMaxSteps) *
                        Math.Cos(cAnimationAccusation.lstElements[(int)eCurrent].dblTravelAngle)
                    );

                    cAnimationAccusation.lstElements[(int)eCurrent].ptPos.Y = cAnimationAccusation.lstElements[(int)eCurrent].ptStart.Y +
                        (int)(
                        cAnimationAccusation.lstElements[(int)eCurrent].dblTravelDistance * ((double)cAnimationAccusation.lstElements[(int)eCurrent].intStep /
                        (double)cAnimationAccusation.lstElements[(int)eCurrent].intMaxSteps) *
                        Math.Sin(cAnimationAccusation.lstElements[(int)eCurrent].dblTravelAngle)
                    );

                    // Centers the card on ptPos by subtracting half of the color bitmap's size.
                    // Both bitmaps are 200 square, so the same offset serves for the gray one
                    // drawn here.
                    Point ptDisplayAt = new Point(
                        cAnimationAccusation.lstElements[(int)eCurrent].ptPos.X - cAnimationAccusation.lstElements[(int)eCurrent].bmp.Width / 2,
                        cAnimationAccusation.lstElements[(int)eCurrent].ptPos.Y - cAnimationAccusation.lstElements[(int)eCurrent].bmp.Height / 2);

                    //display the gray, sans border
                    gfx.DrawImage(
                        cAnimationAccusation.lstElements[(int)eCurrent].bmpGray
                        , ptDisplayAt.X, ptDisplayAt.Y);
                }
            }

            // The new frame is shown before the old one is disposed, so the picture box never
            // holds a disposed image. Refresh paints it at once instead of waiting for the message
            // loop.
            picBoard.Image = bmpAccusation;
            picBoard.Refresh();
            if (imgOldFrame != null) imgOldFrame.Dispose();

            // On the tick all cards land, two board-sized overlays are built with the cards at
            // their final positions, one gray and one in color, and kept in cAnimationAccusation
            // for the later stages.
            if (bolAnimationDone)
            {
                //Set the foreground
                cAnimationAccusation.bmpAccusationForegroundGray = new Bitmap(
                    cAnimationAccusation.bmpAccusationBoard.Width,
                    cAnimationAccusation.bmpAccusationBoard.Height);

                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.bmpAccusationForegroundGray))
                {
                    // Filling with white and then making white transparent leaves an overlay that
                    // shows only the cards. Pure white pixels inside a card picture become
                    // transparent as well.
                    gfx.FillRectangle(Brushes.White, new Rectangle(
                        0, 0,
                        cAnimationAccusation.bmpAccusationForegroundGray.Width,
                        cAnimationAccusation.bmpAccusationForegroundGray.Height
                        ));

                    for (enuCardType eCurrent = enuCardType.weapon; eCurrent < enuCardType._numCardTypes; eCurrent++)
                        gfx.DrawImage(
                            cAnimationAccusation.lstElements[(int)eCurrent].bmpGray,
                            cAnimationAccusation.lstElements[(int)eCurrent].ptPos.X - cAnimationAccusation.lstElements[(int)eCurrent].bmp.Width / 2,
                            cAnimationAccusation.lstElements[(int)eCurrent].ptPos.Y - cAnimationAccusation.lstElements[(int)eCurrent].bmp.Height / 2
                            );
                }

                cAnimationAccusation.bmpAccusationForegroundGray.MakeTransparent(Color.White);

                // Same as the gray overlay, but drawn with the color cards.
                cAnimationAccusation.bmpAccusationForeground = new Bitmap(
                                cAnimationAccusation.bmpAccusationBoard.Width,
                                cAnimationAccusation.bmpAccusationBoard.Height);

                using (Graphics gfx = Graphics.FromImage(cAnimationAccusation.bmpAccusationForeground))
                {
                    gfx.FillRectangle(Brushes.White, new Rectangle(
                        0, 0,
                        cAnimationAccusation.bmpAccusationForeground.Width,
                        cAnimationAccusation.bmpAccusationForeground.Height
                        ));

                    for (enuCardType eCurrent = enuCardType.weapon; eCurrent < enuCardType._numCardTypes; eCurrent++)
                        gfx.DrawImage(
                            cAnimationAccusation.lstElements[(int)eCurrent].bmp,
                            cAnimationAccusation.lstElements[(int)eCurrent].ptPos.X - cAnimationAccusation.lstElements[(int)eCurrent].bmp.Width / 2,
                            cAnimationAccusation.lstElements[(int)eCurrent].ptPos.Y - cAnimationAccusation.lstElements[(int)eCurrent].bmp.Height / 2
                            );
                }

                cAnimationAccusation.bmpAccusationForeground.MakeTransparent(Color.White);

                // Through the property setter this clears bolInit and calls setDelayTimer(10), so
                // the next stage runs its own setup.
                eAccusationMode = enuAccuseAnimationMode.prepareToShowCards;
            }
            // The next tick is scheduled on every call. On the final tick this call comes after
            // the setter's setDelayTimer(10).
            setDelayTimer(100);
        }

        private Bitmap getAccusingSuspectAndBubbleImage(enuSuspects eSuspectMakingAccusation, classMurder udrAccusation)
        {
            Bitmap bmpAccusation = new Bitmap(cAnimationAccusation.bmpAccusationBoard.Width, cAnimationAccusation.bmpAccusationBoard.Height);

            using (Graphics gfx = Graphics.FromImage(bmpAccusation))
            {
                gfx.FillRectangle(Brushes.White, new Rectangle(0, 0,
                        bmpAccusation.Width,
                        bmpAccusation.Height
                        ));

                Rectangle recDestination = new Rectangle(279, 252, 139, 100);
                Rectangle recSource = new Rectangle(0, 0, 139, 100);

                Point ptDestination = new Point(15, 420);
                double dblIncreaseScale = 1.3;
                // The portrait is drawn as a square whose side is 1.3 times its width, so a
                // non-square portrait is stretched to fit. The bubble's top-left sits 50 px left
                // of the portrait's right edge, at y 405. Example: a portrait 100 wide becomes a
                // 130 px square at (15, 420), with the bubble at (95, 405).
                int intScale = (int)(bmpSuspects[(int)eSuspectMakingAccusation].Width * dblIncreaseScale);
                ptSuggestionBubbleTL = new Point(ptDestination.X + intScale - 50, 405);

                recDestination = new Rectangle(ptDestination.X, ptDestination.Y, intScale, intScale);
                recSource = new Rectangle(0, 0, bmpSuspects[(int)eSuspectMakingAccusation].Width, bmpSuspects[(int)eSuspectMakingAccusation].Height);
                gfx.DrawImage(bmpSuspects[(int)eSuspectMakingAccusation], recDestination, recSource, GraphicsUnit.Pixel);

                // The bubble image is stretched 50 px wider and squeezed 60 px shorter than its
                // source.
                recDestination = new Rectangle(ptSuggestionBubbleTL.X, ptSuggestionBubbleTL.Y, bmpSuggestionBubble.Width + 50, bmpSuggestionBubble.Height - 60);
                recSource = new Rectangle(0, 0, bmpSuggestionBubble.Width, bmpSuggestionBubble.Height);
                gfx.DrawImage(bmpSuggestionBubble, recDestination, recSource, GraphicsUnit.Pixel);

                Bitmap bmp;
                Font fntSuggestion = new Font("blackadder itc", 36);

                // Text layout: the labels sit at bubble X+75 and the accused names at X+190, in
                // rows 45 px apart. The rows fall 0, 55, 90, 135, 180 and 225 px below the
                // bubble's top, since the suspect row gets 10 extra.
                int intOffset_Y = 0;
                int intDistanceBetweenY = 45;
                int intOffsetForLabel_X = 75;
                int intOffsetForValue_X = 190;

                //Suggestion
                bmp = getTextImage("I accuse", fntSuggestion);
                recDestination = new Rectangle(ptSuggestionBubbleTL.X + intOffsetForLabel_X, ptSuggestionBubbleTL.Y + intOffset_Y, bmp.Width, bmp.Height);
                recSource = new Rectangle(0, 0, bmp.Width, bmp.Height);
                gfx.DrawImage(bmp, recDestination, recSource, GraphicsUnit.Pixel);
                bmp.Dispose();

                //suspect
                bmp = getTextImage(
                    udrAccusation.eSuspect.ToString(),
                    new Font(fntSuggestion.Name, fntSuggestion.Size, FontStyle.Italic | FontStyle.Underline),
                    (udrAccusation.eSuspect == enuSuspects.MrsWhite) ? Color.Gray : clrSuspects[(int)udrAccusation.eSuspect]);
                // The suspect name above is drawn in gray for MrsWhite instead of her clrSuspects
                // entry. The caller turns pure white transparent, so a white name would vanish.
                recDestination = new Rectangle(ptSuggestionBubbleTL.X + intOffsetForValue_X, ptSuggestionBubbleTL.Y + intOffset_Y + intDistanceBetweenY + 10, bmp.Width, bmp.Height);
                recSource = new Rectangle(0, 0, bmp.Width, bmp.Height);
                gfx.DrawImage(bmp, recDestination, recSource, GraphicsUnit.Pixel);
                bmp.Dispose();

                //in the
                bmp = getTextImage("in the", fntSuggestion);
                recDestination = new Rectangle(ptSuggestionBubbleTL.X + intOffsetForLabel_X, ptSuggestionBubbleTL.Y + intOffset_Y + 2 * intDistanceBetweenY, bmp.Width, bmp.Height);
                recSource = new Rectangle(0, 0, bmp.Width, bmp.Height);
                gfx.DrawImage(bmp, recDestination, recSource, GraphicsUnit.Pixel);
                bmp.Dispose();

                //room
                bmp = getTextImage(udrAccusation.eRoom.ToString(),
                    new Font(fntSuggestion.Name, fntSuggestion.Size, FontStyle.Italic | FontStyle.Underline));
                // Room and weapon names are drawn from enum ToString, exactly as the enum members
                // are spelled, in the default text color.
                recDestination = new Rectangle(ptSuggestionBubbleTL.X + intOffsetForValue_X, ptSuggestionBubbleTL.Y + intOffset_Y + 3 * intDistanceBetweenY, bmp.Width, bmp.Height);
                recSource = new Rectangle(0, 0, bmp.Width, bmp.Height);
                gfx.DrawImage(bmp, recDestination, recSource, GraphicsUnit.Pixel);
                bmp.Dispose();

                //with the
                bmp = getTextImage("with the", fntSuggestion);
                recDestination = new Rectangle(ptSuggestionBubbleTL.X + intOffsetForLabel_X, ptSuggestionBubbleTL.Y + intOffset_Y + 4 * intDistanceBetweenY, bmp.Width, bmp.Height);
                recSource = new Rectangle(0, 0, bmp.Width, bmp.Height);
                gfx.DrawImage(bmp, recDestination, recSource, GraphicsUnit.Pixel);
                bmp.Dispose();

                //weapon
                bmp = getTextImage(udrAccusation.eWeapon.ToString(),
                    new Font(fntSuggestion.Name, fntSuggestion.Size, FontStyle.Italic | FontStyle.Underline));
                recDestination = new Rectangle(ptSuggestionBubbleTL.X + intOffsetForValue_X, ptSuggestionBubbleTL.Y + intOffset_Y + 5 * intDistanceBetweenY, bmp.Width, bmp.Height);
                recSource = new Rectangle(0, 0, bmp.Width, bmp.Height);
                gfx.DrawImage(bmp, recDestination, recSource, GraphicsUnit.Pixel);
                bmp.Dispose();
                // The italic fonts stay: getTextImage leaves the last one it was given in lblSizer.
                fntSuggestion.Dispose();
            }

            return bmpAccusation;
        }

        /// <summary>
        /// Entry point for an accusation: it remembers the mode to return to, turns off the accuse
        /// button, copies the accused cards and starts the drawAccusation stage. eRestoreMode is
        /// saved only when the mode is not already Accuse, so a second call cannot overwrite it
        /// with Accuse itself.
        /// </summary>
        public void Accuse(enuSuspects eSuspectAccusing, classMurder udrAccusation)
        {
            if (eMode != enuMode.Accuse)
            {
                cAnimationAccusation.eRestoreMode = eMode;
                eMode = enuMode.Accuse;
            }

            AccuseButtonEnabled = false;

            // Copies field by field into the animation's own object, so later changes to the
            // caller's object do not reach the animation.
            cAnimationAccusation.udrAccusation.eRoom = udrAccusation.eRoom;
            cAnimationAccusation.udrAccusation.eWeapon = udrAccusation.eWeapon;
            cAnimationAccusation.udrAccusation.eSuspect = udrAccusation.eSuspect;

            // If the mode is already drawAccusation, the setter does nothing, so repeating the
            // call during the slide does not restart the setup.
            eAccusationMode = enuAccuseAnimationMode.drawAccusation;
        }
        /// <summary>
        /// Holds the current stage of the accusation animation in cAnimationAccusation. Assigning a
        /// new value clears bolInit so that stage's drawing code runs its setup again; assigning
        /// the current value is ignored.
        /// </summary>
        private enuAccuseAnimationMode eAccusationMode
        {
            get { return cAnimationAccusation._eMode; }
            set
            {
                if (cAnimationAccusation._eMode != value)
                {
                    cAnimationAccusation._eMode = value;

                    switch (cAnimationAccusation._eMode)
                    {
                        // drawAccusation, prepareToShowCards and showNewspaper also restart the
                        // delay timer at 10. The other stages only clear bolInit and rely on the
                        // timer already running.
                        case enuAccuseAnimationMode.drawAccusation:
                            cAnimationAccusation.bolInit = false;
                            setDelayTimer(10);
                            break;
                        case enuAccuseAnimationMode.prepareToShowCards:
                            cAnimationAccusation.bolInit = false;
                            setDelayTimer(10);
                            break;
                        case enuAccuseAnimationMode.showCards:
                            cAnimationAccusation.bolInit = false;
                            break;
                        case enuAccuseAnimationMode.hideCards:
                            cAnimationAccusation.bolInit = false;
                            break;
                        case enuAccuseAnimationMode.retractCards:
                            cAnimationAccusation.bolInit = false;
                            break;
                        case enuAccuseAnimationMode.withdrawAccusingSuspect:
                            cAnimationAccusation.bolInit = false;
                            break;
                        case enuAccuseAnimationMode.showNewspaper:
                            cAnimationAccusation.bolInit = false;
                            setDelayTimer(10);
                            break;
                    }
                }
            }
        }
        

        /// <summary>
        /// Places three rotating PicTray controls for choosing suspect, weapon and room, gives each
        /// the board pixels under it as background, and shows the OK button centered above the room
        /// tray.
        /// </summary>
        private void ShowAccuseOptions()
        {
            //*********************
            //Suspect PicTray
            cLibPicTraySuspects.Options.Mirror = PicTray.enuMirror.none;
            cLibPicTraySuspects.Options.makeImagesTransparent = true;
            cLibPicTraySuspects.Options.PopUpClickPic = false;
            cLibPicTraySuspects.Options.SelectionMode = PicTray.enuSelectionMode.click;
            cLibPicTraySuspects.Options.TrayCenter = new Point(-3, 144);
            cLibPicTraySuspects.Options.Width = 355;
            cLibPicTraySuspects.Options.Height = 422;
            cLibPicTraySuspects.Options.Rotation.StepSize = 0.120951317163207;
            cLibPicTraySuspects.Options.Rotation.Interval = 27;
            cLibPicTraySuspects.Options.Rotation.Mode = PicTray.enuRotationMode.toSelected;
            cLibPicTraySuspects.Options.Ellipse.Angle = 1.77499984927823;
            cLibPicTraySuspects.Options.Ellipse.Radius_Height = 102;
            cLibPicTraySuspects.Options.Ellipse.Radius_Width = 119;
            cLibPicTraySuspects.Options.Front.Angle = 8.16814089933346E-02;
            cLibPicTraySuspects.Options.Front.UserSet = PicTray.enuFrontUserSet.none;
            cLibPicTraySuspects.Options.ImageSize.Height_MinMax = new PicTray.classMinMax(75, 250);
            cLibPicTraySuspects.Options.ImageSize.Width_MinMax = new PicTray.classMinMax(75, 151);
            cLibPicTraySuspects.Options.ImageSize.Size_Control = PicTray.enuSizeControl.both;
            cLibPicTraySuspects.Options.Caption.Show = false;
            cLibPicTraySuspects.Options.Caption.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            cLibPicTraySuspects.Options.Caption.ForeColor = Color.FromArgb(255, 255, 255, 0);
            cLibPicTraySuspects.Options.Caption.BackColor = Color.FromArgb(255, 0, 0, 0);
            // The suspect tray sits at the top of the form, at picBoard's left edge.
            cLibPicTraySuspects.Left = picBoard.Left;
            cLibPicTraySuspects.Top = 0;

            //*********************
            //Weapon PicTray
            cLibPicTrayWeapons.Options.Mirror = PicTray.enuMirror.horizontal;
            cLibPicTrayWeapons.Options.makeImagesTransparent = true;
            cLibPicTrayWeapons.Options.PopUpClickPic = false;
            cLibPicTrayWeapons.Options.SelectionMode = PicTray.enuSelectionMode.click;
            cLibPicTrayWeapons.Options.TrayCenter = new Point(-3, 144);
            cLibPicTrayWeapons.Options.Width = 355;
            cLibPicTrayWeapons.Options.Height = 422;
            cLibPicTrayWeapons.Options.Rotation.StepSize = 0.120951317163207;
            cLibPicTrayWeapons.Options.Rotation.Interval = 27;
            cLibPicTrayWeapons.Options.Rotation.Mode = PicTray.enuRotationMode.toSelected;
            cLibPicTrayWeapons.Options.Ellipse.Angle = 1.77499984927823;
            cLibPicTrayWeapons.Options.Ellipse.Radius_Height = 102;
            cLibPicTrayWeapons.Options.Ellipse.Radius_Width = 119;
            cLibPicTrayWeapons.Options.Front.Angle = 8.16814089933346E-02;
            cLibPicTrayWeapons.Options.Front.UserSet = PicTray.enuFrontUserSet.none;
            cLibPicTrayWeapons.Options.ImageSize.Height_MinMax = new PicTray.classMinMax(75, 250);
            cLibPicTrayWeapons.Options.ImageSize.Width_MinMax = new PicTray.classMinMax(75, 151);
            cLibPicTrayWeapons.Options.ImageSize.Size_Control = PicTray.enuSizeControl.both;
            cLibPicTrayWeapons.Options.Caption.Show = false;
            cLibPicTrayWeapons.Options.Caption.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            cLibPicTrayWeapons.Options.Caption.ForeColor = Color.FromArgb(255, 255, 255, 0);
            cLibPicTrayWeapons.Options.Caption.BackColor = Color.FromArgb(255, 0, 0, 0);
            // The weapon tray sits directly right of the suspect tray. It shares that tray's size,
            // rotation and ellipse settings but is mirrored horizontally.
            cLibPicTrayWeapons.Left = cLibPicTraySuspects.Left + cLibPicTraySuspects.Width;
            cLibPicTrayWeapons.Top = 0;

            //*********************
            //Room PicTray
            cLibPicTrayRooms.Options.Mirror = PicTray.enuMirror.vertical;
            // Only the room tray keeps its pictures opaque; the suspect and weapon trays make
            // theirs transparent.
            cLibPicTrayRooms.Options.makeImagesTransparent = false;
            cLibPicTrayRooms.Options.PopUpClickPic = false;
            cLibPicTrayRooms.Options.SelectionMode = PicTray.enuSelectionMode.click;
            cLibPicTrayRooms.Options.TrayCenter = new Point(350,100);
            cLibPicTrayRooms.Options.Width = 705;
            cLibPicTrayRooms.Options.Height = 289;
            cLibPicTrayRooms.Options.Rotation.StepSize = 0.117809724509617;
            cLibPicTrayRooms.Options.Rotation.Interval = 27;
            cLibPicTrayRooms.Options.Rotation.Mode = PicTray.enuRotationMode.toSelected;
            cLibPicTrayRooms.Options.Ellipse.Angle = 0;
            cLibPicTrayRooms.Options.Ellipse.Radius_Height = 66;
            cLibPicTrayRooms.Options.Ellipse.Radius_Width = 290;
            cLibPicTrayRooms.Options.Front.Angle = 1.49225651045515;
            cLibPicTrayRooms.Options.Front.UserSet = PicTray.enuFrontUserSet.none;
            cLibPicTrayRooms.Options.ImageSize.Height_MinMax = new PicTray.classMinMax(50, 250);
            cLibPicTrayRooms.Options.ImageSize.Width_MinMax = new PicTray.classMinMax(50, 150);
            // Unlike the other two trays, size control here is set on the tray itself rather than
            // through Options.ImageSize.Size_Control.
            cLibPicTrayRooms.SizeControl = PicTray.enuSizeControl.both;
            cLibPicTrayRooms.Options.Caption.Show = false;
            cLibPicTrayRooms.Options.Caption.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            cLibPicTrayRooms.Options.Caption.ForeColor = Color.FromArgb(255, 255, 255, 0);
            cLibPicTrayRooms.Options.Caption.BackColor = Color.FromArgb(255, 0, 0, 0);
            // The room tray spans the width below the suspect tray, starting at the form's left
            // edge.
            cLibPicTrayRooms.Top = cLibPicTraySuspects.Top + cLibPicTraySuspects.Height;
            cLibPicTrayRooms.Left = 0;
            cLibPicTrayRooms.SendToBack();

            //*********************
            cLibPicTraySuspects.SendToBack();
            cLibPicTrayWeapons.SendToBack();

            cLibPicTrayRooms.Visible = true;
            cLibPicTraySuspects.Visible = true;
            cLibPicTrayWeapons.Visible = true;

            // Backgrounds are taken only after each tray's position and size are set, because the
            // copy reads the tray's Location and Size.
            setPicTrayBackgroundImage(ref cLibPicTrayRooms);
            setPicTrayBackgroundImage(ref cLibPicTraySuspects);
            setPicTrayBackgroundImage(ref cLibPicTrayWeapons);

            cLibPicTrayRooms.BringToFront();
            cLibPicTraySuspects.BringToFront();
            cLibPicTrayWeapons.BringToFront();

            // The button's bottom edge lands 40 px below the room tray's top, and it is centered
            // on the board image's width. Example: board 700 wide, button 100 wide, left 300.
            btnAccuse_Ok.Top = cLibPicTrayRooms.Top - btnAccuse_Ok.Height + 40;
            btnAccuse_Ok.Left = (bmpBoard.Width - btnAccuse_Ok.Width) / 2;
            btnAccuse_Ok.Visible = true;
        }
        /// <summary>
        /// Copies the part of picBoard.Image under the tray into a tray-sized bitmap and makes it
        /// the tray's background, so the board shows through around the rotating pictures. The
        /// tray's Location in its parent is used directly as pixel coordinates in the board image,
        /// so the slice lines up when the picture box sits at the parent's origin and shows its
        /// image at 1:1.
        /// </summary>
        private void setPicTrayBackgroundImage(ref PicTray.classPicTray_V2 cLibTray)
        {
            Bitmap bmp = new Bitmap(cLibTray.Width, cLibTray.Height);

            using (Graphics gfx = Graphics.FromImage(bmp))
            {
                Rectangle recSource = new Rectangle(cLibTray.Location, cLibTray.Size);
                Rectangle recDestination = new Rectangle(0, 0, cLibTray.Width, cLibTray.Height);
                gfx.DrawImage(picBoard.Image, recDestination, recSource, GraphicsUnit.Pixel);
            }

            cLibTray.BackgroundImage = bmp;
            // Asks the tray to rebuild its picture over the new background, then repaints the
            // control right away.
            cLibTray.RefreshTrayImage();
            cLibTray.Refresh();
        }
    }
}
