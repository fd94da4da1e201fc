/*
 * Groups the image size limits and size-control mode of a classPicTray_V2. Every property reads or
 * writes that instance's fields directly, so this object keeps no state of its own.
 */
namespace PicTray
{
    public class classOptions_ImageSize
    {
        private classPicTray_V2 cLibPicTray;

        public classOptions_ImageSize(ref classPicTray_V2 callingClass)
        {
            cLibPicTray = callingClass;
        }

        public classMinMax Width_MinMax
        {
            get { return cLibPicTray.ImageWidth_MinMax; }
            set { cLibPicTray.ImageWidth_MinMax = value; }
        }
        public classMinMax Height_MinMax
        {
            get { return cLibPicTray.ImageHeight_MinMax; }
            set { cLibPicTray.ImageHeight_MinMax = value; }
        }
        public enuSizeControl Size_Control
        {
            get { return cLibPicTray.SizeControl; }
            set { cLibPicTray.SizeControl = value; }
        }
    }
}
