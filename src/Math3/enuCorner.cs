/*
 * Names a rectangle's four corners clockwise from top left; _num equals 4, their count.
 */
namespace Math3
{
    public enum enuCorner
    {
        TL,
        TR,
        BR,
        BL,

        _num
    }
}
