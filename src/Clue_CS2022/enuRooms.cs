/*
 * Names the nine rooms; _numRooms equals 9, and start and tiles lie past it at 10 and 11, outside
 * that count.
 */
namespace Clue_CS2022
{
    public enum enuRooms
    {
        Study,
        Hall,
        Lounge,
        DiningRoom,
        Kitchen,
        BallRoom,
        Conservatory,
        BilliardRoom,
        Library,

        _numRooms,

        start,
        tiles
    }
}
