using System;
using System.Linq;
using System.Drawing;

namespace SpriteEditor_2017
{
	public class classAnimation_Frame_LimbData
	{
		private static int intIDCounter = 0;
		/// <summary>
		/// IDs come from a static counter shared by all instances and are unique only within this
		/// process run.
		/// </summary>
		private int _ID = intIDCounter++;
		/// <summary>
		/// ID specifically for this Frame.
		/// All Frames should have uniqueVals IDs in all data describing the Sprite.
		/// </summary>
		public int ID
		{
			get
			{
				return _ID;
			}
		}

		/// <summary>
		/// Reference to Animation.
		/// </summary>
		public classAnimation_Frame cFrame = null;
		private double dblSlaveContactMagnitude_Factor = 1;
		/// <summary>
		/// Contact Magnitude Factor for Slave-Contacts.
		/// </summary>
		public double SlaveContactMagnitude_Factor
		{
			get
			{
				return dblSlaveContactMagnitude_Factor;
			}
			set
			{
				dblSlaveContactMagnitude_Factor = value;
			}
		}

		private double dblAngle = 0;
		/// <summary>
		/// Angle of Limb.
		/// </summary>
		public double Angle
		{
			get
			{
				return dblAngle;
			}
			set
			{
				dblAngle = value;
			}
		}
		private double dblDrawAngle = 0;
		/// <summary>
		/// Drawn Angle of Limb.
		/// </summary>
		public double DrawAngle
		{
			get
			{
				return dblDrawAngle;
			}
			set
			{
				dblDrawAngle = value;
			}
		}
		private bool bolValid = false;
		/// <summary>
		/// invalidates data, revalidates with the assignment of a value.
		/// </summary>
		public bool Valid
		{
			get
			{
				return bolValid;
			}
		}
		private bool bolOverride = false;
		/// <summary>
		/// Override at LimbDraw_Index in parent Animation Frame Override.
		/// </summary>
		public bool Override
		{
			get
			{
				return bolOverride;
			}
			set
			{
				bolOverride = value;
			}
		}
		private Point _ptDrawCenter = new Point();
		/// <summary>
		/// Computed Draw Centre of Limb
		/// </summary>
		public Point ptDrawCenter
		{
			get
			{
				return _ptDrawCenter;
			}
			set
			{
				_ptDrawCenter = value;
				// Only assigning a draw centre sets Valid; nothing in this class clears it again.
				bolValid = true;
			}
		}
		private Point _ptDrawHinge = new Point();
		/// <summary>
		/// Computed Draw Hinge of Limb
		/// </summary>
		public Point ptDrawHinge
		{
			get
			{
				return _ptDrawHinge;
			}
			set
			{
				_ptDrawHinge = value;
			}
		}

		private int _intLimbIndex;
		/// <summary>
		/// Reference to Limb in associated wardrobe.
		/// </summary>
		public int intLimbIndex
		{
			get
			{
				return _intLimbIndex;
			}
			set
			{
				_intLimbIndex = value;
			}
		}

		private int intImageList_Index = 0;
		/// <summary>
		/// Index of Costume in the associated costume wardrobe.
		/// </summary>
		public int ImageList_Index
		{
			// An override index of 0 or more takes precedence over the stored index.
			get
			{
				if (intImageList_Index_Override < 0)
					return intImageList_Index;
				else
					return intImageList_Index_Override;
			}
			set
			{
				if (intImageList_Index != value)
				{
					// An index past the costume list is ignored, so the stored index and name stay
					// unchanged. Needs cFrame, its sprite and a valid intLimbIndex.
					if (value >= cFrame.cSprite.cCostumeInfo_Default.lstLimbs[intLimbIndex].lstImages.Count)
						return;
					intImageList_Index = value % cFrame.cSprite.cCostumeInfo_Default.lstLimbs[intLimbIndex].lstImages.Count;
					// Keeps the name in step with the index, so a later name lookup returns the
					// same costume.
					strImageList_Name = cFrame.cSprite.cCostumeInfo_Default.lstLimbs[intLimbIndex].lstImages[intImageList_Index].Name;
				}
			}
		}
		private int _intImageList_Index_Override = -1;
		/// <summary>
		/// Index of Costume in wardrobe to replace default.
		/// </summary>
		private int intImageList_Index_Override
		{
			get
			{
				return _intImageList_Index_Override;
			}
			set
			{
				_intImageList_Index_Override = value;
			}
		}
		/// <summary>
		/// Index of Costume in wardrobe to replace default.
		/// </summary>
		public void ImageList_Index_Override(int intImageListIndex_New)
		{
			// Out-of-range override values are ignored rather than clamped; use
			// ImageList_Index_Override_Reset to clear an override.
			if (intImageListIndex_New >= 0 && intImageListIndex_New < cFrame.cSprite.cCostumeInfo_Default.lstLimbs[intLimbIndex].lstImages.Count)
				intImageList_Index_Override = intImageListIndex_New;
		}
		/// <summary>
		/// Deletes Override for ImageList_index, thus resets any OverridesTo default costume indices.
		/// </summary>
		public void ImageList_Index_Override_Reset()
		{
			intImageList_Index_Override = -1;
		}

		private String strImageList_Name = "default";
		/// <summary>
		/// Name of Costume in wardrobe.
		/// Default: "default"
		/// </summary>
		public String ImageList_Name
		{
			get
			{
				return strImageList_Name;
			}
			set
			{
				if (String.Compare(strImageList_Name, value) != 0)
				{
					strImageList_Name = value;
					// If no costume has the new name, the index keeps its old value while the name
					// changes.
					resetImageListIndex_byName();
				}
			}
		}

		classAnimation_Frame_LimbData.classColorFilter _colorFilter = new classAnimation_Frame_LimbData.classColorFilter();
		public classAnimation_Frame_LimbData.classColorFilter ColorFilter
		{
			get
			{
				return _colorFilter;
			}
			set
			{
				_colorFilter = value;
			}
		}

		private byte bytOpacity = 255;
		public byte Opacity
		{
			get
			{
				return bytOpacity;
			}
			set
			{
				bytOpacity = value;
			}
		}

		public void resetImageListIndex_byName()
		{
			for (int i = 0; i < cFrame.cSprite.cCostumeInfo_Default.lstLimbs[this.intLimbIndex].lstImages.Count; i++)
			{
				if (String.Compare(this.strImageList_Name, cFrame.cSprite.cCostumeInfo_Default.lstLimbs[this.intLimbIndex].lstImages[i].Name) == 0)
				{
					this.intImageList_Index = i;
					return;
				}
			}
		}

		public classAnimation_Frame_LimbData(ref classAnimation_Frame _cFrame)
		{
			cFrame = _cFrame;
		}
		public classAnimation_Frame_LimbData Copy()
		{
			// Must be called after intLimbIndex is set, because the ImageList_Index setter reads
			// the limb's costume list.
			classAnimation_Frame_LimbData cData = new classAnimation_Frame_LimbData(ref cFrame);

			cData.Angle = this.Angle;
			cData.bolOverride = this.bolOverride;
			cData.bolValid = this.Valid;
			cData.cFrame = this.cFrame;
			cData.DrawAngle = this.DrawAngle;
			cData.intLimbIndex = this.intLimbIndex;
			// This copies the stored index, not the override, and runs range checks; the name and
			// override are then set directly so they match the source exactly.
			cData.ImageList_Index = this.intImageList_Index;
			cData.strImageList_Name = this.strImageList_Name;
			cData._intImageList_Index_Override = this.intImageList_Index_Override;
			cData.Override = this.Override;
			// Assigning the centre sets Valid to true, so Valid is copied again below to keep the
			// source's value.
			cData.ptDrawCenter = this.ptDrawCenter;
			cData.ptDrawHinge = this.ptDrawHinge;
			cData.SlaveContactMagnitude_Factor = this.SlaveContactMagnitude_Factor;
			cData.ColorFilter = this.ColorFilter.Copy();
			cData.Opacity = this.Opacity;
			cData.bolValid = this.Valid;

			return cData;
		}

		public class classColorFilter
		{
			private static int intIDCounter = 0;
			private int _ID = intIDCounter++;
			public int ID
			{
				get
				{
					return _ID;
				}
			}
			public bool Valid = false;
			public Color clr = Color.FromArgb(255, 255, 255);

			public classSprite_Limb cLimb = null;
			public classAnimation_Frame_LimbData.classColorFilter Copy()
			{
				// cLimb and ID are not copied; the clone gets a fresh ID and no limb.
				classAnimation_Frame_LimbData.classColorFilter cClone = new classColorFilter();
				cClone.Valid = Valid;
				cClone.clr = clr;
				return cClone;
			}
		}

	}
}
