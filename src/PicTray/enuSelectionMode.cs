/*
 * Selection triggers: a click, a mouse over, or none at all.
 */
namespace PicTray
{
    public enum enuSelectionMode
    {
        click,
        mouseOver,
        none
    }
}
