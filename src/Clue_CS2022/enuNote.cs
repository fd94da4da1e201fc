/*
 * Names the marks a note can hold; _numNotes equals 4, their count, and shown lies past it at 5.
 */
namespace Clue_CS2022
{
    public enum enuNote
    {
        blank,
        X,
        check,
        question,

        _numNotes,

        shown
    }
}
