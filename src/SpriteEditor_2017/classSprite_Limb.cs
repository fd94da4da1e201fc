/*
 * Models one sprite limb: a named part with sets of rotation images, draw positions, opacity and
 * colour filter, the hinge tying it to its master limb, and the hinges of its slave limbs. The
 * factory methods create a limb and register it by name in the sprite's default costume; if the
 * name is taken, they return the existing limb instead. Each image set holds four quadrants of
 * rotated bitmaps. The first quadrant is rotated from the base image, and later quadrants are
 * filled on first request by turning a first-quadrant image a multiple of 90 degrees. Renaming
 * rebuilds the costume's name tree, and Copy duplicates the images and hinge but leaves the slave
 * links for the costume to rebuild.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms ;

namespace SpriteEditor_2017
{
	public class classSprite_Limb
	{
		public const string ValidLimbNameChar = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_ .0123456789" ;
		/// <summary>
		/// Shared across all limbs. Every construction, Copy included, takes the next value for
		/// intID through its field initializer.
		/// </summary>
		private static int intIDCounter ;
		public const string conDefaultLimbImageName = "default" ;


		/// <summary>
		/// Each new limb gets a distinct number from the static counter, so a copy never keeps its
		/// source's ID.
		/// </summary>
		public int ID
		{
			get{return intID ;}
		}
		public int intMyIndex
		{
			get
			{
				// With no costume the index is -1; IndexOf also gives -1 when the costume's list
				// lacks this limb.
				if ( cCostumeInfo == null ) return -1 ;
				return cCostumeInfo.lstLimbs.IndexOf(this) ;
			}
		}
		public byte Opacity
		{
			get{return bytOpacity ;}
			set{bytOpacity = value ;}
		}
		public classAnimation_Frame_LimbData.classColorFilter ColorFilter
		{
			get{return _ColorFilter ;}
			set
			{
				_ColorFilter = value ;
			}
		}
		/// <summary>
		/// Include Limb and all offspring in List...
		/// </summary>
		/// <returns></returns>
		public List<classSprite_Limb> Slaves_Get ()
		{
			// Depth-first, parent before children. A torso whose slaves are an arm (which has a
			// hand) and then a leg gives torso, arm, hand, leg.
			List<classSprite_Limb> lstReturn = new List<classSprite_Limb>() ;
			lstReturn.Add (this) ;
			for ( int i = 0 ; i < lstHinge_Slaves.Count ; i++ )
			{
				lstReturn.AddRange (lstHinge_Slaves[i].Limb_Slave.Slaves_Get()) ;
			}
			return lstReturn ;
		}

		public static classSprite_Limb New (string name, ref classSprite Sprite, Bitmap bmp)
		{
			return New (name, ref Sprite, bmp, null) ;
		}
		public static classSprite_Limb New (string name, ref classSprite Sprite, Bitmap bmp, EventHandler progressReport_EventHandler)
		{
			classSprite_Limb cLimbRepeat = null ;
			// A null sprite, or a sprite without a limb tree, skips the duplicate check.
			if ( Sprite != null && Sprite.cCostumeInfo_Default.cBT_Limbs != null ) cLimbRepeat = (classSprite_Limb) Sprite.cCostumeInfo_Default.cBT_Limbs.Search (name) ;
			if ( cLimbRepeat != null )
			{
				if ( classSprite.ShowErrorMessages ) MessageBox.Show ("Name of limb must be unique.  This sprite already has a limb named :" + name) ;
				// On a duplicate name the existing limb is returned instead of a new one, so
				// callers can only tell by comparing names or references.
				return cLimbRepeat ;
			}
			else return new classSprite_Limb (name, ref Sprite, bmp) ;
		}
		/// <summary>
		/// Creates a limb with an empty image set and no base bitmap; the duplicate rule is the
		/// same as in the overloads above.
		/// </summary>
		public static classSprite_Limb New (string name, ref classSprite Sprite)
		{
			//If Sprite Is Ref, Check For Duplicates...
			if ( Sprite != null )
			{
				//Exit here if duplicate name exists..
				classSprite_Limb cLimbRepeat = (classSprite_Limb) Sprite.cCostumeInfo_Default.cBT_Limbs.Search (name) ;
				if ( cLimbRepeat != null )
				{
					if ( classSprite.ShowErrorMessages ) MessageBox.Show ("Name of limb must be unique.  This sprite already has a limb named :" + name) ;
					return cLimbRepeat ;
				}
			}
			return new classSprite_Limb (name, ref Sprite) ;
		}
		public bool SetDrawPosition
		{
			get{return bolSetDrawPosition ;}
			set{bolSetDrawPosition = value ;}
		}
		public bool DisplayPosition
		{
			get{return bolDisplayPosition ;}
			set{bolDisplayPosition = value ;}
		}
		public int intImageList_Index
		{
			get{return _intImageList_Index ;}
			set{_intImageList_Index = value ;}
		}

		//****************************************************************************************
		//	NON FILE ATTRIBUTES...
		//****************************************************************************************
		private int intID = intIDCounter++ ;
		public classSprite cSprite = null ;
		/// <summary>
		/// Set from the sprite's default costume in the constructors; Copy leaves it null for the
		/// caller to fill.
		/// </summary>
		public classSprite_CostumeInfo cCostumeInfo = null ;
		private byte bytOpacity = 255 ;
		private classAnimation_Frame_LimbData.classColorFilter _ColorFilter = null ;
		private bool bolSetDrawPosition = false ;
		private bool bolDisplayPosition = false ;
		public classSpriteMaker.classLoadLimbsInfo cLoadInfo = null ;
		/// <summary>
		/// Selects which entry of lstImages the single-index methods such as GetImage(double) and
		/// Image_SetNew(Bitmap) use.
		/// </summary>
		private int _intImageList_Index = 0 ;			//0 is filler index...

		//****************************************************************************************
		//	FILE ATTRIBUTES...
		//****************************************************************************************
		public List<classSprite_Limb_Images> lstImages = new List<classSprite_Limb_Images>() ;
		/// <summary>
		/// Named image sets added through ListImages_Add, and all sets of a copy. The constructors
		/// put their first set in lstImages only.
		/// </summary>
		public BinTree.classBinTree cBT_LimbImages = new BinTree.classBinTree () ;
		private string strLimbName = "" ;
		/// <summary>
		/// The hinge linking this limb to its master; a limb's master keeps the same hinge in its
		/// lstHinge_Slaves.
		/// </summary>
		private classSprite_Hinge cHinge = null ;
		public List<classSprite_Hinge> lstHinge_Slaves = new List<classSprite_Hinge> () ;

		//****************************************************************************************
		//	PUBLIC CLASSES...
		//****************************************************************************************
		public class classSprite_Limb_Images
		{
			public string Name = conDefaultLimbImageName ;
			/// <summary>
			/// Four quadrants of slots, 4 × NumImagesPerQuadrant in all; slot 0 is the unrotated
			/// image.
			/// </summary>
			public Bitmap [] bmpImages = null ;

			public classSprite_Limb_Images Copy ()
			{
				// Each bitmap is duplicated, so disposing the original's images leaves the copy's
				// intact. Null slots stay null.
				classSprite_Limb_Images cReturn = new classSprite_Limb_Images () ;
				cReturn.Name = Name ;
				cReturn.bmpImages = new Bitmap [this.bmpImages.Length] ;
				for ( int i = 0 ; i < bmpImages.Length ; i++ ) cReturn.bmpImages[i] = bmpImages[i] != null ? new Bitmap (bmpImages[i]) : null ;
				return cReturn ;
			}
		}

		//****************************************************************************************
		//	CONSTRUCTS...
		//****************************************************************************************
		private classSprite_Limb (string name, ref classSprite Sprite, Bitmap bmp)
		{
			cSprite = Sprite ;
			cCostumeInfo = cSprite != null ? cSprite.cCostumeInfo_Default : null ;
			strLimbName = name ;

			//Create a new limb image and the rotation images...
			classSprite_Limb_Images cLimbImages = new classSprite_Limb_Images () ;
			// Without a sprite, the class constant from classSpriteMaker sets the image count.
			int intNumImagesPerQuadrant = Sprite != null ? Sprite.NumImagesPerQuadrant : classSpriteMaker.conNumImagesPerQuadrant ;
			cLimbImages.bmpImages = new Bitmap [intNumImagesPerQuadrant * 4] ;

			//Set First Image And Generate the Rest...
			cLimbImages.bmpImages [0] = bmp ;
			lstImages.Add (cLimbImages) ;
			// This replaces cLimbImages.bmpImages with a fresh array. The list holds the same
			// object, so lstImages[0] sees the new array.
			GenerateFirstQuadrantImages (ref cLimbImages, intNumImagesPerQuadrant) ;

			//Set Back Reference To Limb...
			object objLimb = this ;

			//Add Data To Sprite...
			if ( Sprite != null )
			{
				//Add To Limb Collections...
				Sprite.cCostumeInfo_Default.cBT_Limbs.Insert (ref objLimb, name) ;
				// The limb is registered in the default costume's name tree and list, which is
				// what later New calls search to refuse duplicate names.
				Sprite.cCostumeInfo_Default.lstLimbs.Add (this) ;
			}

		}
		private classSprite_Limb (string name, ref classSprite Sprite)
		{
			cSprite = Sprite ;
			cCostumeInfo = cSprite != null ? cSprite.cCostumeInfo_Default : null ;
			strLimbName = name ;

			//Create a new limb image and the rotation images...
			classSprite_Limb_Images cLimbImages = new classSprite_Limb_Images () ;
			lstImages.Add (cLimbImages) ;
			// intImageList_Index is still 0 here, so this sizes the array of the set just added,
			// leaving every slot null.
			lstImages [intImageList_Index].bmpImages = new Bitmap [ (cSprite != null ? cSprite.NumImagesPerQuadrant : classSpriteMaker.conNumImagesPerQuadrant)*4] ;

			//Add Data To Sprite...
			if ( Sprite != null )
			{
				cSprite.cCostumeInfo_Default.lstLimbs.Add (this) ;
				//Set Back Reference To Limb...
				object objLimb = this ;

				//Add To Limb Collections...
				Sprite.cCostumeInfo_Default.cBT_Limbs.Insert (ref objLimb, name) ;
			}
		}
		/// <summary>
		/// Used by Copy. It still takes a new ID but registers the limb nowhere.
		/// </summary>
		public classSprite_Limb ()
		{
			//Used In Memberwise Copy...
		}


		/// <summary>
		/// Requires cSprite to be set. The new set goes into both the name tree and the list, where
		/// it sits at index lstImages.Count - 1.
		/// </summary>
		public classSprite_Limb_Images ListImages_Add (string strName, Bitmap bmp)
		{
			classSprite_Limb_Images cNEW = new classSprite_Limb_Images () ;
			cNEW.Name = strName ;
			object objData = cNEW ;

			//Add To Tree...
			cBT_LimbImages.Insert (ref objData, cNEW.Name) ;

			//Create the array of images...
			cNEW.bmpImages = new Bitmap [ 4 * cSprite.NumImagesPerQuadrant ] ;

			//Set First Image And Generate the Rest...
			cNEW.bmpImages [0] = bmp ;
			GenerateFirstQuadrantImages (ref cNEW, cSprite.NumImagesPerQuadrant) ;

			lstImages.Add (cNEW) ;
			return cNEW ;
		}
		private void GenerateFirstQuadrantImages ()
		{
			classSprite_Limb_Images cLimbImages = lstImages [0] ;
			// Regenerates only the first image set, using the sprite's quadrant count.
			GenerateFirstQuadrantImages (ref cLimbImages, cSprite.NumImagesPerQuadrant) ;
		}

		static double dblGenerateFirstQuadrantImages_Angle_Base ;
		static int intGenerateFirstQuadrantImage_intNumImagesPerQuadrant ;
		static classSprite_Limb_Images cGenerateFirstQuadrantImages_cLimbImages ;
		/// <summary>
		/// Makes the corner colour of slot 0 transparent on the caller's own bitmap, then swaps in
		/// a fresh array. Any earlier rotated images are dropped and only slots 1 to n-1 are
		/// refilled, with slot i turned by i·90/n degrees. With n = 8 the step is 11.25°, so slots
		/// 1–7 hold 11.25° to 78.75°. The three static fields record this call's inputs.
		/// </summary>
		public static void GenerateFirstQuadrantImages (ref classSprite_Limb_Images cLimbImages, int intNumImagesPerQuadrant)
		{
			//Exit here if no image...
			if ( cLimbImages.bmpImages[0] == null ) return ;

			//Do Stuff...
			Bitmap bmp = cLimbImages.bmpImages [0] ;
			bmp.MakeTransparent (bmp.GetPixel (0, 0)) ;

			//Reset array and set the first image...
			cLimbImages.bmpImages = new Bitmap [4 * intNumImagesPerQuadrant] ;
			cLimbImages.bmpImages [0] = bmp ;

			//Create 1st quadrant of images...
			cGenerateFirstQuadrantImages_cLimbImages = cLimbImages ;
			intGenerateFirstQuadrantImage_intNumImagesPerQuadrant = intNumImagesPerQuadrant ;
			// The same step in radians as sngDrawAngleDelta is in degrees, π/(2n).
			dblGenerateFirstQuadrantImages_Angle_Base = (Math.PI/(2d*intNumImagesPerQuadrant)) ;
			float sngDrawAngleDelta = (float) (180d/(2d*intNumImagesPerQuadrant)) ;
			for ( int i = 1 ; i < intNumImagesPerQuadrant ; i++ )
			{
				cLimbImages.bmpImages [i] = Math3.classGraphics.Rotate (cLimbImages.bmpImages [0], i*sngDrawAngleDelta) ;
				// Each rotated bitmap is keyed on its own top-left pixel, not the base image's.
				cLimbImages.bmpImages [i].MakeTransparent(cLimbImages.bmpImages [i].GetPixel(0,0)) ;
			}
		}
		public void Image_SetNew (Bitmap bmp)
		{
			// Replaces the base image of the set chosen by intImageList_Index.
			Image_SetNew (bmp, intImageList_Index) ;
		}

		public void Image_SetNew (Bitmap bmp, int intImageIndex)
		{
			bmp.MakeTransparent (bmp.GetPixel (0, 0)) ;
			// The fresh array clears every rotated slot, so GetImage rebuilds them from the new
			// base.
			lstImages [intImageIndex].bmpImages = new Bitmap [cSprite.NumImagesPerQuadrant*4] ;
			lstImages [intImageIndex].bmpImages [0] = bmp ;
			classSprite_Limb_Images cLimbImages = lstImages [intImageIndex] ;
			GenerateFirstQuadrantImages (ref cLimbImages, cSprite.NumImagesPerQuadrant) ;
		}

		public void Image_SetNew (Bitmap [] bmpArray, string strName)
		{
			// Finds the set by name in cBT_LimbImages, so only sets present in that tree can be
			// targeted this way.
			classSprite_Limb_Images cLimbImages = (classSprite_Limb_Images)this.cBT_LimbImages.Search (strName) ;
			Image_SetNew (bmpArray, ref cLimbImages) ;
		}

		public void Image_SetNew (Bitmap [] bmpArray, int intImageIndex)
		{
			//Make Sure Size Array Maintains Right Size...
			if ( bmpArray.Length != cSprite.NumImagesPerQuadrant*4 )
			{
				// Resize truncates or pads with nulls into a new array, so the caller's array is
				// left unchanged. When the length already fits, the caller's array itself is
				// stored and shared.
				System.Array.Resize (ref bmpArray, cSprite.NumImagesPerQuadrant*4) ;
			}
			lstImages [intImageIndex].bmpImages = bmpArray ;
		}

		public void Image_SetNew (Bitmap [] bmpArray, ref classSprite_Limb_Images cLimbImages)
		{
			//Make Sure Size Array Maintains Right Size...
			if ( bmpArray.Length != cSprite.NumImagesPerQuadrant*4 )
			{
				System.Array.Resize (ref bmpArray, cSprite.NumImagesPerQuadrant*4) ;
			}
			// Same as the index overload, but writes into the given set object directly.
			cLimbImages.bmpImages = bmpArray ;
		}

		public string Name
		{
			get{return strLimbName ;}
			set
			{
				//Check Name...
				classSprite_Limb cRepeat = (classSprite_Limb) cCostumeInfo.cBT_Limbs.Search (value) ;
				if ( cRepeat != null ) 
				{
					if ( cRepeat != this && classSprite.ShowErrorMessages ) MessageBox.Show ("Cannot change limb's name to " + value + " because a limb by that name already exists.") ;
					return ;
				}

				//Set and Resave Changes...
				strLimbName = value ;
				// Collected before the tree is replaced. The tree is keyed by name at insertion,
				// so it is rebuilt from every limb using current names, which gives this limb its
				// new key.
				List<object> lstLimbObjects = cCostumeInfo.cBT_Limbs.Traverse () ;

				if ( cCostumeInfo.cBT_Limbs != null ) cCostumeInfo.cBT_Limbs = null ;

				cCostumeInfo.cBT_Limbs = new BinTree.classBinTree () ;
			
				for ( int i = 0 ; i < lstLimbObjects.Count ; i++ )
				{
					object objLimb = lstLimbObjects [i] ;
					classSprite_Limb cLimb = (classSprite_Limb) objLimb ;
					cCostumeInfo.cBT_Limbs.Insert (ref objLimb, cLimb.Name) ;
				}
			}
		}
		public double DrawAngle
		{
			get{return dblDrawAngle ;}
			set
			{
				dblDrawAngle = value ;
				// Changing the angle also picks the matching cached image into bmpDraw.
				bmpDraw = GetImage (dblDrawAngle) ;
			}
		}
		private double dblDrawAngle ;

		/// <summary>
		/// Returns Image at Spcified Radian Rotation
		/// </summary>
		/// <param name="dblAngle">Radians of desired rotation...</param>
		/// <returns>Image at required rotation...</returns>
		public Bitmap GetImage (double dblAngle)
		{
			// Converts radians to a slot index and reads from the current image set.
			return GetImage (getIndexFromRadian (dblAngle), intImageList_Index) ;
		}
		public Bitmap GetImage (double dblAngle, int intImageListIndex)
		{
			return GetImage (getIndexFromRadian (dblAngle), intImageListIndex) ;
		}
		public Bitmap GetImage (int index, int intImageListIndex)
		{
			//If rotation images are from static files, send back images calculated, otherwise create image on its first request and keep it...
			switch (cSprite.eRotatedLimbImage)
			{
				case classSprite.enuRotatedLimbImage.GenerateOnRequest :
					// For n = 8, index 10 is rotated 10·90/8 = 112.5° from the base image.
					if ( lstImages[intImageListIndex].bmpImages [index] == null ) lstImages[intImageListIndex].bmpImages [index] = Math3.classGraphics.Rotate (lstImages[intImageListIndex].bmpImages[0], getAngleFromIndex (index)) ;
					return lstImages[intImageListIndex].bmpImages [index] ;
			}

			//Otherwise Do Logic to pull apart the appropriate quadrant...
			if ( index < cSprite.NumImagesPerQuadrant )
			{
				return lstImages[intImageListIndex].bmpImages [index] ;
			}
			else if ( index < 2 * cSprite.NumImagesPerQuadrant )
			{
				if ( lstImages[intImageListIndex].bmpImages [index] == null )
				{
					// For n = 8, index 10 copies slot 2 and turns it 270° clockwise, the same as
					// 90° counter-clockwise.
					int intIndex_Quad1 = (index%cSprite.NumImagesPerQuadrant) ;
					lstImages[intImageListIndex].bmpImages[index] = new Bitmap (lstImages[intImageListIndex].bmpImages [intIndex_Quad1]) ;
					lstImages[intImageListIndex].bmpImages[index].RotateFlip (RotateFlipType.Rotate270FlipNone) ;
				}
				return lstImages [intImageListIndex].bmpImages [index] ;
			}
			else if ( index < 3 * cSprite.NumImagesPerQuadrant )
			{
				if ( lstImages [intImageListIndex].bmpImages [index] == null )
				{
					// Third quadrant: slot index % n turned 180°.
					int intIndex_Quad1 = (index%cSprite.NumImagesPerQuadrant) ;
					lstImages [intImageListIndex].bmpImages [index] = new Bitmap (lstImages[intImageListIndex].bmpImages [intIndex_Quad1]) ;
					lstImages [intImageListIndex].bmpImages [index].RotateFlip (RotateFlipType.Rotate180FlipNone) ;
				}
				return lstImages [intImageListIndex].bmpImages [index] ;
			}
			else
			{
				if ( lstImages [intImageListIndex].bmpImages [index] == null )
				{
					// Fourth quadrant: for n = 8, index 27 copies slot 3 and turns it 90°
					// clockwise.
					int intIndex_Quad1 = (index%cSprite.NumImagesPerQuadrant) ;
					lstImages [intImageListIndex].bmpImages [index] = new Bitmap (lstImages [intImageListIndex].bmpImages [intIndex_Quad1]) ;
					lstImages [intImageListIndex].bmpImages [index].RotateFlip (RotateFlipType.Rotate90FlipNone) ;
				}
				return lstImages [intImageListIndex].bmpImages [index] ;
			}
		}

		private int getIndexFromRadian (double radian)
		{
			while ( radian < 0 ) radian += (2 * System.Math.PI) ;
			while ( radian > (2 * System.Math.PI) ) radian -= (2 * System.Math.PI) ;
			// The angle is brought into [0, 2π], divided by the step π/(2n), truncated, and
			// wrapped by the current set's length. For n = 8, 1.0 rad gives 1.0/0.19635 = 5.09, so
			// index 5; exactly 2π gives 32 % 32 = 0.
			return (int) ((radian/(Math.PI/(2d*cSprite.NumImagesPerQuadrant))) % lstImages [intImageList_Index].bmpImages.Length) ;
		}
		private double getRadianFromIndex (int index)
		{
			// The inverse step: index × π/(2n) radians.
			return index * (Math.PI/(2d*cSprite.NumImagesPerQuadrant)) ;
		}
		private float getAngleFromIndex (int index)
		{
			// The same step in degrees, so for n = 8 each index is 11.25°.
			return index*90f/cSprite.NumImagesPerQuadrant ;
		}

		public Point ptDrawCenter
		{
			get{return _ptDrawCenter ;}
			set{_ptDrawCenter = value ;}
		}
		private Point _ptDrawCenter ;
		/// <summary>
		///  This is the absolute center of rotation...  (ptHingeDraw is where the limb attaches to hinge
		/// </summary>
		public Point ptHingeDrawCenter
		{
			get{return _ptHingeDrawCenter ;}
			set{_ptHingeDrawCenter = value ;}
		}
		private Point _ptHingeDrawCenter ;


		public int ptDrawCenter_X
		{
			// These accessors write the backing field directly. Point is a struct, so setting X
			// through the property would only change a copy.
			get{return _ptDrawCenter.X ;}
			set{_ptDrawCenter.X = value ;}
		}
		public int ptDrawCenter_Y
		{
			get{return _ptDrawCenter.Y ;}
			set{_ptDrawCenter.Y = value ;}
		}
		public Point ptDrawCenter_StandardSize
		{
			get{return _ptDrawCenter_StandardSize ;}
			set{_ptDrawCenter_StandardSize = value ;}
		}
		private Point _ptDrawCenter_StandardSize ;
		/// <summary>
		/// Same direct field access as the ptDrawCenter_X and ptDrawCenter_Y accessors.
		/// </summary>
		public int ptDrawCenter_StandardSize_X
		{
			get{return _ptDrawCenter_StandardSize.X ;}
			set{_ptDrawCenter_StandardSize.X = value ;}
		}
		public int ptDrawCenter_StandardSize_Y
		{
			get{return _ptDrawCenter_StandardSize.Y ;}
			set{_ptDrawCenter_StandardSize.Y = value ;}
		}

		public Bitmap bmpDraw
		{
			get{return _bmpDraw ;}
			set{_bmpDraw = value ;}
		}
		private Bitmap _bmpDraw ;

		public classSprite_Hinge Hinge
		{
			get{return cHinge ;}
			set{cHinge = value ;}
		}
		
		public void Slave_Add (ref classSprite_Limb cSlave_Limb)
		{
			// Requires the slave's hinge to be set already. It is added to this limb's list as is,
			// and the slave and its hinge are pointed at this sprite and this master. The slave is
			// not removed from any earlier master's list.
			lstHinge_Slaves.Add (cSlave_Limb.cHinge) ;
			cSlave_Limb.cSprite = this.cSprite ;
			cSlave_Limb.cHinge.cSprite = this.cSprite ;
			cSlave_Limb.cHinge.Limb_Master = this ;
		}
		public classSprite_Hinge GetSlaveHinge (ref classSprite_Limb cLimbSlave)
		{
			// Matches by reference and returns the first hinge whose slave is the given limb, or
			// null if there is none.
			for ( int i = 0 ; i < lstHinge_Slaves.Count ; i++ ) if ( lstHinge_Slaves [i].Limb_Slave == cLimbSlave ) return lstHinge_Slaves [i] ;
			return null ;
		}

		public classSprite_Limb Copy ()
		{
			// The copy gets a new ID. Its hinge comes from Hinge.Copy and so is relinked by name
			// to the default costume's limbs. Its slave list starts empty for the costume copy to
			// rebuild, and cCostumeInfo is left for the caller.
			classSprite_Limb cLimbCopy = new classSprite_Limb () ;
			cLimbCopy.cSprite = this.cSprite ;
			cLimbCopy.strLimbName = this.strLimbName ;
			cLimbCopy.bolDisplayPosition = this.bolDisplayPosition ;
			cLimbCopy.bolSetDrawPosition = this.bolSetDrawPosition ;
			cLimbCopy.cSprite = this.cSprite ;
			cLimbCopy.dblDrawAngle = this.dblDrawAngle ;
			cLimbCopy.DisplayPosition = this.DisplayPosition ;
			cLimbCopy.Hinge = this.Hinge != null ? this.Hinge.Copy () : null ;
			cLimbCopy.intImageList_Index = this.intImageList_Index ;
			cLimbCopy.lstHinge_Slaves = new List<classSprite_Hinge> () ;
			cLimbCopy.lstImages = new List<classSprite_Limb_Images> () ;
			for ( int i = 0 ; i < lstImages.Count ; i++ )
			{
				classSprite_Limb_Images cLimbImage = lstImages [i].Copy () ;
				cLimbCopy.lstImages.Add (cLimbImage) ;
				object objImages = cLimbImage ;
				// Every copied set, including the unnamed first one, is also indexed by name in
				// the copy's tree.
				cLimbCopy.cBT_LimbImages.Insert (ref objImages, cLimbImage.Name) ;
			}
			// Set after the images are copied, so bmpDraw is taken from the copy's own bitmaps.
			cLimbCopy.DrawAngle = this.DrawAngle ;
			cLimbCopy.ptDrawCenter = new Point (this.ptDrawCenter.X, this.ptDrawCenter.Y) ;
			cLimbCopy.bytOpacity = this.bytOpacity ;
			cLimbCopy._ColorFilter = this._ColorFilter != null ? this._ColorFilter.Copy () : null ;
			
			return cLimbCopy ;
		}
	}
}
