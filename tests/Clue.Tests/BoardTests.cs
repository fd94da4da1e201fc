/*
 * Checks the board built from the floor map: a 24 by 24 grid, four corner squares that are
 * secret-passage doors, every room's ordinary doors opening onto a walkway tile, and each suspect
 * starting on a walkway tile. The test reads the shared static floor array on classSuspect after
 * the form has started.
 */
using System.Drawing;
using System.Linq;
using Clue_CS2022;
using Xunit;

namespace Clue.Tests
{
    public class BoardTests
    {
        /// <summary>
        /// The embedded ClueFloor map, read by the game's own initFloor and classRoom, gives every
        /// room its doors onto the walkway and the four corner rooms their secret passages, each
        /// corner naming the room at the passage's other end.
        /// </summary>
        [Fact]
        public void FloorMap_GivesEveryRoomDoorsAndTheCornersTheirPassages()
        {
            Game.Run(() =>
            {
                var form = Game.Start();
                classFloor[,] cFloor = classSuspect.cFloor;
                Assert.Equal(new Size(24, 24), form.sz);
                // The corners run clockwise from the top left, and eCornerRooms names the room at
                // each corner in the same order, so (i + 2) % 4 is the diagonally opposite room:
                // the square at (0, 0) must lead to the Kitchen at (23, 23).
                Point[] ptCorners = { new Point(0, 0), new Point(23, 0), new Point(23, 23), new Point(0, 23) };
                enuRooms[] eCornerRooms = { enuRooms.Study, enuRooms.Lounge, enuRooms.Kitchen, enuRooms.Conservatory };
                for (int i = 0; i < 4; i++)
                {
                    Assert.Equal(enuFloor.door, cFloor[ptCorners[i].X, ptCorners[i].Y].eType);
                    Assert.Equal(enuDir.secretPassage, cFloor[ptCorners[i].X, ptCorners[i].Y].dirDoor);
                    Assert.Equal(eCornerRooms[(i + 2) % 4], cFloor[ptCorners[i].X, ptCorners[i].Y].eRoom);
                }
                Assert.Equal(9, form.cRooms.Length);
                foreach (classRoom cRoom in form.cRooms)
                {
                    Point[] ptNormal = cRoom.ptDoors.Where(pt => cFloor[pt.X, pt.Y].dirDoor != enuDir.secretPassage).ToArray();
                    Assert.NotEmpty(ptNormal);
                    foreach (Point pt in ptNormal)
                    {
                        Assert.Equal(cRoom.name, cFloor[pt.X, pt.Y].eRoom);
                        Point ptOut = form.movePoint(pt, cFloor[pt.X, pt.Y].dirDoor);
                        Assert.Equal(enuFloor.tile, cFloor[ptOut.X, ptOut.Y].eType);
                    }
                    // Only the four corner rooms have exactly one secret-passage door, and every
                    // other room has none.
                    Assert.Equal(eCornerRooms.Contains(cRoom.name) ? 1 : 0, cRoom.ptDoors.Length - ptNormal.Length);
                }
                foreach (classSuspect cSuspect in form.cSuspects)
                    Assert.Equal(enuFloor.tile, cFloor[cSuspect.ptFirstTile.X, cSuspect.ptFirstTile.Y].eType);
            });
        }
    }
}
