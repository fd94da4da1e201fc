/*
 * Tracks a move through a secret passage: step counter and limit, angle and distance between the
 * end points, start, end and midway points, the two rooms, and a flag for moving to the screen
 * center.
 */
using System.Drawing;

namespace Clue_CS2022
{
    public class classAnimationSecretPassge
    {
        public int intStepCounter = 0;
        public int intMaxSteps = 0;
        public double dblAngleBetweenPoints = 0;
        public double dblDistanceBetweenPoints = 0;
        public Point ptStart = new Point();
        public Point ptEnd = new Point();
        public Point ptMidway = new Point();
        public enuRooms eRoom_Start = enuRooms.Study;
        public enuRooms eRoom_End = enuRooms.Study;
        public bool bolMoveToCenterOfScreen = false;
    }
}
