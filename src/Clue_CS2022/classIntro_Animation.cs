/*
 * Holds the intro animation's state: a step counter, init flag and mode, the board bitmap, a board
 * cut into a grid of parcels, a magnifying glass and a list of sprites. Each sprite pairs motion
 * data in classAnimationInfo with sprite data from the sprite editor namespace. Each parcel pairs
 * a bitmap with its rectangle, and the board records the grid's size and the size of one parcel.
 */
using System.Collections.Generic;
using System.Drawing;
using Wordinator;

namespace Clue_CS2022
{
    public class classIntro_Animation
    {
        public int intAnimationStep;
        public bool bolInit;
        public enuIntroAnimationMode eMode = enuIntroAnimationMode._numIntroMode;

        public classIntro_Animation_Board cBoardUnderLense = new classIntro_Animation_Board();
        public Bitmap bmpBoard = null;
        public classIntro_MagnifyingGlass cMagnifyingGlass = new classIntro_MagnifyingGlass();

        public List<classIntro_Animation_Sprites> lstSprites = new List<classIntro_Animation_Sprites>();

    }
    public class classIntro_Animation_Sprites
    {
        public classAnimationInfo udrAniInfo = new classAnimationInfo();
        public SpriteEditor_2017.classSpriteData cSpriteData = new SpriteEditor_2017.classSpriteData();
    }

    public class classIntro_Animation_Board
    {
        public classIntro_Animation_BoardParcel[,] cArrayParcels;
        public Size szArray = new Size();
        public Size szParcels = new Size();
    }

    public class classIntro_Animation_BoardParcel
    {
        public Bitmap bmp = null;
        public Rectangle rec = new Rectangle();
    }
}
