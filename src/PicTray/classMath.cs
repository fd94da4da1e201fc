/*
 * Plain geometry helpers for polar and Cartesian points in radians. getRadLocation converts an
 * angle and radius around an origin to an integer Point. arcTan goes the other way and returns a
 * direction normalised by cleanAngle. distanceBetweenTwoPoints gives the Euclidean length.
 */
using System;
using System.Drawing;

namespace PicTray
{
    public class classMath
    {
        /// <summary>
        /// A polar coordinate; angle is in radians, as Math.Cos and Math.Sin use it below.
        /// </summary>
        public class classRadialCoor
        {
            public double angle;
            public double radius;

            public classRadialCoor()
            {
                angle = 0;
                radius = 0;
            }
            public classRadialCoor(double Angle, double Radius)
            {
                angle = Angle;
                radius = Radius;
            }
        }

        /// <summary>
        /// A plain min/max pair of doubles; both default to 0.
        /// </summary>
        public class classMaxMinDouble
        {
            public double Min;
            public double Max;

            public classMaxMinDouble()
            {
                Min = 0;
                Max = 0;
            }
            public classMaxMinDouble(double min, double max)
            {
                Min = min;
                Max = max;
            }
        }


        public static Point getRadLocation(classRadialCoor radCoor)
        {
            return getRadLocation(new Point(0, 0), radCoor);
        }

        /// <summary>
        /// Get radial location relative to polar origin
        /// </summary>
        public static Point getRadLocation(Point pt, classRadialCoor radCoor)
        {
            // The (int) casts truncate toward zero, so a radius of 10 at angle PI gives X = -10
            // but small fractional offsets are dropped.
            return new Point(
                (int)(pt.X + radCoor.radius * Math.Cos(radCoor.angle)),
                (int)(pt.Y + radCoor.radius * Math.Sin(radCoor.angle)));
        }


        /// <summary>
        /// The direction of the vector from ptB to ptA.
        /// </summary>
        public static double arcTan(Point ptA, Point ptB)
        {
            return arcTan(ptA.X - ptB.X, ptA.Y - ptB.Y);
        }
        /// <summary>
        /// Returns an angle in [0, 2PI]. A zero dX is handled first to avoid dividing by zero; dY
        /// == 0 there also yields PI/2.
        /// </summary>
        public static double arcTan(double dX, double dY)
        {
            double udrAngle = 0;
            if (dX == 0)
                if (dY < 0)
                    udrAngle = 3 * Math.PI / 2;        // 270 deg
                else
                    udrAngle = Math.PI / 2;            // 90 deg
            else
            {
                udrAngle = Math.Atan(dY / dX);

                // Atan only covers -PI/2..PI/2, so a negative dX needs PI added: (-1,-1) gives
                // Atan(1)+PI = PI/4+PI = 5PI/4.
                if (dX < 0)
                {               // Q2 or Q3
                    if (dY < 0)
                        udrAngle = Math.PI + udrAngle;  // Q3 */
                    else
                        udrAngle = Math.PI + udrAngle;  // Q2 */
                }
                else if (dX > 0)
                {                // Q1 or Q4
                    // Example: (1,-1) gives Atan(-1) = -PI/4, and adding 2PI gives 7PI/4.
                    if (dY < 0)
                        udrAngle = 2 * Math.PI + udrAngle;  // Q4 */
                    else
                    { }                                 // Q1 */
                }
            }
            cleanAngle(ref udrAngle);       // Get rid of negative and more than 360

            return udrAngle;
        }

        /* Radians should lay between 0..2PI */
        public static void cleanRadians(ref classRadialCoor udrRadCoor)
        {
            cleanAngle(ref udrRadCoor.angle);
        }
        /// <summary>
        /// Adds or subtracts whole turns until the angle lies in [0, 2PI], for example -PI/2
        /// becomes 3PI/2. Exactly 2PI is kept, and the result is written back through the ref and
        /// also returned.
        /// </summary>
        public static double cleanAngle(ref double angle)
        {
            while (angle < 0)
                angle = angle + 2 * Math.PI;
            while (angle > 2 * Math.PI)
                angle = angle - 2 * Math.PI;

            return angle;
        }
        public static double distanceBetweenTwoPoints(Point pt1, Point pt2)
        {
            // Euclidean distance; (0,0) to (3,4) gives 5.
            return Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2));
        }
    }
}
