/*
 * Holds data for suggestion choices. Each per-suspect entry has three lists, for rooms, weapons
 * and suspect cards, each pairing a card with an intNumMystery count that starts at zero. A
 * suspect entry starts at _numSuspects until set, and three overall frequency lists of the same
 * kinds sit beside the per-suspect list.
 */
using System.Collections.Generic;

namespace Clue_CS2022
{
    public class classSuggestionAI_perSuspect
    {
        public enuSuspects eSuspect = enuSuspects._numSuspects;

        public List<classSuggestionAI_CardFrequency> lstUdrRoomsMystery = new List<classSuggestionAI_CardFrequency>();
        public List<classSuggestionAI_CardFrequency> lstUdrWeaponCardsMystery = new List<classSuggestionAI_CardFrequency>();
        public List<classSuggestionAI_CardFrequency> lstUdrSuspectCardsMystery = new List<classSuggestionAI_CardFrequency>();
    }

    public class classSuggestionAI_CardFrequency
    {
        public enuCards eCards;
        public int intNumMystery = 0;
    }

    public class classSuggestionAI
    {
        public List<classSuggestionAI_perSuspect> lstSuspectMysteryInfo = new List<classSuggestionAI_perSuspect>();

        public List<classSuggestionAI_CardFrequency> lstUdrRoomCardsMysteryFrequency = new List<classSuggestionAI_CardFrequency>();
        public List<classSuggestionAI_CardFrequency> lstUdrWeaponMysteryFrequency = new List<classSuggestionAI_CardFrequency>();
        public List<classSuggestionAI_CardFrequency> lstUdrSuspectMysteryFrequency = new List<classSuggestionAI_CardFrequency>();
    }
}
