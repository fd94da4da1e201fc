/*
 * Tests the libraries the game draws with, without the game window except for the picture viewer.
 * Each test builds small inputs whose results can be worked out by hand, such as a 20 by 10 bar or
 * three points in a 100 by 100 square.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BinTree;
using Math3;
using SpriteEditor_2017;
using Xunit;

namespace Clue.Tests
{
    /// <summary>The rules the intro's sprites rest on: the name tree, the radial maths, rotation, the sprite file; and the quad tree and the picture viewer.</summary>
    public class LibraryTests
    {
        [Fact]
        public void BinTree_KeysAreCaseDistinct_DuplicatesKeepOne_AbsentIsNull_TraverseInKeyOrder()
        {
            classBinTree cBT = new classBinTree();
            foreach (string strKey in new[] { "masterlimb", "torso", "MasterLimb", "head", "MasterLimb" })
            {
                // Each value is its key plus the tree's count before the insert. "MasterLimb2" is
                // found, so the first "MasterLimb" was kept and the second, a duplicate, was
                // dropped.
                object obj = strKey + cBT.Traverse().Count;
                cBT.Insert(ref obj, strKey);
            }

            Assert.Equal("MasterLimb2", cBT.Search("MasterLimb"));
            Assert.Equal("masterlimb0", cBT.Search("masterlimb"));
            Assert.Null(cBT.Search("Torso"));
            Assert.Null(cBT.Search(null));
            Assert.Null(new classBinTree().Search("torso"));
            // Traversal follows ordinal string order, upper case before lower: M, h, m, t.
            Assert.Equal(new object[] { "MasterLimb2", "head3", "masterlimb0", "torso1" }, cBT.Traverse());
        }

        [Fact]
        public void RadToPt_TurnsFromTheXAxisTowardsScreenDown()
        {
            classMath3 cMath3 = new classMath3();
            // The angle argument is added to the coordinate's own angle, and y grows down the
            // screen. So 0 with radius 10 gives (10, 0), a quarter turn gives (0, 10), and π/2
            // plus π/2 gives (-10, 0).
            Assert.Equal(new Point(10, 0), cMath3.RadToPt(new classRadialCoordinate(0, 10), 0));
            Assert.Equal(new Point(0, 10), cMath3.RadToPt(new classRadialCoordinate(0, 10), Math.PI / 2));
            Assert.Equal(new Point(-10, 0), cMath3.RadToPt(new classRadialCoordinate(Math.PI / 2, 10), Math.PI / 2));
        }

        [Fact]
        public void Rotate_GrowsToTheTurnedBoundsAndTurnsCounterClockwise()
        {
            // a 20x10 bar whose right half is red
            Bitmap bmp = new Bitmap(20, 10);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Blue);
                g.FillRectangle(Brushes.Red, 10, 0, 10, 10);
            }

            Bitmap bmp45 = classGraphics.Rotate(bmp, 45);
            // The 20 by 10 bar turned 45 degrees spans about 30 × 0.707 ≈ 21.2 each way, which
            // comes out at 22. The corner pixel lies outside the turned bar and is fully
            // transparent.
            Assert.Equal(new Size(22, 22), bmp45.Size);
            Assert.Equal(0, bmp45.GetPixel(0, 0).A);

            // a quarter turn counter-clockwise takes the right end to the top
            Bitmap bmp90 = classGraphics.Rotate(bmp, 90);
            Assert.Equal(new Size(10, 20), bmp90.Size);
            // After a quarter turn the result is 10 wide and 20 tall, with the red half on top:
            // (5, 3) is red and (5, 16) is blue. The source's (15, 5) is still red, so the source
            // is left unturned.
            Assert.Equal(Color.Red.ToArgb(), bmp90.GetPixel(5, 3).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), bmp90.GetPixel(5, 16).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(15, 5).ToArgb());
        }

        [Fact]
        public void Sprite_SavedWithSave_LoadsBackWithItsLimbsAnimationsAndFrames()
        {
            classSpriteMaker spmkr = new classSpriteMaker();
            classSprite cSprite = spmkr.New("trial");
            cSprite.Animation_Delete(classSprite.conDefaultAnimationName);
            cSprite.eRotatedLimbImage = classSprite.enuRotatedLimbImage.GenerateOnRequest;
            classSprite_Limb cMaster = cSprite.cCostumeInfo_Default.cLimb_Master;
            foreach (string strLimb in new[] { "masterlimb", "arm", "leg" })
                cSprite.Limb_New(strLimb, new Bitmap(4, 8), ref cMaster);
            cSprite.Animation_New("wave").Frame_Add(0);
            classAnimation cDance = cSprite.Animation_New("dance");
            cDance.Frame_Add(0);
            cDance.Frame_Add(1);

            // saved into a folder whose name has a dot, then loaded under an upper-case extension
            string strFolder = Path.Combine(Path.GetTempPath(), "trial" + Guid.NewGuid().ToString("N") + ".d");
            Directory.CreateDirectory(strFolder);
            string strFile = Path.Combine(strFolder, "trial");
            // Save adds .sp6 to a name that has none, even though the folder name holds a dot. It
            // returns the full path through the ref argument.
            spmkr.Save(ref cSprite, ref strFile);
            Assert.Equal(Path.Combine(strFolder, "trial.sp6"), strFile);
            File.Copy(strFile, Path.Combine(strFolder, "TRIAL2.SP6"));
            // Loading a copy with an upper-case extension shows the extension is matched
            // regardless of case.
            classSprite cLoaded = spmkr.Load(Path.Combine(strFolder, "TRIAL2.SP6"));

            // a rotation made on request is kept for the next request
            classSprite_Limb cArm = cLoaded.cCostumeInfo_Default.lstLimbs[2];
            Assert.Same(cArm.GetImage(1.0), cArm.GetImage(1.0));

            // the costume saved on its own loads back as limbs of its own
            classSprite_CostumeInfo cCostume = cLoaded.cCostumeInfo_Default;
            spmkr.Save_CostumeInfo(ref cCostume, Path.Combine(strFolder, "outfit"));
            classSprite_CostumeInfo cOutfit = spmkr.Load_CostumeInfo(ref cLoaded, Path.Combine(strFolder, "outfit.cst"));
            Directory.Delete(strFolder, true);

            // The default master, MasterLimb, comes first. The limb added as "masterlimb" is kept
            // separately because names are case-distinct, and every later limb hinges on the
            // loaded master.
            Assert.Equal(new[] { "MasterLimb", "masterlimb", "arm", "leg" }, cLoaded.cCostumeInfo_Default.lstLimbs.Select(l => l.Name));
            Assert.All(cLoaded.cCostumeInfo_Default.lstLimbs.Skip(1), l => Assert.Same(cLoaded.cCostumeInfo_Default.cLimb_Master, l.Hinge.Limb_Master));
            // A new animation already holds one frame, so wave loads with 2 and dance with 3. The
            // animations come back in name order.
            Assert.Equal(new[] { "dance:3", "wave:2" }, cLoaded.lstAnimations.Select(a => a.Name + ":" + a.lstFrames.Count));
            Assert.All(cLoaded.lstAnimations.SelectMany(a => a.lstFrames), f => Assert.Equal(4, f.lstData.Count));
            Assert.Equal(new[] { "MasterLimb", "masterlimb", "arm", "leg" }, cOutfit.lstLimbs.Select(l => l.Name));
            // The costume loaded on its own gets new limb objects instead of sharing the sprite's
            // limbs.
            Assert.All(cOutfit.lstLimbs, l => Assert.DoesNotContain(l, cLoaded.cCostumeInfo_Default.lstLimbs));
        }

        [Fact]
        public void Sprite_CopiesKeepTheirOwnData_AndLimbsListedAfterTheMasterAreDrawn()
        {
            classSpriteMaker spmkr = new classSpriteMaker();
            classSprite cSprite = spmkr.New("copies");
            cSprite.Animation_Delete(classSprite.conDefaultAnimationName);
            classSprite_Limb cMaster = cSprite.cCostumeInfo_Default.cLimb_Master;
            Bitmap bmpRed = new Bitmap(6, 6);
            using (Graphics g = Graphics.FromImage(bmpRed))
                g.Clear(Color.Red);
            bmpRed.SetPixel(0, 0, Color.White);
            cSprite.Limb_New("arm", bmpRed, ref cMaster);
            classSprite_Limb cArm = cSprite.cCostumeInfo_Default.lstLimbs[1];
            // A contact magnitude of 20 puts the arm's draw centre at (20, 0) from the master, as
            // checked at the end.
            cArm.Hinge.Contact.Slave.Magnitude = 20;
            cArm.ListImages_Add("sleeve", new Bitmap(bmpRed));
            classAnimation_Frame cFrame = cSprite.Animation_New("wave").lstFrames[0];

            // a limb's copy keeps its named image sets, its opacity and its colour filter
            cArm.Opacity = 128;
            cArm.ColorFilter = new classAnimation_Frame_LimbData.classColorFilter { Valid = true, clr = Color.Blue };
            classSprite_Limb cArmCopy = cArm.Copy();
            cArmCopy.Image_SetNew(new[] { new Bitmap(2, 2) }, "sleeve");
            // Replacing the copy's "sleeve" set, index 1 after the default set, leaves the
            // original's 6 by 6 image in place.
            Assert.Equal(new Size(2, 2), cArmCopy.lstImages[1].bmpImages[0].Size);
            Assert.Equal(new Size(6, 6), cArm.lstImages[1].bmpImages[0].Size);
            Assert.Equal(128, cArmCopy.Opacity);
            Assert.True(cArmCopy.ColorFilter.Valid);

            // a frame data's copy taken under a costume override goes back to the stored costume
            classAnimation_Frame_LimbData cData = cFrame.getData("arm");
            cData.ImageList_Index_Override(1);
            classAnimation_Frame_LimbData cDataCopy = cData.Copy();
            // The copy carries the overridden index 1, and resetting the copy returns it to the
            // stored index 0.
            Assert.Equal(1, cDataCopy.ImageList_Index);
            cDataCopy.ImageList_Index_Override_Reset();
            Assert.Equal(0, cDataCopy.ImageList_Index);
            // The original is reset as well, so the frame drawn below uses its stored images.
            cData.ImageList_Index_Override_Reset();

            // a draw data's copy has a bitmap of its own
            classSprite_CostumeInfo.classDrawData cDrawData = new classSprite_CostumeInfo.classDrawData();
            cDrawData.bmp = new Bitmap(3, 3);
            cDrawData.Copy().bmp = new Bitmap(4, 4);
            Assert.Equal(3, cDrawData.bmp.Width);

            // a limb made from a name alone belongs to the default costume and can be renamed
            classSprite cOther = spmkr.New("other");
            classSprite_Limb cElbow = classSprite_Limb.New("elbow", ref cOther);
            cElbow.Name = "knee";
            // Renaming the limb re-keys it in the costume's name tree. Index 1 places it right
            // after the master.
            Assert.Same(cElbow, cOther.cCostumeInfo_Default.cBT_Limbs.Search("knee"));
            Assert.Equal(1, cElbow.intMyIndex);

            // a draw sequence that lists the master first still places and draws the limb after it
            cFrame.lstDrawSequence = new List<int> { 0, 1, -1 };
            classSpriteData cSD = new classSpriteData();
            cSD.cAnimationData.cSprite = cSprite;
            cSD.cAnimationData.cAnimation = cFrame.Animation;
            Bitmap bmp = cSD.Draw()[0];
            Assert.Equal(new Point(20, 0), cFrame.getData("arm").ptDrawCenter);
            // The drawn bitmap starts at the frame's top-left ptTL, so the arm's centre (20, 0)
            // falls at (20 - ptTL.X, -ptTL.Y), which must be red.
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(20 - cFrame.ptTL.X, -cFrame.ptTL.Y).ToArgb());
        }

        [Fact]
        public void QuadTree_RefusesPointsOutOfRange_FindsByRectangleAndPoint_TraversesByXThenY()
        {
            classQuadTree cQT = new classQuadTree(new RectangleF(0, 0, 100, 100));
            foreach (var udr in new[] { (new PointF(10, 10), "a"), (new PointF(80, 20), "b"), (new PointF(55, 70), "c") })
            {
                object obj = udr.Item2;
                Assert.True(cQT.Insert(udr.Item1, ref obj));
            }
            object objOut = "d";
            // (150, 5) lies outside the 100 by 100 range, so the insert is refused.
            Assert.False(cQT.Insert(new PointF(150, 5), ref objOut));

            Func<List<classQuadTree.classQuadTreeData>, string> Names = lst => string.Concat(lst.Select(c => c.Data));
            Assert.Equal("a", Names(cQT.Search(new RectangleF(1, 1, 58, 58))));
            // The rectangle from x 51 to 99 takes in b at (80, 20) and c at (55, 70) but not a at
            // (10, 10).
            Assert.Equal("bc", Names(cQT.Search(new RectangleF(51, 1, 48, 98))));
            cQT.SearchVariance_X = cQT.SearchVariance_Y = 2;
            // With a variance of 2 on each axis, the point search finds c at its exact point.
            Assert.Equal("c", Names(cQT.Search(new PointF(55, 70))));
            // Traversal orders by x: a at 10, c at 55, b at 80.
            Assert.Equal("acb", Names(cQT.TraverseQuadTree()));
            // a search rectangle sharing its edges with the quarters, the tree's full range, finds all
            Assert.Equal("abc", Names(cQT.Search(cQT.Range)));

            // a point outside the root while the root holds one item is refused, and the item kept
            classQuadTree cQT1 = new classQuadTree(new RectangleF(0, 0, 100, 100));
            object objIn = "e", objOut1 = "f";
            Assert.True(cQT1.Insert(new PointF(30, 40), ref objIn));
            Assert.False(cQT1.Insert(new PointF(150, 5), ref objOut1));
            Assert.Equal("e", Names(cQT1.TraverseQuadTree()));
        }

        [Fact]
        public void PicBoxViewer_CentresTheImageInASmallerWindow_ResizeToFitShowsItWhole()
        {
            Game.Run(() =>
            {
                PicTray.cLibPicBoxViewer cViewer = new PicTray.cLibPicBoxViewer(new Bitmap(900, 700), "map");
                cViewer.thisForm.Size = new Size(300, 200);
                // The 900 by 700 image in a 300 by 200 window is centred by offsetting half the
                // difference: (300 - 900) / 2 = -300 and (200 - 700) / 2 = -250.
                Assert.Equal(new Point(-300, -250), cViewer.picTerritoryMap.Location);
                cViewer.resizeToFitImage();
                // Fitting makes the window 900 by 735, which is 35 taller than the image, and puts
                // the picture back at the origin.
                Assert.Equal(new Size(900, 735), cViewer.thisForm.Size);
                Assert.Equal(Point.Empty, cViewer.picTerritoryMap.Location);
                cViewer.thisForm.Dispose();
                cViewer.Dispose();
            });
        }
    }
}
