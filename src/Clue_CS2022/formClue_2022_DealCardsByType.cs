/*
 * Animates the card-dealing sequence one frame per call. Each method advances the cards'
 * cAnimationInfo, draws the frame onto a fresh copy of bmpDealAnimationBoard_Base, shows it in
 * picBoard and schedules the next tick with setDelayTimer. AnimateDealCards_GatherTypes fills
 * cAnimateDealCards.udrTypeOrder with the per-type card lists, and the shuffle, gather, flip and
 * spread steps read those lists back by type, with rooms as the default. Each step sets itself up
 * on its first call, guarded by bolInit or intAnimationCounter, and increments eDealMode when its
 * motion ends so the next step runs. Once eDealMode reaches the face-down weapon gather, the
 * murder cards are painted as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Media;
using PicTray;
using Clue_CS2022;

namespace Clue_CS2022
{
    public partial class formClue_2022 : Form
    {
        /// <summary>
        /// One frame of shuffling the face-down cards of one type: each card darts between random
        /// points around a centre while spinning slightly, for 41 frames, before eDealMode
        /// advances.
        /// </summary>
        private void AnimateDealCards_Shuffle(enuCardType eTypeCard)
        {
            // Setup runs once per shuffle and expects bolInit to be false when the phase starts;
            // it also zeroes intAnimationCounter.
            if (!cAnimateDealCards.bolInit)
            {
                cAnimateDealCards.bolInit = true;
                cAnimateDealCards.intAnimationCounter = 0;
                // Rooms are the default list; the switch swaps in suspects or weapons.
                classCard[] cards = cAnimateDealCards.udrTypeOrder.lstRooms.ToArray();
                switch (eTypeCard)
                {
                    case enuCardType.Suspect:
                        cards = cAnimateDealCards.udrTypeOrder.lstSuspects.ToArray();
                        break;
                    case enuCardType.weapon:
                        cards = cAnimateDealCards.udrTypeOrder.lstWeapons.ToArray();
                        break;
                }
                for (int i = 0; i != cards.Length; i++)
                {
                    // Setting intStep to intMaxSteps makes every card pick a fresh random target
                    // on the first frame below.
                    cards[i].cAnimationInfo.intStep = cards[i].cAnimationInfo.intMaxSteps;
                    cards[i].cAnimationInfo.ptStart = cards[i].cAnimationInfo.ptPos;
                    cards[i].cAnimationInfo.dblAngleFacing = 0;
                }
                cAnimateDealCards.udrShuffle = new classAnimateDealCards_Shuffle();
                // The centre is the middle card's position, e.g. index 4 of 9 cards (9 / 2 = 4).
                cAnimateDealCards.udrShuffle.ptCentralShufflePos = cards[cards.Length / 2].cAnimationInfo.ptPos;
                // Targets land within 30% of the board width of that centre, e.g. 240 pixels on an
                // 800-pixel board.
                cAnimateDealCards.udrShuffle.intMaxDistance = (int)(this.bmpBoard.Width * 0.3);
                cAnimateDealCards.udrShuffle.intTimeShuffled = 0;
                cAnimateDealCards.udrShuffle.intMaxShuffle = 40;
            }
            {
                // The same card objects are fetched again on every frame, so positions set during
                // setup carry over.
                classCard[] cards = cAnimateDealCards.udrTypeOrder.lstRooms.ToArray();
                switch (eTypeCard)
                {
                    case enuCardType.Suspect:
                        cards = cAnimateDealCards.udrTypeOrder.lstSuspects.ToArray();
                        break;
                    case enuCardType.weapon:
                        cards = cAnimateDealCards.udrTypeOrder.lstWeapons.ToArray();
                        break;
                }
                // Each frame starts from a clean copy of the base board, so earlier frames leave
                // no trails.
                Bitmap bmpBoard = new Bitmap(this.bmpDealAnimationBoard_Base);
                using (Graphics g = Graphics.FromImage(bmpBoard))
                {
                    // Murder cards are drawn before the shuffling cards here, so those cards pass
                    // over them.
                    if (eDealMode >= enuDealCardsMode.gatherFaceDownWeapons_LessMurderWeapon)
                        AnimateDealCards_drawMurderCards(g);

                    for(int i = 0; i != cards.Length; i++) { 
                        classCard c = cards[i];
                        // A card picks a new leg only after finishing its current one, so cards
                        // change direction on different frames.
                        if (c.cAnimationInfo.intStep >= c.cAnimationInfo.intMaxSteps)
                        {
                            // r is a whole number from 0 to intMaxDistance - 1; intMaxDistance
                            // must be positive or the modulo throws.
                            int r = (int)(rnd.NextDouble() * 10000) % cAnimateDealCards.udrShuffle.intMaxDistance;
                            double theta = rnd.NextDouble() * Math.PI * 2;
                            // Each leg lasts 5 to 14 frames.
                            c.cAnimationInfo.intMaxSteps = (int)(rnd.NextDouble() * 1000) % 10 + 5;
                            c.cAnimationInfo.intStep = 0;
                            c.cAnimationInfo.ptStart = c.cAnimationInfo.ptPos;
                            c.cAnimationInfo.ptEnd = new Point(cAnimateDealCards.udrShuffle.ptCentralShufflePos.X + (int)(r * Math.Cos(theta)), cAnimateDealCards.udrShuffle.ptCentralShufflePos.Y + (int)(r * Math.Sin(theta)));
                            c.cAnimationInfo.dblTravelDistance = PicTray.classMath.distanceBetweenTwoPoints(c.cAnimationInfo.ptEnd, c.cAnimationInfo.ptStart);
                            // Speed per frame is distance over steps, e.g. 100 pixels over 8 steps
                            // is 12.5. The cosine and sine parts are truncated and ptEnd is never
                            // snapped to, so a card can stop short of its target before the next
                            // leg starts.
                            c.cAnimationInfo.dblTravelInitialVelocity = c.cAnimationInfo.dblTravelDistance / (double)c.cAnimationInfo.intMaxSteps;
                            c.cAnimationInfo.dblTravelAngle = PicTray.classMath.arcTan(c.cAnimationInfo.ptEnd, c.cAnimationInfo.ptStart);
                            c.cAnimationInfo.velTravel.X = (int)(c.cAnimationInfo.dblTravelInitialVelocity * Math.Cos(c.cAnimationInfo.dblTravelAngle));
                            c.cAnimationInfo.velTravel.Y = (int)(c.cAnimationInfo.dblTravelInitialVelocity * Math.Sin(c.cAnimationInfo.dblTravelAngle));

                            double _dblMAX_TURN = Math.PI / 50;
                            // Turn rate is uniform in [-π/50, π/50) radians per frame.
                            c.cAnimationInfo.dblAngleTurning = rnd.NextDouble() * 2 * _dblMAX_TURN - _dblMAX_TURN;
                            c.cAnimationInfo.dblAngleFacing = 0;
                        }

                        // Move the card
                        c.cAnimationInfo.ptPos.X += c.cAnimationInfo.velTravel.X;
                        c.cAnimationInfo.ptPos.Y += c.cAnimationInfo.velTravel.Y;

                        // Turn the card
                        c.cAnimationInfo.dblAngleFacing += c.cAnimationInfo.dblAngleTurning;
                        // Facing is wrapped into [0, 2π) before getImageIndex picks the rotated
                        // image.
                        while (c.cAnimationInfo.dblAngleFacing >= dblTwoPi)
                            c.cAnimationInfo.dblAngleFacing -= dblTwoPi;
                        while (c.cAnimationInfo.dblAngleFacing < 0)
                            c.cAnimationInfo.dblAngleFacing += dblTwoPi;
                        int intIndex = getImageIndex(c.cAnimationInfo.dblAngleFacing);

                        // Draw the card
                        Bitmap bmpCard = cCardUnknown.cBmp.getImage(intIndex);
                        // ptPos is the card centre, so the image is offset by half its size.
                        Point ptCard = new Point(c.cAnimationInfo.ptPos.X - bmpCard.Width / 2, c.cAnimationInfo.ptPos.Y - bmpCard.Height / 2);
                        g.DrawImage(bmpCard, ptCard);

                        // Record animation
                        c.cAnimationInfo.intStep++;
                    }
                }
                picBoard.Image = bmpBoard;
                picBoard.Refresh();

                // From the twelfth frame on (intTimeShuffled 11), each frame draws two random
                // indices, redrawing until they differ, and exchanges those entries in cards.
                if (cAnimateDealCards.udrShuffle.intTimeShuffled > 10)
                {
                    int a = 0, b = 0;
                    while (a == b)
                    {
                        b = (int)(rnd.NextDouble() * 1000) % cards.Length;
                        a = (int)(rnd.NextDouble() * 1000) % cards.Length;
                    }
                    classCard x = cards[a];
                    cards[a] = cards[b];
                    cards[b] = x;
                }

                cAnimateDealCards.udrShuffle.intTimeShuffled++;

                // intTimeShuffled reaches 41 after the 41st frame, the first value above
                // intMaxShuffle, so the phase ends there.
                if (cAnimateDealCards.udrShuffle.intTimeShuffled > cAnimateDealCards.udrShuffle.intMaxShuffle)
                {
                    eDealMode++;
                }
            }
            setDelayTimer(10);
        }

        /// <summary>
        /// Moves every card of eCardType to ptDestination, face up or face down, turning each back
        /// toward facing 0. Once the matching face-down gather stage is reached, the murder card of
        /// that type is left out.
        /// </summary>
        private void AnimateDealCards_GatherType(Point ptDestination, enuCardType eCardType, bool bolFaceUp)
        {
            classCard[] cards = cAnimateDealCards.udrTypeOrder.lstRooms.ToArray();
            classCard cKnown = null;
            switch (eCardType)
            {
                case enuCardType.room:
                    // cKnown stays null before the matching LessMurder stage, so then every card
                    // of the type moves.
                    if (eDealMode >= enuDealCardsMode.gatherFaceDownRooms_LessMurderRoom)
                        cKnown = this.cCards[(int)classCard.getECardFromERoom(this.cMurder.eRoom)];
                    break;
                case enuCardType.Suspect:
                    cards = cAnimateDealCards.udrTypeOrder.lstSuspects.ToArray();
                    if (eDealMode >= enuDealCardsMode.gatherFaceDownSuspects_LessMurderSuspect)
                        cKnown = this.cCards[(int)classCard.getECardFromESuspect(this.cMurder.eSuspect)];
                    break;
                case enuCardType.weapon:
                    cards = cAnimateDealCards.udrTypeOrder.lstWeapons.ToArray();
                    if (eDealMode >= enuDealCardsMode.gatherFaceDownWeapons_LessMurderWeapon)
                        cKnown = this.cCards[(int)classCard.getECardFromEWeapon(this.cMurder.eWeapon)];
                    break;
            }
            // Setup expects bolInit to be false when the phase starts.
            if (!cAnimateDealCards.bolInit)
            {
                cAnimateDealCards.bolInit = true;
                for (int i = 0; i != cards.Length; i++)
                {
                    classCard c = cards[i];
                    if (c != cKnown)
                    {
                        c.cAnimationInfo.ptStart = c.cAnimationInfo.ptPos;
                        c.cAnimationInfo.ptEnd = ptDestination;
                        // Each card takes 7 to 13 steps, so the cards arrive on different frames.
                        c.cAnimationInfo.intMaxSteps = (int)(rnd.NextDouble() * 1000) % 7 + 7;
                        c.cAnimationInfo.intStep = 0;
                        // Turning takes the shorter way back to 0. Above π the card turns forward
                        // through 2π, otherwise it turns backward; e.g. facing 5.0 over 10 steps
                        // turns +0.128 per step.
                        if (c.cAnimationInfo.dblAngleFacing > Math.PI)
                            c.cAnimationInfo.dblAngleTurning = (dblTwoPi - c.cAnimationInfo.dblAngleFacing) / (double)c.cAnimationInfo.intMaxSteps;
                        else
                            c.cAnimationInfo.dblAngleTurning = -(c.cAnimationInfo.dblAngleFacing) / (double)c.cAnimationInfo.intMaxSteps;

                        // Turns under 2π/64 (about 0.098 rad) per step are dropped and the card is
                        // squared up at once; e.g. facing 0.3 over 10 steps would only turn 0.03
                        // per step.
                        if (Math.Abs(c.cAnimationInfo.dblAngleTurning) < (dblTwoPi / 64))
                        {
                            c.cAnimationInfo.dblAngleTurning = 0;
                            c.cAnimationInfo.dblAngleFacing = 0;
                        }

                        c.cAnimationInfo.dblTravelDistance = PicTray.classMath.distanceBetweenTwoPoints(c.cAnimationInfo.ptEnd, c.cAnimationInfo.ptStart);
                        c.cAnimationInfo.dblTravelAngle = PicTray.classMath.arcTan(c.cAnimationInfo.ptEnd, c.cAnimationInfo.ptStart);
                        // The velocity parts are truncated to whole pixels, e.g. 100 pixels over 7
                        // steps is 14.28 per step but only 98 pixels in total. The snap to ptEnd
                        // below closes that gap.
                        c.cAnimationInfo.dblTravelInitialVelocity = c.cAnimationInfo.dblTravelDistance / c.cAnimationInfo.intMaxSteps;

                        c.cAnimationInfo.velTravel.X = (int)(c.cAnimationInfo.dblTravelInitialVelocity * Math.Cos(c.cAnimationInfo.dblTravelAngle));
                        c.cAnimationInfo.velTravel.Y = (int)(c.cAnimationInfo.dblTravelInitialVelocity * Math.Sin(c.cAnimationInfo.dblTravelAngle));
                    }
                }
            }
            Bitmap bmpBoard = new Bitmap(this.bmpDealAnimationBoard_Base);
            // bolFinish starts true and is cleared by any card still moving, so an empty type list
            // finishes at once.
            bool bolFinish = true;
            using (Graphics g = Graphics.FromImage(bmpBoard))
            {
                for (int i = 0; i != cards.Length; i++)
                {
                    classCard c = cards[i];
                    if (c != cKnown)
                    {
                        c.cAnimationInfo.ptPos.X += c.cAnimationInfo.velTravel.X;
                        c.cAnimationInfo.ptPos.Y += c.cAnimationInfo.velTravel.Y;
                        c.cAnimationInfo.dblAngleFacing += c.cAnimationInfo.dblAngleTurning;
                        while (c.cAnimationInfo.dblAngleFacing >= dblTwoPi)
                            c.cAnimationInfo.dblAngleFacing -= dblTwoPi;
                        while (c.cAnimationInfo.dblAngleFacing < 0)
                            c.cAnimationInfo.dblAngleFacing += dblTwoPi;
                        c.cAnimationInfo.intStep++;
                        int intIndex = getImageIndex(c.cAnimationInfo.dblAngleFacing);
                        // On its last step the card jumps to ptEnd and is drawn with image 0.
                        if (c.cAnimationInfo.intStep >= c.cAnimationInfo.intMaxSteps)
                        {
                            c.cAnimationInfo.ptPos = c.cAnimationInfo.ptEnd;
                            intIndex = 0;
                        }
                        else
                            bolFinish = false;

                        Bitmap bmpCard = c.cBmp.getImage(intIndex);
                        // Face down, the card uses the unknown card's image at the same rotation
                        // index.
                        if (!bolFaceUp)
                            bmpCard = cCardUnknown.cBmp.getImage(intIndex);
                        Point ptCard = new Point(c.cAnimationInfo.ptPos.X - bmpCard.Width / 2, c.cAnimationInfo.ptPos.Y - bmpCard.Height / 2);
                        g.DrawImage(bmpCard, ptCard);
                    }
                }
                // Murder cards are drawn after the moving cards, so they sit on top of them.
                if (eDealMode >= enuDealCardsMode.gatherFaceDownWeapons_LessMurderWeapon)
                    AnimateDealCards_drawMurderCards(g);
            }

            picBoard.Image = bmpBoard;
            picBoard.Refresh();

            // eDealMode advances only on the frame when every moving card has reached its end.
            if (bolFinish)
                eDealMode++;
            setDelayTimer(100);
        }

        /// <summary>
        /// Sweeps left to right across the row of cards of one type. Cards the sweep has not
        /// reached are drawn with their own image, and the card at the sweep is squeezed. Cards
        /// behind the sweep are redrawn from bmpCardBack, and neighbouring cards tilt to lean on
        /// each other.
        /// </summary>
        private void AnimateDealCards_FlipCardsUtoD_DirR(enuCardType eTypeCard)
        {
            classCard[] cards = cAnimateDealCards.udrTypeOrder.lstRooms.ToArray();
            switch (eTypeCard)
            {
                case enuCardType.Suspect:
                    cards = cAnimateDealCards.udrTypeOrder.lstSuspects.ToArray();
                    break;
                case enuCardType.weapon:
                    cards = cAnimateDealCards.udrTypeOrder.lstWeapons.ToArray();
                    break;
            }

            if (!cAnimateDealCards.bolInit)
            {
                // ptPos is a card centre, so adding half a card width makes ptStart each card's
                // right edge, the hinge the sweep is measured against; ptEnd lies one card width
                // further right.
                int x = cCards[0].cBmp.getImage(0).Width / 2;
                for (int i = 0; i != cards.Length; i++)
                {
                    classCard cCard = cards[i];
                    cCard.cAnimationInfo.ptStart = new Point(cCard.cAnimationInfo.ptPos.X + x, cCard.cAnimationInfo.ptPos.Y);
                    cCard.cAnimationInfo.ptEnd = new Point(cCard.cAnimationInfo.ptStart.X + cCard.cBmp.getImage(0).Width, cCard.cAnimationInfo.ptStart.Y);
                }
                cAnimateDealCards.intAnimationCounter = 0;
                this.cAnimateDealCards.bolInit = true;
                // The setup call draws nothing and only schedules the next tick.
                setDelayTimer(100);
            }
            else
            {
                int intMaxSteps = 30;
                cAnimateDealCards.intAnimationCounter++;
                // After 30 ticks each card's centre moves one card width right, matching the backs
                // that now lie right of each hinge, and the counter is reset.
                if (cAnimateDealCards.intAnimationCounter >= intMaxSteps)
                {
                    for (int i = 0; i != cards.Length; i++)
                    {
                        classCard cCard = cards[i];
                        cCard.cAnimationInfo.ptPos.X += cCard.cBmp.getImage(0).Width;
                    }
                    cAnimateDealCards.intAnimationCounter = 0;
                    eDealMode++;
                    setDelayTimer(100);
                    return;
                }
                // The sweep runs from one card width left of the first hinge to one width right of
                // the last; e.g. width 100 with hinges at 150 and 240 gives 2·100 + 90 = 290
                // pixels.
                double dblTravelDistance = 2 * (double)cCards[0].cBmp.getImage(0).Width + (double)cards[cards.Length-1].cAnimationInfo.ptStart.X - (double)cards[0].cAnimationInfo.ptStart.X;
                // x grows linearly with the counter: at tick 10 of 30 it is (int)96.67 = 96.
                int x = (int)(((double)cAnimateDealCards.intAnimationCounter / (double)intMaxSteps)*dblTravelDistance);
                // x0 is the first card's left edge, so x0 + x is the sweep line; in the example x0
                // is 50.
                int x0 = cards[0].cAnimationInfo.ptStart.X - cCards[0].cBmp.getImage(0).Width;
                int nPassed = cards.Length;
                Point ptLast = new Point(0, 0);
                Point ptCard;
                // nPassed is the first card whose hinge still lies right of the sweep, or
                // cards.Length if all are passed; e.g. a sweep at 195 with hinges 150, 195, 240
                // gives 2.
                for (int i = 0; i != cards.Length; i++)
                {
                    if (x0 + x < cards[i].cAnimationInfo.ptStart.X)
                    {
                        nPassed = i;
                        break;
                    }
                }
                Bitmap bmpBoard = new Bitmap(this.bmpDealAnimationBoard_Base);
                Graphics g = Graphics.FromImage(bmpBoard);
                try
                {
                    if (nPassed < cards.Length)
                    {
                        // The card at the sweep keeps its face image, scaled to the width between
                        // the sweep and its hinge. That width is at least one pixel, since the
                        // sweep is strictly left of the hinge.
                        classCard c = cards[nPassed];
                        ptCard = new Point(x + x0, c.cAnimationInfo.ptPos.Y - c.cBmp.getImage(0).Height / 2);
                        int widthNew = c.cAnimationInfo.ptStart.X - ptCard.X;
                        Bitmap bmpCard2 = new Bitmap(c.cBmp.getImage(0), widthNew, cCards[0].cBmp.getImage(0).Height);
                        g.DrawImage(bmpCard2, ptCard);

                        if (nPassed < cards.Length - 1)
                        {
                            // ptLast treats the squeezed card as a rigid edge of length W hinged
                            // at its right, with horizontal extent -w and a height found by
                            // Pythagoras; e.g. W 100 and w 60 give a height of 80.
                            ptLast = new Point(-bmpCard2.Width, (int)Math.Sqrt(Math.Pow((double)cCards[0].cBmp.getImage(0).Width, 2) - Math.Pow((double)bmpCard2.Width, 2)));
                            Point diff1 = ptLast;
                            // Each later card leans on the card to its left; the contact point is
                            // where a circle of radius W around its own hinge meets the previous
                            // card's line.
                            for (int j = nPassed + 1; j != cards.Length; j++)
                            {
                                double slope1 = (double)diff1.Y / diff1.X;
                                // With t measured from the previous hinge, (t - dx)² + (slope1·t)²
                                // = W² expands to a t² + b t + cc = 0, which the quadratic formula
                                // solves.
                                double a = Math.Pow(slope1, 2) + 1;
                                double dx = cards[j].cAnimationInfo.ptStart.X - cards[j - 1].cAnimationInfo.ptStart.X;
                                double b = -2 * dx;
                                double cc = dx * dx - Math.Pow(cCards[0].cBmp.getImage(0).Width, 2);
                                double x1 = (-b + Math.Sqrt(Math.Pow(b, 2) - 4 * a * cc)) / (2 * a);
                                double x2 = (-b - Math.Sqrt(Math.Pow(b, 2) - 4 * a * cc)) / (2 * a);
                                Point _diff = new Point(0, 0);
                                int _width = cCards[0].cBmp.getImage(0).Width;
                                // A root counts only if it lies within the previous card's reach,
                                // between diff1.X - 1 and 0. The card's shown width is then dx -
                                // t, and _diff becomes the vector from its hinge to the contact
                                // point; with no such root the card is drawn at full width.
                                if (x2 > diff1.X - 1 && x2 < 0)
                                {
                                    double difference = x2 - dx;
                                    _diff = new Point((int)(difference), (int)(x2 * slope1));
                                    _width = (int)(dx - x2);
                                }
                                else if (x1 > diff1.X - 1 && x1 < 0)
                                {
                                    double difference = x1 - dx;
                                    _diff = new Point((int)(difference), (int)(x1 * slope1));
                                    _width = (int)(dx - x1);
                                }
                                else
                                    _diff = new Point(cards[j].cAnimationInfo.ptStart.X - cCards[0].cBmp.getImage(0).Width, 0);
                                // Keeps the next card's slope division away from a zero divisor.
                                if (_diff.X == 0)
                                    _diff.X = 1;
                                Bitmap bmpCard = new Bitmap(cards[j].cBmp.getImage(0), _width, cCards[0].cBmp.getImage(0).Height);
                                // The scaled image is placed so its right edge stays on the hinge.
                                ptCard = new Point(cards[j].cAnimationInfo.ptStart.X - _width, cards[j].cAnimationInfo.ptStart.Y - cCards[0].cBmp.getImage(0).Height/2);
                                g.DrawImage(bmpCard, ptCard);
                                diff1 = _diff;
                            }
                        }
                    }
                    // Cards the sweep has passed are drawn from bmpCardBack, walking right to left
                    // so each one can lean on the card to its right.
                    if (nPassed > 0)
                    {
                        Point _point = new Point(0, 0);
                        for (int i = nPassed-1; i >= 0; i--)
                        {
                            classCard c = cards[i];
                            // When even the last card is passed, its back spreads right from its
                            // hinge to the sweep line, and _point again gets its height from
                            // Pythagoras.
                            if (i == cards.Length - 1)
                            {
                                int _w = x0 + x - c.cAnimationInfo.ptStart.X;
                                ptCard = new Point(c.cAnimationInfo.ptStart.X, c.cAnimationInfo.ptStart.Y - cCards[0].cBmp.getImage(0).Height / 2);
                                Bitmap bmpCard = new Bitmap(this.bmpCardBack, _w, cCards[0].cBmp.getImage(0).Height);
                                g.DrawImage(bmpCard, ptCard);
                                _point = new Point(bmpCard.Width, (int)Math.Sqrt(Math.Pow((double)cCards[0].cBmp.getImage(0).Width, 2) - Math.Pow((double)bmpCard.Width, 2)));
                            }
                            else if (i == nPassed - 1)
                            {
                                double dx = cards[i + 1].cAnimationInfo.ptStart.X - cards[i].cAnimationInfo.ptStart.X;
                                // The newest passed card opens out to the sweep line. A zero width
                                // is raised to 1 so the Bitmap can be built and the next slope has
                                // no zero divisor.
                                int _w = x0 + x - cards[i].cAnimationInfo.ptStart.X;

                                _point = new Point(_w, (int)Math.Sqrt(((double)cCards[0].cBmp.getImage(0).Width * (double)cCards[0].cBmp.getImage(0).Width) - (_w * _w)));
                                ptCard = new Point(c.cAnimationInfo.ptStart.X, c.cAnimationInfo.ptStart.Y - cCards[0].cBmp.getImage(0).Height / 2);
                                if (_w == 0)
                                {
                                    _w = 1;
                                    _point.X = 1;
                                }
                                Bitmap bmpCard = new Bitmap(this.bmpCardBack, _w, cCards[0].cBmp.getImage(0).Height);
                                g.DrawImage(bmpCard, ptCard);
                            }
                            else
                            {
                                // Older passed cards lean on their right neighbour. With t
                                // measured from that neighbour's hinge, (dx + t)² + (slope1·t)² =
                                // W², hence b = 2dx. A root between 0 and _point.X gives width dx
                                // + t; otherwise the back is drawn at full width.
                                double dx = cards[i + 1].cAnimationInfo.ptStart.X - cards[i].cAnimationInfo.ptStart.X;
                                double slope1 = (double)_point.Y/(double)_point.X;
                                double a = Math.Pow(slope1, 2) + 1;
                                double b = 2 * dx;
                                double _c = dx * dx - cCards[0].cBmp.getImage(0).Width * cCards[0].cBmp.getImage(0).Width;
                                double x1 = (-b + Math.Sqrt(Math.Pow(b, 2) - 4 * a * _c)) / (2 * a);
                                double x2 = (-b - Math.Sqrt(Math.Pow(b, 2) - 4 * a * _c)) / (2 * a);
                                int _width = cCards[0].cBmp.getImage(0).Width;
                                if (x1 > 0 && x1 < _point.X)
                                {
                                    _width = (int)(x1 + dx);
                                    _point = new Point((int)(dx - x1), (int)(slope1 * x1));
                                }
                                else if(x2 > 0 && x2 < _point.X)
                                {
                                    _width = (int)(x2 + dx);
                                    _point = new Point((int)(dx - x2), (int)(slope1 * x2));
                                }
                                else
                                    _point = new Point(c.cAnimationInfo.ptStart.X + cCards[0].cBmp.getImage(0).Width, 0);
                                ptCard = new Point(c.cAnimationInfo.ptStart.X, c.cAnimationInfo.ptStart.Y - cCards[0].cBmp.getImage(0).Height / 2);
                                Bitmap bmpCard = new Bitmap(this.bmpCardBack, _width, cCards[0].cBmp.getImage(0).Height);
                                g.DrawImage(bmpCard, ptCard);
                            }
                        }
                    }
                    if (eDealMode >= enuDealCardsMode.gatherFaceDownWeapons_LessMurderWeapon)
                        AnimateDealCards_drawMurderCards(g);
                }
                finally
                {
                    // The Graphics is disposed in finally, even if drawing or a Bitmap constructor
                    // throws.
                    g.Dispose();
                }
                picBoard.Image = bmpBoard;
                picBoard.Refresh();
                setDelayTimer(100);
            }
        }

        /// <summary>
        /// Fans the cards of one type out to the right over 30 steps, spaced 0.45 of a card width
        /// apart for rooms and 0.65 for suspects and weapons.
        /// </summary>
        private void AnimateDealCards_SpreadCards(enuCardType eCardType, bool bolFaceUp)
        {
            classCard[] cards = cAnimateDealCards.udrTypeOrder.lstRooms.ToArray();
            int intSpacingX = (int)(cCards[0].cBmp.getImage(0).Width*0.45);
            switch(eCardType)
            {
                case enuCardType.Suspect:
                    cards = cAnimateDealCards.udrTypeOrder.lstSuspects.ToArray();
                    intSpacingX = (int)(cCards[0].cBmp.getImage(0).Width * 0.65);
                    break;
                case enuCardType.weapon:
                    cards = cAnimateDealCards.udrTypeOrder.lstWeapons.ToArray();
                    intSpacingX = (int)(cCards[0].cBmp.getImage(0).Width * 0.65);
                    break;
            }
            switch (cAnimateDealCards.intAnimationCounter)
            {
                // Counter 0 is setup only, with targets lined up from the first card's position;
                // e.g. with width 100 and room spacing 45, card 2 is placed at +90.
                case 0:
                    Point ptStart = cards[0].cAnimationInfo.ptPos;
                    int intMaxTime = 30;
                    for (int i = 0; i != cards.Length; i++)
                    {
                        classCard cCard = cards[i];
                        cCard.cAnimationInfo.ptStart = cCard.cAnimationInfo.ptPos;
                        cCard.cAnimationInfo.ptEnd = new Point(ptStart.X + i * intSpacingX, ptStart.Y);
                        cCard.cAnimationInfo.intMaxSteps = intMaxTime;
                        cCard.cAnimationInfo.dblTravelDistance = PicTray.classMath.distanceBetweenTwoPoints(cCard.cAnimationInfo.ptEnd, cCard.cAnimationInfo.ptStart);
                        cCard.cAnimationInfo.dblTravelInitialVelocity = cCard.cAnimationInfo.dblTravelDistance / cCard.cAnimationInfo.intMaxSteps;
                        cCard.cAnimationInfo.intStep = 0;
                    }
                    cAnimateDealCards.intAnimationCounter++;
                    break;
                case 1:
                    bool bolFinish = false;
                    Bitmap bmpBoard = new Bitmap(this.bmpDealAnimationBoard_Base);
                    using (Graphics g = Graphics.FromImage(bmpBoard))
                    {
                        for (int i = 0; i != cards.Length; i++)
                        {
                            classCard cCard = cards[i];
                            // Only X moves, by the truncated speed, and ptEnd is never snapped to.
                            // Card 2 moves 3 per step and lands at +90, but card 1's 1.5 per step
                            // becomes 1, so it ends 15 pixels short at +30.
                            cCard.cAnimationInfo.ptPos = new Point(cCard.cAnimationInfo.ptPos.X + (int)(cCard.cAnimationInfo.dblTravelInitialVelocity), cCard.cAnimationInfo.ptPos.Y);
                            cCard.cAnimationInfo.intStep++;
                            // All cards share 30 steps, so they finish on the same frame.
                            if (cCard.cAnimationInfo.intStep >= cCard.cAnimationInfo.intMaxSteps)
                                bolFinish = true;
                            Point ptDraw = new Point(cCard.cAnimationInfo.ptPos.X - cCard.cBmp.getImage(0).Width / 2, cCard.cAnimationInfo.ptPos.Y - cCard.cBmp.getImage(0).Height / 2);
                            if (bolFaceUp)
                                g.DrawImage(cCard.cBmp.getImage(0), ptDraw);
                            else
                                g.DrawImage(this.cCardUnknown.cBmp.getImage(0), ptDraw);
                        }
                        if (eDealMode >= enuDealCardsMode.gatherFaceDownWeapons_LessMurderWeapon)
                            AnimateDealCards_drawMurderCards(g);
                    }
                    if (bolFinish)
                        eDealMode++;
                    picBoard.Image = bmpBoard;
                    picBoard.Refresh();
                    break;
            }
            setDelayTimer(10);
        }

        /// <summary>
        /// Moves every card in lstCardsCurrentAnimation over 10 steps to the stack position for its
        /// type, squaring each one up to facing 0. It also records the per-type order that the
        /// other steps read.
        /// </summary>
        private void AnimateDealCards_GatherTypes()
        {
            switch (cAnimateDealCards.intAnimationCounter)
            {
                case 0:
                    int intTime = 10;
                    for (int i = 0; i != cAnimateDealCards.lstCardsCurrentAnimation.Count; i++)
                    {
                        classCard card = cAnimateDealCards.lstCardsCurrentAnimation[i];
                        card.cAnimationInfo.ptStart = card.cAnimationInfo.ptPos;
                        // ptAnimationTypeStackPos is indexed by the card's type value.
                        card.cAnimationInfo.ptEnd = ptAnimationTypeStackPos[(int)card.eType];
                        card.cAnimationInfo.intMaxSteps = intTime;
                        card.cAnimationInfo.intStep = 0;
                        // Uses the same shorter-way turn back to 0 as AnimateDealCards_GatherType,
                        // but without the small-turn snap.
                        if (card.cAnimationInfo.dblAngleFacing > Math.PI)
                            card.cAnimationInfo.dblAngleTurning = (dblTwoPi - card.cAnimationInfo.dblAngleFacing) / (double)card.cAnimationInfo.intMaxSteps;
                        else
                            card.cAnimationInfo.dblAngleTurning = -(card.cAnimationInfo.dblAngleFacing) / (double)card.cAnimationInfo.intMaxSteps;

                        card.cAnimationInfo.dblTravelDistance = PicTray.classMath.distanceBetweenTwoPoints(card.cAnimationInfo.ptEnd, card.cAnimationInfo.ptStart);
                        card.cAnimationInfo.dblTravelAngle = PicTray.classMath.arcTan(card.cAnimationInfo.ptEnd, card.cAnimationInfo.ptStart);
                        card.cAnimationInfo.dblTravelInitialVelocity = card.cAnimationInfo.dblTravelDistance / card.cAnimationInfo.intMaxSteps;
                    }
                    cAnimateDealCards.intAnimationCounter++;

                    // A fresh classTypeOrder is made and emptied here, and its lists are refilled
                    // on the first moving frame.
                    cAnimateDealCards.udrTypeOrder = new classTypeOrder();
                    cAnimateDealCards.udrTypeOrder.lstRooms.Clear();
                    cAnimateDealCards.udrTypeOrder.lstSuspects.Clear();
                    cAnimateDealCards.udrTypeOrder.lstWeapons.AddRange(new List<classCard>().ToList());
                    break;
                case 1:
                    // The frame is kept in bmpDealAnimationBoard as well as shown.
                    this.bmpDealAnimationBoard = new Bitmap(this.bmpDealAnimationBoard_Base);
                    bool bolFinish = false;
                    // Cards are sorted into the type lists only while lstSuspects is empty, i.e.
                    // on the first moving frame, in the lstCardsCurrentAnimation order.
                    bool bolSaveOrder = cAnimateDealCards.udrTypeOrder.lstSuspects.Count == 0;
                    using (Graphics g = Graphics.FromImage(bmpDealAnimationBoard))
                    {
                        for (int i = 0; i != cAnimateDealCards.lstCardsCurrentAnimation.Count; i++)
                        {
                            classCard card = cAnimateDealCards.lstCardsCurrentAnimation[i];
                            if (bolSaveOrder)
                            {
                                switch (card.eType)
                                {
                                    case enuCardType.room:
                                        cAnimateDealCards.udrTypeOrder.lstRooms.Add(card);
                                        break;
                                    case enuCardType.weapon:
                                        cAnimateDealCards.udrTypeOrder.lstWeapons.Add(card);
                                        break;
                                    case enuCardType.Suspect:
                                        cAnimateDealCards.udrTypeOrder.lstSuspects.Add(card);
                                        break;
                                }
                            }
                            card.cAnimationInfo.intStep++;
                            if(card.cAnimationInfo.intStep == card.cAnimationInfo.intMaxSteps)
                                bolFinish = true;
                            // Position is interpolated from ptStart by the step fraction rather
                            // than accumulated, so truncation does not build up; e.g. step 5 of 10
                            // over 200 pixels is 100 pixels along dblTravelAngle.
                            double dblDistance = (double)card.cAnimationInfo.intStep / (double)card.cAnimationInfo.intMaxSteps * card.cAnimationInfo.dblTravelDistance;
                            card.cAnimationInfo.ptPos = new Point(card.cAnimationInfo.ptStart.X + (int)(dblDistance * Math.Cos(card.cAnimationInfo.dblTravelAngle)), card.cAnimationInfo.ptStart.Y + (int)(dblDistance * Math.Sin(card.cAnimationInfo.dblTravelAngle)));
                            card.cAnimationInfo.dblAngleFacing += card.cAnimationInfo.dblAngleTurning;
                            while (card.cAnimationInfo.dblAngleFacing < 0)
                                card.cAnimationInfo.dblAngleFacing += dblTwoPi;
                            while (card.cAnimationInfo.dblAngleFacing >= dblTwoPi)
                                card.cAnimationInfo.dblAngleFacing -= dblTwoPi;
                            // Once any card reaches its last step, it and the cards after it are
                            // drawn with image 0. All cards share 10 steps, so that happens on the
                            // final frame.
                            int intIndex = (bolFinish) ? 0 : getImageIndex(card.cAnimationInfo.dblAngleFacing);
                            Bitmap bmpCard = card.cBmp.getImage(intIndex);
                            Point ptCard = new Point(card.cAnimationInfo.ptPos.X - bmpCard.Width / 2, card.cAnimationInfo.ptPos.Y - bmpCard.Height / 2);
                            g.DrawImage(bmpCard, ptCard);
                        }
                    }
                    picBoard.Image = bmpDealAnimationBoard;
                    picBoard.Refresh();
                    if (bolFinish)
                    {
                        // The list is cleared and eDealMode advances together, on the 10th moving
                        // frame.
                        cAnimateDealCards.lstCardsCurrentAnimation.Clear();
                        eDealMode++;
                    }
                    break;
            }
            setDelayTimer(100);
        }
    }
}
