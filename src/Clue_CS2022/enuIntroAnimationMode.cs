/*
 * Lists the intro animation's steps in order, each a move to the next item shown, ending with
 * moveToEnd.
 */
namespace Clue_CS2022
{
    public enum enuIntroAnimationMode
    {
        moveToBawdyMansion,
        moveToRat,
        moveToTheButlerDidIt,
        moveToCKLovesTalise,
        moveToSpider,
        moveToCheese,
        moveToCat,
        moveToWaldo,
        moveToBettyBoop,
        moveToWrittenBy,
        moveToChristBridelio,
        moveToYear,
        moveToEnd,

        /// <summary>
        /// _numIntroMode equals 13, the count of the modes above it.
        /// </summary>
        _numIntroMode
    }
}
