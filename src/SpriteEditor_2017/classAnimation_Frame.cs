using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;


namespace SpriteEditor_2017
{
	/// <summary>
	/// Timeline of Sprite for Animation, containing limb draw setup for one frame
	/// </summary>
	public class classAnimation_Frame
	{
		private static int intIDCounter = 0;
		/// <summary>
		/// Counter is static, so IDs are unique only within this run, and a Copy gets a new ID.
		/// </summary>
		private int _intMyID = intIDCounter++;
		/// <summary>
		/// ID specifically for this Frame.
		/// All Frames should have uniqueVals IDs in all data describing the Sprite.
		/// </summary>
		public int intMyId
		{
			get
			{
				return _intMyID;
			}
		}

		#region Frame Drawing Data - Stateful
		public Point ptTL;
		public Point ptBR;

		public Point ptTL_StandardSize;
		public Point ptBR_StandardSize;

		private List<int> _lstDrawSequence = new List<int>();
		/// <summary>
		/// Draw Sequence of all limbs.
		/// Indexed by cLimbs in correct order.
		/// </summary>
		public List<int> lstDrawSequence
		{
			get { return _lstDrawSequence; }
			set { _lstDrawSequence = value; }
		}



		/// <summary>
		/// Reference to Animation.
		/// </summary>
		private classAnimation cAnimation = null;
		/// <summary>
		/// Starting Point for attaching Limb Draw offset
		/// </summary>
		private int intLimb_DrawRelativeTo;
		public int Limb_DrawRelativeTo
		{
			get
			{
				return intLimb_DrawRelativeTo;
			}
			set
			{
				if (intLimb_DrawRelativeTo == value)
					return;
				intLimb_DrawRelativeTo = value;
			}
		}
		/// <summary>
		/// data of all limbs drawn to the frame.
		/// </summary>
		public List<classAnimation_Frame_LimbData> lstData = new List<classAnimation_Frame_LimbData>();

		private bool bolVertical_Mirror = false;
		public bool Vertical_Mirror
		{
			get
			{
				return bolVertical_Mirror;
			}
			set
			{
				bolVertical_Mirror = value;
			}
		}

		private bool _bolHorizontal_Mirror = false;
		public bool Horizontal_Mirror
		{
			get
			{
				return _bolHorizontal_Mirror;
			}
			set
			{
				_bolHorizontal_Mirror = value;
			}
		}

		private bool bolInitialized = false;
		double dblDrawAngle = 0;

		#endregion

		/// <summary>
		/// Actual data to be drawn individually to each frame, but in in sync with each other.
		/// <para>LimbIndex is tied to Parent Animation.</para>
		/// </summary>
		public List<classAnimation_Frame_LimbData> lstDataOverride = new List<classAnimation_Frame_LimbData>();


		private List<classSprite_Limb> _lstOverride = new List<classSprite_Limb>();
		/// <summary>
		/// Replacement limbs for displaying costumes.
		/// </summary>
		public List<classSprite_Limb> lstOverride
		{
			get { return _lstOverride; }
			set { _lstOverride = value; }
		}
		/// <summary>
		/// Reference to Sprite
		/// </summary>
		public classSprite cSprite = null;
		/// <summary>
		/// Minimize later; just indicated, the cache-data needs an update from cSpriteData.cAnimationData changes
		/// </summary>
		public classCache cCache = new classCache();
		public class classCache
		{
			private Bitmap _bmp;
			public Bitmap bmp
			{
				get { return _bmp; }
				set { _bmp = value; }
			}
			public double DrawAngle;
			public double DrawSizeFactor;
			public String strLimbDrawIndex = "";
			public classSprite_CostumeInfo.classDrawData cDrawData = new classSprite_CostumeInfo.classDrawData();
		}
		public string strLimbDrawIndex_CacheTest = "";
		#region Constructors
		public classAnimation_Frame(ref classSprite Sprite)
		{
			cSprite = Sprite;
		}
		#endregion
		public classAnimation Animation
		{
			get
			{
				return cAnimation;
			}
			set
			{
				cAnimation = value;
			}
		}
		
		public void resetTLBR()
		{
			this.ptTL = new Point(0, 0);
			this.ptBR = new Point(0, 0);
			this.ptTL_StandardSize = new Point();
			this.ptBR_StandardSize = new Point();
		}
		/// <summary>
		/// returns null, if no data for the limb is found.
		/// </summary>
		/// <param name="strLimbName"></param>
		/// <returns></returns>
		public classAnimation_Frame_LimbData getData(String strLimbName)
		{
			// Limbs are matched by reference to the default costume's limb, so each entry's
			// intLimbIndex must be a valid index into that list.
			classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);
			for (int i = 0; i < lstData.Count; i++)
			{
				classAnimation_Frame_LimbData cData = lstData[i];
				if (cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex] == cLimb)
					return cData;
			}
			return null;
		}
		/// <summary>
		/// returns null, if no override data for the limb is found.
		/// </summary>
		/// <param name="strLimbName"></param>
		/// <returns></returns>
		public classAnimation_Frame_LimbData getOverrideData(String strLimbName)
		{
			classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);
			for (int i = 0; i < lstDataOverride.Count; i++)
			{
				classAnimation_Frame_LimbData cData = lstDataOverride[i];
				if (cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex] == cLimb)
					return cData;
			}
			return null;
		}

		public bool StandardSizeInitialized
		{
			get
			{
				return bolInitialized;
			}
			set
			{
				bolInitialized = value;
			}
		}

		public double DrawAngle
		{
			get
			{
				return dblDrawAngle;
			}
			set
			{
				if (this.dblDrawAngle != value)
				{
					this.dblDrawAngle = value;
					// Changing the angle marks the standard size as stale, so LimbPos redraws the
					// frame before reading positions.
					this.bolInitialized = false;
				}
			}
		}

		/// <summary>
		/// Mirror setting of a frame.
		/// </summary>

		public enum enuFrameMirror
		{
			ignore,
			none,
			Horizontal,
			Vertical,
			Both,
			_numPixieFrameMirror
		}
		#region parsing

		public static enuFrameMirror eMirrorFromString(String strMirror)
		{
			// An empty string gives none; a null string throws.
			if (strMirror.Length == 0)
				return enuFrameMirror.none;
			char c = strMirror[0];
			// Only the first character counts, and its position in this string equals the enum
			// value, so the string's order must match the enum declaration. Unknown letters give
			// none.
			int n = "inHVB".IndexOf(c);
			if (n >= 0 && n < (int)enuFrameMirror._numPixieFrameMirror)
				return (enuFrameMirror)n;
			return enuFrameMirror.none;
		}

		#endregion
		/// <summary>
		/// Returns the current index of the frame in its Animation.
		/// </summary>
		public int Index
		{
			get
			{
				// Returns -1 if the frame is not in its animation's list, and throws if no
				// animation is set.
				return cAnimation.lstFrames.IndexOf(this);
			}
		}

		public classAnimation_Frame Copy()
		{
			// Mirror flags, draw-relative limb, overrides and Animation are not copied; the copy
			// still has to be inserted into an animation.
			classAnimation_Frame cFrame = new classAnimation_Frame(ref cSprite);
			cFrame.ptTL = new Point(ptTL.X, ptTL.Y);
			cFrame.ptBR = new Point(ptBR.X, ptBR.Y);
			cFrame.ptTL_StandardSize = new Point(ptTL_StandardSize.X, ptTL_StandardSize.Y);
			cFrame.ptBR_StandardSize = new Point(ptBR_StandardSize.X, ptBR_StandardSize.Y);
			for (int i = 0; i < lstData.Count; i++)
			{
				cFrame.lstData.Add(lstData[i].Copy());
			}
			int[] arr = new int[lstDrawSequence.Count];
			lstDrawSequence.CopyTo(arr);
			cFrame.lstDrawSequence.AddRange(arr.ToList());


			return cFrame;
		}
	}
}
