/*
 * Names the two intro sprites; _NumIntroAnimationSprites equals 2, their count.
 */
namespace Clue_CS2022
{
    public enum enuIntroAnimationSprites
    {
        waldo,
        BettyBoop,

        _NumIntroAnimationSprites
    }
}
