/*
 * Gives one handle to a classPicTray_V2's rotation settings. Interval reads and writes its
 * tmrRotate timer directly, StepSize and Mode pass through to its fields, and enable and disable
 * call its enableRotate and disableRotate methods.
 */
namespace PicTray
{
    public class classOptions_Rotation
    {
        private classPicTray_V2 cLibPicTray;

        public classOptions_Rotation(ref classPicTray_V2 callingClass)
        {
            cLibPicTray = callingClass;
        }

        public int Interval
        {
            // Milliseconds between ticks of the Windows Forms timer that drives the rotation.
            get { return cLibPicTray.tmrRotate.Interval; }
            set { cLibPicTray.tmrRotate.Interval = value; }
        }
        public double StepSize
        {
            get { return cLibPicTray.RotationStepSize; }
            set { cLibPicTray.RotationStepSize = value; }
        }
        public enuRotationMode Mode
        {
            get { return cLibPicTray.RotationMode; }
            set { cLibPicTray.RotationMode = value; }
        }
        public void disable()
        {
            cLibPicTray.disableRotate();
        }
        public void enable()
        {
            cLibPicTray.enableRotate();
        }
    }
}
