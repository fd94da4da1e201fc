/*
 * Holds the settings for one text animation: a name, a frame count, start and delta pairs for a
 * limb's angle and magnitude and for a crane's angle and magnitude, and a list of master limbs.
 * The class only stores these values; no property checks or converts what it is given.
 */
using System.Collections.Generic;

namespace SpriteEditor_2017
{
	public class classTextAnimation
	{
		//********************************************************
		//	PUBLIC PROPERTIES..
		//********************************************************
		public string Name
		{
			get{return strName ;}
			set{strName = value ;}
		}
		public double LimbAngleStart
		{
			get{return dblLimbAngleStart ;}
			set{dblLimbAngleStart = value ;}
		}
		public double LimbAngleDelta
		{
			get{return dblLimbAngleDelta ;}
			set{dblLimbAngleDelta = value ;}
		}
		public double LimbMagnitudeStart
		{
			get{return dblLimbMagnitudeStart ;}
			set{dblLimbMagnitudeStart = value ;}
		}
		public double LimbMagnitudeDelta
		{
			get{return dblLimbMagnitudeDelta ;}
			set{dblLimbMagnitudeDelta = value ;}
		}
		public double CraneAngleStart
		{
			get{return dblCraneAngleStart ;}
			set{dblCraneAngleStart = value ;}
		}
		public double CraneAngleDelta
		{
			get{return dblCraneAngleDelta ;}
			set{dblCraneAngleDelta = value ;}
		}
		public double CraneMagnitudeStart
		{
			get{return dblCraneMagnitudeStart ;}
			set{dblCraneMagnitudeStart = value ;}
		}
		public double CraneMagnitudeDelta
		{
			get{return dblCraneMagnitudeDelta ;}
			set{dblCraneMagnitudeDelta = value ;}
		}
		public int NumFrames
		{
			get{return intNumFrames ;}
			set{intNumFrames = value ;}
		}


		//********************************************************
		//	PRIVATE PROPERTIES..
		//********************************************************
		private string strName = "" ;
		/// <summary>
		/// Both magnitude starts default to 1, while the angle starts and all four deltas default
		/// to 0.
		/// </summary>
		private double dblLimbAngleStart = 0, dblLimbAngleDelta = 0,
						dblLimbMagnitudeStart = 1, dblLimbMagnitudeDelta = 0,
						dblCraneAngleStart = 0, dblCraneAngleDelta = 0,
						dblCraneMagnitudeStart = 1, dblCraneMagnitudeDelta = 0 ;
		/// <summary>
		/// One frame by default. The setter takes any value, zero and negatives included.
		/// </summary>
		private int intNumFrames = 1 ;
		/// <summary>
		/// Starts as an empty list. The longer constructor replaces it with the caller's own list,
		/// so later changes through either reference show in both.
		/// </summary>
		public List<classSprite_Limb> lstMasterLimb = new List<classSprite_Limb>() ;

		//********************************************************
		//	CONSTRUCTORS AND DESTRUCTORS AND CONVERSIONS..
		//********************************************************
		public classTextAnimation ()
		{
		}
		/// <summary>
		/// Assigns each argument through its property and leaves lstMasterLimb as the empty list.
		/// </summary>
		public classTextAnimation (	string strName, int intNumFrames,
									double dblLimbAngleStart, double dblLimbAngleDelta, double dblLimbMagnitudeStart, double dblLimbMagnitudeDelta,
									double dblCraneAngleStart, double dblCraneAngleDelta, double dblCraneMagnitudeStart, double dblCraneMagnitudeDelta)
		{
			this.Name = strName ;
			this.NumFrames = intNumFrames ;
			this.LimbAngleStart = dblLimbAngleStart ;
			this.LimbAngleDelta = dblLimbAngleDelta ;
			this.LimbMagnitudeStart = dblLimbMagnitudeStart ;
			this.LimbMagnitudeDelta = dblLimbMagnitudeDelta ;
			this.CraneAngleStart = dblCraneAngleStart ;
			this.CraneAngleDelta = dblCraneAngleDelta ;
			this.CraneMagnitudeStart = dblCraneMagnitudeStart ;
			this.CraneMagnitudeDelta = dblCraneMagnitudeDelta ;
		}
		public classTextAnimation (	string strName, int intNumFrames,
									double dblLimbAngleStart, double dblLimbAngleDelta, double dblLimbMagnitudeStart, double dblLimbMagnitudeDelta,
									double dblCraneAngleStart, double dblCraneAngleDelta, double dblCraneMagnitudeStart, double dblCraneMagnitudeDelta,
									ref List<classSprite_Limb> lstMasterLimb)
		{
			this.Name = strName ;
			this.NumFrames = intNumFrames ;
			this.LimbAngleStart = dblLimbAngleStart ;
			this.LimbAngleDelta = dblLimbAngleDelta ;
			this.LimbMagnitudeStart = dblLimbMagnitudeStart ;
			this.LimbMagnitudeDelta = dblLimbMagnitudeDelta ;
			this.CraneAngleStart = dblCraneAngleStart ;
			this.CraneAngleDelta = dblCraneAngleDelta ;
			this.CraneMagnitudeStart = dblCraneMagnitudeStart ;
			this.CraneMagnitudeDelta = dblCraneMagnitudeDelta ;
			// Only the reference is kept; the list is not copied.
			this.lstMasterLimb = lstMasterLimb ;
		}
	}
}
