/*
 * One suspect, room and weapon set, defaulting to MissScarlet, Study and Knife.
 */
namespace Clue_CS2022
{
    public class classMurder
    {
        public enuSuspects eSuspect = enuSuspects.MissScarlet;
        public enuRooms eRoom = enuRooms.Study;
        public enuWeapons eWeapon = enuWeapons.Knife;
    }
}
