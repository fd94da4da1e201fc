/*
 * Holds fields only, with no behavior: a notes grid, arrays of rooms, weapons and suspects left, a
 * destination room and tile, and a classSuggestionAI created with the object.
 */
using System.Drawing;

namespace Clue_CS2022
{
    public class classAILogic
    {
        public classSuspectCardsCalled[] cSuspectsUnknowns;
        public enuNote[,] eNotes;
        public enuRooms[] eRoomsLeft;
        public enuWeapons[] eWeaponsLeft;
        public enuSuspects[] eSuspectsLeft;
        public enuRooms eDestinationRoom;
        public Point ptDestinationTile;
        public classSuggestionAI cSuggestionAI = new classSuggestionAI();
    }
}
