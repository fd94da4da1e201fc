/*
 * Holds the state of one summon animation: the start, midway and end points, the angle and
 * distance between them, the step limit, the step count and which leg is running.
 */
using System.Drawing;

using PicTray;

namespace Clue_CS2022 {
    public class classAnimationSummons {
        public Point ptStart;
        public Point ptMidway;
        public Point ptEnd;
        public double dblAngleBetweenPoints;
        public double dblDistanceBetweenPoints;
        public int intMaxSteps;
        public int intStepCounter;
        public bool bolMoveToCenterOfScreen;
        public classAnimationSummons() {

        }
    }
}
