/*
 * Holds one array of cards that might have been shown, with no behavior.
 */
namespace Clue_CS2022
{
    public class classCardsCalled
    {
        public enuCards[] cCardsThatMightHaveBeenShown;
    }
}
