/*
 * Runs the card-dealing animation as a state machine that is driven one frame per call.
 * animateDealCards reads eDealMode and calls the step method for that phase. Each step copies
 * bmpDealAnimationBoard_Base, draws the cards on the copy, puts the copy into picBoard and
 * disposes the frame it replaced (never the base). It then passes a delay to setDelayTimer and,
 * once its motion is complete, moves eDealMode to the next enum value, so the declaration order of
 * enuDealCardsMode sets the sequence of phases. The steps share cAnimateDealCards (the bolInit
 * flag, the list of animated cards, the remaining card codes, counters) and each card's
 * cAnimationInfo (position, velocity, facing angle, step count). The murder pile is drawn at the
 * Kitchen centre and the main pile at getRoomCenter(enuRooms._numRooms).
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using PicTray;

namespace Clue_CS2022
{
    public partial class formClue_2022 : Form
    {
        /// <summary>
        /// Handles one frame of the deal: it checks for a quit request, then runs the step method
        /// for the current eDealMode. Each step method advances eDealMode itself, so repeated calls
        /// walk through every phase and end at endDealCardsAnimation.
        /// </summary>
        private void    animateDealCards()
        {
            // On a quit request in idle mode, a new game is started. In any other mode the deal
            // jumps straight to its final phase. The switch below still runs in this same call,
            // using whatever eDealMode now holds.
            if (cAnimateDealCards.bolQuitAnimation)
                if (eMode == enuMode.idle)
                    NewGame(this, new EventArgs());
                else eDealMode = enuDealCardsMode.endDealCardsAnimation;

            // Several phases share one step method and pass a card type. For weapons, suspects and
            // rooms in turn, the sequence is: spread face up, flip, shuffle, gather face down,
            // spread face down, pick the murder card, then regather the rest.
            switch (eDealMode)
            {
                // First phase: installs a fresh blank board as the base that every later frame is
                // copied from.
                case enuDealCardsMode.SortCardsIntotypes:
                    // The old base is kept in a variable until picBoard shows the new one, so the
                    // control never displays a disposed bitmap.
                    Bitmap bmpOldBase                   = bmpDealAnimationBoard_Base;
                    bmpDealAnimationBoard_Base          = AnimateDealCards_getBlankDealCardsImage();
                    picBoard.Image                      = bmpDealAnimationBoard_Base;
                    if (bmpOldBase != null) bmpOldBase.Dispose();
                    // Brings the board control to the front so that the animation frames are
                    // visible.
                    picBoard.BringToFront();
                    AnimateDealCards_SortCardsIntoTypes();
                    break;
                case enuDealCardsMode.gatherTypes:
                    AnimateDealCards_GatherTypes();
                    break;
                case enuDealCardsMode.spreadWeaponCardsFaceUp:
                    AnimateDealCards_SpreadCards(enuCardType.weapon, true);
                    break;
                case enuDealCardsMode.flipWeaponcards:
                    AnimateDealCards_FlipCardsUtoD_DirR(enuCardType.weapon);
                    break;
                case enuDealCardsMode.shuffleWeaponCards:
                    AnimateDealCards_Shuffle(enuCardType.weapon);
                    break;

                case enuDealCardsMode.gatherFaceDownWeapons:
                    AnimateDealCards_GatherType(ptAnimationTypeStackPos[(int)enuCardType.weapon], enuCardType.weapon, false);
                    break;

                case enuDealCardsMode.spreadWeapondsCardsFaceDown:
                    AnimateDealCards_SpreadCards(enuCardType.weapon, false);
                    break;
                case enuDealCardsMode.selectWeapon:
                    AnimateDealCards_SelectCard(enuCardType.weapon);
                    break;

                case enuDealCardsMode.gatherFaceDownWeapons_LessMurderWeapon:
                    AnimateDealCards_GatherType(ptAnimationTypeStackPos[(int)enuCardType.weapon], enuCardType.weapon, false);
                    break;

                case enuDealCardsMode.spreadSuspectCardsFaceUp:
                    AnimateDealCards_SpreadCards(enuCardType.Suspect, true);
                    break;
                case enuDealCardsMode.flipSuspectcards:
                    AnimateDealCards_FlipCardsUtoD_DirR(enuCardType.Suspect);
                    break;
                case enuDealCardsMode.shuffleSuspectCards:
                    AnimateDealCards_Shuffle(enuCardType.Suspect);
                    break;

                case enuDealCardsMode.gatherFaceDownSuspects:
                    AnimateDealCards_GatherType(ptAnimationTypeStackPos[(int)enuCardType.Suspect], enuCardType.Suspect, false);
                    break;

                case enuDealCardsMode.spreadSuspectdsCardsFaceDown:
                    AnimateDealCards_SpreadCards(enuCardType.Suspect, false);
                    break;

                case enuDealCardsMode.selectSuspect:
                    AnimateDealCards_SelectCard(enuCardType.Suspect);
                    break;
                case enuDealCardsMode.gatherFaceDownSuspects_LessMurderSuspect:
                    AnimateDealCards_GatherType(ptAnimationTypeStackPos[(int)enuCardType.Suspect], enuCardType.Suspect, false);
                    break;
                case enuDealCardsMode.spreadRoomCardsFaceUp:
                    AnimateDealCards_SpreadCards(enuCardType.room, true);
                    break;
                case enuDealCardsMode.flipRoomcards:
                    AnimateDealCards_FlipCardsUtoD_DirR(enuCardType.room);
                    break;
                case enuDealCardsMode.shuffleRoomCards:
                    AnimateDealCards_Shuffle(enuCardType.room);
                    break;

                case enuDealCardsMode.gatherFaceDownRooms:
                    AnimateDealCards_GatherType(ptAnimationTypeStackPos[(int)enuCardType.room], enuCardType.room, false);
                    break;

                case enuDealCardsMode.spreadRoomdsCardsFaceDown:
                    AnimateDealCards_SpreadCards(enuCardType.room, false);
                    break;

                case enuDealCardsMode.selectRoom:
                    AnimateDealCards_SelectCard(enuCardType.room);
                    break;
                case enuDealCardsMode.gatherFaceDownRooms_LessMurderRoom:
                    AnimateDealCards_GatherType(ptAnimationTypeStackPos[(int)enuCardType.room], enuCardType.room, false);
                    break;
                case enuDealCardsMode.shuffleCards:
                    // Replaces the base with a new blank image before the shuffle, so that frames
                    // after this point start from that image.
                    bmpDealAnimationBoard_Base.Dispose();
                    bmpDealAnimationBoard_Base          = AnimateDealCards_getBlankDealCardsImage();
                    AnimateDealCards_ShuffleCards();
                    break;
                case enuDealCardsMode.joinCardsAfterShuffle:
                    AnimateDealCards_JoinCards();
                    break;
                case enuDealCardsMode.dealToPlayers:
                    AnimateDealCards_DealToPlayers();
                    break;
                case enuDealCardsMode.moveMurderCardsToCenter:
                    AnimateDealCards_MoveMurderCardsToCenter();
                    break;
                // Last phase. In idle mode it returns to the first phase, so the deal animation
                // starts over. Otherwise it hands control to the game.
                case        enuDealCardsMode.endDealCardsAnimation:
                    if (eMode == enuMode.idle)
                        eDealMode                       = enuDealCardsMode.SortCardsIntotypes;
                    else
                    {
                        // Fills in the notebook, draws the player's cards and sets up the AI
                        // suspects. Then it shows the controls and starts play at suspect 0 with
                        // the next-turn warning.
                        setPlayerNoteBook();
                        drawPlayerCards();
                        setSuspectsAI();
                        grbControls.Visible             = true;
                        intSuspectTurn                  = 0;
                        eMode                           = enuMode.warnPlayerNextTurn;
                    }
                    break;

            }
        }
        /// <summary>
        /// Flies every card in lstCardsCurrentAnimation from the Kitchen centre to the central
        /// pile, staggering their arrival and spinning them on the way. The phase ends on the first
        /// frame where no card is still moving.
        /// </summary>
        private void    AnimateDealCards_MoveMurderCardsToCenter()
        {
            // Setup runs once per phase: bolInit is set here and is tested only against false.
            // Motion starts from each card's current ptPos; ptStart is not copied into it.
            if (!cAnimateDealCards.bolInit)
            {
                cAnimateDealCards.bolInit           = true;
                for (int i = 0; i < cAnimateDealCards.lstCardsCurrentAnimation.Count; i++)
                {
                    classCard card = cAnimateDealCards.lstCardsCurrentAnimation[i];
                    card.cAnimationInfo.ptStart     = getRoomCenter(enuRooms.Kitchen);
                    card.cAnimationInfo.ptEnd = getRoomCenter(enuRooms._numRooms);
                    card.cAnimationInfo.dblTravelAngle = classMath.arcTan(card.cAnimationInfo.ptEnd, card.cAnimationInfo.ptStart);
                    card.cAnimationInfo.dblTravelDistance = classMath.distanceBetweenTwoPoints(card.cAnimationInfo.ptEnd, card.cAnimationInfo.ptStart);
                    // Staggers the trips: card 0 takes 10 steps, card 1 takes 20 and card 2 takes
                    // 30.
                    card.cAnimationInfo.intMaxSteps = i * 10 + 10;
                    card.cAnimationInfo.intStep         = 0;
                    // Per-step velocity is the distance divided by the step count, split into X
                    // and Y and truncated to whole pixels. Because of the truncation, the position
                    // is snapped to ptEnd when the card finishes.
                    card.cAnimationInfo.velTravel.X     = (int)(card.cAnimationInfo.dblTravelDistance / card.cAnimationInfo.intMaxSteps * Math.Cos(card.cAnimationInfo.dblTravelAngle));
                    card.cAnimationInfo.velTravel.Y     = (int)(card.cAnimationInfo.dblTravelDistance / card.cAnimationInfo.intMaxSteps * Math.Sin(card.cAnimationInfo.dblTravelAngle));
                    // Card i turns i full circles over its trip: i·2π/(10i+10) per step × (10i+10)
                    // steps. For example, card 2 turns π/15 per step for 30 steps, which is 4π.
                    // Card 0 does not turn. The parity of a random integer picks clockwise or
                    // anticlockwise.
                    card.cAnimationInfo.dblAngleTurning = i * 2.0 * Math.PI / card.cAnimationInfo.intMaxSteps * ((int)(rnd.NextDouble() * 1000.0) % 2 == 0 ? 1 : -1);


                }
            }
            Bitmap bmp                                  = new Bitmap(bmpDealAnimationBoard_Base);
            bool AllCardsMoved                          = true;
            using (Graphics grap = Graphics.FromImage(bmp))
            {
                for (int i = 0; i < cAnimateDealCards.lstCardsCurrentAnimation.Count; i++)
                {
                    classCard card = cAnimateDealCards.lstCardsCurrentAnimation[i];
                    // Only cards that are still moving get a new position and angle. Cards that
                    // have arrived are still drawn, at their snapped end position.
                    if (card.cAnimationInfo.intStep < card.cAnimationInfo.intMaxSteps)
                    {
                        AllCardsMoved                   = false;
                        card.cAnimationInfo.ptPos.X     += card.cAnimationInfo.velTravel.X;
                        card.cAnimationInfo.ptPos.Y     += card.cAnimationInfo.velTravel.Y;
                        card.cAnimationInfo.dblAngleFacing += card.cAnimationInfo.dblAngleTurning;
                        while (card.cAnimationInfo.dblAngleFacing >= dblTwoPi) card.cAnimationInfo.dblAngleFacing -= dblTwoPi;
                        while (card.cAnimationInfo.dblAngleFacing < 0.0) card.cAnimationInfo.dblAngleFacing += dblTwoPi;
                    }
                    // The facing angle, kept in [0, 2π) by the two loops above, selects one of the
                    // 16 rotated face-down images. Each card is drawn centred on its position.
                    int index                           = getImageIndex(card.cAnimationInfo.dblAngleFacing);
                    Bitmap bmpCard                      = cCardUnknown.cBmp.getImage(index);
                    Point ptCard                        = new Point(card.cAnimationInfo.ptPos.X - bmpCard.Width / 2, card.cAnimationInfo.ptPos.Y - bmpCard.Height / 2);
                    grap.DrawImage(bmpCard, ptCard);
                    // intStep keeps counting after arrival. The equality test below therefore
                    // fires only once, on the arrival frame.
                    card.cAnimationInfo.intStep++;
                    if (card.cAnimationInfo.intStep == card.cAnimationInfo.intMaxSteps)
                    {
                        card.cAnimationInfo.ptPos       = card.cAnimationInfo.ptEnd;
                        card.cAnimationInfo.dblAngleFacing = 0.0;
                    }
                }
            }
            // The image replaced is the previous frame of the deal, a copy of the base that
            // nothing else holds, or the base itself where it is still shown, which is kept.
            Image imgOld                                = picBoard.Image;
            picBoard.Image                              = bmp;
            if (imgOld != null && imgOld != bmpDealAnimationBoard_Base) imgOld.Dispose();
            picBoard.Refresh();
            // AllCardsMoved stays true only if no card took a step this frame. The phase therefore
            // advances one frame after the last card arrives.
            if (AllCardsMoved)
            {
                eDealMode                               = (enuDealCardsMode)((int)eDealMode + 1);
            }
            setDelayTimer(10);
        }
        /// <summary>
        /// Flies every card except the three murder cards from wherever it lies to the central
        /// pile. On the way it rotates each card back to upright by the shorter direction. The
        /// murder pile is drawn on top.
        /// </summary>
        private void    AnimateDealCards_JoinCards()
        {
            enuCards MurderWeapon                       = classCard.getECardFromEWeapon(cMurder.eWeapon);
            enuCards MurderSuspect                      = classCard.getECardFromESuspect(cMurder.eSuspect);
            enuCards MurderRoom                         = classCard.getECardFromERoom(cMurder.eRoom);
            if (!cAnimateDealCards.bolInit)
            {
                cAnimateDealCards.bolInit               = true;
                for (int i = 0; i < cCards.Length; i++)
                {
                    classCard card                      = cCards[i];
                    // Each card gets a random trip length of 10 to 24 steps. This setup also runs
                    // for the murder cards, but they are skipped when drawing.
                    card.cAnimationInfo.intMaxSteps     = (int)(rnd.NextDouble() * 1000.0) % 15 + 10;
                    card.cAnimationInfo.intStep         = 0;
                    card.cAnimationInfo.ptStart         = card.cAnimationInfo.ptPos;
                    card.cAnimationInfo.ptEnd           = getRoomCenter(enuRooms._numRooms);
                    card.cAnimationInfo.dblTravelDistance = classMath.distanceBetweenTwoPoints(card.cAnimationInfo.ptEnd, card.cAnimationInfo.ptStart);
                    card.cAnimationInfo.dblTravelInitialVelocity = card.cAnimationInfo.dblTravelDistance / card.cAnimationInfo.intMaxSteps;
                    card.cAnimationInfo.dblTravelAngle  = classMath.arcTan(card.cAnimationInfo.ptEnd, card.cAnimationInfo.ptStart);
                    card.cAnimationInfo.velTravel.X     = (int)(card.cAnimationInfo.dblTravelInitialVelocity * Math.Cos(card.cAnimationInfo.dblTravelAngle));
                    card.cAnimationInfo.velTravel.Y     = (int)(card.cAnimationInfo.dblTravelInitialVelocity * Math.Sin(card.cAnimationInfo.dblTravelAngle));
                    // Picks the shorter way back to angle 0. For example, a card facing 3π/2 with
                    // 10 steps turns +π/20 per step and wraps to 0 at 2π. A card facing π/2 turns
                    // -π/20 per step.
                    if (card.cAnimationInfo.dblAngleFacing > Math.PI)
                        card.cAnimationInfo.dblAngleTurning = (dblTwoPi - card.cAnimationInfo.dblAngleFacing) / card.cAnimationInfo.intMaxSteps;
                    else card.cAnimationInfo.dblAngleTurning = -card.cAnimationInfo.dblAngleFacing / card.cAnimationInfo.intMaxSteps;
                    // If the turn per step would be under π/32, the card is set upright at once
                    // and no turning is done.
                    if (Math.Abs(card.cAnimationInfo.dblAngleTurning) < Math.PI / 32)
                    {
                        card.cAnimationInfo.dblAngleTurning = 0.0;
                        card.cAnimationInfo.dblAngleFacing = 0.0;
                    }
                }
            }
            Bitmap bmp                                  = new Bitmap(bmpDealAnimationBoard_Base);
            bool AllCardsMoved                          = true;
            using (Graphics grap = Graphics.FromImage(bmp))
            {
                for (int i = 0; i < cCards.Length; i++)
                {
                    classCard card                      = cCards[i];
                    // Murder cards are identified by their enuCards values and are neither moved
                    // nor drawn here. The murder pile image stands in for them.
                    if (card.eCardName != MurderWeapon && card.eCardName != MurderSuspect && card.eCardName != MurderRoom)
                    {
                        if (card.cAnimationInfo.intStep < card.cAnimationInfo.intMaxSteps)
                        {
                            AllCardsMoved                   = false;
                            card.cAnimationInfo.ptPos.X     += card.cAnimationInfo.velTravel.X;
                            card.cAnimationInfo.ptPos.Y     += card.cAnimationInfo.velTravel.Y;
                            card.cAnimationInfo.dblAngleFacing += card.cAnimationInfo.dblAngleTurning;
                            while (card.cAnimationInfo.dblAngleFacing >= dblTwoPi) card.cAnimationInfo.dblAngleFacing -= dblTwoPi;
                            while (card.cAnimationInfo.dblAngleFacing < 0.0) card.cAnimationInfo.dblAngleFacing += dblTwoPi;
                        }
                        int index                       = getImageIndex(card.cAnimationInfo.dblAngleFacing);
                        Bitmap bmpCard                  = cCardUnknown.cBmp.getImage(index);
                        Point ptCard                    = new Point(card.cAnimationInfo.ptPos.X - bmpCard.Width / 2, card.cAnimationInfo.ptPos.Y - bmpCard.Height / 2);
                        grap.DrawImage(bmpCard, ptCard);
                        card.cAnimationInfo.intStep++;
                        // The card snaps exactly onto the central pile and upright when its step
                        // count runs out. This removes the drift from truncated velocities.
                        if (card.cAnimationInfo.intStep == card.cAnimationInfo.intMaxSteps)
                        {
                            card.cAnimationInfo.ptPos   = card.cAnimationInfo.ptEnd;
                            card.cAnimationInfo.dblAngleFacing = 0.0;
                        }
                    }
                }
                // The murder pile is drawn after the moving cards, so it stays on top of any card
                // that passes over the Kitchen.
                AnimateDealCards_drawMurderCards(grap);
            }
            Image imgOld                                = picBoard.Image;
            picBoard.Image                              = bmp;
            if (imgOld != null && imgOld != bmpDealAnimationBoard_Base) imgOld.Dispose();
            picBoard.Refresh();
            if (AllCardsMoved)
            {
                eDealMode                               = (enuDealCardsMode)((int)eDealMode + 1);
            }
            // This phase uses a 100 delay between frames, compared with 10 in most other phases.
            setDelayTimer(100);
        }
        /// <summary>
        /// Maps an angle in radians to one of 16 image indexes, each covering π/8 (22.5°).
        /// </summary>
        private int     getImageIndex(double dblAngle)
        {
            // For example, π/4 gives 2, and an angle just under 2π gives 15.99, truncated to 15.
            // The modulo turns exactly 2π into 0. Negative input is not expected, since callers
            // first normalise to [0, 2π).
            return (int)(dblAngle / (Math.PI / 8)) % 16;
        }
        /// <summary>
        /// Scatters the non-murder cards randomly around the central pile for a fixed number of
        /// frames. Each card repeatedly picks a new random destination and spin. The murder pile is
        /// drawn underneath.
        /// </summary>
        private void    AnimateDealCards_ShuffleCards()
        {
            if (!cAnimateDealCards.bolInit)
            {
                cAnimateDealCards.bolInit = true;
                for (int i = 0; i < cCards.Length; i++)
                {
                    // Setting intStep equal to intMaxSteps marks every card's current leg as
                    // finished, so each card picks a random destination on the first frame.
                    cCards[i].cAnimationInfo.intStep = cCards[i].cAnimationInfo.intMaxSteps;
                    cCards[i].cAnimationInfo.ptStart    = cCards[i].cAnimationInfo.ptPos;
                }

                cAnimateDealCards.udrShuffle.ptCentralShufflePos= getRoomCenter(enuRooms._numRooms);
                // Destinations lie within 40% of the board width from the central pile. For
                // example, a board 800 wide gives a radius of 0 to 319 pixels.
                cAnimateDealCards.udrShuffle.intMaxDistance = (int)(bmpBoard.Width * .4);
                cAnimateDealCards.udrShuffle.intTimeShuffled= 0;
                // The phase lasts until intTimeShuffled passes 50, which is 51 frames.
                cAnimateDealCards.udrShuffle.intMaxShuffle  = 50;
            }
            Bitmap bmp                                  = new Bitmap(bmpDealAnimationBoard_Base);
            using (Graphics grap = Graphics.FromImage(bmp))
            {
                enuCards MurderWeapon                      = classCard.getECardFromEWeapon(cMurder.eWeapon);
                enuCards MurderSuspect                     = classCard.getECardFromESuspect(cMurder.eSuspect);
                enuCards MurderRoom                        = classCard.getECardFromERoom(cMurder.eRoom);
                // The murder pile is drawn before the loop, so the shuffling cards pass over it.
                AnimateDealCards_drawMurderCards(grap);
                for (int i = 0; i < cCards.Length; i++)
                {
                    classCard card                      = cCards[i];
                    if (card.eCardName != MurderWeapon && card.eCardName != MurderSuspect && card.eCardName != MurderRoom)
                    {

                        // When a leg ends, a new one is chosen: a random distance and direction
                        // from the centre, 5 to 9 steps, and a turn per step in [-π/5, π/5). Cards
                        // are never snapped, so each new leg starts from wherever truncation left
                        // the card.
                        if (card.cAnimationInfo.intStep >= card.cAnimationInfo.intMaxSteps)
                        {
                            // The random double is scaled to an integer and reduced modulo
                            // intMaxDistance, which gives a distance from 0 to intMaxDistance-1.
                            int Distance                = (int)(rnd.NextDouble() * 10000.0) % cAnimateDealCards.udrShuffle.intMaxDistance;
                            double Angle                = rnd.NextDouble() * Math.PI * 2.0;
                            card.cAnimationInfo.intMaxSteps = (int)(rnd.NextDouble() * 1000.0) % 5 + 5;
                            card.cAnimationInfo.intStep = 0;
                            card.cAnimationInfo.ptStart = card.cAnimationInfo.ptPos;
                            card.cAnimationInfo.ptEnd   = new Point(cAnimateDealCards.udrShuffle.ptCentralShufflePos.X + (int)(Distance * Math.Cos(Angle)),
                                                                    cAnimateDealCards.udrShuffle.ptCentralShufflePos.Y + (int)(Distance * Math.Sin(Angle)));
                            card.cAnimationInfo.dblTravelDistance = classMath.distanceBetweenTwoPoints(card.cAnimationInfo.ptEnd, card.cAnimationInfo.ptStart);
                            card.cAnimationInfo.dblTravelInitialVelocity = card.cAnimationInfo.dblTravelDistance / card.cAnimationInfo.intMaxSteps;
                            card.cAnimationInfo.dblTravelAngle = classMath.arcTan(card.cAnimationInfo.ptEnd, card.cAnimationInfo.ptStart);
                            card.cAnimationInfo.velTravel.X = (int)(card.cAnimationInfo.dblTravelInitialVelocity * Math.Cos(card.cAnimationInfo.dblTravelAngle));
                            card.cAnimationInfo.velTravel.Y = (int)(card.cAnimationInfo.dblTravelInitialVelocity * Math.Sin(card.cAnimationInfo.dblTravelAngle));
                            double MaxTurnAngle         = Math.PI / 5;
                            card.cAnimationInfo.dblAngleTurning = rnd.NextDouble() * 2.0 * MaxTurnAngle - MaxTurnAngle;
                        }
                        // The card moves and turns on every frame, including the frame that
                        // started a new leg.
                        card.cAnimationInfo.ptPos.X     += card.cAnimationInfo.velTravel.X;
                        card.cAnimationInfo.ptPos.Y     += card.cAnimationInfo.velTravel.Y;
                        card.cAnimationInfo.dblAngleFacing += card.cAnimationInfo.dblAngleTurning;
                        while (card.cAnimationInfo.dblAngleFacing >= dblTwoPi) card.cAnimationInfo.dblAngleFacing -= dblTwoPi;
                        while (card.cAnimationInfo.dblAngleFacing < 0.0) card.cAnimationInfo.dblAngleFacing += dblTwoPi;
                        int index                       = getImageIndex(card.cAnimationInfo.dblAngleFacing);
                        Bitmap bmpCard                  = cCardUnknown.cBmp.getImage(index);
                        Point ptCard                    = new Point(card.cAnimationInfo.ptPos.X - bmpCard.Width / 2, card.cAnimationInfo.ptPos.Y - bmpCard.Height / 2);
                        grap.DrawImage(bmpCard, ptCard);
                        card.cAnimationInfo.intStep++;
                    }
                }
            }
            Image imgOld                                = picBoard.Image;
            picBoard.Image                              = bmp;
            if (imgOld != null && imgOld != bmpDealAnimationBoard_Base) imgOld.Dispose();
            picBoard.Refresh();
            // The shuffle ends on frame count alone, not on card positions. Cards may therefore be
            // mid-leg when JoinCards takes over from their current ptPos.
            cAnimateDealCards.udrShuffle.intTimeShuffled++;
            if (cAnimateDealCards.udrShuffle.intTimeShuffled > cAnimateDealCards.udrShuffle.intMaxShuffle)
            {
                eDealMode                               = (enuDealCardsMode)((int)eDealMode + 1);
            }
            setDelayTimer(100);
        }
        /// <summary>
        /// Deals the cards listed in cAnimateDealCards.strCards, one every 8 frames, round the
        /// suspects in turn. Each card glides from the central pile to its suspect's board edge and
        /// slows to a stop while its spin dies away. The phase ends once the string is empty and
        /// every dealt card has come to rest.
        /// </summary>
        private void    AnimateDealCards_DealToPlayers()
        {
            // A new card is taken only on frames whose counter is a multiple of 8, so several
            // cards can be in flight at once.
            if (cAnimateDealCards.intAnimationCounter % 8 == 0 && cAnimateDealCards.strCards.Length > 0)
            {
                // strCards holds two-character codes, so half its length is the number of cards
                // still to deal, including the one being taken now.
                int CardsLeft                            = cAnimateDealCards.strCards.Length / 2;
                // Round-robin owner: with 18 codes left the card goes to suspect index 0, with 17
                // left to index 1, and so on, wrapping at _numSuspects.
                enuSuspects eSuspect                    = (enuSuspects)((18 - CardsLeft) % (int)enuSuspects._numSuspects);
                string strCardCode                      = cAnimateDealCards.strCards.Substring(0, 2);
                cAnimateDealCards.strCards              = cAnimateDealCards.strCards.Substring(2);
                // The two-character code is parsed as a number and used both as the enuCards value
                // and as the index into cCards.
                enuCards eCardName                      = (enuCards)Convert.ToInt16(strCardCode);
                cAnimateDealCards.lstCardsCurrentAnimation.Add(cCards[(int)eCardName]);
                var lastCard                            = cAnimateDealCards.lstCardsCurrentAnimation[cAnimateDealCards.lstCardsCurrentAnimation.Count-1];
                // Default target for a suspect not listed in the switch below.
                Point ptLastPos                         = new Point(1, 1);
                // Each suspect's target lies 20 pixels in from one board edge, at a set fraction
                // along it.
                int off                                 = 20;
                switch (eSuspect)
                {
                    case enuSuspects.MissScarlet:
                        ptLastPos                       = new Point((int)(bmpBoard.Width * 0.6), off);
                        break;
                    case enuSuspects.ColMustard:
                        ptLastPos                       = new Point(bmpBoard.Width - off, (int)(bmpBoard.Height * 0.3));
                        break;
                    case enuSuspects.MrsWhite:
                        ptLastPos                       = new Point((int)(bmpBoard.Width * 0.7), bmpBoard.Height - off);
                        break;
                    case enuSuspects.RevGreen:
                        ptLastPos                       = new Point((int)(bmpBoard.Width * 0.3), bmpBoard.Height - off);
                        break;
                    case enuSuspects.MrsPeacock:
                        ptLastPos                       = new Point(off, (int)(bmpBoard.Height * 0.7));
                        break;
                    case enuSuspects.ProfPlum:
                        ptLastPos                       = new Point(off, (int)(bmpBoard.Height * 0.3));
                        break;
                }

                // The card records its owner. The drawing loop uses this to decide whether the
                // card is shown face up.
                lastCard.cSuspect                       = cSuspects[(int)eSuspect];
                int rndOff                              = (int)(bmpBoard.Height * 0.04);
                // Jitters the target so cards do not stack exactly. X and Y each get an
                // independent random offset from -rndOff to +rndOff (4% of the board height),
                // using separate random radii and angles.
                ptLastPos                               = new Point((int)(ptLastPos.X + (int)(rnd.NextDouble() * 1000.0) % rndOff * Math.Cos(rnd.NextDouble() * Math.PI * 2.0)),
                                                                    (int)(ptLastPos.Y + (int)(rnd.NextDouble() * 1000.0) % rndOff * Math.Sin(rnd.NextDouble() * Math.PI * 2.0)));
                lastCard.cAnimationInfo.ptStart           = lastCard.cAnimationInfo.ptPos;
                lastCard.cAnimationInfo.ptEnd             = ptLastPos;
                // Constant deceleration of 5 pixels per step per step.
                lastCard.cAnimationInfo.dblTravelAcceleration = -5.0;
                lastCard.cAnimationInfo.dblTravelAngle    = classMath.arcTan(ptLastPos, lastCard.cAnimationInfo.ptStart);
                lastCard.cAnimationInfo.dblTravelDistance = classMath.distanceBetweenTwoPoints(ptLastPos, lastCard.cAnimationInfo.ptStart);
                // Steps needed to stop under this deceleration: ceil(sqrt(2d/5)). For example, d =
                // 250 gives sqrt(100) = 10 steps.
                lastCard.cAnimationInfo.intMaxSteps       = (int)Math.Ceiling(Math.Sqrt(-2 * lastCard.cAnimationInfo.dblTravelDistance / lastCard.cAnimationInfo.dblTravelAcceleration));
                //d=vt+1/2at2
                lastCard.cAnimationInfo.dblTravelInitialVelocity = -lastCard.cAnimationInfo.dblTravelAcceleration * lastCard.cAnimationInfo.intMaxSteps;
                lastCard.cAnimationInfo.dblAngleTurning   = (rnd.NextDouble() * Math.PI * 0.125);
                lastCard.cAnimationInfo.intStep           = 0;
                lastCard.cAnimationInfo.dblAngleTurningAttenuation = 0.95;
            }

            // The counter is incremented every frame. It sets the 8-frame rhythm of new cards.
            cAnimateDealCards.intAnimationCounter++;
            // This frame is kept in the field bmpDealAnimationBoard as well as being shown in
            // picBoard.
            bmpDealAnimationBoard = new Bitmap(bmpDealAnimationBoard_Base);
            bool bolAllCardsDealt = true;
            using (Graphics grap = Graphics.FromImage(bmpDealAnimationBoard))
            {
                // The central pile is drawn only while codes remain to deal. The murder pile at
                // the Kitchen is drawn on every frame.
                if (cAnimateDealCards.strCards.Length > 0)
                {
                    Bitmap bmpCard                      = cCardUnknown.cBmp.getImage(0);
                    Point ptCard                        = new Point(getRoomCenter(enuRooms._numRooms).X - bmpCard.Width / 2, getRoomCenter(enuRooms._numRooms).Y - bmpCard.Height / 2);
                    grap.DrawImage(bmpCard, ptCard);
                }
                Bitmap bmpMurderPile                         = cCardUnknown.cBmp.getImage(0);
                Point ptMurderPile                           = new Point(getRoomCenter(enuRooms.Kitchen).X - bmpMurderPile.Width / 2, getRoomCenter(enuRooms.Kitchen).Y - bmpMurderPile.Height / 2);
                grap.DrawImage(bmpMurderPile, ptMurderPile);

                for (int i = 0; i < cAnimateDealCards.lstCardsCurrentAnimation.Count; i++)
                {
                    classCard dealtCard                       = cAnimateDealCards.lstCardsCurrentAnimation[i];
                    if (dealtCard.cAnimationInfo.intStep < dealtCard.cAnimationInfo.intMaxSteps)
                    {
                        bolAllCardsDealt                = false;
                        // The step is incremented before the position is computed, so the last
                        // step lands exactly at t = intMaxSteps, when the velocity v0 + a·t
                        // reaches zero.
                        dealtCard.cAnimationInfo.intStep++;
                        // Position is computed from ptStart with d = v0·t + ½·a·t², not by
                        // accumulating velocities. In the 10-step example, v0 = 50, so t = 10
                        // gives 500 - 250 = 250.
                        double dblDistToTravel         = dealtCard.cAnimationInfo.dblTravelInitialVelocity * dealtCard.cAnimationInfo.intStep + .5 * dealtCard.cAnimationInfo.dblTravelAcceleration * dealtCard.cAnimationInfo.intStep * dealtCard.cAnimationInfo.intStep;
                        dealtCard.cAnimationInfo.ptPos= new Point(dealtCard.cAnimationInfo.ptStart.X + (int)(dblDistToTravel * Math.Cos(dealtCard.cAnimationInfo.dblTravelAngle)),
                                                                    dealtCard.cAnimationInfo.ptStart.Y + (int)(dblDistToTravel * Math.Sin(dealtCard.cAnimationInfo.dblTravelAngle)));
                        dealtCard.cAnimationInfo.dblAngleFacing += dealtCard.cAnimationInfo.dblAngleTurning;
                        while (dealtCard.cAnimationInfo.dblAngleFacing >= dblTwoPi) dealtCard.cAnimationInfo.dblAngleFacing -= dblTwoPi;
                        while (dealtCard.cAnimationInfo.dblAngleFacing < 0.0) dealtCard.cAnimationInfo.dblAngleFacing += dblTwoPi;
                        dealtCard.cAnimationInfo.dblAngleTurning = dealtCard.cAnimationInfo.dblAngleTurning * dealtCard.cAnimationInfo.dblAngleTurningAttenuation;

                    }
                    int index                           = getImageIndex(dealtCard.cAnimationInfo.dblAngleFacing);

                    // Cards dealt to a player-controlled suspect show their own face image. All
                    // other cards are drawn face down.
                    Bitmap bmpCard                              = dealtCard.cSuspect.bolPlayerControlled ? dealtCard.cBmp.getImage(index) : cCardUnknown.cBmp.getImage(index);
                    Point ptCard                                = new Point(dealtCard.cAnimationInfo.ptPos.X - bmpCard.Width / 2, dealtCard.cAnimationInfo.ptPos.Y - bmpCard.Height / 2);
                    grap.DrawImage(bmpCard, ptCard);
                }

            }
            Image imgOld                                = picBoard.Image;
            picBoard.Image                              = bmpDealAnimationBoard;
            if (imgOld != null && imgOld != bmpDealAnimationBoard_Base) imgOld.Dispose();
            picBoard.Refresh();
            // The phase ends only when no codes remain and no card moved this frame. The counter
            // is reset so a later deal starts on a dealing frame.
            if (bolAllCardsDealt && cAnimateDealCards.strCards.Length == 0)
            {
                eDealMode                               = (enuDealCardsMode)((int)eDealMode + 1);
                cAnimateDealCards.intAnimationCounter   = 0;
            }
            setDelayTimer(10);
        }

        /// <summary>
        /// Slides the murder card of the given type from its place in the spread to the Kitchen
        /// centre, while the other cards of that type are drawn where they lie and upright. Any
        /// type other than Suspect or weapon uses the room lists and the murder room.
        /// </summary>
        private void    AnimateDealCards_SelectCard(enuCardType eTypeCard)
        {
            // Defaults to the murder room and the room list. The switch overrides both for
            // suspects and weapons.
            classCard cardSelected                  = cCards[(int)classCard.getECardFromERoom(cMurder.eRoom)];
            classCard[] targetCards;
            targetCards                             = cAnimateDealCards.udrTypeOrder.lstRooms.ToArray();
            switch (eTypeCard)
            {
                case enuCardType.Suspect:
                    targetCards                     = cAnimateDealCards.udrTypeOrder.lstSuspects.ToArray();
                    cardSelected                    = cCards[(int)classCard.getECardFromESuspect(cMurder.eSuspect)];
                    break;
                case enuCardType.weapon:
                    targetCards                     = cAnimateDealCards.udrTypeOrder.lstWeapons.ToArray();
                    cardSelected                    = cCards[(int)classCard.getECardFromEWeapon(cMurder.eWeapon)];
                    break;
            }

            // The setup freezes every card of the type in place and upright. It then gives the
            // selected card a straight path to the Kitchen.
            if (!cAnimateDealCards.bolInit)
            {
                for (int intCard = 0; intCard < targetCards.Length; intCard++)
                {
                    targetCards[intCard].cAnimationInfo.ptStart = targetCards[intCard].cAnimationInfo.ptPos;
                    targetCards[intCard].cAnimationInfo.ptEnd = targetCards[intCard].cAnimationInfo.ptPos;
                    targetCards[intCard].cAnimationInfo.dblAngleFacing = 0.0;
                }
                cAnimateDealCards.bolInit           = true;
                cardSelected.cAnimationInfo.ptStart = cardSelected.cAnimationInfo.ptPos;
                cardSelected.cAnimationInfo.ptEnd   = getRoomCenter(enuRooms.Kitchen);
                cardSelected.cAnimationInfo.dblTravelDistance = classMath.distanceBetweenTwoPoints(cardSelected.cAnimationInfo.ptEnd, cardSelected.cAnimationInfo.ptStart);
                // The trip length is set by distance: one step per 40 pixels, rounded down. For
                // example, 400 pixels gives 10 steps of 40.
                cardSelected.cAnimationInfo.intMaxSteps = (int)(cardSelected.cAnimationInfo.dblTravelDistance / 40);
                cardSelected.cAnimationInfo.intStep = 0;
                cardSelected.cAnimationInfo.dblTravelInitialVelocity = cardSelected.cAnimationInfo.dblTravelDistance / cardSelected.cAnimationInfo.intMaxSteps;
                cardSelected.cAnimationInfo.dblTravelAngle = classMath.arcTan(cardSelected.cAnimationInfo.ptEnd, cardSelected.cAnimationInfo.ptStart);
                cardSelected.cAnimationInfo.velTravel.X = (int)(cardSelected.cAnimationInfo.dblTravelInitialVelocity * Math.Cos(cardSelected.cAnimationInfo.dblTravelAngle));
                cardSelected.cAnimationInfo.velTravel.Y = (int)(cardSelected.cAnimationInfo.dblTravelInitialVelocity * Math.Sin(cardSelected.cAnimationInfo.dblTravelAngle));
            }

            Bitmap bmp                              = new Bitmap(bmpDealAnimationBoard_Base);
            using (Graphics grap = Graphics.FromImage(bmp))
            {
                // Relies on enum order: the Kitchen murder pile is drawn only in phases that come
                // after the murder weapon has been set aside.
                if (eDealMode > enuDealCardsMode.gatherFaceDownWeapons_LessMurderWeapon)
                    AnimateDealCards_drawMurderCards(grap);
                // The selected card moves by its truncated velocity. Its image is drawn only
                // through the type list loop below.
                cardSelected.cAnimationInfo.ptPos.X += cardSelected.cAnimationInfo.velTravel.X;
                cardSelected.cAnimationInfo.ptPos.Y += cardSelected.cAnimationInfo.velTravel.Y;
                cardSelected.cAnimationInfo.intStep++;
                for (int intCard = 0; intCard < targetCards.Length; intCard++)
                {
                    int index                       = getImageIndex(targetCards[intCard].cAnimationInfo.dblAngleFacing);
                    Bitmap bmpCard                  = cCardUnknown.cBmp.getImage(index);
                    Point ptCard                    = new Point(targetCards[intCard].cAnimationInfo.ptPos.X - bmpCard.Width / 2, targetCards[intCard].cAnimationInfo.ptPos.Y - bmpCard.Height / 2);
                    grap.DrawImage(bmpCard, ptCard);
                }
            }

            Image imgOld                            = picBoard.Image;
            picBoard.Image                          = bmp;
            if (imgOld != null && imgOld != bmpDealAnimationBoard_Base) imgOld.Dispose();
            picBoard.Refresh();
            // The phase ends once the selected card has used up its steps. It is not snapped to
            // the Kitchen centre.
            if (cardSelected.cAnimationInfo.intStep >= cardSelected.cAnimationInfo.intMaxSteps)
            {
                eDealMode                           = (enuDealCardsMode)((int)eDealMode + 1);
            }

            setDelayTimer(10);
        }

        /// <summary>
        /// Draws the murder pile as a single upright face-down card centred on the Kitchen. Callers
        /// choose whether it sits under or over the other cards by when they call it.
        /// </summary>
        private void    AnimateDealCards_drawMurderCards(Graphics g)
        {
            Point ptRoom                            = getRoomCenter(enuRooms.Kitchen);
            Bitmap bmpCard                          = cCardUnknown.cBmp.getImage(0);
            Point ptCard                            = new Point(ptRoom.X - bmpCard.Width / 2, ptRoom.Y - bmpCard.Height / 2);
            g.DrawImage(bmpCard, ptCard);
        }
    }
}
