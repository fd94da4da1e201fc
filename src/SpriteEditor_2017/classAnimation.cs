/*
 * Holds one animation of a sprite as an ordered list of frames and edits that list. New frames go
 * in after a given index and are seeded from the frame before them; the very first frame is built
 * from the sprite's default limbs and their current hinge state. Removing a frame shifts the later
 * frames down. ChangeName rebuilds the sprite's animation tree so this animation is keyed by its
 * new name. LimbPos reads a limb's draw center in a frame, drawing the frame first if its
 * standard-size data is not initialized.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SpriteEditor_2017
{
	public class classAnimation
    {
		public String Name;

		public List<classAnimation_Frame> lstFrames = new List<classAnimation_Frame>();
		public classSprite cSprite = null;
		public object tag;

		

		public classAnimation(ref classSprite Sprite)
		{
			cSprite = Sprite;
		}
		/// <summary>
		/// Changes the Name of an Animation and its position in the contained Binary Tree -
		/// nothing else than rebuilding the tree. Should not be called in Draw-calls.
		/// </summary>
		/// <param name="NewName"></param>
		public void ChangeName(String NewName)
		{
			Name = NewName;

			// The tree is traversed before it is replaced, so every animation, this one included,
			// can be reinserted under its current Name; this one then lands under NewName.
			List<Object> objAnimations = cSprite.cBT_Animations.Traverse();

			if (cSprite.cBT_Animations != null)
				cSprite.cBT_Animations = null;
			cSprite.cBT_Animations = new BinTree.classBinTree();

			for (int i = 0; i < objAnimations.Count; i++)
			{
				classAnimation cAnimation = (classAnimation)objAnimations[i];
				// Insert takes the item by ref as object, so a separate object variable is needed.
				Object objAnimation = objAnimations[i];
				cSprite.cBT_Animations.Insert(ref objAnimation, cAnimation.Name);
			}
		}

		/// <summary>
		/// Each frame after intFrame moves down one slot, then the last slot is dropped; with A,B,C
		/// and intFrame 1 the list becomes A,C,C and then A,C. Remove drops the first equal
		/// element, but both copies are the same reference, so the order is unchanged.
		/// </summary>
		public void Frame_Sub(int intFrame)
		{
			if (lstFrames.Count > 0)
			{
				for (int i = intFrame; i < lstFrames.Count - 1; i++)
					lstFrames[i] = lstFrames[i + 1];
			
				lstFrames.Remove(lstFrames[lstFrames.Count - 1]);
			}

		}
		public classAnimation_Frame Frame_Add(int intFrame)
		{
			classAnimation_Frame cFrame = new classAnimation_Frame(ref cSprite);

			return Frame_Add(intFrame, ref cFrame);
		}

		public classAnimation_Frame Frame_Add(int intFrame, ref classAnimation_Frame cFrameNew)
		{
			return Frame_Add(intFrame, ref cFrameNew, true);
		}

		/// <summary>
		/// A null slot is appended and the frames after intFrame move up to make room; the new
		/// frame goes to intFrame+1. With A,B,C and intFrame 0 the list becomes A,B,B,C and then
		/// A,new,B,C.
		/// </summary>
		public classAnimation_Frame Frame_Add(int intFrame, ref classAnimation_Frame cFrameNew, bool bolCopyPrecedingFrame)
		{
			lstFrames.Add(null);
			if (lstFrames.Count > 1)
			{
				classAnimation_Frame cFramePrev;
				for (int i = lstFrames.Count - 2; i > intFrame; i--)
					lstFrames[i + 1] = lstFrames[i];
				cFramePrev = lstFrames[intFrame];
				lstFrames[++intFrame] = cFrameNew;

				// The new frame always takes its top-left from the preceding frame, even when limb
				// data is not copied.
				cFrameNew.ptTL.X = cFramePrev.ptTL.X;
				cFrameNew.ptTL.Y = cFramePrev.ptTL.Y;
				if (bolCopyPrecedingFrame)
				{
					// Each limb entry of the preceding frame is copied field by field into a new
					// entry owned by the new frame. The draw sequence is copied again on each
					// pass, with the same result each time.
					for (int j = 0; j < cFramePrev.lstData.Count; j++)
					{
						classAnimation_Frame_LimbData cData_Src = cFramePrev.lstData[j];
						classAnimation_Frame_LimbData cData = new classAnimation_Frame_LimbData(ref cFrameNew);
						cData.Angle = cData_Src.Angle;
						cData.intLimbIndex = cData_Src.intLimbIndex;
						cData.ptDrawCenter = new Point(cData_Src.ptDrawCenter.X, cData_Src.ptDrawCenter.Y);
						cData.SlaveContactMagnitude_Factor = cData_Src.SlaveContactMagnitude_Factor;
						cData.ImageList_Index = cData_Src.ImageList_Index;
						int[] arr = new int[cFramePrev.lstDrawSequence.Count];
						cFramePrev.lstDrawSequence.CopyTo(arr);
						cFrameNew.lstDrawSequence = arr.ToList();
						cFrameNew.lstData.Add(cData);
						
						classAnimation_Frame_LimbData cDataOverride = new classAnimation_Frame_LimbData(ref cFrameNew);
						cDataOverride.Angle = cData_Src.Angle;
						cDataOverride.intLimbIndex = cData_Src.intLimbIndex;
						cDataOverride.ptDrawCenter = new Point(cData_Src.ptDrawCenter.X, cData_Src.ptDrawCenter.Y);
						cDataOverride.SlaveContactMagnitude_Factor = cData_Src.SlaveContactMagnitude_Factor;
						cDataOverride.ImageList_Index = cData_Src.ImageList_Index;
						cFramePrev.lstDrawSequence.CopyTo(arr);
						cFrameNew.lstDrawSequence = arr.ToList();
					}
				}
			}
			else
			{
				// This branch handles the first frame. The draw sequence lists the default limbs
				// from index 1 onward, skipping null entries, and ends with the do-not-draw
				// marker.
				cFrameNew.lstDrawSequence.Clear();
				for (int limbSrcIndex = 1; limbSrcIndex < cSprite.cCostumeInfo_Default.lstLimbs.Count; limbSrcIndex++)
				{
					classSprite_Limb cLimb = cSprite.cCostumeInfo_Default.lstLimbs[limbSrcIndex];
					if (cLimb != null)
					{
						int intLimbDrawIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);
						cFrameNew.lstDrawSequence.Add(intLimbDrawIndex);
					}
				}
				//Add end of draw-array sign
				cFrameNew.lstDrawSequence.Add(classSpriteMaker.cLimb_DoNotDraw);
				//add end of data
				for (int limbIndex = 0; limbIndex < cFrameNew.lstDrawSequence.Count; limbIndex++)
				{
					// There is one data entry per draw-sequence slot, marker included, and each
					// entry's limb index is its position in the list.
					classAnimation_Frame_LimbData cData = new classAnimation_Frame_LimbData(ref cFrameNew);
					cData.intLimbIndex = limbIndex;
					cFrameNew.lstData.Add(cData);
				}
				//capture Sprite.
				Frame_Capture(ref cFrameNew);
				// The first frame replaces the null slot added at the top of the method.
				intFrame = 0;
				lstFrames[intFrame] = cFrameNew;
			}
			cFrameNew.Animation = this;

			return cFrameNew;
			
		}
		/// <summary>
		/// Limbs without a hinge keep their existing values. Limbs with a hinge take the angle,
		/// contact factor, draw center and image index from the default costume's limb.
		/// </summary>
		public void Frame_Capture(ref classAnimation_Frame cFrame)
		{
			for (int i = 0; i < cFrame.lstData.Count; i++)
			{
				classAnimation_Frame_LimbData cData = cFrame.lstData[i];
				if (cData != null && cData.intLimbIndex >= 0)
				{
					if (cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].Hinge != null)
					{
						cData.Angle = cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].Hinge.Angle;
						cData.SlaveContactMagnitude_Factor = cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].Hinge.SlaveContact_MagnitudeFactor;
						cData.ptDrawCenter = new Point(cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].ptDrawCenter.X, cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].ptDrawCenter.Y);
						cData.ImageList_Index = cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].intImageList_Index;
					}
				}
			}
		}

		/// <summary>
		/// Adds the Limb Sort Order to the end of every cFrame.lstDrawSequence where bolDoNotDraw is true;
		/// Adds the Limb Sort Order to the beginning of every cFrame.lstDrawSequence where bolDoNotDraw is false;
		/// </summary>
		/// <param name="cLimb"></param>
		/// <param name="bolDoNotDraw"></param>
		public void DrawList_Add(ref classSprite_Limb cLimb, bool bolDoNotDraw)
		{
			// IndexOf gives -1 if the limb is not in the default costume.
			int intIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);
			for (int i = 0; i < lstFrames.Count; i++)
			{
				classAnimation_Frame cFrame = lstFrames[i];
				if (bolDoNotDraw)
				{
					cFrame.lstDrawSequence.Add(intIndex);
				}
				else
				{
					// The list grows by one, then every entry shifts right so the index can go in
					// at the front; [2,3] with index 5 becomes [2,3,-1], then [2,2,3], then
					// [5,2,3].
					cFrame.lstDrawSequence.Add(-1);
					for (int j = cFrame.lstDrawSequence.Count - 2; j >= 0; j--)
					{
						cFrame.lstDrawSequence[j + 1] = cFrame.lstDrawSequence[j];
					}
					cFrame.lstDrawSequence[0] = intIndex;
				}
			}
		}

		/// <summary>
		/// Position of Limb at a certain frame.
		/// </summary>
		/// <param name="strLimbName"></param>
		/// <param name="intFrame"></param>
		/// <returns></returns>
		public Point LimbPos(String strLimbName, int intFrame)
		{
			// A frame index out of range gives (0,0) rather than an exception.
			if (intFrame < 0 || intFrame >= lstFrames.Count)
				return new Point(0, 0);
			classAnimation_Frame cFrame = lstFrames[intFrame];

			//check if all limb size data is valid.
			if (!cFrame.StandardSizeInitialized)
			{
				// The frame is drawn at angle 0 and size 1 so that its standard-size data is
				// filled in before it is read.
				classSpriteData cData = new classSpriteData();
				cData.cAnimationData.cSprite = cFrame.cSprite;
				cData.cAnimationData.cAnimation = cFrame.Animation;
				cData.cAnimationData.intFrameIndex = intFrame;
				cData.cAnimationData.dblDrawAngle = 0;
				cData.cAnimationData.dblDrawSizeFactor = 1;
				cSprite.draw_Animation_Frame(ref cData);
			}



			//get data
			classAnimation_Frame_LimbData cFrameData = cFrame.getData(strLimbName);
			// An unknown limb name gives the frame's standard-size top-left.
			if (cFrameData == null)//null probably means invalid limbname reference
				return cFrame.ptTL_StandardSize;
			return cFrameData.ptDrawCenter;
		}
		public Point LimbPos(ref classSprite_Limb cLimb, int intFrame)
		{
			// A null limb gives an empty point.
			if (cLimb == null)
				return new Point();
			else
				return LimbPos(cLimb.Name, intFrame);
		}
		public Point LimbPos(int intLimbIndex, int intFrame)
		{
			// An index outside the default costume's limb list gives an empty point.
			if (intLimbIndex < 0 || intLimbIndex >= cSprite.cCostumeInfo_Default.lstLimbs.Count)
				return new Point();
			else
				return LimbPos(cSprite.cCostumeInfo_Default.lstLimbs[intLimbIndex].Name, intFrame);
		}
	}
}
