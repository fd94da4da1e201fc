/*
 * Holds the accusation animation's state and has no methods. It keeps a step counter and init
 * flag, and the plain, shaded and gray board bitmaps. It also keeps a suspect, room and weapon set
 * in udrAccusation, the lists of moving elements and floodlights, the rotating newspaper, and the
 * mode to restore afterwards.
 */
using System.Collections.Generic;

using System.Drawing;
using Wordinator;


namespace Clue_CS2022
{
    public class classAccusation_Animation
    {
        public classCard[] cAnimatedCards;
        public int intAnimationStep;
        public bool bolInit;

        public Bitmap bmpAccusationBoard = null;
        public Bitmap bmpShadedAccusationBoard = null;
        public Bitmap bmpAccusationForegroundGray = null;
        public Bitmap bmpAccusationForeground = null;
        public enuAccuseAnimationMode _eMode = enuAccuseAnimationMode.endAccusation;
        public classMurder udrAccusation = new classMurder();

        public List<classAnimationInfo> lstElements = new List<classAnimationInfo>();
        public List<classAnimationInfo> lstUdrFloodlights = new List<classAnimationInfo>();
        public classAccusation_Animation_RotatingNewspaper cNewspaper = new classAccusation_Animation_RotatingNewspaper();
        public enuMode eRestoreMode = enuMode.idle;
    }
}
