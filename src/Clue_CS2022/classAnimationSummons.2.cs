using System.Drawing;

namespace Clue_CS2022
{
    /// <summary>
    /// Step counter and path points for a summons move; ptMidway and the centre flag allow a route
    /// through a middle point.
    /// </summary>
    public class classAnimationSummons
    {
        public int intStepCounter = 0;
        public int intMaxSteps = 0;
        public double dblAngleBetweenPoints = 0;
        public double dblDistanceBetweenPoints = 0;
        public Point ptStart = new Point();
        public Point ptEnd = new Point();
        public Point ptMidway = new Point();
        public bool bolMoveToCenterOfScreen = false;
    }
}
