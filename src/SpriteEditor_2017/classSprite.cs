using System;
using System.Collections.Generic;
using BinTree;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace SpriteEditor_2017
{
    /// <summary>
    /// A sprite made of hinged limbs, grouped into costumes and named animations. The costume at
    /// index 0 is the default costume, and most editing methods act only on it.
    /// </summary>
    public class classSprite
    {
        static int intIDCounter = 0;
        static Point ptZero = new Point();

        public static bool ShowErrorMessages = false;
        public static Math3.classMath3 classMath3 = new Math3.classMath3();
        static Bitmap bmpMasterLimb = null;
        static bool bolEditor = false;
        public static bool bolDebug = false;


        #region Constants
        public const string conDrawSequenceDoNotDraw = "-do-not-draw-"; // actual limb name that will never be drawn
        public const string conDefaultAnimationName = "New Animation";
        public const string conMasterLimb_Name = "MasterLimb";

        #endregion
        //semaphore protection variables
        private System.Threading.Semaphore semDrawAnimation_Frame = new System.Threading.Semaphore(0, 1);

        public int ID
        {
            get
            {
                return intID;
            }
        }
        /// <summary>
        /// IDs come from a static counter that is not synchronized, so sprites built on several
        /// threads at once can share an ID.
        /// </summary>
        int intID = intIDCounter++;
        /// <summary>
        /// costume are variations of the sprite.  For example.  A knight costume with a hat and not a hat, or with a sword or a musical instrument, etc.  
        /// All these costume variations are pushed into an instantiation of this object(sprite) and saved into the file.
        /// </summary>
        public List<classSprite_CostumeInfo> lstCostumeInfo = new List<classSprite_CostumeInfo>();
        public bool TextSprite
        {
            get
            {
                return textSpriteInfo.Valid;
            }
            set
            {
                textSpriteInfo.Valid = value;
            }
        }
        public classTextSpriteInfo textSpriteInfo = new classTextSpriteInfo();
        public object tag = null;
        bool bolDoNotDraw = false; // will cause this entire sprite to be ignored, even if there is a drawsequence entry corresponding to this item
        public bool DoNotDraw
        {
            get
            {
                return bolDoNotDraw;
            }
            set
            {
                bolDoNotDraw = value;
            }
        }

        classSprite_CostumeInfo _cCostumeInfo_Default = null;
        /// <summary>
        /// the original costume of this sprite
        /// </summary>
        public classSprite_CostumeInfo cCostumeInfo_Default
        {
            get
            {
                return this._cCostumeInfo_Default;
            }
        }
        public BinTree.classBinTree cBT_Animations = new BinTree.classBinTree();
        public List<classAnimation> lstAnimations = new List<classAnimation>();

        double _dblDrawSizeFactor = 1;
        /// <summary>
        /// scale factor applied when drawing - only positive values are accepted
        /// </summary>
        public double DrawSizeFactor
        {
            get
            {
                return _dblDrawSizeFactor;
            }
            set
            {
                if (value > 0) _dblDrawSizeFactor = value;
            }
        }

        /// <summary>
        /// Rebuilds the name tree from lstLimbs after the delete, because the tree lookups would
        /// otherwise still find the removed limbs.
        /// </summary>
        public void Limb_Delete(string strLimbName)
        {
            classSprite_Limb cLimb = (classSprite_Limb)cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);
            Limb_Delete(ref cLimb);
            //now recreate the bintree from scratch
            if (cCostumeInfo_Default.cBT_Limbs != null) cCostumeInfo_Default.cBT_Limbs = null;
            cCostumeInfo_Default.cBT_Limbs = new classBinTree();
            for (int intIndex = 0; intIndex < cCostumeInfo_Default.lstLimbs.Count; intIndex++)
            {
                classSprite_Limb limb = cCostumeInfo_Default.lstLimbs[intIndex];
                object limb_reference = limb; //initialize bintree
                cCostumeInfo_Default.cBT_Limbs.Insert(ref limb_reference, limb.Name);
            }
        }
        /// <summary>
        /// Slaves are deleted first, from last to first, so the hinge list being walked is not
        /// disturbed by their removal.
        /// </summary>
        public void Limb_Delete(ref classSprite_Limb cLimb_Delete)
        {
            if (cLimb_Delete == null) return;
            /*
             1.  recalculate all drawsequence lists to accommodate that a limb has been removed from the lstLimbs member of this object.  So all animations and all frames have to go through adjusting draw sequences.  The slot where it was located is eliminated and all draw sequences are adjusted so there is no gap where limb used to reside.
             1a.  animation_framedata_limb name.  This eliminates all references to that limb in the framedata class
             2. remove data from this and all owned animations (including all frames)
             3. remove data from the hinge bintree
             4. master limb references the hinge, which will also have to be cleared
             5. MasterLimb points to limb
             */

            //delete all slave limbs first
            //NOTE - this step doesn't distinguish between the different costumes
            for (int intHinge_Slave_Index = cLimb_Delete.lstHinge_Slaves.Count - 1; intHinge_Slave_Index >= 0; intHinge_Slave_Index--)
            {
                classSprite_Limb limbCurrent = cLimb_Delete.lstHinge_Slaves[intHinge_Slave_Index].Limb_Slave;
                this.Limb_Delete(limbCurrent.Name);
            }

            #region recalculate draw sequences
            // The index must be captured before the removal, because every draw sequence,
            // relative-draw index and frame data index above it shifts down by one.
            int intRemoveIndex = this.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb_Delete);
            this.cCostumeInfo_Default.lstLimbs.Remove(cLimb_Delete);

            for (int intindexAnimation = 0; intindexAnimation < lstAnimations.Count; intindexAnimation++)
            {
                classAnimation animation = lstAnimations[intindexAnimation];
                for (int intindexFrame = 0; intindexFrame < animation.lstFrames.Count; intindexFrame++)
                {
                    classAnimation_Frame frame = animation.lstFrames[intindexFrame];
                    if (frame.Limb_DrawRelativeTo > intRemoveIndex) frame.Limb_DrawRelativeTo--;
                    // Remove deletes only the first matching entry, so a draw sequence that lists
                    // the limb twice keeps the second one.
                    frame.lstDrawSequence.Remove(intRemoveIndex);
                    for (int intindex_Draw_Sequence = 0; intindex_Draw_Sequence < frame.lstDrawSequence.Count; intindex_Draw_Sequence++)
                        if (frame.lstDrawSequence[intindex_Draw_Sequence] > intRemoveIndex) frame.lstDrawSequence[intindex_Draw_Sequence]--;

                    //2a.  remove limb specific data from the frames
                    for (int intDataIndex = 0; intDataIndex < frame.lstData.Count; intDataIndex++)
                    {
                        classAnimation_Frame_LimbData framedata = frame.lstData[intDataIndex];
                        // Removing while walking forward skips the element that moves into the
                        // freed slot, so two neighbouring entries for this limb would leave one
                        // behind.
                        if (framedata.intLimbIndex == intRemoveIndex) frame.lstData.Remove(framedata);
                    }
                    for (int intDataIndex = 0; intDataIndex < frame.lstData.Count; intDataIndex++)
                    {
                        classAnimation_Frame_LimbData framedata = frame.lstData[intDataIndex];
                        if (framedata.intLimbIndex > intRemoveIndex) framedata.intLimbIndex--;
                    }
                }
            }
            #endregion
            //3. remove limb from the hinge bintree.
            //  this is restructured at a higher level.  this part can be skipped

            //4. remove master to slave hinge
            for (int intHinge_Slave_Index = 0; intHinge_Slave_Index < cLimb_Delete.Hinge.Limb_Master.lstHinge_Slaves.Count; intHinge_Slave_Index++)
            {
                if (cLimb_Delete.Hinge.Limb_Master.lstHinge_Slaves[intHinge_Slave_Index].Limb_Slave == cLimb_Delete)
                {
                    classSprite_Hinge hinge = cLimb_Delete.Hinge.Limb_Master.lstHinge_Slaves[intHinge_Slave_Index];
                    cLimb_Delete.Hinge.Limb_Master.lstHinge_Slaves.Remove(hinge);
                    break;
                }
            }

            //5.  if this limb is not the master limb, remove it from the list of limbs
            if (cLimb_Delete != this.cCostumeInfo_Default.cLimb_Master)
                this.cCostumeInfo_Default.lstLimbs.Remove(cLimb_Delete);
        }

        /// <summary>
        /// returns all the slaved limbs (including slaves of slaves of slaves...) for a specified limb name
        /// </summary>
        /// <param name="strLimbName">string limb name to return all the slaves of</param>
        /// <returns>List<string> containing all the slaves of a limb name</returns>
        public List<string> Limb_Slaves_Get(string strLimbName)
        {
            List<string> lstRetVal = new List<string>();
            classSprite_Limb cLimb = (classSprite_Limb)cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);
            //get bintree version of limb name
            if (cLimb == null) return lstRetVal;

            // The shared field is reset on every call, so this method is not re-entrant.
            lstLimbSlavesGetRetVal = new List<classSprite_Limb>();
            Limb_Slaves_Get_Recursion(ref cLimb);
            // Results are sorted by name, not by tree depth.
            var query = lstLimbSlavesGetRetVal.OrderBy(limb => limb.Name);
            lstLimbSlavesGetRetVal = query.ToList();
            for (int intIndex = 0; intIndex < lstLimbSlavesGetRetVal.Count; intIndex++) lstRetVal.Add(lstLimbSlavesGetRetVal[intIndex].Name);
            return lstRetVal;
        }
        List<classSprite_Limb> lstLimbSlavesGetRetVal = null;
        private void Limb_Slaves_Get_Recursion(ref classSprite_Limb cLimb)
        {
            //the whole purpose of this is to get to the bottom most slave limb
            for (int intHinge_Slave_Index = 0; intHinge_Slave_Index < cLimb.lstHinge_Slaves.Count; intHinge_Slave_Index++)
            {
                classSprite_Limb limb = cLimb.lstHinge_Slaves[intHinge_Slave_Index].Limb_Slave;

                lstLimbSlavesGetRetVal.Add(limb); // add this one
                Limb_Slaves_Get_Recursion(ref limb);//get all the slave limbs for this one
            }
        }
        /// <summary>
        /// create a new limb for this sprite
        /// </summary>
        /// <param name="strLimbName">must be unique within this sprite</param>
        /// <param name="bmp">image of the limb</param>
        /// <param name="cMaster">specifies the master limb which is associated through the definition of the hinge</param>
        public void Limb_New(string strLimbName, Bitmap bmp, ref classSprite_Limb cMaster)
        {
            if (bmp == null)
            {
                if (ShowErrorMessages) MessageBox.Show("a bitmap is needed", "bitmap null");
                return;
            }
            // make sure limb with this name doesn't exist
            if (cCostumeInfo_Default.cBT_Limbs.Search(strLimbName) != null)
            {
                if (ShowErrorMessages) MessageBox.Show("Limb " + strLimbName + " is already exists in sprite.  Name of limb must be unique for this sprite.", "name already used");
                return;
            }
            // The master must be the same object that is registered under its name in the default
            // costume, not just another limb with that name.
            classSprite_Limb cCheckIfMaster = (classSprite_Limb)cCostumeInfo_Default.cBT_Limbs.Search(cMaster.Name);
            if (cMaster != cCheckIfMaster)
            {
                if (ShowErrorMessages) MessageBox.Show("Master limb :" + cMaster.Name + " not found.");
                return;
            }

            classSprite sprite = this;
            classSprite_Limb limb = classSprite_Limb.New(strLimbName, ref sprite, bmp); // limb references sprite, hinge references limb
            limb.Hinge = new classSprite_Hinge(ref sprite, ref limb, ref cMaster); // hinge references limb, master limb

            limb.Hinge.SlaveContact_MagnitudeFactor = 1;
            limb.Hinge.Limb_Master = cMaster;
            limb.Hinge.Limb_Slave = limb;
            limb.Hinge.Limb_Master.Slave_Add(ref limb);
            //add limb to all animations
            for (int index_animation = 0; index_animation < lstAnimations.Count; index_animation++)
            {
                classAnimation animation = lstAnimations[index_animation];
                animation.DrawList_Add(ref limb, true);

                for (int intindex_frame = 0; intindex_frame < animation.lstFrames.Count; intindex_frame++)
                {
                    classAnimation_Frame frame = animation.lstFrames[intindex_frame];
                    classAnimation_Frame_LimbData data = new classAnimation_Frame_LimbData(ref frame);
                    data.Angle = 0;
                    // IndexOf is -1 here unless classSprite_Limb.New has already added the limb to
                    // lstLimbs.
                    data.intLimbIndex = this.cCostumeInfo_Default.lstLimbs.IndexOf(limb);
                    data.ptDrawCenter = new Point(); ;
                    data.SlaveContactMagnitude_Factor = 1;
                    frame.lstData.Add(data);
                }
            }

        }
        /// <summary>
        /// Create a new text limb for this sprite. this limb is attached to a crane limb.  If the crane limbs do not exist in this sprite they are created.  A set of text animations is created as well.
        /// </summary>
        /// <param name="strText">text of the limb, also its name</param>
        /// <param name="fnt">font of the text</param>
        /// <param name="clrForeColor">foreground color of the characters</param>
        public void Limb_New(string strText, Font fnt, Color clrForeColor)
        {
            Limb_New(strText, fnt, clrForeColor, Color.Black);
        }
        public void Limb_New(string strText, Font fnt, Color clrForeColor, Color clrTransparentColor)
        {

            // make sure limb with this name doesn't exist
            if (cCostumeInfo_Default.cBT_Limbs.Search(strText) != null)
            {
                if (ShowErrorMessages) MessageBox.Show("Limb " + strText + " is already exists in sprite.  Name of limb must be unique for this sprite.", "name already used");
                return;
            }
            // Marks the whole sprite as a text sprite before the limb is created.
            TextSprite = true;
            #region Find Master
            classSprite_Limb cMaster = this.cCostumeInfo_Default.cLimb_Master;
            #endregion
            #region Find Crane - if crane doesn't exist, create it
            classSprite_Limb cCrane = (classSprite_Limb)cCostumeInfo_Default.cBT_Limbs.Search("Crane");
            if (cCrane == null)
            {
                Bitmap bmp = new Bitmap(3, 3); //only store reference to crane, no movement, no drawing.  Don't really need a bitmap at all
                this.Limb_New("Crane", bmp, ref cCostumeInfo_Default.cLimb_Master);
                // Takes the last limb in the list as the crane, which relies on Limb_New appending
                // it at the end.
                cCrane = cCostumeInfo_Default.lstLimbs[cCostumeInfo_Default.lstLimbs.Count - 1]; // just created this limb
                cCrane.Hinge.Contact.Slave.Magnitude = 100;
                cCrane.Hinge.Angle = 0;
            }
            #endregion
            #region Find CraneAxis - if CraneAxis doesn't exist, create it
            classSprite_Limb cCraneAxis = (classSprite_Limb)cCostumeInfo_Default.cBT_Limbs.Search("CraneAxis");
            if (cCraneAxis == null)
            {
                Bitmap bmp = new Bitmap(3, 3);
                Limb_New("CraneAxis", bmp, ref cCrane);
                cCraneAxis = (classSprite_Limb)cCostumeInfo_Default.cBT_Limbs.Search("CraneAxis");
            }
            #endregion
            #region 4 generate bitmap
            classSprite sprite = this;
            Size sizeText = TextRenderer.MeasureText(strText, fnt);
            Bitmap bmpText = new Bitmap(sizeText.Width, sizeText.Height);
            using (Graphics gr = Graphics.FromImage(bmpText))
            {
                gr.FillRectangle(new SolidBrush(clrTransparentColor), new RectangleF(0, 0, bmpText.Width, bmpText.Height));
                gr.DrawString(strText, fnt, new SolidBrush(clrForeColor), new Point(0, 0));

            }
            #endregion
            #region Create Limb and Initialize
            classSprite_Limb limb = classSprite_Limb.New(strText, ref sprite, bmpText); // limb references sprite, hinge references limb
            limb.Hinge = new classSprite_Hinge(ref sprite, ref limb, ref cCraneAxis); // hinge references limb, master limb

            limb.Hinge.SlaveContact_MagnitudeFactor = 1;
            limb.Hinge.Limb_Master = cCraneAxis;
            limb.Hinge.Limb_Slave = limb;
            limb.Hinge.Limb_Master.Slave_Add(ref limb);
            classSpriteData cSpriteData_DesignData = new classSpriteData();
            cSpriteData_DesignData.cAnimationData.cSprite = this;
            #endregion
            #region Add Limb to all animations
            //add limb to all animations
            for (int index_animation = 0; index_animation < lstAnimations.Count; index_animation++)
            {
                classAnimation animation = lstAnimations[index_animation];
                cSpriteData_DesignData.cAnimationData.cAnimation = animation;
                animation.DrawList_Add(ref limb, true);

                for (int intindex_frame = 0; intindex_frame < animation.lstFrames.Count; intindex_frame++)
                {
                    classAnimation_Frame frame = animation.lstFrames[intindex_frame];
                    classAnimation_Frame_LimbData data = new classAnimation_Frame_LimbData(ref frame);
                    data.Angle = 0;
                    data.intLimbIndex = this.cCostumeInfo_Default.lstLimbs.IndexOf(limb);
                    data.ptDrawCenter = new Point(); ;
                    data.SlaveContactMagnitude_Factor = 1;
                    frame.lstData.Add(data);
                }
            }
            #endregion
            #region Create text animation sequence
            List<classTextAnimation> lstTextAnimations = new List<classTextAnimation>();
            // Each text animation has 64 frames. A spin delta of -2π/64 turns the text a full
            // clockwise circle over one pass, and the x2 and x4 variants turn it two and four
            // times.
            int intIterations = 64;
            lstTextAnimations.Add(new classTextAnimation(strText, 0, 0, 0, 0, 0, 0, 0, 0, 0)); //single pass
            //spin clockwise - magnitude 1
            lstTextAnimations.Add(new classTextAnimation(strText + " spin Clockwise x1", intIterations, 0, -2 * Math.PI / intIterations, 0, 0, 0, 0, 0, 0));
            //spin counterclockwise - magnitude 1
            lstTextAnimations.Add(new classTextAnimation(strText + " spin CounterClockwise x1", intIterations, 0, 2 * Math.PI / intIterations, 0, 0, 0, 0, 0, 0));
            //spin clockwise - magnitude 2
            lstTextAnimations.Add(new classTextAnimation(strText + " spin Clockwise x2", intIterations, 0, -4 * Math.PI / intIterations, 0, 0, 0, 0, 0, 0));
            //spin counterclockwise - magnitude 2
            lstTextAnimations.Add(new classTextAnimation(strText + " spin CounterClockwise x2", intIterations, 0, 4 * Math.PI / intIterations, 0, 0, 0, 0, 0, 0));
            //spin clockwise - magnitude 4
            lstTextAnimations.Add(new classTextAnimation(strText + " spin Clockwise x4", intIterations, 0, -8 * Math.PI / intIterations, 0, 0, 0, 0, 0, 0));
            //spin counterclockwise - magnitude 4
            lstTextAnimations.Add(new classTextAnimation(strText + " spin CounterClockwise x4", intIterations, 0, 8 * Math.PI / intIterations, 0, 0, 0, 0, 0, 0));


            //clockwise slice down .1
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .1", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 0.1, 0)); //the (.1) stays constant over the entire animation
            // This second animation has the same name as the one before it and a single iteration.
            // The frame loop below still runs intIterations times, with the angle fixed at -π/2.
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .1", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 0.1, 0)); //reset text to its original position

            //clockwise slice down .2
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .2", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 0.2, 0));
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .2", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 0.2, 0));

            //clockwise slice down .3
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .3", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 0.3, 0));
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .3", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 0.3, 0));

            //clockwise slice down .4
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .4", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 0.4, 0));
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .4", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 0.4, 0));

            //clockwise slice down .5
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .5", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 0.5, 0));
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .5", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 0.5, 0));

            //clockwise slice down .6
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .6", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 0.6, 0));
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .6", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 0.6, 0));

            //clockwise slice down .7
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .7", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 0.7, 0));
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .7", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 0.7, 0));

            //clockwise slice down .8
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .8", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 0.8, 0));
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .8", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 0.8, 0));

            //clockwise slice down .9
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .9", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 0.9, 0));
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane .9", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 0.9, 0));

            //clockwise slice down 1.0
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane 1.0", intIterations, Math.PI / 2, 0, 0, 0, 0, 0, 1.0, 0));
            lstTextAnimations.Add(new classTextAnimation(strText + " Crane 1.0", 1, -Math.PI / 2, 0, 0, 0, 0, 0, 1.0, 0));

            #endregion
            #region Create text animation whose name is limb name
            #region Begin Animation Creation
            classSpriteData cSpriteData = cSpriteData_DesignData;
            classSprite cPersonalizedSprite = this;
            cSpriteData.cAnimationData.cSprite = cPersonalizedSprite;
            #endregion
            while (lstTextAnimations.Count > 0)
            {
                #region generate next text animation
                classTextAnimation animationInfo = lstTextAnimations[0];
                lstTextAnimations.RemoveAt(0);
                classAnimation cCurrentAnimation = Animation_New(animationInfo.Name);
                // Animation_New adds a default first frame, which is cleared so the frame list
                // holds only the generated frames.
                cCurrentAnimation.lstFrames.Clear();
                cSpriteData.cAnimationData.cAnimation = cCurrentAnimation;
                //overrides - draw angle, draw size factor
                cSpriteData.cAnimationData.dblDrawAngle = 0;
                cSpriteData.cAnimationData.dblDrawSizeFactor = 1;
                int intIndexMaster = this.cCostumeInfo_Default.lstLimbs.IndexOf(cCostumeInfo_Default.cLimb_Master);
                int intIndexCrane = this.cCostumeInfo_Default.lstLimbs.IndexOf(cCrane);
                int intIndexText = this.cCostumeInfo_Default.lstLimbs.IndexOf(limb);
                for (int intCounter = 0; intCounter < intIterations; intCounter++)
                {
                    #region Create Text Animation Frames
                    classAnimation_Frame frame = new classAnimation_Frame(ref cPersonalizedSprite);
                    frame.lstDrawSequence.Add(intIndexText);
                    // The text limb is drawn first and the -1 ends the sequence, so the limbs
                    // added after it are never drawn.
                    frame.lstDrawSequence.Add(classSpriteMaker.cLimb_DoNotDraw); //do not draw
                    classAnimation_Frame_LimbData dataMaster = new classAnimation_Frame_LimbData(ref frame);
                    classAnimation_Frame_LimbData dataCrane = new classAnimation_Frame_LimbData(ref frame);
                    for (int intIndexLimb = 0; intIndexLimb < this.cCostumeInfo_Default.lstLimbs.Count; intIndexLimb++)
                    {
                        if (intIndexLimb != intIndexMaster && intIndexLimb != intIndexText) frame.lstDrawSequence.Add(intIndexLimb);
                        if (intIndexLimb == intIndexText)
                        {
                            classAnimation_Frame_LimbData dataText = new classAnimation_Frame_LimbData(ref frame);
                            dataText.Angle = animationInfo.LimbAngleStart + animationInfo.LimbAngleDelta * intCounter;
                            dataText.intLimbIndex = intIndexLimb;
                            dataText.ptDrawCenter = new Point();
                            dataText.SlaveContactMagnitude_Factor = animationInfo.LimbMagnitudeStart + animationInfo.LimbMagnitudeDelta * intCounter;
                            frame.lstData.Add(dataText);
                        }
                        else if (intIndexLimb == intIndexCrane)
                        {
                            classAnimation_Frame_LimbData dataMagnet = new classAnimation_Frame_LimbData(ref frame);
                            dataMagnet.Angle = animationInfo.CraneAngleStart + animationInfo.CraneAngleDelta * intCounter;
                            dataMagnet.intLimbIndex = intIndexLimb;
                            dataMagnet.ptDrawCenter = new Point();
                            dataMagnet.SlaveContactMagnitude_Factor = animationInfo.CraneMagnitudeStart + animationInfo.CraneMagnitudeDelta * intCounter;
                            frame.lstData.Add(dataMagnet);
                        }
                        else //all other limbs = 0 data - do not additionally override
                        {
                            classAnimation_Frame_LimbData dataMagnet = new classAnimation_Frame_LimbData(ref frame);
                            dataMagnet.Angle = 0;
                            dataMagnet.intLimbIndex = intIndexLimb;
                            dataMagnet.ptDrawCenter = new Point();
                            // A magnitude factor of 0 puts other limbs on their hinge point.
                            dataMagnet.SlaveContactMagnitude_Factor = 0; //stay put
                            frame.lstData.Add(dataMagnet);
                        }
                    }
                    frame.Limb_DrawRelativeTo = cMaster.intMyIndex; //these text animations are relative to master limb and not crane limb
                    cCurrentAnimation.lstFrames.Add(frame);

                    #endregion
                }
                #endregion
            }

            #endregion
        }


        string strSpriteName = "";
        public string Name
        {
            get
            {
                return strSpriteName;
            }
            set
            {
                if (string.Compare(strSpriteName, value) != 0)
                {
                    for (int intCostume_Index = 0; intCostume_Index < this.lstCostumeInfo.Count; intCostume_Index++)
                        this.lstCostumeInfo[intCostume_Index].lstLimbs[0].Name = conMasterLimb_Name;
                    strSpriteName = value;
                }
            }
        }
        int intNumImagesPerQuadrant = classSpriteMaker.conNumImagesPerQuadrant;
        /// <summary>
        /// number of pie slices concentric about the 4 quadrants of the graph with respect to drawing center - should be a power of 2
        /// </summary>
        public int NumImagesPerQuadrant
        {
            get
            {
                return intNumImagesPerQuadrant;
            }
            set
            {
                // Changing the count rebuilds each image array at four times the new size and
                // keeps only the unrotated image at index 0.
                if (intNumImagesPerQuadrant != value)
                {
                    intNumImagesPerQuadrant = value;
                    for (int intLimbIndex = 0; intLimbIndex < cCostumeInfo_Default.lstLimbs.Count; intLimbIndex++)
                    {
                        classSprite_Limb cLimb = cCostumeInfo_Default.lstLimbs[intLimbIndex];
                        for (int intImagesIndex = 0; intImagesIndex < cLimb.lstImages.Count; intImagesIndex++)
                        {
                            classSprite_Limb.classSprite_Limb_Images images = cLimb.lstImages[intImagesIndex];
                            Bitmap bmpImage_first_image = images.bmpImages[0];
                            //resize the array
                            images.bmpImages = new Bitmap[intNumImagesPerQuadrant * 4];
                            //set the first images back to the original since it was wiped out with new construction
                            images.bmpImages[0] = bmpImage_first_image;
                            classSprite_Limb.GenerateFirstQuadrantImages(ref images, intNumImagesPerQuadrant);
                        }

                    }
                }
            }
        }
        bool bolUseRAMCache = true;
        public bool UseRamCache
        {
            get
            {
                return bolUseRAMCache;
            }
            set
            {
                bolUseRAMCache = value;
            }
        }

        public enum enuRotatedLimbImage
        {
            SaveToFile, GenerateAtLoadTime, GenerateOnRequest,
            _numRotatedLimbImage
        };

        enuRotatedLimbImage _eRotatedLimbImage = enuRotatedLimbImage.SaveToFile;
        public enuRotatedLimbImage eRotatedLimbImage
        {
            get
            {
                return this._eRotatedLimbImage;
            }
            set
            {
                if (this._eRotatedLimbImage != value)
                {
                    this._eRotatedLimbImage = value;
                    switch (this._eRotatedLimbImage)
                    {
                        case enuRotatedLimbImage.SaveToFile:
                        case enuRotatedLimbImage.GenerateAtLoadTime:
                            Limbs_RotatedImages_Generate();
                            break;
                        case enuRotatedLimbImage.GenerateOnRequest:

                            Limbs_RotatedImages_Delete();
                            break;

                    }
                }
            }
        }

        private void Limbs_RotatedImages_Delete()
        {
            //remove all rotate images
            for (int intCostume_Index = 0; intCostume_Index < this.lstCostumeInfo.Count; intCostume_Index++)
            {
                classSprite_CostumeInfo cCostumeInfo = this.lstCostumeInfo[intCostume_Index];
                for (int intLimbIndex = 0; intLimbIndex < cCostumeInfo.lstLimbs.Count; intLimbIndex++)
                {
                    classSprite_Limb cLimb = cCostumeInfo.lstLimbs[intLimbIndex];


                    for (int intImagesIndex = 0; intImagesIndex < cLimb.lstImages.Count; intImagesIndex++)
                    {

                        classSprite_Limb.classSprite_Limb_Images images = cLimb.lstImages[intImagesIndex];


                        // Index 0 is kept as the source image, so the rotations can be generated
                        // again later.
                        for (int intImageIndex = 1; intImageIndex < images.bmpImages.Length; intImageIndex++)
                        {
                            //remove all but first one
                            if (images.bmpImages[intImageIndex] != null)
                            {
                                images.bmpImages[intImageIndex].Dispose();
                                images.bmpImages[intImageIndex] = null;
                            }
                        }
                    }
                }
            }
        }
        public void Limbs_RotatedImages_Generate()
        {
            for (int intCostume_Index = 0; intCostume_Index < this.lstCostumeInfo.Count; intCostume_Index++)
            {
                classSprite_CostumeInfo cCostumeInfo = this.lstCostumeInfo[intCostume_Index];
                for (int intLimbIndex = 0; intLimbIndex < cCostumeInfo.lstLimbs.Count; intLimbIndex++)
                {
                    classSprite_Limb cLimb = cCostumeInfo.lstLimbs[intLimbIndex];
                    for (int intImagesIndex = 0; intImagesIndex < cLimb.lstImages.Count; intImagesIndex++)
                    {
                        classSprite_Limb.classSprite_Limb_Images images = cLimb.lstImages[intImagesIndex];
                        // Only the first quadrant is generated. For example, with 32 images per
                        // quadrant the step is 90/32 = 2.8125 degrees.
                        float sngRotate = 90f / NumImagesPerQuadrant;
                        for (int intqIndex = 1; intqIndex < this.NumImagesPerQuadrant; intqIndex++) images.bmpImages[intqIndex] = Math3.classGraphics.Rotate(images.bmpImages[0], sngRotate * intqIndex);
                    }
                }
            }
        }


        #region constructors
        /// <summary>
        /// Create new sprite.  automatically initializes master limb and loaded animation for standing still
        /// </summary>
        /// <param name="name">name of the sprite</param>
        public classSprite(string name)
        {
            // The semaphore starts with a count of 0, so this single release lets the first draw
            // call run.
            semDrawAnimation_Frame.Release();

            // The master limb bitmap is static and shared by every sprite, and it is built once,
            // on first use.
            if (bmpMasterLimb == null)
            {
                string strText = "M"; // character drawn as the image of the master limb

                Font font = new Font("courier", 12, FontStyle.Regular);
                Size sz = TextRenderer.MeasureText(strText, font);
                bmpMasterLimb = new Bitmap(sz.Width, sz.Height);

                using (Graphics gr = Graphics.FromImage(bmpMasterLimb))
                {
                    gr.FillRectangle(Brushes.White, new Rectangle(ptZero, sz));
                    gr.DrawString(strText, font, Brushes.Black, ptZero);
                }

            }

            strSpriteName = name;
            classSprite sprite = this;
            this._cCostumeInfo_Default = new classSprite_CostumeInfo(name);
            lstCostumeInfo.Add(_cCostumeInfo_Default);
            //create master limb

            if (cCostumeInfo_Default.cBT_Limbs != null) cCostumeInfo_Default.cBT_Limbs = null;

            cCostumeInfo_Default.cBT_Limbs = new BinTree.classBinTree(); //initialize bintrees
            // The master limb is created first so that it lands at index 0, which the Name setter
            // relies on.
            cCostumeInfo_Default.cLimb_Master = classSprite_Limb.New(conMasterLimb_Name, ref sprite, bmpMasterLimb); //first limb is _always_ the master limb

            //create a sample animation in the "stand still" position
            Animation_New(conDefaultAnimationName);
        }

        #endregion
        public void Animation_Delete(string strAnimation_Name)
        {
            classAnimation cAnimation_Delete = (classAnimation)cBT_Animations.Search(strAnimation_Name);
            Animation_Delete(ref cAnimation_Delete);
        }
        public void Animation_Delete(ref classAnimation animation)
        {
            if (animation == null) return;
            lstAnimations.Remove(animation);

            // The animation tree is rebuilt from the list after a delete.
            if (cBT_Animations != null) cBT_Animations = null;
            cBT_Animations = new BinTree.classBinTree();
            for (int intReinsert = 0; intReinsert < lstAnimations.Count; intReinsert++)
            {
                classAnimation animation_current = lstAnimations[intReinsert];
                object animation_reference = animation_current;
                cBT_Animations.Insert(ref animation_reference, animation_current.Name);
            }
        }
        /// <summary>
        /// create new animation for this sprite
        /// </summary>
        /// <param name="strAnimation_Name">must be unique</param>
        /// <returns>newly created animation</returns>
        public classAnimation Animation_New(string strAnimation_Name)
        {
            return Animation_New(strAnimation_Name, null);
        }
        public classAnimation Animation_New(string strAnimation_Name, List<int> lstDrawSequence)
        {
            classSprite sprite = this;
            classAnimation animation = new classAnimation(ref sprite);
            //x. set name
            animation.Name = strAnimation_Name;

            //x. add animation to animations list and bintree
            lstAnimations.Add(animation);
            object animation_reference = animation;
            cBT_Animations.Insert(ref animation_reference, animation.Name);

            //x. add first frame
            animation.Frame_Add(0);
            // Every animation after the first copies the draw sequence of the first animation, or
            // takes the given list. The loop runs over the first animation's sequence length, so a
            // given list must be at least that long.
            if (lstAnimations.Count > 1)
            {
                //new animation - start off with the draw sequence of the first animation (or the given one)
                animation.lstFrames[0].lstDrawSequence.Clear();
                for (int intDrawSequenceIndex = 0; intDrawSequenceIndex < lstAnimations[0].lstFrames[0].lstDrawSequence.Count; intDrawSequenceIndex++)
                {
                    animation.lstFrames[0].lstDrawSequence.Add((lstDrawSequence != null ? lstDrawSequence[intDrawSequenceIndex] : lstAnimations[0].lstFrames[0].lstDrawSequence[intDrawSequenceIndex]));
                }
            }
            // Sorting the list changes the order of lstAnimations, so lstAnimations[0] is the
            // first animation by name, not the oldest.
            AlphabetizeAnimations();
            return animation;

        }
        public void AlphabetizeAnimations()
        {
            var query = lstAnimations.OrderBy(animation => animation.Name);
            lstAnimations = query.ToList();
        }
        #region Bitmap Drawing - Sequentially Overlapping Frames with draw angles and external overrides
        /// <summary>
        /// copies the frame data into the override data and applies the animation overrides of the sprite data.
        /// lstDrawSequence is a list of indexes of sprite.lstLimbs.  For each member of the list, that listed limb is drawn onto the bitmap image.
        /// Limbs that are to be skipped in a given animation have an index of -1.
        /// </summary>
        /// <param name="cSpriteData"></param>
        private void setFrameAnimationVariables(ref classSpriteData cSpriteData)
        {
            classAnimation cAnimation = cSpriteData.cAnimationData.cAnimation;
            // Throws if intFrameIndex is out of range: draw_Animation_Frame clamps it before this
            // is called, so other callers must keep it within lstFrames.Count.
            classAnimation_Frame cFrame = cAnimation.lstFrames[cSpriteData.cAnimationData.intFrameIndex];
            // The override list is rebuilt from a fresh copy of lstData on every draw, so override
            // values from an earlier call never carry over into the next frame.
            cFrame.lstDataOverride.Clear();
            for (int intindex = 0; intindex < cFrame.lstData.Count; intindex++)
            {
                cFrame.lstDataOverride.Add(cFrame.lstData[intindex].Copy());
            }
            cFrame.strLimbDrawIndex_CacheTest = "";
            if (cAnimation != null && cFrame != null)
            {

                List<int> lstLimbs_Claimed = new List<int>();
                // Overrides are walked from last to first and each limb is claimed only once, so
                // the override latest in the list wins for any limb that several overrides touch.
                for (int intIndex = cSpriteData.cAnimationData.lstAnimation_Overrides.Count - 1; intIndex >= 0; intIndex--)
                {
                    //overlap animation over the frame data
                    classAnimation_Override animation_override = cSpriteData.cAnimationData.lstAnimation_Overrides[intIndex];
                    classAnimation cAnimation_override = animation_override.cAnimation;
                    classAnimation_Frame cFrame_Override = cAnimation_override.lstFrames[animation_override.FrameIndex];
                    for (int intIndex_LimbsOverride = 0; intIndex_LimbsOverride < cFrame_Override.lstOverride.Count; intIndex_LimbsOverride++)
                    {
                        classSprite_Limb limb = cFrame_Override.lstOverride[intIndex_LimbsOverride];
                        if (!lstLimbs_Claimed.Contains(limb.intMyIndex))
                        {
                            lstLimbs_Claimed.Add(limb.intMyIndex);
                            classAnimation_Frame_LimbData leFramedata_Source = cFrame_Override.getData(limb.Name);
                            // The override frame's data is matched by list position, which assumes
                            // both frames keep lstData in the same limb order; when the source is
                            // not found, IndexOf gives -1 and the limb is skipped.
                            int intLocationOfFrameData = cFrame_Override.lstData.IndexOf(leFramedata_Source);

                            if (intLocationOfFrameData >= 0)
                            {
                                classAnimation_Frame_LimbData leFramedata_Override = cFrame.lstDataOverride[intLocationOfFrameData];
                                leFramedata_Override.Angle = leFramedata_Source.Angle;
                                leFramedata_Override.ImageList_Index = leFramedata_Source.ImageList_Index;
                                leFramedata_Override.SlaveContactMagnitude_Factor = leFramedata_Source.SlaveContactMagnitude_Factor;

                            }
                        }
                    }
                }

            }
        }

        private bool bolDrawAnimationFrame = false;

        /// <summary>
        /// internal create frame sized bitmap
        /// </summary>
        /// <param name="cSpriteData"></param>
        /// <returns></returns>
        public Bitmap draw_Animation_Frame(ref classSpriteData cSpriteData)
        {
            List<classSprite_Limb> lstSource = new List<classSprite_Limb>();
            lstSource.Add(cCostumeInfo_Default.cLimb_Master);
            List<Bitmap> lstBitmaps = draw_Animation_Frame(ref cSpriteData, lstSource);
            if (lstBitmaps.Count > 0) return lstBitmaps[0];
            else return null;

        }
        /// <summary>
        /// create a list of bitmaps where each bitmap contains a source limb and all its slaves
        /// </summary>
        /// <param name="cSpriteData"></param>
        /// <param name="lstLimbSources"></param>
        /// <returns>Bitmaps in the same order as the limbs in lstLimbSources</returns>
        public List<Bitmap> draw_Animation_Frame(ref classSpriteData cSpriteData, List<classSprite_Limb> lstLimbSources)
        {

            // Re-entrant calls get an empty list rather than blocking on the semaphore, so callers
            // must be ready for zero bitmaps.
            if (bolDrawAnimationFrame) return new List<Bitmap>();
            // The semaphore is created with a count of 0 and the constructor releases it once, so
            // only one draw runs at a time; every return path below has to release it again.
            semDrawAnimation_Frame.WaitOne();
            bolDrawAnimationFrame = true;
            try
            {
                List<classSprite_Limb> lstLimbs_Drawn = new List<classSprite_Limb>();
                List<Bitmap> lstRetVal = new List<Bitmap>();
                #region Prepass Ingest Final Overrides
                // Throws if the sprite has no animations, because index 0 is read without a check.
                if (cSpriteData.cAnimationData.cAnimation == null) cSpriteData.cAnimationData.cAnimation = cSpriteData.cAnimationData.cSprite.lstAnimations[0]; //take first one in list if none is given
                classAnimation cAnimation = cSpriteData.cAnimationData.cAnimation;
                if (cAnimation == null)
                {
                    lstRetVal.Add(new Bitmap(20, 20));
                    semDrawAnimation_Frame.Release();
                    bolDrawAnimationFrame = false;
                    return lstRetVal;
                }
                // An out-of-range frame index wraps back to frame 0 instead of failing, and the
                // caller's sprite data keeps the reset index.
                if (cSpriteData.cAnimationData.intFrameIndex >= cAnimation.lstFrames.Count) cSpriteData.cAnimationData.intFrameIndex = 0; //reset to frame zero if its out of range
                classAnimation_Frame cFrame = cSpriteData.cAnimationData.cAnimation.lstFrames[cSpriteData.cAnimationData.intFrameIndex];
                // Limb_DrawRelativeTo is an index into the costume's lstLimbs, not a limb name, so it
                // is re-resolved whenever the costume passed in does not own that limb.
                classSprite_Limb cParentLimb = (cFrame.Limb_DrawRelativeTo >= 0 ? cSpriteData.cCostumeInfo.lstLimbs[cFrame.Limb_DrawRelativeTo] : null);
                if (!cSpriteData.cCostumeInfo.lstLimbs.Contains(cParentLimb))
                {
                    //parent limb is not found in the cSpriteData costume - dereference it by name
                    if (cFrame.Limb_DrawRelativeTo >= 0)
                    {
                        if (lstCostumeInfo.Count > 1) cFrame.Limb_DrawRelativeTo = cSpriteData.cCostumeInfo.lstLimbs.IndexOf((classSprite_Limb)cSpriteData.cCostumeInfo.cBT_Limbs.Search(cParentLimb.Name));
                        else cFrame.Limb_DrawRelativeTo = cSpriteData.cCostumeInfo.lstLimbs.IndexOf(cSpriteData.cCostumeInfo.cLimb_Master);

                    }
                    else
                    {
                        cFrame.Limb_DrawRelativeTo = cSpriteData.cCostumeInfo.lstLimbs.IndexOf(cSpriteData.cCostumeInfo.cLimb_Master);
                    }
                }
                // A non-positive size factor is forced to 1, because the DrawSizeFactor setter would
                // otherwise ignore it silently and keep the previous scale.
                if (cSpriteData.cAnimationData.dblDrawSizeFactor <= 0) cSpriteData.cAnimationData.dblDrawSizeFactor = 1;
                DrawSizeFactor = cSpriteData.cAnimationData.dblDrawSizeFactor;
                cSpriteData.cCostumeInfo.cLimb_Master.DrawAngle = cSpriteData.cAnimationData.dblDrawAngle;
                if (cAnimation == null || cFrame == null)
                {
                    semDrawAnimation_Frame.Release();
                    bolDrawAnimationFrame = false;
                    return null;
                }
                //---Full Draw
                Size szSprite;
                szSprite = new Size();
                setFrameAnimationVariables(ref cSpriteData);
                // The cache hits only when the draw angle, the size factor and the limb draw index
                // string all match the values stored on the last render of this frame; any change to
                // one of them forces a full render.
                if (UseRamCache && cFrame.cCache.DrawAngle == cSpriteData.cCostumeInfo.cLimb_Master.DrawAngle && cFrame.cCache.DrawSizeFactor == this.DrawSizeFactor && string.Compare(cFrame.cCache.strLimbDrawIndex, cFrame.strLimbDrawIndex_CacheTest) == 0)
                {
                    //---Cache - Do Not Bother with Rendering the cFrame
                    cSpriteData.cCostumeInfo.moveData();
                    cSpriteData.cCostumeInfo.cDrawData_current.bmp = null; //disposes the bitmap of the draw data replaced next
                    cSpriteData.cCostumeInfo.cDrawData_current = cFrame.cCache.cDrawData.Copy();
                    // The cached bitmap is returned by reference, so a caller that disposes or draws
                    // on it damages the cache.
                    lstRetVal.Add(cFrame.cCache.bmp); //reference no copy constant
                }
                else
                {
                    //---Negative Cache - Render the cFrame!  
                    cFrame.resetTLBR(); //size and positions are not known
                    this.setDrawPoints_PrePass(ref cSpriteData);
                    this.setDrawPoints(ref cFrame, cSpriteData.cAnimationData.dblDrawAngle);
                    // The standard-size layout is marked ready so that later pre-passes at the same
                    // draw angle can skip recomputing it.
                    cFrame.StandardSizeInitialized = true;
                    // Width and height come from the bounding box found in setDrawPoints. For example,
                    // a ptTL of (-20,-30) and a ptBR of (40,10) give a 60x40 bitmap.
                    szSprite = new Size(cFrame.ptBR.X - cFrame.ptTL.X, cFrame.ptBR.Y - cFrame.ptTL.Y);
                    if (szSprite.Width > 0 && szSprite.Height > 0)
                    {
                        for (int intIndexSources = 0; intIndexSources < lstLimbSources.Count; intIndexSources++)
                        {
                            classSprite_Limb cLimbSource = lstLimbSources[intIndexSources];

                            // Each source bitmap holds only this source limb and its slaves. Limbs
                            // already drawn for an earlier source are skipped, so a limb shared by two
                            // sources appears only in the first.
                            List<classSprite_Limb> lstSourcesSlaves = cLimbSource.Slaves_Get();
                            //---Full Render of Sprite - Buffer
                            Bitmap bmpLocal = new Bitmap(szSprite.Width, szSprite.Height);
                            Graphics gr = Graphics.FromImage(bmpLocal);
                            for (int intLimbCounter = 0; intLimbCounter < cFrame.lstDrawSequence.Count; intLimbCounter++)
                            {
                                classSprite_Limb cLimb = (cFrame.lstDrawSequence[intLimbCounter] >= 0 ? cSpriteData.cCostumeInfo.lstLimbs[cFrame.lstDrawSequence[intLimbCounter]] : null);
                                if (cLimb == null)
                                {
                                    // A -1 entry ends the draw sequence, so every limb listed after it
                                    // is never drawn.
                                    break; //index -1 means do not draw - the draw sequence ends here
                                }
                                else if (cLimb.Hinge == null)
                                {
                                    continue; //a limb without a hinge (the master) is not drawn, the limbs listed after it are
                                }
                                else if (lstSourcesSlaves.Contains(cLimb) && !lstLimbs_Drawn.Contains(cLimb))
                                {
                                    // Limb centres are in sprite space, where ptTL can be negative.
                                    // Subtracting ptTL and half the scaled image size gives the
                                    // top-left corner in the bitmap. For example, a centre at (5,5), a
                                    // ptTL of (-20,-30) and a 10x10 image at factor 1 place the corner
                                    // at (20,30).
                                    Point pt = new Point((int)(-cFrame.ptTL.X + cLimb.ptDrawCenter.X - cLimb.bmpDraw.Width * this.DrawSizeFactor / 2), (int)(-cFrame.ptTL.Y + cLimb.ptDrawCenter.Y - cLimb.bmpDraw.Height * this.DrawSizeFactor / 2));
                                    Rectangle src = new Rectangle(ptZero, cLimb.bmpDraw.Size);
                                    Rectangle dest = new Rectangle(pt, new Size((int)(cLimb.bmpDraw.Width * this.DrawSizeFactor), (int)(cLimb.bmpDraw.Height * this.DrawSizeFactor)));
                                    // Opacity is applied before the colour filter when both are set,
                                    // and the extra bitmaps are built only when they differ from the
                                    // plain image.
                                    if (cLimb.Opacity != 255 && cLimb.ColorFilter.Valid)
                                    {
                                        //only calculate if its needed
                                        using (Bitmap bmpOpacityOnly = Math3.classGraphics.DrawOpacity(cLimb.bmpDraw, cLimb.Opacity / 255.0f))
                                        using (Bitmap bmpOpacity = Math3.classGraphics.ColorFilter(bmpOpacityOnly, cLimb.ColorFilter.clr))
                                            gr.DrawImage(bmpOpacity, dest, src, GraphicsUnit.Pixel);
                                    }
                                    else if (cLimb.Opacity != 255)
                                    {
                                        //only calculate if its needed
                                        using (Bitmap bmpOpacity = Math3.classGraphics.DrawOpacity(cLimb.bmpDraw, cLimb.Opacity / 255.0f))
                                            gr.DrawImage(bmpOpacity, dest, src, GraphicsUnit.Pixel);
                                    }
                                    else if (cLimb.ColorFilter.Valid)
                                    {
                                        using (Bitmap bmpFiltered = Math3.classGraphics.ColorFilter(cLimb.bmpDraw, cLimb.ColorFilter.clr))
                                            gr.DrawImage(bmpFiltered, dest, src, GraphicsUnit.Pixel);
                                    }
                                    else gr.DrawImage(cLimb.bmpDraw, dest, src, GraphicsUnit.Pixel);
                                }
                            }
                            gr.Dispose();
                            lstRetVal.Add(bmpLocal); //pass outside to master owner
                            //register this limb and all its slaves as drawn
                            lstLimbs_Drawn.AddRange(lstSourcesSlaves);
                        }
                    }
                    else
                    {
                        //height or breadth is 0.  always return a bitmap of some sort
                        lstRetVal.Add(new Bitmap(cSpriteData.cCostumeInfo.cLimb_Master.bmpDraw, cSpriteData.cCostumeInfo.cLimb_Master.bmpDraw.Size));
                        cFrame.ptTL = new Point(0, 0);
                        cFrame.ptBR = new Point(lstRetVal[0].Width, lstRetVal[0].Height);
                    }
                    #region Check Mirror
                    // The vertical mirror runs before the horizontal one, and both must run before
                    // setSpriteDataInfo, because limb positions are measured from the frame's top left
                    // after flipping.
                    if (cFrame.Limb_DrawRelativeTo < 0) cFrame.Limb_DrawRelativeTo = cSpriteData.cCostumeInfo.lstLimbs.IndexOf(cSpriteData.cCostumeInfo.cLimb_Master);
                    if (cFrame.Vertical_Mirror) Mirror_Vertical(ref cSpriteData, ref lstRetVal);
                    if (cFrame.Horizontal_Mirror) Mirror_Horizontal(ref cSpriteData, ref lstRetVal);
                    #endregion
                    #region Set Data
                    Bitmap bmp = lstRetVal[0];
                    setSpriteDataInfo(ref cSpriteData, ref bmp);
                    #endregion
                }
                #endregion
                #region PT
                // This runs on both the cached and the rendered paths, so the sprite position moves by
                // the transition between anchor limbs either way.
                setSpriteData_PT(ref cSpriteData);
                #endregion
                #region Cache
                cFrame.cCache.strLimbDrawIndex = cFrame.strLimbDrawIndex_CacheTest;
                cFrame.cCache.DrawAngle = cSpriteData.cCostumeInfo.cLimb_Master.DrawAngle;
                cFrame.cCache.DrawSizeFactor = this.DrawSizeFactor;
                cFrame.cCache.cDrawData.bmp = null; //disposes the cache's own copy before it is replaced
                cFrame.cCache.cDrawData = cSpriteData.cCostumeInfo.cDrawData_current.Copy();
                // The cache keeps its own copy, so later changes to the returned bitmap do not leak
                // into the cache. After a cache hit the returned bitmap is the cached one and stays;
                // after a render the cache's earlier copy is disposed and replaced.
                if (lstRetVal[0] != cFrame.cCache.bmp)
                {
                    if (cFrame.cCache.bmp != null) cFrame.cCache.bmp.Dispose();
                    cFrame.cCache.bmp = new Bitmap(lstRetVal[0]);
                }
                #endregion
                semDrawAnimation_Frame.Release();
                bolDrawAnimationFrame = false;
                return lstRetVal;
            }
            catch
            {
                // A draw that throws, such as on a sprite with no animations, still frees the sprite
                // for the next draw.
                semDrawAnimation_Frame.Release();
                bolDrawAnimationFrame = false;
                throw;
            }
        }
        /// <summary>
        /// mirrors the images and limb positions horizontally
        /// </summary>
        /// <param name="cSpriteData"></param>
        /// <param name="lstImages"></param>
        public void Mirror_Horizontal(ref classSpriteData cSpriteData, ref List<Bitmap> lstImages)
        {
            classAnimation_Frame cFrame = cSpriteData.cAnimationData.cAnimation.lstFrames[cSpriteData.cAnimationData.intFrameIndex];
            // The box is flipped about x = 0. For example, a ptTL.X of -20 with a width of 60
            // becomes -40, and ptBR.X becomes 20.
            cFrame.ptTL.X = -(cFrame.ptTL.X + lstImages[0].Width);
            cFrame.ptBR.X = lstImages[0].Width + cFrame.ptTL.X; //reset this
            for (int intIndex = 0; intIndex < lstImages.Count; intIndex++) lstImages[intIndex].RotateFlip(RotateFlipType.RotateNoneFlipX);
            for (int intLimbIndex = 0; intLimbIndex < cSpriteData.cCostumeInfo.lstLimbs.Count; intLimbIndex++)
            {
                classSprite_Limb cLimb = cSpriteData.cCostumeInfo.lstLimbs[intLimbIndex];
                cLimb.ptDrawCenter_X *= -1;
                // lstDataOverride is indexed by limb index here, which relies on setDrawPoints
                // having sorted it by intLimbIndex.
                classAnimation_Frame_LimbData frameData = cFrame.lstDataOverride[intLimbIndex];
                frameData.ptDrawCenter = cLimb.ptDrawCenter_StandardSize;
            }
            for (int intframedataIndex = 0; intframedataIndex < cFrame.lstData.Count; intframedataIndex++)
            {
                classAnimation_Frame_LimbData framedata = cFrame.lstDataOverride[intframedataIndex];
                //ptDrawCenter
                framedata.ptDrawCenter = new Point(framedata.ptDrawCenter.X * -1, framedata.ptDrawCenter.Y);
                //ptDrawHinge
                framedata.ptDrawHinge = new Point(framedata.ptDrawHinge.X * -1, framedata.ptDrawHinge.Y);

            }

        }
        /// <summary>
        ///the update sprite info must follow this call - because limb positions are relatively defined by the top left element of the image
        /// </summary>
        /// <param name="cSpriteData"></param>
        /// <param name="lstImages"></param>
        public void Mirror_Vertical(ref classSpriteData cSpriteData, ref List<Bitmap> lstImages)
        {
            classAnimation_Frame cFrame = cSpriteData.cAnimationData.cAnimation.lstFrames[cSpriteData.cAnimationData.intFrameIndex];
            // Same flip as the horizontal case but about y = 0. For example, a ptTL.Y of -30 with
            // a height of 40 becomes -10.
            cFrame.ptTL.Y = -(cFrame.ptTL.Y + lstImages[0].Height);
            cFrame.ptBR.Y = lstImages[0].Height + cFrame.ptTL.Y; //reset this

            for (int intIndex = 0; intIndex < lstImages.Count; intIndex++) lstImages[intIndex].RotateFlip(RotateFlipType.RotateNoneFlipY);
            for (int intLimbIndex = 0; intLimbIndex < cSpriteData.cCostumeInfo.lstLimbs.Count; intLimbIndex++)
            {
                classSprite_Limb cLimb = cSpriteData.cCostumeInfo.lstLimbs[intLimbIndex];
                cLimb.ptDrawCenter_Y *= -1;
                classAnimation_Frame_LimbData frameData = cFrame.lstDataOverride[intLimbIndex];
                frameData.ptDrawCenter = cLimb.ptDrawCenter_StandardSize;
            }
            for (int intframedataIndex = 0; intframedataIndex < cFrame.lstData.Count; intframedataIndex++)
            {
                classAnimation_Frame_LimbData framedata = cFrame.lstDataOverride[intframedataIndex];
                //ptDrawCenter
                framedata.ptDrawCenter = new Point(framedata.ptDrawCenter.X, framedata.ptDrawCenter.Y * -1);
                //ptDrawHinge
                framedata.ptDrawHinge = new Point(framedata.ptDrawHinge.X, framedata.ptDrawHinge.Y * -1);

            }
        }
        public void setSpriteData_PT(ref classSpriteData cSpriteData)
        {
            classAnimation_Frame cFrame = cSpriteData.cAnimationData.cAnimation.lstFrames[cSpriteData.cAnimationData.intFrameIndex];
            //assure drawrelativeto is live 
            if (cSpriteData.cCostumeInfo.cDrawData_current.cFrame == null) cSpriteData.cCostumeInfo.cDrawData_current.cFrame = cFrame;
            // When a previous frame exists, the shift between the positions of the old and new
            // anchor limbs is stored in ptTransition, so the sprite stays in place when frames are
            // anchored to different limbs. Names missing from the lookup count as (0,0).
            if (cSpriteData.cCostumeInfo.cDrawData_old.cFrame != null)
            {
                classSprite_Limb cLimb_Old = cSpriteData.cCostumeInfo.lstLimbs[cSpriteData.cCostumeInfo.cDrawData_old.cFrame.Limb_DrawRelativeTo];
                classSprite_Limb cLimb_Current = cSpriteData.cCostumeInfo.lstLimbs[cFrame.Limb_DrawRelativeTo];
                object point_reference = cSpriteData.cCostumeInfo.cDrawData_current.cBT_LimbPositions.Search(cLimb_Old.Name);
                Point pt_Old = (point_reference != null ? (Point)point_reference : new Point());
                point_reference = cSpriteData.cCostumeInfo.cDrawData_current.cBT_LimbPositions.Search(cLimb_Current.Name);
                Point pt_Current = (point_reference != null ? (Point)point_reference : new Point());
                cSpriteData.cCostumeInfo.cDrawData_current.ptTransition = classMath3.SubTwoPoints(pt_Current, pt_Old);
            }
            cSpriteData.pt = classMath3.AddTwoPoints(cSpriteData.pt, cSpriteData.cCostumeInfo.cDrawData_current.ptTransition);
        }
        /// <summary>
        /// stores the drawn bitmap and the limb positions (bintree by name and quadtree by location) into the sprite data
        /// </summary>
        /// <param name="cSpriteData">sprite data to fill</param>
        /// <param name="bmp">drawn bitmap</param>
        public void setSpriteDataInfo(ref classSpriteData cSpriteData, ref Bitmap bmp)
        {
            classAnimation_Frame cFrame = cSpriteData.cAnimationData.cAnimation.lstFrames[cSpriteData.cAnimationData.intFrameIndex];
            // moveData is called before the current draw data is overwritten, so cDrawData_old
            // holds the previous frame for setSpriteData_PT.
            cSpriteData.cCostumeInfo.moveData();
            cSpriteData.cCostumeInfo.cDrawData_current.bmp = bmp;
            cSpriteData.cCostumeInfo.cDrawData_current.cFrame = cFrame; //ties the limb position draw center to a draw frame


            //get quadTree going
            RectangleF rec = new RectangleF(ptZero, new Size(cFrame.ptBR.X - cFrame.ptTL.X, cFrame.ptBR.Y - cFrame.ptTL.Y));

            if (cSpriteData.cCostumeInfo.cDrawData_current.cBT_LimbPositions != null) cSpriteData.cCostumeInfo.cDrawData_current.cBT_LimbPositions = null;
            cSpriteData.cCostumeInfo.cDrawData_current.cBT_LimbPositions = new BinTree.classBinTree();
            cSpriteData.cCostumeInfo.cDrawData_current.cQT_LimbPositions = new classQuadTree(rec);
            for (int intSequenceIndex = 0; intSequenceIndex < cFrame.lstDrawSequence.Count; intSequenceIndex++)
            {
                int intLimbIndex = cFrame.lstDrawSequence[intSequenceIndex];
                classSprite_Limb cLimb = (intLimbIndex >= 0 ? cSpriteData.cCostumeInfo.lstLimbs[intLimbIndex] : null);
                // A -1 entry records the master limb instead, so the master's position is always
                // available for the transition lookup.
                if (cLimb == null) cLimb = cSpriteData.cCostumeInfo.cLimb_Master; //always record the master limb - even if it is set 'don't draw'
                // Positions are stored relative to the bitmap's top-left corner rather than in
                // sprite space, so they match pixel positions in the drawn image.
                Point pt = classMath3.SubTwoPoints(cLimb.ptDrawCenter, cFrame.ptTL);
                object point_reference = pt; //storage for generic bintree
                cSpriteData.cCostumeInfo.cDrawData_current.cBT_LimbPositions.Insert(ref point_reference, cLimb.Name);
                object limb_reference = cLimb; //storage for generic quadtree
                if (!cSpriteData.cCostumeInfo.cDrawData_current.cQT_LimbPositions.Insert(new PointF(pt.X, pt.Y), ref limb_reference)) if (ShowErrorMessages) MessageBox.Show("Failed to insert " + cLimb.Name + " point into QuadTree");
            }
        }
        /// <summary>
        /// this is the pre-pass to set the draw points in order to determine what gets drawn in the final sequence
        /// </summary>
        /// <param name="cSpriteData"></param>
        private void setDrawPoints_PrePass(ref classSpriteData cSpriteData)
        {
            classAnimation_Frame cFrame = cSpriteData.cAnimationData.cAnimation.lstFrames[cSpriteData.cAnimationData.intFrameIndex];

            // Skips the pass when the frame's layout already exists at this draw angle. A changed
            // draw sequence alone does not reset the flags.
            if (cFrame.StandardSizeInitialized
                && cFrame.DrawAngle == cSpriteData.cAnimationData.dblDrawAngle
                ) return;
            List<int> drawSequence = cSpriteData.cAnimationData.cAnimation.lstFrames[cSpriteData.cAnimationData.intFrameIndex].lstDrawSequence;
            //---SetDrawPosition
            //--- initializes each participant in the drawing to false with no position
            for (int intLimbIndex = 0; intLimbIndex < cSpriteData.cCostumeInfo.lstLimbs.Count; intLimbIndex++)
            {
                // Every limb is reset first, so only the limbs reached by this frame's sequence
                // get positioned by setDrawPoints_TrigMethod.
                cSpriteData.cCostumeInfo.lstLimbs[intLimbIndex].SetDrawPosition = false;
                cSpriteData.cCostumeInfo.lstLimbs[intLimbIndex].ptDrawCenter = ptZero;
            }
            //---SetDrawPosition = true - found in the drawsequence of the current frame, along with all its masters
            for (int intLimbIndex_sequence = 0; intLimbIndex_sequence < drawSequence.Count; intLimbIndex_sequence++)
            {
                int intLimbIndex = drawSequence[intLimbIndex_sequence];
                classSprite_Limb cLimb = (intLimbIndex >= 0 ? cSpriteData.cCostumeInfo.lstLimbs[intLimbIndex] : null);
                if (cLimb == null)
                {
                    break; //limb sequence terminated
                }
                cLimb.SetDrawPosition = true;
                if (cLimb == cSpriteData.cCostumeInfo.cLimb_Master)
                {
                    // The master limb has no master above it; the entries listed after it are
                    // still marked.
                    continue;
                }
                else if (cLimb.Hinge != null)
                {
                    // Walks up the hinge chain so that every ancestor of a drawn limb is
                    // positioned too, because a slave's position is computed from its master's.
                    // The walk stops at the master limb or at an ancestor already marked.
                    for (classSprite_Limb limb_up = cLimb.Hinge.Limb_Master; limb_up != cSpriteData.cCostumeInfo.cLimb_Master && !limb_up.SetDrawPosition; limb_up = limb_up.Hinge.Limb_Master)
                    {
                        limb_up.SetDrawPosition = true;
                    }
                }
            }
            cSpriteData.cCostumeInfo.cLimb_Master.SetDrawPosition = true;
        }

        #endregion
        #region Bitmap Calculation - circle angle tangent method

        public static bool Editor
        {
            get
            {
                return bolEditor;
            }
            set
            {
                bolEditor = value;
            }
        }

        public void setDrawPoints(ref classAnimation_Frame cFrame, double dblDrawAngle)
        {
            classSprite_Limb cLimb = cCostumeInfo_Default.cLimb_Master; //start at the master limb
            // The layout is recomputed when in the editor, when the frame has not been laid out
            // yet, or when the draw angle changes. Outside the editor, a cached layout at the same
            // angle is reused.
            if (!(!Editor && cFrame.StandardSizeInitialized) || cFrame.DrawAngle != dblDrawAngle)
            {
                //active current changes with MasterLimb rotation
                cFrame.lstDataOverride = cFrame.lstDataOverride.OrderBy(framedata => framedata.intLimbIndex).ToList(); //order list if it isn't
                cFrame.lstDataOverride[cLimb.intMyIndex].DrawAngle = dblDrawAngle;
                setDrawPoints_TrigMethod(ref cLimb, ref cFrame);
                cFrame.DrawAngle = dblDrawAngle;

            }

            //size back up using multiplication
            cFrame.ptTL_StandardSize = new Point();
            cFrame.ptBR_StandardSize = new Point();

            // The loop walks lstData by count but reads limbs from the default costume by the same
            // index, which assumes lstData has one entry per limb in limb order.
            for (int intLimbIndex = 0; intLimbIndex < cFrame.lstData.Count; intLimbIndex++)
            {
                classSprite_Limb limb = cCostumeInfo_Default.lstLimbs[intLimbIndex];
                classAnimation_Frame_LimbData frameData = cFrame.getOverrideData(limb.Name);
                //set the draw angle
                limb.bmpDraw = limb.GetImage(frameData.DrawAngle);
                Bitmap bmp = limb.bmpDraw;

                limb.ptDrawCenter_StandardSize = frameData.ptDrawCenter;
                // now scales size of the sprite
                limb.ptDrawCenter = classMath3.Point_FactorSize(frameData.ptDrawCenter, (float)DrawSizeFactor);
                limb.DrawAngle = frameData.DrawAngle;
                limb.ptHingeDrawCenter = classMath3.Point_FactorSize(frameData.ptDrawHinge, (float)DrawSizeFactor);
                limb.Opacity = frameData.Opacity;
                limb.ColorFilter = frameData.ColorFilter;


                //overall bmp size of whole sprite in standard size
                if (cFrame.ptTL_StandardSize.X > frameData.ptDrawCenter.X - bmp.Width / 2) cFrame.ptTL_StandardSize.X = frameData.ptDrawCenter.X - bmp.Width / 2;
                if (cFrame.ptTL_StandardSize.Y > frameData.ptDrawCenter.Y - bmp.Height / 2) cFrame.ptTL_StandardSize.Y = frameData.ptDrawCenter.Y - bmp.Height / 2;
                if (cFrame.ptBR_StandardSize.X < frameData.ptDrawCenter.X + bmp.Width / 2) cFrame.ptBR_StandardSize.X = frameData.ptDrawCenter.X + bmp.Width / 2;
                if (cFrame.ptBR_StandardSize.Y < frameData.ptDrawCenter.Y + bmp.Height / 2) cFrame.ptBR_StandardSize.Y = frameData.ptDrawCenter.Y + bmp.Height / 2;
            }


            //set top left and bottom right into frame
            //scale up
            cFrame.ptBR = classMath3.Point_FactorSize(cFrame.ptBR_StandardSize, (float)DrawSizeFactor);
            cFrame.ptTL = classMath3.Point_FactorSize(cFrame.ptTL_StandardSize, (float)DrawSizeFactor);
            return;
        }

        /// <summary>
        /// computes the draw center and hinge draw center of a limb relative to its master limb, then recurses into all its slave limbs
        /// </summary>
        /// <param name="cLimb">limb to position</param>
        /// <param name="cFrame">frame</param>
        private void setDrawPoints_TrigMethod(ref classSprite_Limb cLimb, ref classAnimation_Frame cFrame)
        {
            if (cLimb != null && cLimb.SetDrawPosition && cLimb.Hinge != null && cLimb.Hinge.Limb_Master != null)
            {
                classAnimation_Frame_LimbData frameMaster = cFrame.getOverrideData(cLimb.Hinge.Limb_Master.Name);
                Point ptMaster = frameMaster.ptDrawCenter;

                // The master's contact point is rotated by the negated master draw angle, matching
                // the sign convention used for radCenter below.
                Point ptMasterAccountSlaveContact = classMath3.AddTwoPoints(ptMaster, classMath3.RadToPt(cLimb.Hinge.Contact.Master, -frameMaster.DrawAngle));

                classAnimation_Frame_LimbData frameData = cFrame.getOverrideData(cLimb.Name);
                // A slave's draw angle builds up from its master's, so rotating the master rotates
                // its whole subtree.
                frameData.DrawAngle = frameMaster.DrawAngle + frameData.Angle; //read user input angle and add to draw angle

                cLimb.intImageList_Index = frameData.ImageList_Index;
                cLimb.bmpDraw = cLimb.GetImage(frameData.DrawAngle); //retrieve bmp of the limb at that angle

                //radial methods - two points to line
                Math3.classRadialCoordinate radCenter = new Math3.classRadialCoordinate(cLimb.Hinge.Contact.Slave.Radians - frameData.Angle - frameMaster.DrawAngle, cLimb.Hinge.Contact.Slave.Magnitude * frameData.SlaveContactMagnitude_Factor); //base angle for reference
                classAnimation_Frame_LimbData frameData_Hinge = cFrame.getData(cLimb.Name);
                Point ptRadial = classMath3.RadToPt(radCenter, 0);
                // The result is written into the frame data as well as the override, so the stored
                // frame keeps the last computed layout.
                cLimb.ptDrawCenter = frameData_Hinge.ptDrawCenter = frameData.ptDrawCenter = classMath3.AddTwoPoints(ptMasterAccountSlaveContact, ptRadial);
                cLimb.ptHingeDrawCenter = frameData_Hinge.ptDrawHinge = frameData.ptDrawHinge = classMath3.SubTwoPoints(frameData.ptDrawCenter, ptRadial);
            }
            else
            {
                // Limbs that are not positioned, including the master, keep their unrotated first
                // image. Their centre stays where the pre-pass left it.
                cLimb.bmpDraw = cLimb.lstImages[cLimb.intImageList_Index].bmpImages[0]; //degenerate case - unrotated image
            }

            // Recursion continues into slaves even when this limb was skipped, so each slave still
            // gets a bitmap assigned.
            for (int intHinge_Slave_Index = 0; intHinge_Slave_Index < cLimb.lstHinge_Slaves.Count; intHinge_Slave_Index++)
            {
                classSprite_Limb limb = cLimb.lstHinge_Slaves[intHinge_Slave_Index].Limb_Slave;
                setDrawPoints_TrigMethod(ref limb, ref cFrame);
            }
        }
        #endregion
    }
}
