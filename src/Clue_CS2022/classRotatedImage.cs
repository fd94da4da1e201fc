/*
 * Builds and caches sixteen orientations of one base bitmap in a private 16-entry array. Slot 0
 * holds the base, set by createBaseImage or read back by loadBaseImages, and a new base clears
 * every slot. getImage fills slots 1 to 3 on first request by rotating the base pixel by pixel. It
 * fills slots 4 to 15 by copying one of those four and turning it a quarter, half or three-quarter
 * turn. saveBaseImages writes slots 0 to 3 to a file, building any that are missing, so a later
 * load skips the pixel rotation for them.
 */
using System;
using System.Linq;
using System.IO;

using System.Drawing;
using System.Drawing.Imaging;

using PicTray;


namespace Clue_CS2022 {
    public class classRotatedImage
    {
        /// <summary>
        /// Reads four length-prefixed PNG blocks in the layout saveBaseImages writes; a negative
        /// length marks an empty slot. Nothing happens when the file is missing; otherwise the
        /// rotations of an earlier base are dropped.
        /// </summary>
        public void loadBaseImages(string strFilename)
        {
            if (File.Exists(strFilename))
            {
                // Slots 4 to 15 stay null here; getImage rebuilds them later from the four loaded
                // slots.
                bmp = new Bitmap[16];
                using (FileStream fileRead = new FileStream(strFilename, FileMode.Open))
                using (BinaryReader binaryRead = new BinaryReader(fileRead))
                for (int spot = 0; spot < 4; spot++)
                {
                    // Each block is a 32-bit length and then that many PNG bytes, and a file with
                    // fewer than four blocks makes the reader throw at end of stream. If slot 0
                    // loads empty, getImage returns null for every index, even when slots 1 to 3
                    // loaded.
                    int intLength = binaryRead.ReadInt32();
                    if (intLength < 0)
                    {
                        bmp[spot] = null;
                        continue;
                    }
                    using (MemoryStream msImage = new MemoryStream(binaryRead.ReadBytes(intLength)))
                    using (Bitmap bmpStream = new Bitmap(msImage))
                    {
                        // The bitmap is copied out because GDI+ needs the stream a bitmap was
                        // decoded from kept open. The copy lets the memory stream be disposed when
                        // the block ends.
                        bmp[spot] = new Bitmap(bmpStream);
                    }
                }
            }
        }
        public void saveBaseImages(string strFilename)
        {
            if (File.Exists(strFilename)) File.Delete(strFilename);
            FileStream fileSave = new FileStream(strFilename, FileMode.Create);
            BinaryWriter binarySave = new BinaryWriter(fileSave);
            for (int spot = 0; spot < 4; spot++)
            {
                // Building a missing slot also fills the cache. With no base in slot 0, getImage
                // gives null for all four slots, so the file holds four -1 lengths, the negative
                // value loadBaseImages treats as empty.
                if (bmp[spot]==null) bmp[spot] = getImage(spot);
                if (bmp[spot] == null)
                {
                    binarySave.Write(-1);
                    continue;
                }
                using (MemoryStream msImage = new MemoryStream())
                {
                    bmp[spot].Save(msImage, ImageFormat.Png);
                    binarySave.Write((int)msImage.Length);
                    binarySave.Write(msImage.ToArray());
                }
            }
            binarySave.Flush();
            fileSave.Close();

        }

        /// <summary>
        /// For i below 4, slot i holds the base rotated by i × π/8, that is 0, 22.5, 45 or 67.5
        /// degrees. Slot 4g + i holds slot i turned by Rotate270, Rotate180 or Rotate90 for g = 1,
        /// 2 or 3. A null entry means the slot is not built yet.
        /// </summary>
        private Bitmap[] bmp = new Bitmap[16];

        // Each names the first slot of its group of four, the base turned by that RotateFlipType.
        public enum enuFlipRotateType : int { rotate270 = 4, rotate180 = 8, rotate90 = 12 };

        public Bitmap getImage(enuFlipRotateType eFlipRotate)
        {
            return getImage((int)eFlipRotate);
        }

        public Bitmap getImage(int intIndex)
        {
            int intImageType;
            // This is checked before the index is used. With no base, even an index outside 0 to
            // 15 gives null; with a base, such an index throws on the next line.
            if (bmp[0] == null) return null;
            // Cached slots return here, so MakeTransparent below runs once per slot. Slot 0 always
            // returns here when a base exists, so the branch below handles only indices 1 to 15.
            if (bmp[intIndex] != null) return bmp[intIndex];
            if (intIndex < 4)
            {
                bmp[intIndex] = rotate(bmp[0], (Math.PI / 8.0) * intIndex);
            }
            else
            {
                // Example: index 9 gives source slot 1 and group 2, so the 22.5-degree image is
                // copied and turned by Rotate180FlipNone. The recursive call builds slot 1 first
                // if needed.
                intImageType = intIndex % 4;
                // Copied because RotateFlip turns in place and would otherwise change the cached
                // source slot.
                bmp[intIndex] = new Bitmap(getImage(intImageType));
                switch ((int)Math.Floor(intIndex / 4.0))
                {
                    case 1:
                        bmp[intIndex].RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;
                    case 2:
                        bmp[intIndex].RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                    case 3:
                        bmp[intIndex].RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                }
            }
            bmp[intIndex].MakeTransparent();
            return bmp[intIndex];
        }
        /// <summary>
        /// Takes the passed bitmap as slot 0 and draws a white border on it, so the caller's bitmap
        /// is changed too. The rotations of an earlier base are dropped.
        /// </summary>
        public void createBaseImage(Bitmap bmpBaseImage)
        {
            bmp = new Bitmap[16];
            bmp[0] = bmpBaseImage;
            using (Graphics g = Graphics.FromImage(bmp[0]))
            using (Pen penBorder = new Pen(Color.White, 2f))
            {
                g.DrawRectangle(penBorder, new Rectangle(0, 0, bmp[0].Width - 1, bmp[0].Height - 1));
            }
            bmp[0].MakeTransparent();
        }
        
        /// <summary>
        /// Leaves every slot unchanged when the file is missing; otherwise the rotations of an
        /// earlier base are dropped.
        /// </summary>
        public void createBaseImage(string strFilename)
        {
            if (File.Exists(strFilename)==false) return;
            bmp = new Bitmap[16];
            bmp[0] = new Bitmap(strFilename);
            using (Graphics g = Graphics.FromImage(bmp[0]))
            using (Pen penBorder = new Pen(Color.White, 2f))
            {
                g.DrawRectangle(penBorder, new Rectangle(0, 0, bmp[0].Width - 1, bmp[0].Height - 1));
            }
            bmp[0].MakeTransparent();
        }
        public struct udtPixilateColorFind
        {
            public Color clr;
            public int numFound;
        }

        private void addPixilateColorFound(ref udtPixilateColorFind[] udrPixilateColorFind, Color clrFound)
        {
            // A null list starts with this color at count 1. rotate passes an empty array, not
            // null, so its calls take the else branch.
            if (udrPixilateColorFind == null)
            {
                udrPixilateColorFind = new udtPixilateColorFind[1];
                udrPixilateColorFind[0] = new udtPixilateColorFind();
                udrPixilateColorFind[0].clr = clrFound;
                udrPixilateColorFind[0].numFound = 1;
            }
            else
            {
                // All colors here come from GetPixel, so == compares their ARGB values. A match
                // only counts up, so each color appears once and eight neighbors give at most
                // eight entries.
                for (int spot = 0; spot < udrPixilateColorFind.Length; spot++) if (udrPixilateColorFind[spot].clr == clrFound)
                    {
                        udrPixilateColorFind[spot].numFound++;
                        return;
                    }
                Array.Resize<udtPixilateColorFind>(ref udrPixilateColorFind, udrPixilateColorFind.Length + 1);
                udrPixilateColorFind[udrPixilateColorFind.Length - 1] = new udtPixilateColorFind();
                udrPixilateColorFind[udrPixilateColorFind.Length - 1].clr = clrFound;
                udrPixilateColorFind[udrPixilateColorFind.Length - 1].numFound = 1;
            }
        }

        private void reorderPixilateColorFound(ref udtPixilateColorFind[] udrPixilateColorFind)
        {
            int intGreatestSpot;
            // Selection sort into descending count. The strict > keeps the earliest-added color on
            // ties, so among equal counts the neighbor read first (up, down, left, right, then the
            // diagonals) takes slot 0.
            for (int intOrderSpot = 0; intOrderSpot < udrPixilateColorFind.Length - 1; intOrderSpot++)
            {
                intGreatestSpot = intOrderSpot;
                for (int intSearchSpot = intOrderSpot + 1; intSearchSpot < udrPixilateColorFind.Length; intSearchSpot++)
                {
                    if (udrPixilateColorFind[intSearchSpot].numFound > udrPixilateColorFind[intGreatestSpot].numFound) intGreatestSpot = intSearchSpot;
                }
                if (intGreatestSpot != intOrderSpot)
                {
                    udtPixilateColorFind udtHold = udrPixilateColorFind[intOrderSpot];
                    udrPixilateColorFind[intOrderSpot] = udrPixilateColorFind[intGreatestSpot];
                    udrPixilateColorFind[intGreatestSpot] = udtHold;
                }
            }
        }

        private Bitmap rotate(Bitmap bmpInput, double dblAngleRotation)
        {
            // Input pixels are forward-mapped into a square buffer three times the longest side,
            // centered on it. For example, a 40 x 60 input gives a 180 x 180 buffer with center
            // (90, 90). No input pixel lies more than about 36 from the input center (20, 30), so
            // each lands well inside.
            int intBuffer = ((bmpInput.Width > bmpInput.Height) ? (3 * bmpInput.Width) : (3 * bmpInput.Height));
            Color clrMarker = Color.YellowGreen;
            Bitmap bmpLargeRepositionedInput = new Bitmap(intBuffer, intBuffer);
            Point ptMinCoor, ptMaxCoor;
            Point ptImageCenter = new Point(bmpLargeRepositionedInput.Width / 2, bmpLargeRepositionedInput.Height / 2);
            Point ptOriginalCenter = new Point(bmpInput.Width / 2, bmpInput.Height / 2);
            Point ptInput, ptOutput;
            classMath.classRadialCoor rcInput, rcRotated;
            Size szBmpCut;
            Rectangle recCoor, recShrink;
            udtPixilateColorFind[] udrPixilateColorFind;
            Point ptNeighborUp, ptNeighborDown, ptNeighborLeft, ptNeighborRight;
            Point ptNeighborUpLeft, ptNeighborUpRight, ptNeighborDownRight, ptNeighborDownLeft;
            Point ptSearch;
            Bitmap bmpReturn;
            int dirX, dirY;
            using (Graphics gLInput = Graphics.FromImage(bmpLargeRepositionedInput))
            {
                using (Brush brMarker = new SolidBrush(clrMarker))
                    gLInput.FillRectangle(brMarker, new Rectangle(new Point(0, 0), bmpLargeRepositionedInput.Size));
                ptMinCoor = new Point(ptImageCenter.X, ptImageCenter.Y);
                ptMaxCoor = new Point(ptImageCenter.X, ptImageCenter.Y);
                for (int spotX = 0; spotX < bmpInput.Width; spotX++)
                {
                    for (int spotY = 0; spotY < bmpInput.Height; spotY++)
                    {
                        // Offsets run from the pixel toward the input center. The new point is
                        // laid out from the buffer center along that direction, minus
                        // dblAngleRotation. The Rotate180FlipNone just before returning belongs
                        // with this placement.
                        dirX = (ptOriginalCenter.X - spotX);
                        dirY = (ptOriginalCenter.Y - spotY);
                        rcInput = new classMath.classRadialCoor(classMath.arcTan(dirX, dirY), Math.Sqrt((dirX * dirX) + (dirY * dirY)));
                        rcRotated = new classMath.classRadialCoor(rcInput.angle - dblAngleRotation, rcInput.radius);
                        // Casting to int truncates, so two input pixels can land on one spot and
                        // leave another unfilled. The second pass fills those holes.
                        ptOutput = new Point((int)(ptImageCenter.X + rcRotated.radius * Math.Cos(rcRotated.angle)), (int)(ptImageCenter.Y + rcRotated.radius * Math.Sin(rcRotated.angle)));
                        try
                        {
                            bmpLargeRepositionedInput.SetPixel(ptOutput.X, ptOutput.Y, bmpInput.GetPixel(spotX, spotY));
                        }
                        catch (Exception) { }
                        if (ptOutput.X < ptMinCoor.X) ptMinCoor.X = ptOutput.X;    // keep track of max and min to resize the bmp later on
                        if (ptOutput.Y < ptMinCoor.Y) ptMinCoor.Y = ptOutput.Y;    // keep track of max and min to resize the bmp later on
                        if (ptOutput.X > ptMaxCoor.X) ptMaxCoor.X = ptOutput.X;    // keep track of max and min to resize the bmp later on
                        if (ptOutput.Y > ptMaxCoor.Y) ptMaxCoor.Y = ptOutput.Y;    // keep track of max and min to resize the bmp later on
                    }//Next spotY
                }
                //Next spotX
            }
            // +1 because both ends are inclusive; for example, min (72, 70) and max (107, 110)
            // give a 36 x 41 box.
            szBmpCut = new Size(ptMaxCoor.X - ptMinCoor.X + 1, ptMaxCoor.Y - ptMinCoor.Y + 1);
            recCoor = new Rectangle(ptMinCoor, szBmpCut);
            recShrink = new Rectangle(new Point(0, 0), szBmpCut);
            // The box is scanned column by column, and filled colors are written back into the
            // same buffer. A hole filled earlier therefore counts as a neighbor for later holes.
            for (int spotX = ptMinCoor.X; spotX <= ptMaxCoor.X; spotX++)
            {
                for(int spotY = ptMinCoor.Y; spotY <= ptMaxCoor.Y; spotY++)
                {
                    Color clrCur = bmpLargeRepositionedInput.GetPixel(spotX, spotY);
                    // The ARGB parts are compared one by one because Color's == also compares
                    // known-color state, and a GetPixel result never equals the named YellowGreen.
                    // Only pixels still holding the marker are treated.
                    if (clrCur.A != clrMarker.A || clrCur.R != clrMarker.R || clrCur.G != clrMarker.G || clrCur.B != clrMarker.B) continue;
                    udrPixilateColorFind = new udtPixilateColorFind[0];
                    if (spotX > 0 && spotX < bmpLargeRepositionedInput.Width - 2 && spotY > 0 && spotY < bmpLargeRepositionedInput.Height - 2)
                    {
                        ptNeighborUp = new Point(spotX, spotY - 1);
                        ptNeighborDown = new Point(spotX, spotY + 1);
                        ptNeighborLeft = new Point(spotX - 1, spotY);
                        ptNeighborRight = new Point(spotX + 1, spotY);
                        ptNeighborUpLeft = new Point(spotX - 1, spotY - 1);
                        ptNeighborUpRight = new Point(spotX + 1, spotY - 1);
                        ptNeighborDownRight = new Point(spotX + 1, spotY + 1);
                        ptNeighborDownLeft = new Point(spotX - 1, spotY + 1);
                        addPixilateColorFound(ref udrPixilateColorFind, bmpLargeRepositionedInput.GetPixel(ptNeighborUp.X, ptNeighborUp.Y));
                        addPixilateColorFound(ref udrPixilateColorFind, bmpLargeRepositionedInput.GetPixel(ptNeighborDown.X, ptNeighborDown.Y));
                        addPixilateColorFound(ref udrPixilateColorFind, bmpLargeRepositionedInput.GetPixel(ptNeighborLeft.X, ptNeighborLeft.Y));
                        addPixilateColorFound(ref udrPixilateColorFind, bmpLargeRepositionedInput.GetPixel(ptNeighborRight.X, ptNeighborRight.Y));
                        addPixilateColorFound(ref udrPixilateColorFind, bmpLargeRepositionedInput.GetPixel(ptNeighborDownLeft.X, ptNeighborDownLeft.Y));
                        addPixilateColorFound(ref udrPixilateColorFind, bmpLargeRepositionedInput.GetPixel(ptNeighborDownRight.X, ptNeighborDownRight.Y));
                        addPixilateColorFound(ref udrPixilateColorFind, bmpLargeRepositionedInput.GetPixel(ptNeighborUpLeft.X, ptNeighborUpLeft.Y));
                        addPixilateColorFound(ref udrPixilateColorFind, bmpLargeRepositionedInput.GetPixel(ptNeighborUpRight.X, ptNeighborUpRight.Y));
                        reorderPixilateColorFound(ref udrPixilateColorFind);
                        // At least two of the eight neighbors must agree, and the winner may be
                        // the marker itself, so the pixel stays marker. Example: three black,
                        // three white and two marker with black read first gives black. Eight
                        // different colors all count 1 and fall through to the inverse lookup.
                        if (udrPixilateColorFind[0].numFound >= 2)
                        {
                            try
                            {
                                bmpLargeRepositionedInput.SetPixel(spotX, spotY, udrPixilateColorFind[0].clr);
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            // Inverse lookup: the offset from the buffer center is turned back by
                            // adding dblAngleRotation and read from the input around its center.
                            dirX = (ptImageCenter.X - spotX);
                            dirY = (ptImageCenter.Y - spotY);
                            rcRotated = new classMath.classRadialCoor(classMath.arcTan(dirX, dirY), Math.Sqrt((dirX * dirX) + (dirY * dirY)));
                            rcInput = new classMath.classRadialCoor(rcRotated.angle + dblAngleRotation, rcRotated.radius);
                            ptSearch = new Point((int)(ptOriginalCenter.X + rcInput.radius * Math.Cos(rcInput.angle)), (int)(ptOriginalCenter.Y + rcInput.radius * Math.Sin(rcInput.angle)));
                            // These bounds are the buffer's, which is larger than the input. A
                            // point outside the input makes GetPixel throw, the catch swallows it,
                            // and the hole keeps the marker.
                            if (ptSearch.X >= 0 && ptSearch.X < bmpLargeRepositionedInput.Width && ptSearch.Y >= 0 && ptSearch.Y < bmpLargeRepositionedInput.Height)
                            {
                                try
                                {
                                    bmpLargeRepositionedInput.SetPixel(spotX, spotY, bmpInput.GetPixel(ptSearch.X, ptSearch.Y));
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                }
            }

            // The box holds both the lowest and the highest spot reached, so it is at least the
            // 1 x 1 a Bitmap needs.
            if (recShrink.Width < 1) recShrink.Width = 1;
            if (recShrink.Height < 1) recShrink.Height = 1;
            bmpReturn = new Bitmap(recShrink.Width, recShrink.Height);
            using (Graphics gReturn = Graphics.FromImage(bmpReturn))
            {
                // Filled white first, so every buffer pixel still holding the marker shows white
                // once the marker turns transparent.
                gReturn.FillRectangle(Brushes.White, new Rectangle(0, 0, bmpReturn.Width, bmpReturn.Height));
                // Pixel (0, 0) is a buffer corner far from the drawn image, so it still holds the
                // marker. This call therefore makes every marker pixel transparent before the box
                // is copied 1:1 to the origin.
                bmpLargeRepositionedInput.MakeTransparent(bmpLargeRepositionedInput.GetPixel(0, 0));
                gReturn.DrawImage(bmpLargeRepositionedInput, recShrink, recCoor, GraphicsUnit.Pixel);
            }
            bmpLargeRepositionedInput.Dispose();
            bmpReturn.RotateFlip(RotateFlipType.Rotate180FlipNone);
            return bmpReturn;
        }
    }
}
