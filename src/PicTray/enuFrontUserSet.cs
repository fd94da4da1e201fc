/*
 * Distinguishes none from a tray mouse click and a tray mouse move as the source of a front
 * setting.
 */
namespace PicTray
{
    public enum enuFrontUserSet
    {
        none,
        Tray_Mouse_click,
        Tray_Mouse_move
    }
}
