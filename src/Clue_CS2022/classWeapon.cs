/*
 * Holds a weapon's identity, a point and the room it is in. A new weapon has eRoom set to
 * enuRooms._numRooms until a room is assigned.
 */
using System.Drawing;

namespace Clue_CS2022
{
    public class classWeapon
    {
        public enuWeapons eName;
        public Point      pt;
        private enuRooms  _eRoom;

        public classWeapon(enuWeapons weaponName)
        {
            eName   = weaponName;
            _eRoom  = enuRooms._numRooms;
        }

    /** Properties */
        public enuRooms eRoom
        {
            get
            {
                return (_eRoom);
            }
            set
            {
                _eRoom = value;
            }
        }
    }
}
