/*
 * Holds the intro's magnifying glass: travel and hover step counters with their limits, travel
 * angle and distance, a size factor with start and end values, background and lens colors, lens
 * and handle bitmaps, and positions including the lens center.
 */
using System.Drawing;

namespace Clue_CS2022
{
    public class classIntro_MagnifyingGlass
    {
        public int intStep;
        public int intMaxSteps;
        public int intHoverStep;
        public int intHoverMax;
        public double dblTravelAngle;
        public double dblTravelDistance;
        public double dblSizeFactor;
        public double dblSizeFactor_Start;
        public double dblSizeFactor_End;
        public Color clrBackground;
        public Color clrLense;
        public Bitmap bmpLense = null;
        public Bitmap bmpHandle = null;
        public Point ptStart = new Point();
        public Point ptEnd = new Point();
        public Point ptPos = new Point();
        public Point velTravel = new Point();
        public Point ptCenterLense = new Point();

    }
}
