/*
 * Names Waldo's two animations; _numAnimations equals 2, their count.
 */
namespace Clue_CS2022
{
    enum enuwaldo_Animations
    {
        wave,
        wriggle_dance,

        _numAnimations
    }
}
