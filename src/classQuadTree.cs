/*
 * Stores points with attached objects in a region quadtree and answers rectangle queries and point
 * queries with a tolerance. classQuadTree owns the root classQuadTreeCorner and wraps each public
 * operation in a one-slot semaphore, so only one Clear, Insert, rectangle Search or traversal runs
 * at a time. A corner stays a leaf while all its items share one point. When an item with a
 * different point arrives, the corner splits into four equal quadrants and pushes its old items
 * and the new one down. Searches descend only into quadrants whose rectangles overlap the query,
 * and TraverseQuadTree gathers every stored item and sorts it through SpecialComparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

public class classQuadTree
{
    /// <summary>
    /// Builds a new RectangleF from the root's location and size, so callers can't move or resize
    /// the root through it.
    /// </summary>
    public System.Drawing.RectangleF Range { get { return new System.Drawing.RectangleF(cQuad.rec.Location, cQuad.rec.Size); } }
    //----------------------------------------------------------------------------------------------
    private classQuadTree cMe;
    /// <summary>
    /// Created with no free slot; the constructor releases it once, so it then works as a lock that
    /// SemSet takes and semRelease gives back.
    /// </summary>
    private Semaphore semQuadTreeBusy = new Semaphore(0, 1);
    public classQuadTreeCorner cQuad = null;
    /// <summary>
    /// Half-width and half-height of the box that Search(PointF) builds around a point; both start
    /// at zero.
    /// </summary>
    private SizeF szSearchVariance = new System.Drawing.SizeF();
    public classQuadTree(System.Drawing.RectangleF RectangleF)
    {
        cMe = this;

        // Must run before any public call, otherwise the first SemSet would block forever.
        semQuadTreeBusy.Release();

        this.cQuad = new classQuadTreeCorner(RectangleF, ref cMe);
    }
    public void Clear()
    {
        // The lock is not reentrant, so no code that already holds it may call another locked
        // method.
        SemSet();
        this.cQuad.Clear();
        semRelease();
    }
    /// <summary>
    /// Returns true when a leaf accepted the new item; a point outside the root rectangle
    /// still lands in the root while it is unsplit.
    /// </summary>
    public bool Insert(System.Drawing.PointF ptf, ref object data)
    {
        SemSet();

        // The caller's object is stored by reference, not copied, so later changes to it show in
        // search results.
        classQuadTreeData cQData = new classQuadTreeData(ptf, ref data);

        bool bolRetVal = this.cQuad.Data_Set(ref cQData);

        semRelease();
        return bolRetVal;
    }
    public float SearchVariance_X { get { return szSearchVariance.Width; } set { szSearchVariance.Width = value; } }
    public float SearchVariance_Y { get { return szSearchVariance.Height; } set { szSearchVariance.Height = value; } }
    /// <summary>
    /// Builds a box centred on ptf that reaches the variance on each side. With variances 2 and 3
    /// at (10,10), the box is (8,7,4,6). With both variances zero the box has zero size, so once
    /// the root has split, RectanglesIntersect rejects every quadrant and the result is empty.
    /// </summary>
    public List<classQuadTreeData> Search(System.Drawing.PointF ptf)
    {
        if (cQuad == null) { return null; }

        System.Drawing.RectangleF recFSearch = new System.Drawing.RectangleF(ptf.X - szSearchVariance.Width, ptf.Y - szSearchVariance.Height,
                                                                              szSearchVariance.Width * 2, szSearchVariance.Height * 2);


        return Search(recFSearch);

    }
    public List<classQuadTreeData> Search(System.Drawing.RectangleF recFSearch)
    {
        // The lock is taken here rather than in Search(PointF), so the point overload can call
        // this one without blocking itself.
        SemSet();

        List<classQuadTreeData> lstRetVal = new List<classQuadTreeData>();

        this.cQuad.Data_Get(recFSearch, ref lstRetVal);

        semRelease();

        return lstRetVal;
    }
    /// <summary>
    /// Rectangles with zero width or height never intersect. The comparisons are inclusive, so
    /// shared and touching edges count as overlap, as the point tests on the edges do.
    /// </summary>
    public static bool RectanglesIntersect(System.Drawing.RectangleF rec1, System.Drawing.RectangleF rec2)
    {
        if (rec1.Width == 0 || rec1.Height == 0 || rec2.Width == 0 || rec2.Height == 0) { return (false); }
        // The first group tests overlap on the X axis and the second on the Y axis; both must
        // hold. For rec1 (0,0,10,10) and rec2 (10,5,5,5), the third case on each axis holds, since
        // 10 >= 10 and 10 >= 5, so touching rectangles count as overlapping.
        return ((rec1.Left >= rec2.Left && rec1.Right <= rec2.Right) ||
                (rec1.Left <= rec2.Left && rec1.Right >= rec2.Right) ||
                (rec1.Left <= rec2.Left && rec1.Right >= rec2.Left) ||
                (rec1.Left <= rec2.Right && rec1.Right >= rec2.Right)
               )
               &&
               ((rec1.Top >= rec2.Top && rec1.Bottom <= rec2.Bottom) ||
                (rec1.Top <= rec2.Top && rec1.Bottom >= rec2.Bottom) ||
                (rec1.Top <= rec2.Top && rec1.Bottom >= rec2.Top) ||
                (rec1.Top <= rec2.Bottom && rec1.Bottom >= rec2.Bottom)
               );

    }

    public List<classQuadTree.classQuadTreeData> TraverseQuadTree()
    {
        List<classQuadTree.classQuadTreeData> lstRetVal = new List<classQuadTree.classQuadTreeData>();
        SemSet();
        if (cQuad != null) { this.cQuad.TraverseQuadTree(ref lstRetVal); }
        semRelease();
        // Collection order follows the tree (TL, TR, BL, BR at each level). The sort then gives an
        // order that does not depend on how the tree happened to split.
        return lstRetVal.OrderBy(cData => cData, new SpecialComparer()).ToList<classQuadTree.classQuadTreeData>();
    }

    /// <summary>
    /// Compares items by fixed-width text of X followed by Y. The zero padding makes text order
    /// match numeric order for non-negative values; for example, 3.5 becomes "00000003.5000000" and
    /// sorts before "00000012.0000000".
    /// </summary>
    public class SpecialComparer : IComparer<classQuadTree.classQuadTreeData>
    {
        static string strFormat = "00000000.0000000";

        public int Compare(classQuadTree.classQuadTreeData cData1, classQuadTree.classQuadTreeData cData2)
        {
            string str1 = cData1.ptf.X.ToString(strFormat) + ":" + cData1.ptf.Y.ToString(strFormat);
            string str2 = cData2.ptf.X.ToString(strFormat) + ":" + cData2.ptf.Y.ToString(strFormat);
            return (String.Compare(str1, str2));
        }
    }
    public class classQuadTreeCorner
    {
        /// <summary>
        /// Indexed by enuCorners. Element 0 being non-null is how other methods tell that a corner
        /// has split.
        /// </summary>
        public classQuadTreeCorner[] cCorners = new classQuadTreeCorner[4];
        private bool bolDivided = false;
        public System.Drawing.RectangleF rec = new System.Drawing.RectangleF();
        public classQuadTree cTree = null;
        /// <summary>
        /// Non-empty only on leaves, and every item in it has the same point, because an item with
        /// a different point forces a split.
        /// </summary>
        private List<classQuadTreeData> lstData = new List<classQuadTreeData>();
        //---------------------------------------------------------------
        public classQuadTreeCorner(System.Drawing.RectangleF RectangleF, ref classQuadTree Tree)
        {
            this.rec = RectangleF;
            this.cTree = Tree;
        }
        public void Clear()
        {
            // The rectangle is kept, so a cleared root still covers its original range.
            this.cCorners = new classQuadTreeCorner[4];
            this.lstData = new List<classQuadTreeData>();
            this.bolDivided = false;
        }
        public void TraverseQuadTree(ref List<classQuadTree.classQuadTreeData> lstRetVal)
        {
            // A corner with items has no children, so the two branches never both apply.
            if (this.lstData.Count > 0)
            {
                for (int intI = 0; intI < this.lstData.Count; intI++)
                {
                    lstRetVal.Add(this.lstData[intI]);
                }
            }
            else
            {
                if (this.cCorners[0] != null)
                {
                    for (int intI = (int)enuCorners.TL; intI <= (int)enuCorners.BR; intI++)
                    {
                        this.cCorners[intI].TraverseQuadTree(ref lstRetVal);
                    }
                }
            }
        }
        public void Data_Get(System.Drawing.RectangleF recFSearch, ref List<classQuadTree.classQuadTreeData> lstRetVal)
        {
            if (this.lstData.Count > 0)
            {
                // Testing only the first item is enough because every item in a leaf shares its
                // point.
                System.Drawing.PointF ptf = this.lstData[0].ptf;

                // Inclusive bounds, so a point lying exactly on the search box edge is returned.
                if (ptf.X >= recFSearch.Left && ptf.X <= recFSearch.Right && ptf.Y >= recFSearch.Top && ptf.Y <= recFSearch.Bottom)
                {
                    for (int intI = 0; intI < this.lstData.Count; intI++)
                    {
                        lstRetVal.Add(this.lstData[intI]);
                    }
                }
            }
            else if (this.cCorners[0] != null)
            {
                foreach (classQuadTree.classQuadTreeCorner cCrnr in this.cCorners)
                {
                    if (RectanglesIntersect(cCrnr.rec, recFSearch))
                    {
                        cCrnr.Data_Get(recFSearch, ref lstRetVal);
                    }
                }
            }
        }
        public bool Data_Set(ref classQuadTreeData data)
        {
            bool bolRetVal = false;

            List<classQuadTreeData> lstQDatasToProcess = new List<classQuadTreeData>();
            lstQDatasToProcess.Add(data);

            if (this.lstData.Count > 0)
            {
                // Same point as the leaf's items: the item is appended with no split, so any
                // number of items may share a point.
                if (this.lstData[0].ptf.X == data.ptf.X && this.lstData[0].ptf.Y == data.ptf.Y)
                {
                    this.lstData.Add(data);
                    return (true);
                }

                // Empties the leaf into the work list behind the new item, which stays at index 0.
                while (this.lstData.Count > 0)
                {
                    lstQDatasToProcess.Add(this.lstData[0]);
                    this.lstData.Remove(this.lstData[0]);
                }

                this.bolDivided = true;
                // Each split halves the rectangle. For a root of (0,0,100,100), TL is (0,0,50,50)
                // and BR is (50,50,50,50).
                float fltHalfWidth = this.rec.Width / 2;
                float fltHalfHeight = this.rec.Height / 2;

                System.Drawing.RectangleF recTL = new System.Drawing.RectangleF(this.rec.Left, this.rec.Top, fltHalfWidth, fltHalfHeight);
                this.cCorners[(int)enuCorners.TL] = new classQuadTreeCorner(recTL, ref cTree);

                System.Drawing.RectangleF recTR = new System.Drawing.RectangleF(this.rec.Left + fltHalfWidth, this.rec.Top, fltHalfWidth, fltHalfHeight);
                this.cCorners[(int)enuCorners.TR] = new classQuadTreeCorner(recTR, ref cTree);

                System.Drawing.RectangleF recBL = new System.Drawing.RectangleF(this.rec.Left, this.rec.Top + fltHalfHeight, fltHalfWidth, fltHalfHeight);
                this.cCorners[(int)enuCorners.BL] = new classQuadTreeCorner(recBL, ref cTree);

                System.Drawing.RectangleF recBR = new System.Drawing.RectangleF(this.rec.Left + fltHalfWidth, this.rec.Top + fltHalfHeight, fltHalfWidth, fltHalfHeight);
                this.cCorners[(int)enuCorners.BR] = new classQuadTreeCorner(recBR, ref cTree);
            }

            // Also taken when the corner had already split earlier and holds no items itself.
            if (this.bolDivided)
            {
                for (int intK = 0; intK < lstQDatasToProcess.Count; intK++)
                {
                    for (int intI = 0; intI < 4; intI++)
                    {
                        // Edges are inclusive, so a point on a shared edge matches more than one
                        // quadrant. It goes to the first in TL, TR, BL, BR order, and the break
                        // keeps it from being stored twice. For example, (50,20) in the root above
                        // lands in TL. A point outside all four quadrants matches none, so it is
                        // not stored, and the call returns false for the new item.
                        if (PointFInRectangleF(lstQDatasToProcess[intK].ptf, this.cCorners[intI].rec))
                        {
                            classQuadTreeData cData = lstQDatasToProcess[intK];
                            bool bolStored = this.cCorners[intI].Data_Set(ref cData);
                            // Only the new item, first in the list, decides the result; the old
                            // items' reinserts do not report it as stored.
                            if (intK == 0) bolRetVal = bolStored;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Only the new item is present here, since this branch runs only when the leaf was
                // empty.
                this.lstData.Add(lstQDatasToProcess[0]);
                bolRetVal = true;
            }
            return (bolRetVal);
        }
        private bool PointFInRectangleF(System.Drawing.PointF ptf, System.Drawing.RectangleF rec)
        {
            return (ptf.X >= rec.Left && ptf.X <= rec.Right && ptf.Y >= rec.Top && ptf.Y <= rec.Bottom);
        }
    }
    /// <summary>
    /// Pairs a point with the caller's object. The point decides placement, and Data is never read
    /// by the tree.
    /// </summary>
    public class classQuadTreeData
    {
        public System.Drawing.PointF ptf;
        public object Data;
        public classQuadTreeData(System.Drawing.PointF PointF, ref object data)
        {
            this.ptf = PointF;
            this.Data = data;
        }
    }
    /// <summary>
    /// Order matters: TraverseQuadTree loops from TL to BR by numeric value, and Data_Set uses this
    /// order to settle points on shared edges.
    /// </summary>
    public enum enuCorners
    {
        TL,
        TR,
        BL,
        BR
    }
    private void SemSet()
    {
        // Blocks until the slot is free. Each call must be matched by exactly one semRelease, or
        // later callers wait forever.
        this.semQuadTreeBusy.WaitOne();
    }
    private void semRelease()
    {
        this.semQuadTreeBusy.Release();
    }
}
