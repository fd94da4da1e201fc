/*
 * Holds the card-dealing animation's state: mode, the cards in the current animation, their
 * grouping by type, a counter, a card string, and init and quit flags. A second class keeps the
 * shuffle's center, maximum distance and shuffle counts.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Clue_CS2022
{
    public class classAnimateDealCards
    {
        public enuDealCardsMode _eMode;
        public List<classCard> lstCardsCurrentAnimation;
        public classTypeOrder udrTypeOrder;

        public classAnimateDealCards_Shuffle udrShuffle;

        public int intAnimationCounter = 0;
        public string strCards;


        public bool bolInit = false;
        public bool bolQuitAnimation = false;
    }
    public class classAnimateDealCards_Shuffle
    {
        public Point ptCentralShufflePos = new Point();
        public int intMaxDistance = 0;
        public int intTimeShuffled = 0;
        public int intMaxShuffle = 0;
    }
}
