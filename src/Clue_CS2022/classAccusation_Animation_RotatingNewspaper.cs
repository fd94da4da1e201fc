/*
 * Holds the rotating newspaper's cache of turned images, the index of the current one, its
 * position and its size factor.
 */
using System.Drawing;

namespace Clue_CS2022
{
    public class classAccusation_Animation_RotatingNewspaper
    {
        public classRotatedImage cBmp = new classRotatedImage();
        public int intImage = 0;
        public Point ptPos = new Point();
        public double dblSizeFactor;
    }
}
