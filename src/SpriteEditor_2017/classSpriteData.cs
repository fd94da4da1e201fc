using System;
using System.Collections.Generic;
using System.Drawing;
using SpriteEditor_2017;

namespace SpriteEditor_2017
{
	/// <summary>
	/// Info struct for Sprite Draw Calls.
	/// </summary>
	public class classSpriteData
	{
		private Point _pt = new Point();
		public Point pt
		{
			get
			{
				return _pt;
			}
			set
			{
				// The field is only replaced when a coordinate differs; assigning an equal point
				// leaves it untouched.
				if (_pt.X != value.X || _pt.Y != value.Y)
				{
					_pt = value;
				}
			}
		}

		/// <summary>
		/// Information that specifies how to draw the Sprite
		/// </summary>
		public classAnimationData cAnimationData = new classAnimationData();
		private classSprite_CostumeInfo _cCostumeInfo = null;
		/// <summary>
		/// Set to restrict rendering to a certain costume wardrobe.
		/// <para>Will default to the cSprite_Animation_Data.cSprite.cCostumeInfo_Default costume data.</para>
		/// </summary>
		public classSprite_CostumeInfo cCostumeInfo
		{
			// A null field falls back to the sprite's default costume, so this getter throws if
			// cAnimationData.cSprite is null and no costume was set.
			get
			{
				if (_cCostumeInfo == null)
					return this.cAnimationData.cSprite.cCostumeInfo_Default;
				return _cCostumeInfo; 
			}
			set { _cCostumeInfo = value; }
		}

		/// <summary>
		/// Actual limb data changes that may occurred during drawing.
		/// </summary>
		public List<classLimbInfo> lstLimbData = new List<classLimbInfo>();

		/// <summary>
		/// Computed Image of the Sprite, before drawing into a paintbrush.
		/// </summary>
		private List<Bitmap> _lstImages = new List<Bitmap>();
		/// <summary>
		/// Computed Image of the Sprite, before drawing into a paintbrush.
		/// </summary>
		public List<Bitmap> lstImages
		{
			get { return _lstImages; }
			set { _lstImages = value; }
		}
		private Bitmap _bmpImage = null;
		/// <summary>
		/// Computed Image of the Sprite, before drawing into a paintbrush.
		/// </summary>
		public Bitmap bmpImage
		{
			get { return _bmpImage; }
			set { _bmpImage = value; }
		}
		/// <summary>
		/// Calculates the pageFrameSprite to be drawn and stored it into the corresponding cache.
		/// </summary>
		public List<Bitmap> Draw()
		{
			List<classSprite_Limb> lstLimbSources = new List<classSprite_Limb>();
			// Without explicit sources, drawing starts from the default costume's master limb
			// only.
			lstLimbSources.Add(this.cAnimationData.cSprite.cCostumeInfo_Default.cLimb_Master);
			return (Draw(lstLimbSources));
		}
		/// <summary>
		/// Requires cAnimation with at least one frame: an empty frame list makes the modulo below
		/// divide by zero.
		/// </summary>
		public List<Bitmap> Draw(List<classSprite_Limb> lstLimbSources)
		{
			classSpriteData cData = this;

			//allow wrap around index access
			cAnimationData.intFrameIndex =(cAnimationData.intFrameIndex % cAnimationData.cAnimation.lstFrames.Count + cAnimationData.cAnimation.lstFrames.Count)% cAnimationData.cAnimation.lstFrames.Count;

			//get frame
			classAnimation_Frame cFrame = cAnimationData.cAnimation.lstFrames[cAnimationData.intFrameIndex];

			// The frame's own mirror flags are saved here because the switch below writes into the
			// shared frame; they are restored once drawing is done.
			bool bolH = cFrame.Horizontal_Mirror;
			bool bolV = cFrame.Vertical_Mirror;

			switch (cAnimationData.eMirror)
			{
				case classAnimation_Frame.enuFrameMirror.Both:
					cFrame.Horizontal_Mirror = true;
					cFrame.Vertical_Mirror = true;
					break;
				case classAnimation_Frame.enuFrameMirror.Horizontal:
					cFrame.Horizontal_Mirror = true;
					cFrame.Vertical_Mirror = false;

					break;
				case classAnimation_Frame.enuFrameMirror.Vertical:
					cFrame.Horizontal_Mirror = false;
					cFrame.Vertical_Mirror = true;
					break;
				case classAnimation_Frame.enuFrameMirror.none:
					cFrame.Horizontal_Mirror = false;
					cFrame.Vertical_Mirror = false;
					break;
				// With ignore, the frame keeps its stored mirror flags.
				case classAnimation_Frame.enuFrameMirror.ignore:
					break;
			}

			// Drawing must happen while the temporary mirror flags are in place, before they are
			// restored below.
			lstImages = cAnimationData.cSprite.draw_Animation_Frame(ref cData, lstLimbSources);
			bmpImage = lstImages.Count > 0 ? lstImages[0] : null;

			//update drawdata
			List<classAnimation_Frame_LimbData> lstLocData = cFrame.lstData;
			// Surplus entries are dropped from the front, so the remaining entries shift to lower
			// indices.
			while (lstLimbData.Count > lstLocData.Count)
				lstLimbData.RemoveAt(0);
			while (lstLimbData.Count < lstLocData.Count)
			{
				// New entries take the default costume limb at the same position, so that costume
				// needs at least as many limbs as the frame has data entries.
				classSprite_Limb cLimb = cAnimationData.cSprite.cCostumeInfo_Default.lstLimbs[this.lstLimbData.Count];
				lstLimbData.Add(new classLimbInfo(ref cData, ref cLimb));
			}
			for (int i = 0; i < lstLimbData.Count; i++)
			{
				lstLimbData[i].ptDrawCenter = lstLocData[i].ptDrawCenter;
				lstLimbData[i].ptDrawHinge = lstLocData[i].ptDrawHinge;
				lstLimbData[i].cLimb = cAnimationData.cSprite.cCostumeInfo_Default.lstLimbs[i];
			}

			//roll back from temporary solution
			cFrame.Horizontal_Mirror = bolH;
			cFrame.Vertical_Mirror = bolV;

			return lstImages;
		}
		
		/// <summary>
		/// for storage for limb changes during rendering.
		/// </summary>
		public class classLimbInfo
		{
			private classSpriteData cSpriteData = null;
			/// <summary>
			/// reference to limb info
			/// </summary>
			public classSprite_Limb cLimb = null;
			private Point _ptDrawCenter = new Point();
			/// <summary>
			/// Computed Draw Center of Limb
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
			public classLimbInfo(ref classSpriteData cSpriteData, ref classSprite_Limb cLimb)
			{
				this.cSpriteData = cSpriteData;
				this.cLimb = cLimb;
			}
		}

		/// <summary>
		/// Info struct for Draw Calls of Animations.
		/// </summary>
		public class classAnimationData
		{
			/// <summary>
			/// Reference to Sprite
			/// </summary>
			public classSprite cSprite;
			/// <summary>
			/// Reference to Animation from cSprite
			/// </summary>
			public classAnimation cAnimation = null;
			/// <summary>
			/// Frame of Animation to be drawn
			/// </summary>
			public int intFrameIndex = 0;
			public List<classAnimation_Override> lstAnimation_Overrides = new List<classAnimation_Override>();
			/// <summary>
			/// Size Multiplier for resulting picture.
			/// </summary>
			public double dblDrawSizeFactor = 1;
			/// <summary>
			/// Angle after drawing
			/// </summary>
			public double dblDrawAngle = 0;
			/// <summary>
			/// Mirror of the Image.
			/// </summary>
			public classAnimation_Frame.enuFrameMirror eMirror = classAnimation_Frame.enuFrameMirror.ignore;
			public string filename;

			/// <summary>
			/// Overrides and eMirror are not carried over; the copy starts with an empty override
			/// list and eMirror set to ignore.
			/// </summary>
			public classAnimationData Copy()
			{
				classAnimationData cData = new classAnimationData();

				cData.cAnimation = cAnimation;
				cData.cSprite = cSprite;
				cData.dblDrawAngle = dblDrawAngle;
				cData.dblDrawSizeFactor = dblDrawSizeFactor;
				cData.filename = filename;
				cData.intFrameIndex = intFrameIndex;

				return cData;
			}
		}



		public classSpriteData(){}

		/// <summary>
		/// Bitmap lists and limb info entries are shared with the original, not duplicated; only
		/// bmpImage, the animation data and the costume info are copied.
		/// </summary>
		public classSpriteData Copy()
		{
			classSpriteData aTarget = new classSpriteData();
			
			aTarget.bmpImage = bmpImage != null ? new Bitmap(bmpImage) : null;
			aTarget.cAnimationData = cAnimationData.Copy();
			// Reading cCostumeInfo may return the sprite default, so the copy always holds an
			// explicit costume even when the original fell back to the default.
			aTarget.cCostumeInfo = cCostumeInfo.Copy();
			aTarget.lstImages = new List<Bitmap>();
			aTarget.lstImages.AddRange(lstImages);
			aTarget.lstLimbData = new List<classLimbInfo>();
			aTarget.lstLimbData.AddRange(lstLimbData);
			aTarget.pt = pt;

			return aTarget;
		}
	}
}
