/*
 * Ties a slave limb to its master limb for one sprite. The hinge keeps an angle and a magnitude
 * factor in one radial coordinate, and a contact pair holds separate radial coordinates for the
 * master and slave sides. Copy builds a hinge that is relinked by name to the limbs of the default
 * costume.
 */
namespace SpriteEditor_2017
{
	public class classSprite_Hinge
	{
		public const string conHingeNameExtension = "_Hinge" ;
		
		private classSprite_Limb cLimb_Master ;
		public classSprite cSprite = null ;
		/// <summary>
		/// Angle and SlaveContact_MagnitudeFactor both read and write this one shared coordinate.
		/// </summary>
		private Math3.classRadialCoordinate cRad = new Math3.classRadialCoordinate () ;

		public classContact Contact = new classContact () ;

		private classSprite_Limb cLimb_Slave = null ;
		public classSprite_Hinge (ref classSprite Sprite, ref classSprite_Limb limb_Slave, ref classSprite_Limb limb_Master)
		{
			cSprite = Sprite ;
			cLimb_Master = limb_Master ;
			cLimb_Slave = limb_Slave ;
		}
		public double Angle
		{
			get{return cRad.Radians ;}
			set{cRad.Radians = value ;}
		}
		public double SlaveContact_MagnitudeFactor
		{
			get {return cRad.Magnitude ;}
			set{cRad.Magnitude = value ;}
		}
		public classSprite_Limb Limb_Master
		{
			get {return cLimb_Master ;}
			set {cLimb_Master = value ;}
		}
		public classSprite_Limb Limb_Slave
		{
			get{return cLimb_Slave ;}
			set{cLimb_Slave = value ;}
		}
		public classSprite_Hinge Copy ()
		{
			BinTree.classBinTree cBTLimbs = this.cSprite.cCostumeInfo_Default.cBT_Limbs ;
			// Both limbs are looked up by name in the sprite's default costume, so the copy points
			// at the default costume's limbs even when this hinge belongs to another costume. A
			// name that is missing there gives a null limb.
			classSprite_Limb cLimbMaster = (classSprite_Limb) cBTLimbs.Search (this.cLimb_Master.Name) ;
			classSprite_Limb cLimbSlave = (classSprite_Limb) cBTLimbs.Search (this.cLimb_Slave.Name) ;
			classSprite_Hinge cHingeCopy = new classSprite_Hinge (ref this.cSprite, ref cLimbSlave, ref cLimbMaster) ;

			cHingeCopy.Angle = this.Angle ;
			// The coordinate is replaced by a copy, so the copy's angle and magnitude no longer
			// share an object with this hinge.
			cHingeCopy.cRad = this.cRad.Copy () ;
			cHingeCopy.cSprite = this.cSprite ;
			cHingeCopy.SlaveContact_MagnitudeFactor = this.SlaveContact_MagnitudeFactor ;
			cHingeCopy.Contact.Master = this.Contact.Master.Copy () ;
			cHingeCopy.Contact.Slave = this.Contact.Slave.Copy () ;
			
			return cHingeCopy ;
		}
	}
	/// <summary>
	/// Pairs the master side and the slave side of a hinge contact as two separate radial
	/// coordinates.
	/// </summary>
	public class classContact
	{
		public Math3.classRadialCoordinate Master
		{
			get{return cRad_Master ;}
			set{cRad_Master = value ;}
		}
		public Math3.classRadialCoordinate Slave
		{
			get{return cRad_Slave ;}
			set{cRad_Slave = value ;}
		}
		private Math3.classRadialCoordinate cRad_Master = new Math3.classRadialCoordinate () ;
		private Math3.classRadialCoordinate cRad_Slave = new Math3.classRadialCoordinate () ;
	}
}
