/*
 * Mirror choices: none, horizontal, vertical, or both at once.
 */
namespace PicTray
{
    public enum enuMirror
    {
        none,
        horizontal,
        vertical,
        both
    }
}
