/*
 * Holds an array of classCardsCalled sets, with no behavior of its own.
 */
namespace Clue_CS2022
{
    public class classSuspectCardsCalled
    {
        public classCardsCalled[] cSetsOfCardsCalled;

    }
}
