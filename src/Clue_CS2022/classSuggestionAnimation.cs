/*
 * Holds a single counter, starting at zero, for cycling the suggestion proof.
 */
namespace Clue_CS2022
{
    public class classSuggestionAnimation
    {
        public int intProveSuggestionCycleCounter = 0;
    }
}
