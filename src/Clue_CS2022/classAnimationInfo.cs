/*
 * Carries the motion of one animated element: step and step limit, travel angle, distance, initial
 * velocity and acceleration, facing angle with a turn rate and its attenuation, size factor,
 * start, end and current points, and a normal and a gray bitmap.
 */
using Wordinator;


using System.Drawing;

namespace Clue_CS2022
{
    public class classAnimationInfo
    {
        public int intStep = 0;
        public int intMaxSteps = 0;
        public double dblTravelAngle = 0;
        public double dblTravelDistance = 0;
        public double dblTravelInitialVelocity = 0.0;
        public double dblTravelAcceleration = 0.0;
        public double dblAngleFacing = 0;
        public double dblAngleTurning = 0;
        public double dblAngleTurningAttenuation;
        public double dblSizeFactor;
        public Point ptStart = new Point();
        public Point ptEnd = new Point();
        public Point ptPos = new Point();
        public Point velTravel = new Point();
        public Bitmap bmpGray = null;
        public Bitmap bmp = null;
    }
}
