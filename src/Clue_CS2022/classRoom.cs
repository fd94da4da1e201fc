/*
 * Each room finds its door tiles once, in the constructor, by scanning the shared floor grid
 * classSuspect.cFloor across the form's board size. getValidDoors then filters those doors for the
 * suspect whose turn it is. A secret-passage door passes on the flag alone. Any other door passes
 * when the tile movePoint gives beyond it is free or already holds the moving suspect, and no
 * other suspect out on the tiles stands there. oppositeCornerRoom pairs the four corner rooms
 * diagonally.
 */
using System;
using System.Drawing;

namespace Clue_CS2022
{
    public class classRoom
    {
        public enuRooms name;
        public Point[] ptDoors;

        private formClue_2022 mainForm;


        public classRoom(enuRooms Name, formClue_2022 MainForm)
        {
            // mainForm is set before setDoors, which reads the board size from it; cFloor must
            // already be filled by then.
            mainForm = MainForm;
            name = Name;
            setDoors();
        }

        public Point[] getValidDoors()
        {
            return getValidDoors(true);
        }

        public Point[] getValidDoors(bool bolAllowSecretDoor)
        {
            // Grows by one per accepted door, so a room with every exit blocked returns an empty
            // array.
            Point[] pt = new Point[0];
            for (int intX = 0; intX < ptDoors.Length; intX++)
            {
                if (classSuspect.cFloor[ptDoors[intX].X,
                  ptDoors[intX].Y].dirDoor == enuDir.secretPassage)
                {
                    if (bolAllowSecretDoor)
                    {
                        Array.Resize(ref pt, pt.Length + 1);
                        pt[pt.Length - 1] = ptDoors[intX];
                    }
                }
                else
                {
                    Point ptOut =
                        mainForm.movePoint(ptDoors[intX], classSuspect.cFloor[ptDoors[intX].X, ptDoors[intX].Y].dirDoor);
                    if (mainForm.floorTileIsFree(ptOut) ||
                      mainForm.cSuspects[mainForm.intSuspectTurn].ptTile == ptOut)
                    {
                        bool foundASuspectThere = false;
                        for (enuSuspects e = enuSuspects.MissScarlet; e < enuSuspects._numSuspects; e++)
                        {
                            // Suspects inside rooms are skipped, so only those on the corridor
                            // tiles block a door, and the moving suspect never blocks itself.
                            if ((int)e != mainForm.intSuspectTurn &&
                              mainForm.cSuspects[(int)e].eRoom == enuRooms.tiles)
                                if (mainForm.cSuspects[(int)e].ptTile == ptOut)
                                    foundASuspectThere = true;
                        }
                        if (!foundASuspectThere)
                        {
                            Array.Resize(ref pt, pt.Length + 1);
                            pt[pt.Length - 1] = ptDoors[intX];
                        }
                    }
                }
            }

            return pt;
        }

        private void setDoors()
        {
            ptDoors = new Point[0];
            // Scans column by column, so ptDoors lists doors by X, then Y.
            for (int intTempX = 0; intTempX < mainForm.sz.Width; intTempX++)
            {
                for (int intTempY = 0; intTempY < mainForm.sz.Height; intTempY++)
                {
                    if (classSuspect.cFloor[intTempX, intTempY].eType == enuFloor.door &&
                        classSuspect.cFloor[intTempX, intTempY].eRoom == name)
                    {
                        Array.Resize(ref ptDoors, ptDoors.Length + 1);
                        ptDoors[ptDoors.Length - 1] = new Point(intTempX, intTempY);
                    }
                }
            }
        }

        public enuRooms oppositeCornerRoom()
        {
            switch (name)
            {
                case enuRooms.Study: return enuRooms.Kitchen;
                case enuRooms.Lounge: return enuRooms.Conservatory;
                case enuRooms.Kitchen: return enuRooms.Study;
                case enuRooms.Conservatory: return enuRooms.Lounge;
            }
            // Any other room maps to itself.
            return name;
        }
    }
}
