/*
 * Forwards the front user setting and front angle to a classPicTray_V2 instance without storing
 * values of its own.
 */
namespace PicTray
{
    public class classOptions_Front
    {

        private classPicTray_V2 cLibPicTray;

        public classOptions_Front(ref classPicTray_V2 callingClass)
        {
            cLibPicTray = callingClass;
        }

        public enuFrontUserSet UserSet
        {
            get { return cLibPicTray.FrontUserSet; }
            set { cLibPicTray.FrontUserSet = value; }
        }
        public double Angle
        {
            get { return cLibPicTray.FrontAngle; }
            set { cLibPicTray.FrontAngle = value; }
        }
    }
}
