/*
 * Names auto-size anchors: eight edges and corners, then Center, then none.
 */
namespace PicTray
{
    public enum enuAutoSize
    {
        BottomRight,
        Right,
        TopRight,
        Top,
        TopLeft,
        Left,
        BottomLeft,
        Bottom,
        Center,
        none
    }
}
