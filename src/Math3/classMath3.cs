using System.Drawing;
using PicTray;

namespace Math3
{
	/// <summary>
	/// Point arithmetic used to place sprite limbs.
	/// </summary>
	public class classMath3
	{
		public Point AddTwoPoints(Point ptA, Point ptB)
		{
			return new Point(ptA.X + ptB.X, ptA.Y + ptB.Y);
		}

		public Point SubTwoPoints(Point ptA, Point ptB)
		{
			return new Point(ptA.X - ptB.X, ptA.Y - ptB.Y);
		}

		public Point Point_FactorSize(Point pt, float sngFactor)
		{
			return new Point((int)(pt.X * sngFactor), (int)(pt.Y * sngFactor));
		}

		/// <summary>
		/// Cartesian point of a radial coordinate turned by dblOffset radians (screen axes, y down).
		/// </summary>
		public Point RadToPt(classRadialCoordinate cRad, double dblOffset)
		{
			return classMath.getRadLocation(new classMath.classRadialCoor(cRad.Radians + dblOffset, cRad.Magnitude));
		}
	}
}
