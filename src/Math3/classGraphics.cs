using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Math3
{
	/// <summary>
	/// Image operations for sprite limbs; each returns a new bitmap and leaves its source alone.
	/// </summary>
	public static class classGraphics
	{
		/// <summary>
		/// Turns bmpSource about its centre by sngDegrees (positive = counter-clockwise on screen) on a
		/// transparent canvas large enough for the turned image.
		/// </summary>
		public static Bitmap Rotate(Bitmap bmpSource, float sngDegrees)
		{
			double dblRadians = sngDegrees * Math.PI / 180.0;
			// Rounded so a quarter turn swaps the sides exactly: cos 90° comes out as 6e-17, which
			// would grow the canvas by a pixel.
			double dblCos = Math.Abs(Math.Round(Math.Cos(dblRadians), 12)), dblSin = Math.Abs(Math.Round(Math.Sin(dblRadians), 12));
			int intWidth = (int)Math.Ceiling(bmpSource.Width * dblCos + bmpSource.Height * dblSin);
			int intHeight = (int)Math.Ceiling(bmpSource.Width * dblSin + bmpSource.Height * dblCos);
			Bitmap bmpReturn = new Bitmap(Math.Max(intWidth, 1), Math.Max(intHeight, 1), PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmpReturn))
			{
				g.Clear(Color.Transparent);
				g.TranslateTransform(bmpReturn.Width / 2f, bmpReturn.Height / 2f);
				// with y pointing down, RotateTransform turns clockwise
				g.RotateTransform(-sngDegrees);
				g.DrawImage(bmpSource, -bmpSource.Width / 2f, -bmpSource.Height / 2f, bmpSource.Width, bmpSource.Height);
			}
			return bmpReturn;
		}

		public static Bitmap DrawOpacity(Bitmap bmpSource, float sngOpacity)
		{
			ColorMatrix cm = new ColorMatrix();
			cm.Matrix33 = sngOpacity;
			return drawWithMatrix(bmpSource, cm);
		}

		/// <summary>
		/// Multiplies red, green and blue by clrFilter's components / 255; white leaves the image as it is.
		/// </summary>
		public static Bitmap ColorFilter(Bitmap bmpSource, Color clrFilter)
		{
			ColorMatrix cm = new ColorMatrix();
			cm.Matrix00 = clrFilter.R / 255f;
			cm.Matrix11 = clrFilter.G / 255f;
			cm.Matrix22 = clrFilter.B / 255f;
			return drawWithMatrix(bmpSource, cm);
		}

		private static Bitmap drawWithMatrix(Bitmap bmpSource, ColorMatrix cm)
		{
			Bitmap bmpReturn = new Bitmap(bmpSource.Width, bmpSource.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmpReturn))
			using (ImageAttributes ia = new ImageAttributes())
			{
				ia.SetColorMatrix(cm);
				g.DrawImage(bmpSource, new Rectangle(0, 0, bmpSource.Width, bmpSource.Height), 0, 0, bmpSource.Width, bmpSource.Height, GraphicsUnit.Pixel, ia);
			}
			return bmpReturn;
		}
	}
}
