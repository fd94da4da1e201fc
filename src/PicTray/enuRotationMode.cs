/*
 * Two rotation modes: turning toward the selected item, or turning as a carousel.
 */
namespace PicTray
{
    public enum enuRotationMode
    {
        toSelected,
        Carousel
    }
}
