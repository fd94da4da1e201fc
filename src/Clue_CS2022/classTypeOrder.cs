/*
 * Groups cards into three separate lists, weapons, suspects and rooms, each starting empty.
 */
using System.Collections.Generic;

namespace Clue_CS2022
{
    public class classTypeOrder
    {
        public List<classCard> lstWeapons = new List<classCard>();
        public List<classCard> lstSuspects = new List<classCard>();
        public List<classCard> lstRooms = new List<classCard>();
    }
}
