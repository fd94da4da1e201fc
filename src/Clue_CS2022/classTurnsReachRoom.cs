/*
 * Keeps the lowest cost found to reach eRoom: resetCost starts it at 1000, and setCost stores only
 * a strictly smaller value and returns whether it did. Before resetCost the cost is 0, which no
 * non-negative value beats.
 */
namespace Clue_CS2022
{
    public class classTurnsReachRoom
    {
        public enuRooms eRoom;
        int intCost;

        public int getCost
        {
            get { return this.intCost; }
        }

        public void resetCost()
        {
            intCost = 1000;
        }

        public bool setCost(int intNewValue)
        {
            if (intNewValue < this.intCost)
            {
                this.intCost = intNewValue;
                return (true);
            }
            else return (false);
        }
    }
}
