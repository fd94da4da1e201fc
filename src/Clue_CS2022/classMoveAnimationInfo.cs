/*
 * Holds one token-move animation: the path string, board bitmap, step counter, mouse tile, move
 * and image points, the piece's rectangle and the moving suspect.
 */
using System.Drawing;

namespace Clue_CS2022
{
    public class classMoveAnimationInfo
    {
        public string strPath;
        public Bitmap bmpAnimationBoard = null;
        public int intAnimationStep;
        public Point ptMouseTile = new Point();
        public Point ptAnimationMove = new Point();
        public Point ptImage = new Point();
        public Rectangle recPiece = new Rectangle();
        public classSuspect cSus = null; 
    }
}
