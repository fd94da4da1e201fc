namespace Clue_CS2022
{
    /// <summary>
    /// One board tile.
    /// </summary>
    public class classFloor
    {
        public enuFloor     eType;                          //Walkway, doorway, or room.
        public enuDir       dirDoor;                        //Which side the doorway is on.
        public enuRooms     eRoom;                          //Which room this tile is in.

        /// <summary>
        /// Fields start at their enum defaults until the board sets them.
        /// </summary>
        public classFloor()
        {
            return;
        }
    }
}
