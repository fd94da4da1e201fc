namespace Math3
{
	/// <summary>
	/// Polar coordinate: angle in radians and distance from the origin, stored as given.
	/// </summary>
	public class classRadialCoordinate
	{
		public double Radians { get; set; }
		public double Magnitude { get; set; }

		public classRadialCoordinate()
		{
		}

		public classRadialCoordinate(double radians, double magnitude)
		{
			Radians = radians;
			Magnitude = magnitude;
		}

		public classRadialCoordinate Copy()
		{
			return new classRadialCoordinate(Radians, Magnitude);
		}
	}
}
