/*
 * Lists every mode of the game, from dealing cards and choosing a character through turn start,
 * dice rolls, allowed moves, animated moves, suggestions, responses and accusations to the end of
 * a turn and game over.
 */
namespace Clue_CS2022
{
    public enum enuMode
    {
        idle,
        dealCards,
        Accuse,
        Accuse_Animation,
        chooseCharacter,
        warnPlayerNextTurn,
        beginTurn,
        gameOver,
        rollDie_begin,
        rollDie_animate,
        rollDie_end,
        showAllowableMoves,
        animateMove,
        Suggest,
        AISuggestionComplete,
        animateIntroduction,
        animateSummonSuspect,
        animateSummonWeapon,
        animateSecretPassage,
        respondToSuggestion,
        playerChoosesCardToShow,
        playerTurnIdle,
        endTurn,
        /// <summary>
        /// any is the last value, after endTurn.
        /// </summary>
        any
    }
}
