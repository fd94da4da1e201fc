/*
 * Which size dimensions to control: width, height, both, or none.
 */
namespace PicTray
{
    public enum enuSizeControl
    {
        width,
        height,
        both,
        none
    }
}
