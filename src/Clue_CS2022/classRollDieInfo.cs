/*
 * Holds one die's roll animation: value, current bitmap, position and width, velocity limit,
 * factor and attenuation, image index, right and lower bounds, speed and angle with x and y parts,
 * and roll counters.
 */
using System.Drawing;

namespace Clue_CS2022
{
    public class classRollDieInfo
    {
        public int intDieValue = 0;
        public Bitmap bmpCurrent = null;
        public Point ptDie = new Point();
        public int intDieWidth = 0;
        public int intMaxVel = 0;
        public int intVelFactor = 0;
        public int intImageIndex = 0;
        public double dblVelocityAttenuationFactor;
        public int intRightMost = 0;
        public int intLowerMost = 0;
        public double dblVel = 0;
        public double dblAngle = 0;
        public double dblXVel = 0;
        public double dblYVel = 0;

        public int intRollCount = 0;
        public int intRollAnimation = 0;
    }
}
