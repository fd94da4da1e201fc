/*
 * A search node holding a tile, the direction it came from, and next for chaining nodes. Cost
 * counts each turn as three steps, so 5 steps and 2 turns give 11. The three-argument set stores
 * Cost as steps with 0 turns, so intCost equals Cost.
 */
using System.Drawing;
namespace Clue_CS2022
{
    public class classSearchElement
    {
        public Point pt;
        public int intSteps;
        public int intTurns;
        public int intCost;
        public enuDir SrcDir;
        public classSearchElement next;

        public void set(Point PT, int Cost, enuDir sourceDirection)
        {
            set(PT, sourceDirection, Cost, 0);
        }

        public void set(Point PT, enuDir sourceDirection, int Steps, int turns)
        {
            pt = PT;
            SrcDir = sourceDirection;

            intSteps = Steps;
            intTurns = turns;
            intCost = intTurns * 3 + intSteps;
        }
    }
}
