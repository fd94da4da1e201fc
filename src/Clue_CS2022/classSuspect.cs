using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Clue_CS2022
{
    public partial class classSuspect
    {   public bool bolPlayerControlled;
        public bool bolEliminated;

        public classCard[] cCards = new classCard[0];

        private bool _bolCanSuggest;
        public bool bolCanSuggest
        { get
          { return _bolCanSuggest; }
          // The setter writes only when the value changes.
          set
          { if (_bolCanSuggest != value)
                _bolCanSuggest = value;
          } // end set
        } // bolCanSuggest
        public bool bolMustMove;
        public bool bolHasNotYetMadeASuggestionThisTurn;
     
        public enuSuspects eName;
        public Point ptTile;
        public Point ptFirstTile;
        public enuRooms eRoom;
        public classSearchElement[,] cSEAllowableMoves;
        public classSearchElement[,] cShortestPath;

        private static classSearchElement[] cSEArray = new classSearchElement[0];
        public static classFloor[,] cFloor;

        public enuRooms[] eRoomsIHoldACardFor;
        public enuWeapons[] eWeaponsIHoldACardFor;
        public enuSuspects[] eSuspectsIHoldACardFor;
        public classAILogic udrAILogic;
        public classTurnsReachRoom[] cNumTurnsToReachRooms = new classTurnsReachRoom[(int)enuRooms._numRooms];

        udtSearchElementQ searchQ;

        public enuAILevel eAILevel = enuAILevel.average;

        formClue_2022 MainForm;


        public classSuspect(enuSuspects Name, formClue_2022 mainForm)
        {
            // initialize player-specific variables
            eName = Name;
            MainForm = mainForm;
            this.setFirstTiles();
            // floor plan
            if (cFloor == null) initFloor();

            bolPlayerControlled = false;

            // initialize search arrays
            if (cSEAllowableMoves == null) cSEAllowableMoves = new classSearchElement[MainForm.sz.Width, MainForm.sz.Height];
        } // classPlayer

        public void initNotes()
        {   // note taking arrays
            udrAILogic = new classAILogic();
            // This player's own row starts all crossed (receiveCard checks the cards it is dealt).
            // Every other row starts blank.
            udrAILogic.eNotes = new enuNote[(int)enuSuspects._numSuspects, (int)enuCards._numCards];
            udrAILogic.cSuspectsUnknowns = new classSuspectCardsCalled[(int)enuSuspects._numSuspects];
            for (enuSuspects eSuspectLoop = enuSuspects.MissScarlet; eSuspectLoop < enuSuspects._numSuspects; eSuspectLoop++)
            {   udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop] = new classSuspectCardsCalled();
                udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled = new classCardsCalled[0];
                for (enuCards eCard = enuCards.MissScarlet; eCard < enuCards._numCards; eCard++)
                    if (eSuspectLoop == this.eName)
                        udrAILogic.eNotes[(int)eSuspectLoop, (int)eCard] = enuNote.X;
                    else
                        udrAILogic.eNotes[(int)eSuspectLoop, (int)eCard] = enuNote.blank;
            }

            udrAILogic.eRoomsLeft = new enuRooms[(int)enuRooms._numRooms];
            for (enuRooms eRoom = enuRooms.Study; eRoom < enuRooms._numRooms; eRoom++)
                udrAILogic.eRoomsLeft[(int)eRoom] = eRoom;

            udrAILogic.eWeaponsLeft = new enuWeapons[(int)enuWeapons._numWeapons];
            for (enuWeapons eWeapon = enuWeapons.Knife; eWeapon < enuWeapons._numWeapons; eWeapon++)
                udrAILogic.eWeaponsLeft[(int)eWeapon] = eWeapon;

            udrAILogic.eSuspectsLeft = new enuSuspects[(int)enuSuspects._numSuspects];
            for (enuSuspects eSuspect = enuSuspects.MissScarlet; eSuspect < enuSuspects._numSuspects; eSuspect++)
                udrAILogic.eSuspectsLeft[(int)eSuspect] = eSuspect;

            udrAILogic.cSuggestionAI.lstSuspectMysteryInfo = new List<classSuggestionAI_perSuspect>();
            // This starts at 1 so the list holds only the other suspects. They are listed in order
            // from eName+1, wrapping modulo _numSuspects.
            for (int intLoop = 1; intLoop < (int)enuSuspects._numSuspects; intLoop++)
            {
                udrAILogic.cSuggestionAI.lstSuspectMysteryInfo.Add(new classSuggestionAI_perSuspect());
                classSuggestionAI_perSuspect udrThisSuspect = udrAILogic.cSuggestionAI.lstSuspectMysteryInfo[udrAILogic.cSuggestionAI.lstSuspectMysteryInfo.Count-1];
                udrThisSuspect.eSuspect = (enuSuspects)(((int)eName + intLoop) % (int)enuSuspects._numSuspects); 
            } // end for intLoop
        } // initNotes()
        private void initFloor()
        {
  
            // cFloor is static, so the bitmap is read once and the map it gives is shared by every
            // suspect; the bitmap is released when read.
            Bitmap bmpResource = the_Game_of_Clue_C__2022.Properties.Resources.ClueFloor;
            Bitmap bmpFloor = new Bitmap(bmpResource);
            bmpResource.Dispose();
            cFloor = new classFloor[bmpFloor.Width, bmpFloor.Height];
            for (int i = 0; i < bmpFloor.Width; i++)
            {
                for (int j = 0; j < bmpFloor.Height; j++)
                {
                    cFloor[i, j] = new classFloor();
                    Color c = bmpFloor.GetPixel(i, j);
                    // The floor bitmap encodes cells by colour. White is a tile and black is
                    // invalid. Blue 255 is a door, with the direction in red and the room in
                    // green. Red 255 is room floor, with the room in green.
                    if (c.R == 255 && c.G == 255 && c.B == 255)
                    {
                        cFloor[i, j].eType = enuFloor.tile;
                    }
                    else
                    if (c.R == 0 && c.G == 0 && c.B == 0)
                    {
                        cFloor[i, j].eType = enuFloor.invalid;
                    }
                    else
                    if (c.B == 255)
                    {
                        cFloor[i, j].eType = enuFloor.door;
                        cFloor[i, j].dirDoor = (enuDir)c.R;
                        cFloor[i, j].eRoom = (enuRooms)c.G;
                    }
                    else
                    if (c.R == 255)
                    {
                        cFloor[i, j].eType = enuFloor.room;
                        cFloor[i, j].eRoom = (enuRooms)c.G;
                    }
                    else
                        MessageBox.Show("this should not happen");
                } // j
            } // i
            bmpFloor.Dispose();
        } // initFloor()


        /// <summary>
        /// Search elements go back into a static pool that all suspects share, so the searches
        /// reuse objects instead of allocating new ones.
        /// </summary>
        void disposeSE(ref classSearchElement cSE)
        {   Array.Resize(ref cSEArray, cSEArray.Length+1);
            cSEArray[cSEArray.Length - 1] = cSE;
        } // disposeSE

        /// <summary>
        /// The function takes the last pooled element if one exists. Callers must call set() on it,
        /// because it still holds the values from its previous use.
        /// </summary>
        classSearchElement getSE()
        {   classSearchElement cSE;
            if (cSEArray.Length != 0)
            {   cSE = cSEArray[cSEArray.Length - 1];
                Array.Resize(ref cSEArray, cSEArray.Length - 1);
            } // cSE already exists in cSEArray (does not need memory allocation)
            else
                cSE = new classSearchElement();
            return cSE;
        } // getSE
        public void allowSecretPassage()
        {   
            switch (this.eRoom)
            { 
                case enuRooms.Study:
                    {   Point ptST = new Point(0, 0);
                        cSEAllowableMoves[ptST.X, ptST.Y] = getSE();
                        // The corner cell is marked at 0 steps, so clicking it triggers the
                        // secret-passage move.
                        cSEAllowableMoves[ptST.X, ptST.Y].set(ptST, 0, enuDir.secretPassage);
                        break;
                    } // Study
                 case enuRooms.Lounge:
                    {   Point ptST = new Point(MainForm.sz.Width - 1, 0);
                        cSEAllowableMoves[ptST.X, ptST.Y] = getSE();
                        cSEAllowableMoves[ptST.X, ptST.Y].set(ptST, 0, enuDir.secretPassage);
                        break;
                    } // Lounge
                 case enuRooms.Kitchen:
                    {   Point ptST = new Point(MainForm.sz.Width - 1, MainForm.sz.Height - 1);
                        cSEAllowableMoves[ptST.X, ptST.Y] = getSE();
                        cSEAllowableMoves[ptST.X, ptST.Y].set(ptST, 0, enuDir.secretPassage);
                        break;
                    } // Kitchen
                case enuRooms.Conservatory:
                    {   Point ptST = new Point(0, MainForm.sz.Height - 1);
                        cSEAllowableMoves[ptST.X, ptST.Y] = getSE();
                        cSEAllowableMoves[ptST.X, ptST.Y].set(ptST, 0, enuDir.secretPassage);
                        break;
                    } // Conservatory
            } // switch eRoom
        }

        /// <summary>
        /// This runs a breadth-first search from where the suspect stands. It fills cShortestPath
        /// with turns and steps for each cell and cNumTurnsToReachRooms with the best cost for each
        /// room. It returns true only when no cell was reached.
        /// </summary>
        public bool ShortestPath()
        {
            resetShortestPath();

            int intTurns = 0;
            classSearchElement cSE;
            // A suspect on its start square begins one step out, on ptFirstTile.
            if (this.eRoom == enuRooms.start)
            {
                cSE = getSE();
                cSE.set(ptFirstTile, enuDir.secretPassage, 1, intTurns);
                {
                    cShortestPath[cSE.pt.X, cSE.pt.Y] = cSE;
                    enQSE(ref cSE);
                } // leaving starting tile
            }
            else
            if (this.eRoom == enuRooms.tiles)
            {
                cSE = getSE();
                cSE.set(ptTile, enuDir.secretPassage, 0, intTurns);
                {
                    cShortestPath[cSE.pt.X, cSE.pt.Y] = cSE;
                    enQSE(ref cSE);
                } // main board already from previous turn
            }
            else
            {
                // The room the suspect stands in costs nothing to reach, so PickDestinationRoom,
                // which keeps only costs above 0, does not choose to stay in it.
                cNumTurnsToReachRooms[(int)this.eRoom].setCost(0);
                classRoom udrRoom = MainForm.cRooms[(int)this.eRoom];
                Point[] aValidDoors = udrRoom.getValidDoors();
                for (int intCounterDoors = 0; intCounterDoors < aValidDoors.Length; intCounterDoors++)
                {
                    // A secret-passage door is replaced by its room's fixed corner tile, so the
                    // search leaves from that corner at no extra turn.
                    if (cFloor[aValidDoors[intCounterDoors].X, aValidDoors[intCounterDoors].Y].dirDoor == enuDir.secretPassage)
                    {   intTurns = 0;
                        switch (this.eRoom)
                        { case enuRooms.Study:
                              {
                                  aValidDoors[intCounterDoors] = new Point(0, 0);
                                  break;
                              } // enuRooms.Study
                          case enuRooms.Lounge:
                              {
                                  aValidDoors[intCounterDoors] = new Point(23, 0);
                                  break;
                              } // enuRooms.Lounge
                          case enuRooms.Kitchen:
                              {
                                  aValidDoors[intCounterDoors] = new Point(23, 23);
                                  break;
                              } // enuRooms.Kitchen
                          case enuRooms.Conservatory:
                              {
                                  aValidDoors[intCounterDoors] = new Point(0, 23);
                                  break;
                              } // enuRooms.Conservatory
                        } // switch
                    } // use secret passage
                    else
                        intTurns = 0;
                    cSE = getSE();
                    cSE.set(aValidDoors[intCounterDoors], enuDir.secretPassage, 0, intTurns);
                    cShortestPath[cSE.pt.X, cSE.pt.Y] = cSE;
                    enQSE(ref cSE);
                } // for
            }

            cSE = deQSE();
            int intStepLimit = 3;
            while (cSE != null)
            {   // paint square (except when we are at the starting location, i.e. 1st loop iteration)
                classFloor cThisFloor = cFloor[cSE.pt.X, cSE.pt.Y];

                if (cThisFloor.eType == enuFloor.door && cThisFloor.dirDoor == enuDir.secretPassage && cThisFloor.eRoom != this.eRoom)
                {   // mark neighboring rooms
                    // Going through a secret passage costs one whole turn, counted as 3 steps per
                    // turn. For example, arriving with intTurns 1 gives a room cost of (1+1)*3 =
                    // 6. setCost returns true only when the new cost is an improvement, so the
                    // room's doors are seeded only once per better route.
                    if (cNumTurnsToReachRooms[(int)cFloor[cSE.pt.X, cSE.pt.Y].eRoom].setCost((cSE.intTurns + 1) * 3))
                    {
                        classRoom cRoom = MainForm.cRooms[(int)cFloor[cSE.pt.X, cSE.pt.Y].eRoom];

                        for (int intLoopDoor = 0; intLoopDoor < cRoom.ptDoors.Length; intLoopDoor++)
                            if (cShortestPath[cRoom.ptDoors[intLoopDoor].X, cRoom.ptDoors[intLoopDoor].Y] == null && 
                                cFloor[cRoom.ptDoors[intLoopDoor].X, cRoom.ptDoors[intLoopDoor].Y].dirDoor != enuDir.secretPassage)
                            {
                                classSearchElement cSENeighbor = getSE();
                                cSENeighbor.set(cRoom.ptDoors[intLoopDoor], cFloor[cRoom.ptDoors[intLoopDoor].X, cRoom.ptDoors[intLoopDoor].Y].dirDoor, 0, cSE.intTurns + 1);
                                cShortestPath[cSENeighbor.pt.X, cSENeighbor.pt.Y] = cSENeighbor;
                                enQSE(ref cSENeighbor);
                            } // if door has not already been chosen
                    } // if current cost > new cost
                } // if I reached a secret passage of another room -> mark all linked rooms
                else
                for (enuDir eDir = enuDir.north; eDir <= enuDir.west; eDir++)
                {
                    bool bolPossibleDoorDir = cThisFloor.eType == enuFloor.door && cThisFloor.dirDoor == eDir;
                    bool bolFreeSquare = cThisFloor.eType != enuFloor.door;
                    if (bolPossibleDoorDir || bolFreeSquare)
                    {   // time to stop counting tile we came from, or if no destination is possible (it's a door tile)
                        Point ptNeighbor;
                        ptNeighbor = MainForm.movePoint(cSE.pt, eDir);

                        if (!(ptNeighbor.X >= MainForm.sz.Width || ptNeighbor.X < 0 || ptNeighbor.Y >= MainForm.sz.Height || ptNeighbor.Y < 0))
                        {   // not out of bounds ==> if not at door square, then new ptNeighbor has to be different from source square
                            classFloor cNeighbor = cFloor[ptNeighbor.X, ptNeighbor.Y];
                            if (cNeighbor.eType == enuFloor.tile && MainForm.floorTileIsFree(ptNeighbor))    
                            {
                                if (cShortestPath[ptNeighbor.X, ptNeighbor.Y] == null)
                                {   // never colored before
                                    classSearchElement cSENeighbor = getSE();
                                    int intNeighborSteps = cSE.intSteps + 1;
                                    int intNeighborTurns = cSE.intTurns;

                                    // intStepLimit splits the walk into turns of 3 steps. A
                                    // neighbour that would be step 4 becomes step 1 of the next
                                    // turn. For example, steps 3 and turns 0 give a neighbour with
                                    // steps 1 and turns 1.
                                    if (intNeighborSteps > intStepLimit)
                                    {   intNeighborSteps = 1;
                                        intNeighborTurns++;
                                    } // end if

                                    cSENeighbor.set(ptNeighbor, MainForm.getOppDir(eDir), intNeighborSteps, intNeighborTurns);
                                    cShortestPath[cSENeighbor.pt.X, cSENeighbor.pt.Y] = cSENeighbor;
                                    enQSE(ref cSENeighbor);
                                } // color is better
                            }  // else do nothing
                            else
                            if (cNeighbor.eType == enuFloor.door)
                            {
                                if (cNeighbor.dirDoor == MainForm.getOppDir(eDir)) // right door to enter
                                {
                                    // mark neighboring rooms
                                    if (cNumTurnsToReachRooms[(int)cFloor[ptNeighbor.X, ptNeighbor.Y].eRoom].setCost(cSE.intTurns * 3 + cSE.intSteps + 1))
                                    {   classSearchElement cSENeighbor = getSE();
                                        int intNeighborSteps = cSE.intSteps + 1;
                                        int intNeighborTurns = cSE.intTurns;

                                        if (intNeighborSteps > intStepLimit)
                                        {   intNeighborSteps = 1;
                                            intNeighborTurns++;
                                        } // end if

                                        cSENeighbor.set(ptNeighbor, MainForm.getOppDir(eDir), intNeighborSteps, intNeighborTurns);
                                        cShortestPath[cSENeighbor.pt.X, cSENeighbor.pt.Y] = cSENeighbor;

                                        classRoom cRoom = MainForm.cRooms[(int)cFloor[cSENeighbor.pt.X, cSENeighbor.pt.Y].eRoom];

                                        for (int intLoopDoor = 0; intLoopDoor < cRoom.ptDoors.Length; intLoopDoor++)
                                            if (cShortestPath[cRoom.ptDoors[intLoopDoor].X, cRoom.ptDoors[intLoopDoor].Y] == null &&
                                                cFloor[cRoom.ptDoors[intLoopDoor].X, cRoom.ptDoors[intLoopDoor].Y].dirDoor != enuDir.secretPassage)
                                            {
                                                cSENeighbor = getSE();
                                                // The room's other regular doors are seeded one turn
                                                // later, because entering a room ends the move.
                                                cSENeighbor.set(cRoom.ptDoors[intLoopDoor], cFloor[cRoom.ptDoors[intLoopDoor].X, cRoom.ptDoors[intLoopDoor].Y].dirDoor, 0, intNeighborTurns + 1);
                                                cShortestPath[cSENeighbor.pt.X, cSENeighbor.pt.Y] = cSENeighbor;
                                                enQSE(ref cSENeighbor);
                                            } // regular door of the room
                                            else
                                            if (cShortestPath[cRoom.ptDoors[intLoopDoor].X, cRoom.ptDoors[intLoopDoor].Y] == null &&
                                                cFloor[cRoom.ptDoors[intLoopDoor].X, cRoom.ptDoors[intLoopDoor].Y].dirDoor == enuDir.secretPassage)
                                            {   cSENeighbor = getSE();
                                                // Moving from a secret-passage door to its fixed
                                                // corner tile keeps the same turn count as entering
                                                // the room.
                                                switch (cRoom.name)
                                                {
                                                    case enuRooms.Study:
                                                        cSENeighbor.set(new Point(0, 0), enuDir.secretPassage, 0, intNeighborTurns);
                                                        break;  // enuRooms.Study
                                                    case enuRooms.Lounge:
                                                        cSENeighbor.set(new Point(23, 0), enuDir.secretPassage, 0, intNeighborTurns);
                                                        break;  // enuRooms.Lounge:
                                                    case enuRooms.Kitchen:
                                                        cSENeighbor.set(new Point(23, 23), enuDir.secretPassage, 0, intNeighborTurns);
                                                        break;  // enuRooms.Kitchen:
                                                    case enuRooms.Conservatory:
                                                        cSENeighbor.set(new Point(0, 23), enuDir.secretPassage, 0, intNeighborTurns);
                                                        break;  // enuRooms.Conservatory:
                                                } // switch cRoom.name
                                                cShortestPath[cSENeighbor.pt.X, cSENeighbor.pt.Y] = cSENeighbor;
                                                enQSE(ref cSENeighbor);
                                            } // end if-else beginning room secret passage
                                    } // if current cost > new cost
                                } // if
                            } // else if
                        } // end if not out of bounds
                    } // if eDir
                } // for eDir
                cSE = deQSE();
            } // while cSE

            // The value is true only when no cell at all was reached.
            bool bolNoDifferences = true;
            for (int X = 0; X < MainForm.sz.Width; X++)
                for (int Y = 0; Y < MainForm.sz.Height; Y++)
                {
                    if (cShortestPath[X, Y] != null)
                    {
                        bolNoDifferences = false;
                        if (!(cShortestPath[X, Y].pt.X == X && cShortestPath[X, Y].pt.Y == Y))
                            MessageBox.Show("setAllowableMoves() error : cell misplaced (" + X.ToString() + "," + Y.ToString() + ") thinks it belongs to (" + cShortestPath[X, Y].pt.X.ToString() + "," + cShortestPath[X, Y].pt.Y.ToString() + ")");
                    } // end if :: logic
                } // end for
            return bolNoDifferences;
        } // ShortestPath

        /// <summary>
        /// A suspect standing on a tile next to a door is treated as being inside that door's room.
        /// The first door found in north-to-west order wins.
        /// </summary>
        public void removeSuspectFromDoorways()
        {
            if (this.eRoom == enuRooms.tiles)
            {
                if (cFloor[ptTile.X, ptTile.Y].eType == enuFloor.tile)
                {
                    for (enuDir eDir = enuDir.north; eDir <= enuDir.west; eDir++)
                    {
                        Point ptNeighbor = MainForm.movePoint(ptTile, eDir);
                        // A tile on the board's edge has no neighbour beyond it.
                        if (!(ptNeighbor.X >= MainForm.sz.Width || ptNeighbor.X < 0 || ptNeighbor.Y >= MainForm.sz.Height || ptNeighbor.Y < 0)
                            && cFloor[ptNeighbor.X, ptNeighbor.Y].eType == enuFloor.door)
                        {
                            this.eRoom = cFloor[ptNeighbor.X, ptNeighbor.Y].eRoom;
                            return;
                        } // end if
                    } // end for
                } // end if
            } // end if 
        } // removeSuspectFromDoorways

        /// <summary>
        /// This marks every cell reachable with the current die value in cSEAllowableMoves. It
        /// returns true only when nothing is reachable.
        /// </summary>
        public bool setAllowableMoves()
        {
            resetAllowableMoves();

            classSearchElement cSE;

            if (eRoom == enuRooms.start)
            {
                cSE = getSE();
                // Leaving the start square already uses 1 of the die's steps.
                cSE.set(ptFirstTile, 1, enuDir.secretPassage);
                cSEAllowableMoves[cSE.pt.X, cSE.pt.Y] = cSE;
                enQSE(ref cSE);
            } // coming from Start tile (0, X or Y)
            else
            if (eRoom == enuRooms.tiles)
            {   cSE = getSE();
                cSE.set(ptTile, 0, enuDir.secretPassage);
                cSEAllowableMoves[cSE.pt.X, cSE.pt.Y] = cSE;
                enQSE(ref cSE);
            } // tile already on board (coming from this turn)
            else
            {   classRoom udrRoom = MainForm.cRooms[(int)eRoom];
                for (int intDoorCounter = 0; intDoorCounter < udrRoom.ptDoors.Length; intDoorCounter++)
                {   cSE = getSE();
                    cSE.set(udrRoom.ptDoors[intDoorCounter], 0, enuDir.secretPassage);
                    // A secret-passage door is queued but not marked, so it is never offered as a
                    // landing cell from here.
                    if (cFloor[udrRoom.ptDoors[intDoorCounter].X, udrRoom.ptDoors[intDoorCounter].Y].dirDoor == enuDir.secretPassage)
                        enQSE(ref cSE);
                    else
                    {   cSE.set(udrRoom.ptDoors[intDoorCounter], 0, enuDir.secretPassage);
                        cSEAllowableMoves[cSE.pt.X, cSE.pt.Y] = cSE;

                        enuDir eDir = cFloor[udrRoom.ptDoors[intDoorCounter].X, udrRoom.ptDoors[intDoorCounter].Y].dirDoor;
                        Point ptNeighbor = MainForm.movePoint(udrRoom.ptDoors[intDoorCounter], eDir);
                        cSE.set(ptNeighbor, 0, MainForm.getOppDir(eDir));
                        cSEAllowableMoves[cSE.pt.X, cSE.pt.Y] = cSE;
                        enQSE(ref cSE);
                    } // end if else
                } // for
            } // else

            cSE = deQSE();

            while (cSE != null) 
            {   // paint square (except when we are at the starting location, i.e. 1st loop iteration)
                // Below the die value the search keeps spreading. At exactly the die value, only
                // the step into an adjacent door is added, because entering a room may end a move
                // early.
                if (cSE.intSteps < MainForm.cRollDieInfo.intDieValue)  // only go out as many steps as dice value
                {
                    classFloor cThisFloor = cFloor[cSE.pt.X, cSE.pt.Y];
                
                    // for now, only moving Suspect to main board
                    for (enuDir eDir = enuDir.north; eDir <= enuDir.west; eDir++)
                    {
                        bool bolPossibleDoorDir = cThisFloor.eType == enuFloor.door && cThisFloor.dirDoor == eDir;
                        bool bolFreeSquare = cThisFloor.eType != enuFloor.door;
                        if (bolPossibleDoorDir || bolFreeSquare)
                        {   // time to stop counting tile we came from, or if no destination is possible (it's a door tile)
                            Point ptNeighbor = MainForm.movePoint(cSE.pt, eDir);

                            if (!(ptNeighbor.X >= MainForm.sz.Width || ptNeighbor.X < 0 || ptNeighbor.Y >= MainForm.sz.Height || ptNeighbor.Y < 0))
                            {   // not out of bounds ==> if not at door square, then new ptNeighbor has to be different from source square
                                classFloor cNeighbor = cFloor[ptNeighbor.X, ptNeighbor.Y];
                                if (cNeighbor.eType == enuFloor.tile)
                                {
                                    if (MainForm.floorTileIsFree(ptNeighbor))
                                    {
                                        if (cSEAllowableMoves[ptNeighbor.X, ptNeighbor.Y] == null)
                                        {   // never colored before
                                            classSearchElement cSENeighbor = getSE();
                                            cSENeighbor.set(ptNeighbor, cSE.intSteps + 1, MainForm.getOppDir(eDir));
                                            cSEAllowableMoves[cSENeighbor.pt.X, cSENeighbor.pt.Y] = cSENeighbor;
                                            enQSE(ref cSENeighbor);
                                        } // color is better
                                    } // free tile
                                    else
                                    {   // there's another suspect on this tile - ignore !
                                    }
                                } // else do nothing
                                else
                                    if (cNeighbor.eType == enuFloor.door)
                                    {   if (cNeighbor.dirDoor == MainForm.getOppDir(eDir)) // right door to enter
                                        {   classSearchElement cSENeighbor = getSE();
                                            cSENeighbor.set(ptNeighbor, cSE.intSteps + 1, MainForm.getOppDir(eDir));
                                            cSEAllowableMoves[cSENeighbor.pt.X, cSENeighbor.pt.Y] = cSENeighbor;
                                        } // if
                                    } // else if
                            } // end if not out of bounds
                        } // if eDir
                    } // for eDir
                } // outer-most if-else ==> dice may allow to go outside of this tile
                else
                    if (cSE.intSteps == MainForm.cRollDieInfo.intDieValue)  // check out the neighbors of cells I already visited
                    { classFloor cThisFloor = cFloor[cSE.pt.X, cSE.pt.Y];

                        for (enuDir eDir = enuDir.north; eDir <= enuDir.west; eDir++)
                        {
                            Point ptNeighbor = MainForm.movePoint(cSE.pt, eDir);
                            if (!(ptNeighbor.X >= MainForm.sz.Width || ptNeighbor.X < 0 || ptNeighbor.Y >= MainForm.sz.Height || ptNeighbor.Y < 0))
                            {   // not out of bounds ==> if not at door square, then new ptNeighbor has to be different from source square
                                classFloor cNeighbor = cFloor[ptNeighbor.X, ptNeighbor.Y];
                                if (cNeighbor.eType == enuFloor.door)
                                {   if (cNeighbor.dirDoor == MainForm.getOppDir(eDir)) // right door to enter
                                    {   classSearchElement cSENeighbor = getSE();
                                        cSENeighbor.set(ptNeighbor, cSE.intSteps + 1, MainForm.getOppDir(eDir));
                                        cSEAllowableMoves[cSENeighbor.pt.X, cSENeighbor.pt.Y] = cSENeighbor;
                                    } // if
                                } // else if
                            } // end if not out of bounds
                        } // for eDir
                    } // die val
                cSE = deQSE();
            } // while cSE

            // This applies only when the suspect is inside a real room, meaning an index below
            // _numRooms, and not on the tiles or the start square.
            if ((int)eRoom < (int)enuRooms._numRooms)
                removeDoorsFromAllowableMoves();

            bool bolNoDifferences = true;
            for (int X = 0; X < MainForm.sz.Width; X++)
                for (int Y = 0; Y < MainForm.sz.Height; Y++)
                {   if (cSEAllowableMoves[X, Y] != null)
                    {   bolNoDifferences = false;
                        if (!(cSEAllowableMoves[X, Y].pt.X == X && cSEAllowableMoves[X, Y].pt.Y == Y))
                            MessageBox.Show("setAllowableMoves() error : cell misplaced (" + X.ToString() + "," + Y.ToString() + ") thinks it belongs to (" + cSEAllowableMoves[X, Y].pt.X.ToString() + "," + cSEAllowableMoves[X, Y].pt.Y.ToString() + ")");
                    } // end if
                } // end for
            return bolNoDifferences;
        } // setAllowableMoves

        /// <summary>
        /// Each corner room maps to the diagonally opposite corner. Any other room returns
        /// _numRooms.
        /// </summary>
        private enuRooms oppositeCornerRoomID(enuRooms eRoom)
        {   switch (eRoom)
            { case enuRooms.Study:
                  return enuRooms.Kitchen;
              case enuRooms.Lounge:
                  return enuRooms.Conservatory;
              case enuRooms.Kitchen:
                  return enuRooms.Study;
              case enuRooms.Conservatory:
                  return enuRooms.Lounge;
              default:
                    return enuRooms._numRooms;
            } // switch eRoom
        } // oppositeCornerRoomID

        /// <summary>
        /// The queue is FIFO. Cells are dequeued in the order they were reached, so the first value
        /// written into a cell is the one that is kept.
        /// </summary>
        private void enQSE(ref classSearchElement cThisSE)
        {   if (searchQ.head == null)
            {   searchQ.head = cThisSE;
                searchQ.tail = cThisSE;
            }
            else
                if (searchQ.tail == searchQ.head)
                {   searchQ.head.next = cThisSE;
                    searchQ.tail = cThisSE;
                }
                else
                {   searchQ.tail.next = cThisSE;
                    searchQ.tail = cThisSE;
                }
        } // enQSE

        /// <summary>
        /// The function returns null once the queue is empty, which ends the search loops.
        /// </summary>
        private classSearchElement deQSE()
        {   classSearchElement cRetSE = searchQ.head;
            if (searchQ.head == null)
            {   return null;
            }
            else
                if (searchQ.head == searchQ.tail)
                {   searchQ.head = searchQ.tail = null;
                }
                else
                {   searchQ.head = searchQ.head.next;
                }
            return cRetSE;
        } // deQSE



        /// <summary>
        /// A dealt card is checked against this suspect, which also crosses it off for all other
        /// suspects.
        /// </summary>
        public void receiveCard(ref classCard thisCard)
        {
            Array.Resize(ref cCards, cCards.Length+1);
            this.cCards[this.cCards.Length - 1] = thisCard;
            checkNote(thisCard.eCardName, this.eName);
        } // addCard


        /// <summary>
        /// The card is marked X for this suspect. If every suspect then has an X, the card must be
        /// in the solution, and that category's remaining list shrinks to just this card.
        /// </summary>
        public void XNote(enuCards eCard, enuSuspects eSuspect)
        {   
            udrAILogic.eNotes[(int)eSuspect, (int)eCard] = enuNote.X;

            bool bolCardIsMurderCandidate = true;
            for (enuSuspects eSuspectLoop = enuSuspects.MissScarlet; eSuspectLoop < enuSuspects._numSuspects; eSuspectLoop++)
            {
                if (udrAILogic.eNotes[(int)eSuspectLoop, (int)eCard] != enuNote.X)
                    bolCardIsMurderCandidate = false;
            }

            // Murder cards have some special treatment
            if (bolCardIsMurderCandidate)
            {   if (MainForm.cCards[(int)eCard].IsARoom)
                {
                    udrAILogic.eRoomsLeft = new enuRooms[1];
                    udrAILogic.eRoomsLeft[0] = MainForm.getERoomFromCard(eCard);
                }
                else
                if (MainForm.cCards[(int)eCard].IsAWeapon)
                {
                    udrAILogic.eWeaponsLeft = new enuWeapons[1];
                    udrAILogic.eWeaponsLeft[0] = MainForm.getEWeaponFromCard(eCard);
                }
                else
                if (MainForm.cCards[(int)eCard].IsASuspect)
                {
                    udrAILogic.eSuspectsLeft = new enuSuspects[1];
                    udrAILogic.eSuspectsLeft[0] = MainForm.getESuspectFromCard(eCard);
                }
                else
                    MessageBox.Show("we have a problem! : xNote(" + eCard.ToString() + ", " + eSuspect.ToString() + ") -> card type invalid");
            } // end if :: special treatment for murder cards
        } // XNote


        /// <summary>
        /// checkNote refuses to check any solution card. Otherwise it marks the card as held,
        /// crosses it off for everyone else, prunes the sets of possibly-shown cards, and removes
        /// the card from the remaining solutions.
        /// </summary>
        private void checkNote(enuCards eCard, enuSuspects eSuspect)
        {   if (eCard == classCard.getECardFromERoom(MainForm.cMurder.eRoom) ||
                 eCard == classCard.getECardFromEWeapon(MainForm.cMurder.eWeapon) ||
                 eCard == classCard.getECardFromESuspect(MainForm.cMurder.eSuspect))
            { MessageBox.Show("checkNote : faulty logic");
            } // there is a problem
            else
            {   udrAILogic.eNotes[(int)eSuspect, (int)eCard] = enuNote.check;

                // Mark X for all other suspects not having this card
                for (enuSuspects eSuspectLoop = enuSuspects.MissScarlet; eSuspectLoop < enuSuspects._numSuspects; eSuspectLoop++)
                {
                    if (eSuspect != eSuspectLoop)
                        if (udrAILogic.eNotes[(int)eSuspectLoop, (int)eCard] != enuNote.X) 
                        {   this.XNote(eCard, eSuspectLoop);
                            
                            // Remove this card from the sets of cards the suspect might have shown; a set left with a single card gets that card checked
                            if (udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled != null)
                            for (int intSetCalledLoop=0; intSetCalledLoop<udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled.Length; intSetCalledLoop++)
                                if (udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop] != null)
                                        for (int intCardSetLoop = 0; intCardSetLoop < udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown.Length; intCardSetLoop++)
                                            if (udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown[intCardSetLoop] == eCard)
                                            {
                                                // The card is removed by overwriting it with the
                                                // last element and shrinking the array, so the order
                                                // of a set is not kept.
                                                udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown[intCardSetLoop] =
                                                    udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop].
                                                    cCardsThatMightHaveBeenShown[udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown.Length-1];
                                                Array.Resize(ref udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown, udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown.Length-1);
                                                    
                                                // When a set is down to one card, that card must be
                                                // the one that was shown, so it is checked
                                                // recursively.
                                                if (udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown.Length == 1)
                                                {   // yes, we exhausted all possibilities and have to Check the remaining card
                                                    checkNote(udrAILogic.cSuspectsUnknowns[(int)eSuspectLoop].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown[0], eSuspectLoop);          
                                                }
                                                // Setting -1 and breaking restarts the scan over all
                                                // sets, because the arrays just changed and the
                                                // recursion may have changed them further.
                                                intSetCalledLoop = -1; 
                                                break;
                            }  // end for intCardSetLoop -> not found if ==> remove it
                        } // end if not checking off the card :: no need to X it if proven   ( if eNote == X OR check)
                } // end for :: checking all the suspect for check off card

                int intNumberOfSuspects, intNumberOfWeapons;
                intNumberOfSuspects = (int)enuSuspects._numSuspects;
                intNumberOfWeapons = (int)enuWeapons._numWeapons;

                // sets of cards this suspect might have shown that hold the checked card are solved
                if (udrAILogic.cSuspectsUnknowns[(int)eSuspect].cSetsOfCardsCalled != null)
                    for (int intSetCalledLoop = 0; intSetCalledLoop < udrAILogic.cSuspectsUnknowns[(int)eSuspect].cSetsOfCardsCalled.Length; intSetCalledLoop++)
                        for (int intCardSetLoop = 0; intCardSetLoop < udrAILogic.cSuspectsUnknowns[(int)eSuspect].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown.Length; intCardSetLoop++)
                            if (udrAILogic.cSuspectsUnknowns[(int)eSuspect].cSetsOfCardsCalled[intSetCalledLoop].cCardsThatMightHaveBeenShown[intCardSetLoop] == eCard)
                            {   udrAILogic.cSuspectsUnknowns[(int)eSuspect].cSetsOfCardsCalled[intSetCalledLoop] =
                                        udrAILogic.cSuspectsUnknowns[(int)eSuspect].cSetsOfCardsCalled[udrAILogic.cSuspectsUnknowns[(int)eSuspect].cSetsOfCardsCalled.Length-1];
                                Array.Resize(ref udrAILogic.cSuspectsUnknowns[(int)eSuspect].cSetsOfCardsCalled, udrAILogic.cSuspectsUnknowns[(int)eSuspect].cSetsOfCardsCalled.Length-1);
                                intSetCalledLoop = -1;
                                break;
                            } // end for intCardSetLoop -> not found if ==> remove it

                // Removing the check marked card from remaining solutions of Murder!
                if ((int)eCard < intNumberOfSuspects)   // is eCard a suspect
                {   enuSuspects eNewSuspect = (enuSuspects)eCard;
                    for (int intLoopSuspectsLeft = 0; intLoopSuspectsLeft < udrAILogic.eSuspectsLeft.Length; intLoopSuspectsLeft++)
                    if (udrAILogic.eSuspectsLeft[intLoopSuspectsLeft] == eNewSuspect)
                    {
                        udrAILogic.eSuspectsLeft[intLoopSuspectsLeft] = udrAILogic.eSuspectsLeft[udrAILogic.eSuspectsLeft.Length-1];
                        Array.Resize(ref udrAILogic.eSuspectsLeft, udrAILogic.eSuspectsLeft.Length - 1);
                    } // end if
                } // end if
                else
                if ((int)eCard < intNumberOfSuspects + intNumberOfWeapons)   // is eCard a weapon
                {   
                    enuWeapons eNewWeapon = (enuWeapons)((int)eCard - intNumberOfSuspects);
                    for (int intLoopWeaponsLeft = 0; intLoopWeaponsLeft < udrAILogic.eWeaponsLeft.Length; intLoopWeaponsLeft++)
                        if (udrAILogic.eWeaponsLeft[intLoopWeaponsLeft] == eNewWeapon)
                        {   udrAILogic.eWeaponsLeft[intLoopWeaponsLeft] = udrAILogic.eWeaponsLeft[udrAILogic.eWeaponsLeft.Length - 1];
                            Array.Resize(ref udrAILogic.eWeaponsLeft, udrAILogic.eWeaponsLeft.Length - 1);
                        } // end if
                } // end if
                else
                {   enuRooms eNewRoom = (enuRooms)((int)eCard - intNumberOfSuspects - intNumberOfWeapons);
                    for (int intLoopRoomsLeft = 0; intLoopRoomsLeft < udrAILogic.eRoomsLeft.Length; intLoopRoomsLeft++)
                        if (udrAILogic.eRoomsLeft[intLoopRoomsLeft] == eNewRoom)
                        {   udrAILogic.eRoomsLeft[intLoopRoomsLeft] = udrAILogic.eRoomsLeft[udrAILogic.eRoomsLeft.Length - 1];
                            Array.Resize(ref udrAILogic.eRoomsLeft, udrAILogic.eRoomsLeft.Length - 1);
                        } // end if
                } // end else if



            } // else :: no error - Check note is allowed -> won't be for murder cards
        } // endCheck


        private bool IHaveThisCard(enuRooms eRoom)
        {   return IHaveThisCard(classCard.getECardFromERoom(eRoom));
        } // IHaveThisCard
        private bool IHaveThisCard(enuWeapons eWeapon)
        {   return IHaveThisCard(classCard.getECardFromEWeapon(eWeapon));
        } // IHaveThisCard
        private bool IHaveThisCard(enuSuspects eSuspect)
        {   return IHaveThisCard(classCard.getECardFromESuspect(eSuspect));
        } // IHaveThisCard
        private bool IHaveThisCard (enuCards eCard)
        {   for (int intCardCounter = 0; intCardCounter < this.cCards.Length; intCardCounter++)
                if (this.cCards[intCardCounter].eCardName == eCard)
                    return true;
            return false;
        } //IHaveThisCard

        /// <summary>
        /// The function returns a card from the current suggestion that this suspect holds, or
        /// NoCardShown if it holds none.
        /// </summary>
        public enuCards RespondToSuggestion()
        {   enuCards[] eCardListShown = new enuCards[0];
            if (this.IHaveThisCard(this.MainForm.cSuggestion.eSuspect))
                appendECardArray(ref eCardListShown, classCard.getECardFromESuspect(this.MainForm.cSuggestion.eSuspect));
            if (this.IHaveThisCard(this.MainForm.cSuggestion.eWeapon))
                appendECardArray(ref eCardListShown, classCard.getECardFromEWeapon(this.MainForm.cSuggestion.eWeapon));
            if (this.IHaveThisCard(this.MainForm.cSuggestion.eRoom))
                appendECardArray(ref eCardListShown, classCard.getECardFromERoom(this.MainForm.cSuggestion.eRoom));

            // With more than one choice, a card already shown to the suggesting player is
            // preferred, so that player learns nothing new.
            if (eCardListShown.Length > 1)
            {   for (int intLoop = 0; intLoop < eCardListShown.Length; intLoop++)
                {   if (this.udrAILogic.eNotes[this.MainForm.intSuspectTurn, (int)eCardListShown[intLoop]] == enuNote.shown)
                        return eCardListShown[intLoop];
                } // end for
                // If none of these cards has been shown before, then the AI is just going to go random
                int intItem = (int)(this.MainForm.rnd.NextDouble() * 1000) % eCardListShown.Length;
                this.udrAILogic.eNotes[this.MainForm.intSuspectTurn, (int)eCardListShown[intItem]] = enuNote.shown;
                return eCardListShown[intItem];
            }  // end if ==> more than 1 card to choose from
            else
            if (eCardListShown.Length == 1)
                return eCardListShown[0];  // only 1 exact card could be shown
            else
                    return enuCards.NoCardShown;
        } // RespondToSuggestion

        private void appendECardArray(ref enuCards[] eCardArray, enuCards eNewCard)
        {
            Array.Resize(ref eCardArray, eCardArray.Length + 1);
            eCardArray[eCardArray.Length - 1] = eNewCard;
        } // append

        /// <summary>
        /// This records what another player's reply to the current suggestion reveals. eCardShown
        /// may be a real card, Unknown or NoCardShown.
        /// </summary>
        public void ResponseToSuggestion(enuSuspects eSuspectResponding, enuCards eCardShown)
        {
            // List of cards of the suggestion
            enuCards[] ThreeCards = new enuCards[3];
            ThreeCards[0] = MainForm.getCardFromERoom(MainForm.cSuggestion.eRoom);
            ThreeCards[1] = MainForm.getCardFromESuspect(MainForm.cSuggestion.eSuspect);
            ThreeCards[2] = MainForm.getCardFromEWeapon(MainForm.cSuggestion.eWeapon);

            // Pruning down responses not possible/no info
            // Murder cards are not supposed to have a check, X marks, etc.
            // somebody _could_ come up with a spurious shown card ---> we will check it right away
            for (int intCounter=0; intCounter<ThreeCards.Length; intCounter++)
            {   for (enuSuspects eSuspectLoop = enuSuspects.MissScarlet; eSuspectLoop < enuSuspects._numSuspects; eSuspectLoop++)
                {   if (eSuspectResponding == eSuspectLoop && udrAILogic.eNotes[(int)eSuspectLoop, (int)ThreeCards[intCounter]] == enuNote.X ||
                        eSuspectResponding != eSuspectLoop && udrAILogic.eNotes[(int)eSuspectLoop, (int)ThreeCards[intCounter]] == enuNote.check)
                    {   // remove the card and restart the loop
                        ThreeCards[intCounter] = ThreeCards[ThreeCards.Length-1];
                        Array.Resize(ref ThreeCards, ThreeCards.Length - 1);
                        // -1 restarts the outer loop after the array shrinks. Without it, the card
                        // that was moved into this slot would be skipped.
                        intCounter = -1;   // equivalent to go back to beginning of loop
                        break; // no need to continue checking other suspects
                    } // end if :: discarded this card from my list
                    else
                    if (eSuspectResponding == eSuspectLoop && udrAILogic.eNotes[(int)eSuspectLoop, (int)ThreeCards[intCounter]] == enuNote.check)
                    {   return; // the responder is known to hold this card ---> nothing new to learn
                    }
                } // end for
            } // end for

            // If only 1 card remains, then we know the exact card to send our way!
            if (ThreeCards.Length == 1 && eCardShown != enuCards.NoCardShown)   // except no card had been shown
            {   eCardShown = ThreeCards[0];
            } // end if

            // Am I the only one left? ---> I'm the responder ---> Unknown
            if (eCardShown == enuCards.Unknown)
            { // Add to list of cards checked first, depending on the level of the AI
                // Whether the unseen reply is remembered depends on the AI level. Genius always
                // remembers it, bright about 1 in 4 times, down to dumb about 1 in 15.
                if (this.eAILevel == enuAILevel.genius ||
                    this.eAILevel == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 4 == 0 ||
                    this.eAILevel == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 8 == 0 ||
                    this.eAILevel == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 12 == 0 ||
                    this.eAILevel == enuAILevel.stupid && (int)(MainForm.rnd.NextDouble() * 1000) % 15 == 0)
                { // add these note and sets
                    if (this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled == null)
                        this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled = new classCardsCalled[0];
                    Array.Resize(ref this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled, this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled.Length + 1);
                    this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled.Length - 1] = new classCardsCalled();
                    this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled.Length - 1].cCardsThatMightHaveBeenShown = ThreeCards;
                } // end if :: chance of going overboard on note taking
            } // end
            else
            // person[winner] could not disprove  --> everybody else responded NoCardShown
            if (eCardShown == enuCards.NoCardShown)
            {
                // A "no card" reply is used with a higher chance than an unseen reply. Genius
                // always uses it and bright about half the time.
                if (this.eAILevel == enuAILevel.genius ||
                    this.eAILevel  == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 2 == 0 || 
                    this.eAILevel  == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 4 == 0 ||
                    this.eAILevel  == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 6 == 0 ||
                    this.eAILevel  == enuAILevel.stupid && (int)(MainForm.rnd.NextDouble() * 1000) % 8 == 0)
                {   // Put X's on all cards
                    for (int intCardsLoop = 0; intCardsLoop < ThreeCards.Length; intCardsLoop++)
                    {   XNote(ThreeCards[intCardsLoop], eSuspectResponding);
                    } // end
                    // Delete all possible answers
                    if (this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled != null)
                        for (int intSetsCounter = 0; intSetsCounter < this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled.Length; intSetsCounter++)
                        {   bool bolRestart = false;
                            // bolRestart leaves both inner loops after one removal. The outer
                            // index then restarts at 0 because the sets have changed.
                            for (int intCardsInSetCounter = 0; !bolRestart && intCardsInSetCounter < this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[intSetsCounter].cCardsThatMightHaveBeenShown.Length; intCardsInSetCounter++)
                                for (int intCardsLoop = 0; intCardsLoop < ThreeCards.Length; intCardsLoop++)
                                if (ThreeCards[intCardsLoop] == this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[intSetsCounter].cCardsThatMightHaveBeenShown[intCardsInSetCounter])
                                {
                                    this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[intSetsCounter].cCardsThatMightHaveBeenShown[intCardsInSetCounter] = 
                                    this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[intSetsCounter].
                                        cCardsThatMightHaveBeenShown[this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[intSetsCounter].cCardsThatMightHaveBeenShown.Length - 1];
                                    Array.Resize(ref this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[intSetsCounter].cCardsThatMightHaveBeenShown, this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[intSetsCounter].cCardsThatMightHaveBeenShown.Length-1);

                                    if (this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[intSetsCounter].cCardsThatMightHaveBeenShown.Length == 1)
                                    {   // yes, we exhausted all possibilities and have to Check the remaining card
                                        checkNote(this.udrAILogic.cSuspectsUnknowns[(int)eSuspectResponding].cSetsOfCardsCalled[intSetsCounter].cCardsThatMightHaveBeenShown[0], eSuspectResponding);
                                    }
                                    bolRestart = true;
                                    break;
                                } // a card was deleted from a set ---> start over
                            if (bolRestart) intSetsCounter = -1;
                        } // for intSetsCounter
                } // end if
            } // end
            else
                // CheckNote(Card) -> Yay!
                checkNote(eCardShown, eSuspectResponding); 
        } // response to suggestion

        /// <summary>
        /// The start squares are fixed board coordinates, one for each suspect.
        /// </summary>
        private void setFirstTiles() {
        switch (this.eName)
        { case enuSuspects.ColMustard: this.ptFirstTile = new Point(22, 7);
                    break;
            case enuSuspects.MissScarlet: this.ptFirstTile = new Point(16, 1);
                    break;
            case enuSuspects.RevGreen: this.ptFirstTile = new Point(9, 23);
                    break;
            case enuSuspects.MrsPeacock: this.ptFirstTile = new Point(1, 18);
                    break;
            case enuSuspects.MrsWhite: this.ptFirstTile = new Point(14, 23);
                    break;
            case enuSuspects.ProfPlum: this.ptFirstTile = new Point(1, 5);
                    break;
            } // end switch
        } // end setFirstTiles

        private bool IsACornerRoom()
        {   return IsACornerRoom(this.eRoom);
        } // IsACornerRoom

        private bool IsACornerRoom(enuRooms eThisRoom)
        {   return ((eThisRoom == enuRooms.Study) || (eThisRoom == enuRooms.Lounge) ||
                    (eThisRoom == enuRooms.Kitchen) || (eThisRoom == enuRooms.Conservatory));
        } // IsACornerRoom

        /// <summary>
        /// The function returns true when moving through this room's secret passage is the better
        /// first step toward eDestinationRoom. When the destination is the opposite corner, it also
        /// sets ptDestinationTile.
        /// </summary>
        private bool useSecretPassage()
        {
            if (!IsACornerRoom())
                return false;
            else
            {   enuRooms eOppositeCornerRoom = this.MainForm.cRooms[(int)this.eRoom].oppositeCornerRoom();
                if (udrAILogic.eDestinationRoom == eOppositeCornerRoom)
                {   switch (this.eRoom)
                    {
                        case enuRooms.Study:
                            udrAILogic.ptDestinationTile = new Point(0, 0);
                            return true;
                        case enuRooms.Lounge:
                            udrAILogic.ptDestinationTile = new Point(23, 0);
                            return true;
                        case enuRooms.Kitchen:
                            udrAILogic.ptDestinationTile = new Point(23, 23);
                            return true;
                        case enuRooms.Conservatory:
                            udrAILogic.ptDestinationTile = new Point(0, 23);
                            return true;
                } // end switch
                }

                // Destination Room is not the opposite corner room ---> how do I go to my destination room faster: via secret or via normal door?
                enuRooms eRoomOnRoute = udrAILogic.eDestinationRoom;

                // The loop walks back room by room from the destination along the shortest-path
                // tree until it reaches this room, which means no passage is needed, or finds a
                // passage leaving this room.
                while (true)
                {
                    Point ptBestDoorTile = new Point(0, 0);
                    if (getBestDoorOutThisRoom(eRoomOnRoute, ref ptBestDoorTile))
                    {
                        bool bolContinueSearch = true;
                        if (ptBestDoorTile.X < 0)
                        {   if (Math.Abs(ptBestDoorTile.X) % (int)enuRooms._numRooms == (int)this.eRoom)
                                return true;  // one turn advantage over movement via regular door tiles
                            // otherwise, go to this room
                            eRoomOnRoute = (enuRooms)(Math.Abs(ptBestDoorTile.X) % (int)enuRooms._numRooms);

                            bolContinueSearch = false;
                        } // end if
                        else
                        {
                            Point ptOutsideDoor = MainForm.movePoint(ptBestDoorTile, cFloor[ptBestDoorTile.X, ptBestDoorTile.Y].dirDoor);
                            while (bolContinueSearch)
                            {
                                // The walk follows SrcDir back from the door until it leaves the
                                // tiles, which gives the room the route came from.
                                ptOutsideDoor = MainForm.movePoint(ptOutsideDoor, this.cShortestPath[ptOutsideDoor.X, ptOutsideDoor.Y].SrcDir);
                                bolContinueSearch = cFloor[ptOutsideDoor.X, ptOutsideDoor.Y].eType == enuFloor.tile;
                            } // while
                            eRoomOnRoute = cFloor[ptOutsideDoor.X, ptOutsideDoor.Y].eRoom;
                        }  // not a secret passage door
                        if (eRoomOnRoute == this.eRoom)
                            return false;  // already there
                    } // end if :: found a place to go to
                    else
                    {
                        return false;
                    } // end else
                } // end while
            }
        } // useSecretPassage

        private bool eRoomIsLeft(enuRooms eThisRoom)
        {   for (int intLoop=0; intLoop < udrAILogic.eRoomsLeft.Length; intLoop++)
                if (udrAILogic.eRoomsLeft[intLoop] == eThisRoom)
                    return true;
            return false;
        } // eRoomIsLeft

        /// <summary>
        /// The AI accuses only when exactly one room, one suspect and one weapon remain.
        /// </summary>
        private bool IWantToAccuse()
        {   return (udrAILogic.eRoomsLeft.Length == 1 && udrAILogic.eSuspectsLeft.Length == 1 && udrAILogic.eWeaponsLeft.Length == 1);
        } // IWantToAccuse

        /// <summary>
        /// The order matters. ShortestPath must fill cNumTurnsToReachRooms and cShortestPath before
        /// PickDestinationRoom reads them.
        /// </summary>
        public void playTurn()
        {
            this.ShortestPath();
            if (this.bolMustMove)
                this.PickDestinationRoom();
            else
                    udrAILogic.eDestinationRoom = eRoom;

            if (IWantToAccuse())
            {   // the AI wants to accuse, we're fine with that
                classMurder cMurderResponsePlayer = new classMurder();
                cMurderResponsePlayer.eRoom = udrAILogic.eRoomsLeft[0];
                cMurderResponsePlayer.eSuspect = udrAILogic.eSuspectsLeft[0];
                cMurderResponsePlayer.eWeapon = udrAILogic.eWeaponsLeft[0];
                MainForm.Accuse(this.eName, cMurderResponsePlayer);
            } // end if :: AI wants to accuse
            else
            if (!this.bolCanSuggest && udrAILogic.eDestinationRoom == this.eRoom)
            {   // doesn't want to accuse AND can't move to a new location AND cannot suggest ---> end
                this.MainForm.eMode = enuMode.endTurn;
                resetShortestPath();
            } // end if :: AI wants to do nothing / end of turn
            else
            {   // time for the AI to gather more info / figure out the mystery!
                bool bolWantToMake_Suggestion;

                // Do AI want to suggest? (every now and then it skips a suggestion, depending on its level)
                bolWantToMake_Suggestion = bolCanSuggest &&
                                          eRoomIsLeft(this.eRoom) &&
                                          !(this.eAILevel == enuAILevel.genius && (int)(MainForm.rnd.NextDouble() * 1000) % 5000 == 0 ||
                                          this.eAILevel == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 1000 == 0 ||
                                          this.eAILevel == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 500 == 0 ||
                                          this.eAILevel == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 100 == 0 ||
                                          this.eAILevel == enuAILevel.stupid && (int)(MainForm.rnd.NextDouble() * 1000) % 10 == 0);

                // Is AI not wanting to suggest BUT can it use a secret passage?
                if (!bolWantToMake_Suggestion)
                {   if (useSecretPassage())
                    {   this.allowSecretPassage();
                        switch (this.eRoom) { 
                            case enuRooms.Study:
                                udrAILogic.ptDestinationTile = new Point(0, 0);
                                break;
                            case enuRooms.Lounge:
                                udrAILogic.ptDestinationTile = new Point(23, 0);
                                break;
                            case enuRooms.Kitchen:
                                udrAILogic.ptDestinationTile = new Point(23, 23);
                                break;
                            case enuRooms.Conservatory:
                                udrAILogic.ptDestinationTile = new Point(0, 23);
                                break;
                        } // switch this.eRoom               
                        // The board is drawn at 28 pixels per tile, and the +3 puts the simulated
                        // click just inside the tile's top-left corner. For example, tile (23,0)
                        // is clicked at ptBoardTL.X + 647, ptBoardTL.Y + 3.
                        MainForm.picMouseClick(MainForm.picBoard, new MouseEventArgs(MouseButtons.Left, 1, MainForm.ptBoardTL.X + 28 * udrAILogic.ptDestinationTile.X + 3, MainForm.ptBoardTL.Y + 28 * udrAILogic.ptDestinationTile.Y + 3, 0));

                        // The passage counts as this turn's move, so bolMustMove is cleared before
                        // any suggestion.
                        this.bolMustMove = false;


                        return;
                    }
                    else
                    {   MainForm.rollDie();
                        return;    // normal route - show allowable moves, etc.
                    } // end if else: AI can't use secret passage ---> go around
                } // not want to suggest - secret passage


                // Picked destination room - but maybe I can make a helpful suggestion first
                if (bolWantToMake_Suggestion)
                {
                    makeSuggestion();  // another function, for modular purposes
                } // end if
            } // end else 
        } // playTurn

        public void endShowAllowableMoves()
        {
            // On false the suspect cannot leave its room, so it cannot make a new suggestion. The
            // click still goes to the last ptDestinationTile.
            if (!this.PickDestinationTile())   // will return false only if no available tiles on edges of room (or secret passage)
            {   bolCanSuggest = false;
                resetShortestPath();
            } // canSuggest = false ---> scope of turn reduced, but turn may not end yet
            this.bolMustMove = false;
            // The click uses the same 28-pixel tile and +3 offset as a human click. It lands on
            // whatever ptDestinationTile holds, which PickDestinationTile may have left unchanged
            // if it returned false.
            this.MainForm.picMouseClick(MainForm.picBoard, new MouseEventArgs(MouseButtons.Left, 1, MainForm.ptBoardTL.X + 28 * udrAILogic.ptDestinationTile.X + 3, MainForm.ptBoardTL.Y + 28 * udrAILogic.ptDestinationTile.Y + 3, 0));
        }
        public void playTurnAfterMove()
        {
            if (bolCanSuggest)
            {   makeSuggestion();
                return;
            }
            else
            {   bolCanSuggest = false;
                this.resetShortestPath();
                this.MainForm.eMode = enuMode.endTurn;
                return;
            } // end else
        }
        /// <summary>
        /// This rebuilds the frequency lists from the sets of possibly-shown cards, both for each
        /// other suspect and overall, each sorted by count with the highest first.
        /// </summary>
        private void prepareSuggestionAI()
        {   udrAILogic.cSuggestionAI.lstUdrRoomCardsMysteryFrequency = new List<classSuggestionAI_CardFrequency>();
            udrAILogic.cSuggestionAI.lstUdrWeaponMysteryFrequency = new List<classSuggestionAI_CardFrequency>();
            udrAILogic.cSuggestionAI.lstUdrSuspectMysteryFrequency = new List<classSuggestionAI_CardFrequency>();

            for (int intLoopSuspectMystery=0; intLoopSuspectMystery<udrAILogic.cSuggestionAI.lstSuspectMysteryInfo.Count; intLoopSuspectMystery++)
            {   classSuggestionAI_perSuspect udrSuspectMysteryInfo = udrAILogic.cSuggestionAI.lstSuspectMysteryInfo[intLoopSuspectMystery];

                udrSuspectMysteryInfo.lstUdrRoomsMystery = new List<classSuggestionAI_CardFrequency>();
                udrSuspectMysteryInfo.lstUdrWeaponCardsMystery = new List<classSuggestionAI_CardFrequency>();
                udrSuspectMysteryInfo.lstUdrSuspectCardsMystery = new List<classSuggestionAI_CardFrequency>();

                classCardsCalled[] cccThisSuspectCalledCardSets = udrAILogic.cSuspectsUnknowns[(int)udrAILogic.cSuggestionAI.lstSuspectMysteryInfo[intLoopSuspectMystery].eSuspect].cSetsOfCardsCalled;
                if (cccThisSuspectCalledCardSets != null)
                {   // the suspect has calarmity card sets
                    for (int intLoopSuspectCardsCalledSets = 0; intLoopSuspectCardsCalledSets < cccThisSuspectCalledCardSets.Length; intLoopSuspectCardsCalledSets++)
                    {   enuCards[] ecArrayOfCardsCalled = cccThisSuspectCalledCardSets[intLoopSuspectCardsCalledSets].cCardsThatMightHaveBeenShown;
                        for (int intLoopCardsCalled = 0; intLoopCardsCalled < ecArrayOfCardsCalled.Length; intLoopCardsCalled++)
                        {   if (MainForm.cCards[(int)(ecArrayOfCardsCalled[intLoopCardsCalled])].IsARoom)
                            {   addECardToFrequencyCards(ref udrSuspectMysteryInfo.lstUdrRoomsMystery, ecArrayOfCardsCalled[intLoopCardsCalled]);
                                // general lists of what's going on with all the cards
                                addECardToFrequencyCards(ref udrAILogic.cSuggestionAI.lstUdrRoomCardsMysteryFrequency, ecArrayOfCardsCalled[intLoopCardsCalled]);
                            } // end if
                            else 
                            if (MainForm.cCards[(int)(ecArrayOfCardsCalled[intLoopCardsCalled])].IsAWeapon)
                            {
                                addECardToFrequencyCards(ref udrSuspectMysteryInfo.lstUdrWeaponCardsMystery, ecArrayOfCardsCalled[intLoopCardsCalled]);
                                addECardToFrequencyCards(ref udrAILogic.cSuggestionAI.lstUdrWeaponMysteryFrequency, ecArrayOfCardsCalled[intLoopCardsCalled]);
                            } // end if
                            else
                            if (MainForm.cCards[(int)(ecArrayOfCardsCalled[intLoopCardsCalled])].IsASuspect)
                            {
                                addECardToFrequencyCards(ref udrSuspectMysteryInfo.lstUdrSuspectCardsMystery, ecArrayOfCardsCalled[intLoopCardsCalled]);
                                addECardToFrequencyCards(ref udrAILogic.cSuggestionAI.lstUdrSuspectMysteryFrequency, ecArrayOfCardsCalled[intLoopCardsCalled]);
                            } // end if
                            else
                                MessageBox.Show("this should NOT HAPPEN! : prepareSuggestionAI() -> don't know what kind of card this is");
                        } // end if
                    } // end for :: processing each card called from each AI
                    reorderFrequencyCardsByNumber(ref udrSuspectMysteryInfo.lstUdrRoomsMystery);
                    reorderFrequencyCardsByNumber(ref udrSuspectMysteryInfo.lstUdrSuspectCardsMystery);
                    reorderFrequencyCardsByNumber(ref udrSuspectMysteryInfo.lstUdrWeaponCardsMystery);
                    } // end if :: one of the suspects do have calarmity sets
            } // end for :: all suspects besides myself

            // order all card frequency lists by number
            reorderFrequencyCardsByNumber(ref udrAILogic.cSuggestionAI.lstUdrRoomCardsMysteryFrequency);
            reorderFrequencyCardsByNumber(ref udrAILogic.cSuggestionAI.lstUdrSuspectMysteryFrequency);
            reorderFrequencyCardsByNumber(ref udrAILogic.cSuggestionAI.lstUdrWeaponMysteryFrequency);
    } // prepareSuggestionAI

        /// <summary>
        /// This is a selection sort by intNumMystery in descending order. It swaps the field values
        /// of the two entries rather than the list slots.
        /// </summary>
        private void reorderFrequencyCardsByNumber(ref List<classSuggestionAI_CardFrequency> lstUdrFreqCards)
        {
            if (lstUdrFreqCards == null) return;

            int intLargest;
            for (int intLoopTop = 0; intLoopTop < lstUdrFreqCards.Count - 1; intLoopTop++)
            {   intLargest = intLoopTop;
                for (int intLoopBottom = intLoopTop + 1; intLoopBottom < lstUdrFreqCards.Count; intLoopBottom++)
                {   if (lstUdrFreqCards[intLoopBottom].intNumMystery > lstUdrFreqCards[intLargest].intNumMystery)
                        intLargest = intLoopBottom;
                } // end for :: top loop
                if (intLargest != intLoopTop)
                {    // swap the rooms around
                    enuCards eTempCard = lstUdrFreqCards[intLargest].eCards;
                    int intTempNum = lstUdrFreqCards[intLargest].intNumMystery;
                    classSuggestionAI_CardFrequency udrTmpFreqCard = lstUdrFreqCards[intLargest];
                    udrTmpFreqCard.eCards = lstUdrFreqCards[intLoopTop].eCards;
                    udrTmpFreqCard.intNumMystery = lstUdrFreqCards[intLoopTop].intNumMystery;
                    udrTmpFreqCard = lstUdrFreqCards[intLoopTop];
                    udrTmpFreqCard.eCards = eTempCard;
                    udrTmpFreqCard.intNumMystery = intTempNum;
                } // end if
            } // for :: bottom loop
        } // reorderFrequencyCardsByNumber

        /// <summary>
        /// The function adds 1 to the card's count if the card is present, and otherwise appends it
        /// with a count of 1. A null list is created first.
        /// </summary>
        private void addECardToFrequencyCards(ref List<classSuggestionAI_CardFrequency> lstUdrFreqCards, enuCards eNewCard)
        {
            if (lstUdrFreqCards == null)
                lstUdrFreqCards = new List<classSuggestionAI_CardFrequency>();
            
            // see if this card has already been added to the list
            for (int intIfBeenAddedBefore = 0; intIfBeenAddedBefore < lstUdrFreqCards.Count; intIfBeenAddedBefore++)
            {   if (lstUdrFreqCards[intIfBeenAddedBefore].eCards == eNewCard)
                {   classSuggestionAI_CardFrequency udrTmpCardFrequency = lstUdrFreqCards[intIfBeenAddedBefore];
                    udrTmpCardFrequency.intNumMystery++;
                    return;
                } // if already been searched for
            } // for
            // if came to this point, then this card hasn't been called in any check card sets yet
            lstUdrFreqCards.Add(new classSuggestionAI_CardFrequency());
            classSuggestionAI_CardFrequency udrAddedCard = lstUdrFreqCards[lstUdrFreqCards.Count - 1];
            udrAddedCard.eCards = eNewCard;  
            udrAddedCard.intNumMystery = 1;
        }

        /// <summary>
        /// The suspect is picked before the weapon because the weapon choice reads
        /// cSuggestion.eSuspect. The room is always the one the suspect stands in.
        /// </summary>
        public void makeSuggestion()
        {
            prepareSuggestionAI();

            // Pick a Suspect for the Suggestion
            pickSuspectForSuggestion();

            // Pick a Weapon for the Suggestion
            pickWeaponForSuggestion();

            // Set the Room for the Suggestion
            MainForm.cSuggestion.eRoom = this.eRoom;

            MainForm.cLibPicTraySuspects.setSelectedImage((int)MainForm.cSuggestion.eSuspect);
            MainForm.cLibPicTraySuspects.Angle = this.MainForm.cLibPicTraySuspects.FrontAngle - this.MainForm.cLibPicTraySuspects.Tray[(int)MainForm.cSuggestion.eSuspect].angleOnTray;
            MainForm.cLibPicTraySuspects.RefreshTrayImage();

            MainForm.cLibPicTrayWeapons.setSelectedImage((int)MainForm.cSuggestion.eWeapon);
            MainForm.cLibPicTrayWeapons.Angle = this.MainForm.cLibPicTrayWeapons.FrontAngle - this.MainForm.cLibPicTrayWeapons.Tray[(int)MainForm.cSuggestion.eWeapon].angleOnTray;
            MainForm.cLibPicTrayWeapons.RefreshTrayImage();

            MainForm.cSuggestionAnimation.intProveSuggestionCycleCounter = 1;
            MainForm.eMode = enuMode.Suggest;
            bolCanSuggest = false;

            MainForm.btnMakeSuggestion_OK_click();
        } // makeSuggestion

        private void pickSuspectForSuggestion()
        {
            // A "garbage" pick may be any suspect, including one already ruled out.
            if (this.eAILevel == enuAILevel.stupid && (int)(MainForm.rnd.NextDouble() * 1000) % 2 == 0 ||
                this.eAILevel == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 5 == 0 ||
                this.eAILevel == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 50 == 0 ||
                this.eAILevel == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 500 == 0 ||
                this.eAILevel == enuAILevel.genius && (int)(MainForm.rnd.NextDouble() * 1000) % 5000 == 0)
            {   // garbage suggestion (1 card suggested is not correct, or othrwise useless)
                MainForm.cSuggestion.eSuspect = (enuSuspects)((int)(MainForm.rnd.NextDouble()*1000)%(int)enuSuspects._numSuspects);
            }
            else
            {   if (this.eAILevel == enuAILevel.stupid ||
                    this.eAILevel == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 2 == 0 ||
                    this.eAILevel == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 5 == 0 ||
                    this.eAILevel == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 50 == 0 ||
                    this.eAILevel == enuAILevel.genius && (int)(MainForm.rnd.NextDouble() * 1000) % 500 == 0)
                {   // AI throws a random suspect still in play on the suggestion
                    MainForm.cSuggestion.eSuspect = udrAILogic.eSuspectsLeft[(int)(MainForm.rnd.NextDouble() * 1000) % udrAILogic.eSuspectsLeft.Length];
                }
                else
                {   if (udrAILogic.eSuspectsLeft.Length == 1)
                    {   // AI knows the suspect of the Murder!
                        // 33% chance of suggesting the known suspect just to test another player
                        if ((int)(MainForm.rnd.NextDouble() * 1000) % 3 == 0)
                        {
                            MainForm.cSuggestion.eSuspect = udrAILogic.eSuspectsLeft[0];
                            return;
                        } // test
                        else
                        {
                            // suggest one of the suspect cards I hold
                            if (eSuspectsIHoldACardFor.Length != 0)
                            {
                                MainForm.cSuggestion.eSuspect = eSuspectsIHoldACardFor[ ((int)(MainForm.rnd.NextDouble()*1000))%eSuspectsIHoldACardFor.Length ];
                                return;
                            } // I know suspects I hold

                            // otherwise look for suspect cards another player is known to hold
                            int intCounter = 1;
                            // Other players are tried in reverse seat order, from eName-1 downward
                            // modulo _numSuspects. Only the first of them is examined before
                            // returning.
                            while (intCounter < (int)enuSuspects._numSuspects)
                            {   enuSuspects eSuspectToTest = (enuSuspects)(((int)eName + (int)enuSuspects._numSuspects - intCounter) % (int)enuSuspects._numSuspects);
                                enuSuspects[] eSuspectsToAskAbout = new enuSuspects[0];
                                for (enuCards eCardCounter = enuCards.MissScarlet; (int)eCardCounter < (int)enuSuspects._numSuspects; eCardCounter++)
                                {   if (udrAILogic.eNotes[(int)eSuspectToTest, (int)eCardCounter] == enuNote.check)
                                    {   Array.Resize(ref eSuspectsToAskAbout, eSuspectsToAskAbout.Length + 1);
                                        eSuspectsToAskAbout[eSuspectsToAskAbout.Length - 1] = MainForm.getESuspectFromCard(eCardCounter);
                                    }
                                } // for
                                if (eSuspectsToAskAbout.Length != 0)
                                {
                                    MainForm.cSuggestion.eSuspect = eSuspectsToAskAbout[ (int)(MainForm.rnd.NextDouble()*1000) % eSuspectsToAskAbout.Length ];
                                    return;
                                } // return if some suspect holds a known suspect card
                                // if all fails, suggest the murder suspect
                                MainForm.cSuggestion.eSuspect = udrAILogic.eSuspectsLeft[0];
                                return;
                            } // all outstanding calamity check offs
                            MessageBox.Show("this should not happen : pickSuspectForSuggestion() -> I know the murder suspect is " + udrAILogic.eSuspectsLeft[0].ToString() + " and I can't pick a reasonable card");
                        } // end else :: not testing my 33% probability
                    } // end if :: AI knows the suspect of the Murder


                    // With no sets of possibly-shown cards recorded yet, a random remaining
                    // suspect is chosen.
                    if (udrAILogic.cSuggestionAI.lstUdrSuspectMysteryFrequency.Count == 0)
                        // no calarmities encountered yet ---> pick at random
                        MainForm.cSuggestion.eSuspect = udrAILogic.eSuspectsLeft[(int)(MainForm.rnd.NextDouble() * 1000) % udrAILogic.eSuspectsLeft.Length];
                    else
                    {   if ((int)(MainForm.rnd.NextDouble()*1000)%30 == 0)
                        {   // dormant state - diceroll that turns off the AI for a while (to throw people off)
                            MainForm.cSuggestion.eSuspect = udrAILogic.eSuspectsLeft[(int)(MainForm.rnd.NextDouble() * 1000) % udrAILogic.eSuspectsLeft.Length];
                            return;
                        } // end if

                        // go around the suspects and pick a suspect card from their calarmity sets
                        for (int intCounter = 1; intCounter < (int)enuSuspects._numSuspects; intCounter++)        // start from 1 -> intCounter 0 would process myself
                        {   enuSuspects eSuspectToAskAbout = (enuSuspects)(((int)eName + (int)enuSuspects._numSuspects - intCounter) % (int)enuSuspects._numSuspects);
                            classCardsCalled[] ccSetsToAskAbout = udrAILogic.cSuspectsUnknowns[(int)eSuspectToAskAbout].cSetsOfCardsCalled;
                            if (ccSetsToAskAbout != null) for (int intSetCalledCounter = 0; intSetCalledCounter < ccSetsToAskAbout.Length; intSetCalledCounter++)
                            { // get from an array of cards possibilities a suspect card
                                enuCards[] ecArrayOfCardsToProcess = ccSetsToAskAbout[intSetCalledCounter].cCardsThatMightHaveBeenShown;
                                for (int intCardCalledCounter = 0; intCardCalledCounter < ecArrayOfCardsToProcess.Length; intCardCalledCounter++)
                                {   if (classCard.eCardIsASuspect(ecArrayOfCardsToProcess[intCardCalledCounter]))
                                    {   MainForm.cSuggestion.eSuspect = MainForm.getESuspectFromCard(ecArrayOfCardsToProcess[intCardCalledCounter]);
                                        return;
                                    } // end if :: got a suspect in a calarmity set card
                                } // end for :: checking all cards in the calarmity set
                            } // end for :: all sets of this suspect
                        } // end for :: all suspects


                        // if nothing found above ---> most frequent suspect card in the calarmities
                        MainForm.cSuggestion.eSuspect = MainForm.getESuspectFromCard(udrAILogic.cSuggestionAI.lstUdrSuspectMysteryFrequency[0].eCards);
                        return;
                    } // end determination if AI could have sent a random suspect
                } // end determination if AI wants to make an unhelpful suggestion
            } // end else :: not a garbage suggestion
        } // pickSuspectForSuggestion

        /// <summary>
        /// This mirrors pickSuspectForSuggestion, using the same level odds, with weapon cards
        /// instead of suspect cards.
        /// </summary>
        private void pickWeaponForSuggestion()
        {   bool bolGarbageWeapon = this.eAILevel == enuAILevel.stupid && (int)(MainForm.rnd.NextDouble() * 1000) % 2 == 0 ||
                                                this.eAILevel == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 5 == 0 ||
                                                this.eAILevel == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 50 == 0 ||
                                                this.eAILevel == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 500 == 0 ||
                                                this.eAILevel == enuAILevel.genius && (int)(MainForm.rnd.NextDouble() * 1000) % 5000 == 0;
            // weapon;
            if (bolGarbageWeapon)
            {   // garbage suggestion
                MainForm.cSuggestion.eWeapon = (enuWeapons)((int)(MainForm.rnd.NextDouble()*1000)%(int)enuWeapons._numWeapons);
            }
            else
            {   bool bolRandomWeaponLeft = this.eAILevel == enuAILevel.stupid ||
                                          this.eAILevel == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 2 == 0 ||
                                          this.eAILevel == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 5 == 0 ||
                                          this.eAILevel == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 50 == 0 ||
                                          this.eAILevel == enuAILevel.genius && (int)(MainForm.rnd.NextDouble() * 1000) % 500 == 0;
                if (bolRandomWeaponLeft)
                {   // AI throws a random weapon still in play on the suggestion
                    MainForm.cSuggestion.eWeapon = udrAILogic.eWeaponsLeft[(int)(MainForm.rnd.NextDouble() * 1000) % udrAILogic.eWeaponsLeft.Length];
                }
                else
                {
                    if (udrAILogic.eWeaponsLeft.Length == 1)
                    {   // AI knows the weapon of the Murder!
                        // 33% chance of suggesting the known weapon just to test another player
                        if ((int)(MainForm.rnd.NextDouble() * 1000) % 3 == 0)
                        {
                            MainForm.cSuggestion.eWeapon = udrAILogic.eWeaponsLeft[0];
                            return;
                        } // test
                        
                        if (eWeaponsIHoldACardFor.Length != 0)
                        {
                            MainForm.cSuggestion.eWeapon = eWeaponsIHoldACardFor[((int)(MainForm.rnd.NextDouble() * 1000)) % eWeaponsIHoldACardFor.Length];
                            return;
                        } // I know weapons I hold

                        // otherwise look for weapon cards another player is known to hold
                        int intCounter = 1;
                        while (intCounter < (int)enuSuspects._numSuspects)
                        {   enuSuspects eSuspectToTest = (enuSuspects)(((int)eName + (int)enuSuspects._numSuspects - intCounter) % (int)enuSuspects._numSuspects);
                            enuWeapons[] eWeaponsToAskAbout = new enuWeapons[0];
                            // The weapon cards sit between the suspect cards and the room cards.
                            for (enuCards eCardCounter = enuCards.Knife; (int)eCardCounter < (int)enuSuspects._numSuspects + (int)enuWeapons._numWeapons; eCardCounter++)
                            {   if (udrAILogic.eNotes[(int)eSuspectToTest, (int)eCardCounter] == enuNote.check)
                                {   Array.Resize(ref eWeaponsToAskAbout, eWeaponsToAskAbout.Length + 1);
                                    eWeaponsToAskAbout[eWeaponsToAskAbout.Length - 1] = MainForm.getEWeaponFromCard(eCardCounter);
                                }
                            } // for
                            if (eWeaponsToAskAbout.Length != 0)
                            {
                                MainForm.cSuggestion.eWeapon = eWeaponsToAskAbout[(int)(MainForm.rnd.NextDouble() * 1000) % eWeaponsToAskAbout.Length];
                                return;
                            } // return if some suspect holds a known weapon card
                            // if all fails, suggest the murder weapon
                            MainForm.cSuggestion.eWeapon = udrAILogic.eWeaponsLeft[0];
                            return;
                        } // all outstanding calamity check offs
                        MessageBox.Show("this should not happen : pickWeaponForSuggestion() -> I know the murder Weapon is " + udrAILogic.eWeaponsLeft[0].ToString() + " and I can't pick a reasonable card");
                    } // end if :: AI knows the weapon of the Murder

                    if (udrAILogic.cSuggestionAI.lstUdrWeaponMysteryFrequency.Count == 0)
                        // no calarmities encountered yet ---> pick at random
                        MainForm.cSuggestion.eWeapon = udrAILogic.eWeaponsLeft[(int)(MainForm.rnd.NextDouble() * 1000) % udrAILogic.eWeaponsLeft.Length];
                    else
                    {   // let's randomize to check different options / avoid doing it too often
                        if (this.eAILevel == enuAILevel.stupid && (int)(MainForm.rnd.NextDouble() * 1000) % 2 == 0 ||
                            this.eAILevel == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 5 == 0 ||
                            this.eAILevel == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 50 == 0 ||
                            this.eAILevel == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 500 == 0 ||
                            this.eAILevel == enuAILevel.genius && (int)(MainForm.rnd.NextDouble() * 1000) % 5000 == 0)
                        {   // we don't use our brains all the time!! (which is nice --> ways to beat AI!
                            MainForm.cSuggestion.eWeapon = udrAILogic.eWeaponsLeft[(int)(MainForm.rnd.NextDouble() * 1000) % udrAILogic.eWeaponsLeft.Length];
                        }
                        else
                        {   // AI looks thru the weapons in the calarmities, skipping combinations of this suspect and weapon already processed
                            enuCards eSuspectCard = this.MainForm.getCardFromESuspect(MainForm.cSuggestion.eSuspect);

                            // go thru list of weapons we may have used against 
                            for (int intLoopPossibleWeaponsSuggested = 0; intLoopPossibleWeaponsSuggested < udrAILogic.cSuggestionAI.lstUdrWeaponMysteryFrequency.Count; intLoopPossibleWeaponsSuggested++)
                            {
                                // A weapon is kept only if no single other suspect's sets already
                                // contain both the chosen suspect and this weapon.
                                bool bolNoOverlapFound = true;

                                for (int intLoopSearch = udrAILogic.cSuggestionAI.lstSuspectMysteryInfo.Count - 1; intLoopSearch >= 0; intLoopSearch--)
                                {   if (eCardIsInArray(udrAILogic.cSuggestionAI.lstSuspectMysteryInfo[intLoopSearch].lstUdrSuspectCardsMystery, eSuspectCard) &&
                                        eCardIsInArray(udrAILogic.cSuggestionAI.lstSuspectMysteryInfo[intLoopSearch].lstUdrWeaponCardsMystery, udrAILogic.cSuggestionAI.lstUdrWeaponMysteryFrequency[intLoopPossibleWeaponsSuggested].eCards))
                                    {   bolNoOverlapFound = false;
                                    } // we've already processed this combination
                                } // for all suspects in lstSuspectMysteryInfo

                                // It is OK to suggest this weapon
                                if (bolNoOverlapFound)
                                {   MainForm.cSuggestion.eWeapon = this.MainForm.getEWeaponFromCard(udrAILogic.cSuggestionAI.lstUdrWeaponMysteryFrequency[intLoopPossibleWeaponsSuggested].eCards);
                                    return;
                                }  // weapon was not yet checked against eSuspect
                            } // for :: searching all available weapons to check off against suggested suspect

                            // do we have a weapon card that isn't in the calarmities?
                            enuWeapons[] eWeaponsToAskAbout = new enuWeapons[0];
                            for (int intLoopWeaponLeftSearch = 0; intLoopWeaponLeftSearch < udrAILogic.eWeaponsLeft.Length; intLoopWeaponLeftSearch++)
                            {   if (!eCardIsInArray(udrAILogic.cSuggestionAI.lstUdrWeaponMysteryFrequency, this.MainForm.getCardFromEWeapon(udrAILogic.eWeaponsLeft[intLoopWeaponLeftSearch])))
                                {   Array.Resize(ref eWeaponsToAskAbout, eWeaponsToAskAbout.Length + 1);
                                    eWeaponsToAskAbout[eWeaponsToAskAbout.Length - 1] = udrAILogic.eWeaponsLeft[intLoopWeaponLeftSearch];
                                } // end if
                            } // end for :: looking for weapons not in calarmities
                            if (eWeaponsToAskAbout.Length != 0)
                            {   MainForm.cSuggestion.eWeapon = eWeaponsToAskAbout[(int)(MainForm.rnd.NextDouble() * 10000) % eWeaponsToAskAbout.Length];
                                return;
                            } // end if :: some weapons have never been considered a possibility before
                            // just return an option if none of the weapons left had been checked in the possibility list
                            MainForm.cSuggestion.eWeapon = udrAILogic.eWeaponsLeft[(int)(MainForm.rnd.NextDouble() * 10000) % udrAILogic.eWeaponsLeft.Length];
                        } // end else :: not random ---> smart calarmities choice
                    } // lstUdrWeaponMysteryFrequency.Count != 0
                } // end determination if AI eWeapon in possible
            } // end else :: not a garbage suggestion
        } // pickWeaponForSuggestion()

        private bool eCardIsInArray(List<classSuggestionAI_CardFrequency> lstUdrFreqCardsArray, enuCards eCard)
        {
            if (lstUdrFreqCardsArray == null)
                return false;
            else
            {
                for (int intLoopCards = 0; intLoopCards < lstUdrFreqCardsArray.Count; intLoopCards++)
                {   if (lstUdrFreqCardsArray[intLoopCards].eCards == eCard)
                        return true;
                }
                return false;
            }
        } // eCardIsInArray()


        /// <summary>
        /// The function returns true if any door is a secret passage or has a free tile just
        /// outside it.
        /// </summary>
        private bool ICanLeaveThisRoom()
        {
            classRoom cRoom = MainForm.cRooms[(int)this.eRoom];
            for (int intLoopDoors = 0; intLoopDoors < cRoom.ptDoors.Length; intLoopDoors++)
            {   if (cFloor[cRoom.ptDoors[intLoopDoors].X, cRoom.ptDoors[intLoopDoors].Y].dirDoor == enuDir.secretPassage)
                return true;
                 Point ptNeighbor = MainForm.movePoint(cRoom.ptDoors[intLoopDoors], cFloor[cRoom.ptDoors[intLoopDoors].X, cRoom.ptDoors[intLoopDoors].Y].dirDoor);
                if (MainForm.floorTileIsFree(ptNeighbor))
                    return true;
            } // loop all doors
            return false;
        } // ICanLeaveThisRoom()

        /// <summary>
        /// This chooses the tile to click this turn. It returns false only when the suspect is in a
        /// room it cannot leave.
        /// </summary>
        private bool PickDestinationTile() 
        {
            if ((int)this.eRoom < (int)enuRooms._numRooms)
            {   if (!ICanLeaveThisRoom())
                    return false;
            }

            Point ptIWantToLandOn = new Point(0, 0);
            // Outside the start square and the tiles, the corner passage is avoided unless the
            // destination is the opposite corner room.
            bool bolIWantToAvoidOurCornerRoom = this.eRoom != enuRooms.start && this.eRoom != enuRooms.tiles && this.udrAILogic.eDestinationRoom != this.MainForm.cRooms[(int)this.eRoom].oppositeCornerRoom();

            this.getBestDoorOutThisRoom(this.udrAILogic.eDestinationRoom, ref ptIWantToLandOn, bolIWantToAvoidOurCornerRoom);
            // A negative X means the best route leaves through a secret passage. See the decoding
            // rule in useSecretPassage.
            if (ptIWantToLandOn.X < 0)
            {  enuRooms eThisRoom = (enuRooms)(Math.Abs(ptIWantToLandOn.X) % (int)enuRooms._numRooms);
                if (eThisRoom == this.udrAILogic.eDestinationRoom)
                {   switch (this.eRoom)
                    {
                        case enuRooms.Study:
                            udrAILogic.ptDestinationTile = new Point(0, 0);
                            return true;
                        case enuRooms.Lounge:
                            udrAILogic.ptDestinationTile = new Point(23, 0);
                            return true;
                        case enuRooms.Kitchen:
                            udrAILogic.ptDestinationTile = new Point(23, 23);
                            return true;
                        case enuRooms.Conservatory:
                            udrAILogic.ptDestinationTile = new Point(0, 23);
                            return true;
                    }
                }
                else
                if (eThisRoom == this.MainForm.cRooms[(int)this.udrAILogic.eDestinationRoom].oppositeCornerRoom())
                {   // it's in the corner room closer to me, but it is opposite the way to my destination
                    getBestDoorOutThisRoom(eThisRoom, ref ptIWantToLandOn, false);  // no option but to use a secret passage
                }
                else
                    getBestDoorOutThisRoom((enuRooms)(Math.Abs(ptIWantToLandOn.X) % (int)enuRooms._numRooms), ref ptIWantToLandOn, true);
            }  // ptIWantToLandOn.X < 0
            else
            if (this.cSEAllowableMoves[ptIWantToLandOn.X, ptIWantToLandOn.Y] == null)
            {   ptIWantToLandOn = MainForm.movePoint(ptIWantToLandOn, cFloor[ptIWantToLandOn.X, ptIWantToLandOn.Y].dirDoor);
            } // doorway, but not accessible - send it to the next place on the shortestpath list
            // The loop steps back along the shortest path until it reaches a cell that is
            // reachable with this die roll.
            while (this.cSEAllowableMoves[ptIWantToLandOn.X, ptIWantToLandOn.Y] == null)
            {   if (cFloor[ptIWantToLandOn.X, ptIWantToLandOn.Y].eType == enuFloor.door)
                {   getBestDoorOutThisRoom(cFloor[ptIWantToLandOn.X, ptIWantToLandOn.Y].eRoom, ref ptIWantToLandOn, true);

                    if (ptIWantToLandOn.X < 0)
                    {   enuRooms eThisRoom = (enuRooms)(Math.Abs(ptIWantToLandOn.X) % (int)enuRooms._numRooms);
                        getBestDoorOutThisRoom(eThisRoom, ref ptIWantToLandOn, true);
                    } // negative idx ==> secret passage -> look at it
                    else
                    if (this.cSEAllowableMoves[ptIWantToLandOn.X, ptIWantToLandOn.Y] == null)
                    {   ptIWantToLandOn = MainForm.movePoint(ptIWantToLandOn, cFloor[ptIWantToLandOn.X, ptIWantToLandOn.Y].dirDoor);
                    } // doorway, but not accessible - send it to the next place on the shortestpath list
                } // doorway, but not accessible from room - only show whence you came
                else
                    ptIWantToLandOn = MainForm.movePoint(ptIWantToLandOn, cShortestPath[ptIWantToLandOn.X, ptIWantToLandOn.Y].SrcDir);
            } // until find a good place to land

            this.udrAILogic.ptDestinationTile = ptIWantToLandOn;
            return true;
        } // PickDestinationTile

        private bool getBestDoorOutThisRoom(enuRooms eRoom, ref Point ptTileOfBestDoor)
        {   return getBestDoorOutThisRoom(eRoom, ref ptTileOfBestDoor, true);
        } // getBestDoorOutThisRoom()

        /// <summary>
        /// The function sets ptTileOfBestDoor to the door of eThisRoom with the cheapest route cost
        /// (turns*3 + steps), or to a negative code for a secret passage. It returns false when no
        /// usable door exists.
        /// </summary>
        private bool getBestDoorOutThisRoom(enuRooms eThisRoom, ref Point ptTileOfBestDoor, bool bolAllowSecretPassage)
        {   classRoom cRoom = MainForm.cRooms[(int)eThisRoom];
            Point[] ptArrSomeTilesAccess = cRoom.getValidDoors(bolAllowSecretPassage);
            for (int intCounterValidDoors = 0; intCounterValidDoors < ptArrSomeTilesAccess.Length; intCounterValidDoors++)
            {   Point ptNeighbor = MainForm.movePoint(ptArrSomeTilesAccess[intCounterValidDoors], cFloor[ptArrSomeTilesAccess[intCounterValidDoors].X, ptArrSomeTilesAccess[intCounterValidDoors].Y].dirDoor);
                // A door is dropped when the tile outside it is occupied by another suspect. A
                // door this suspect is standing next to is kept.
                if (!MainForm.floorTileIsFree(ptNeighbor) && this.ptTile != ptNeighbor)
                {   ptArrSomeTilesAccess[intCounterValidDoors] = ptArrSomeTilesAccess[ptArrSomeTilesAccess.Length - 1];
                    Array.Resize(ref ptArrSomeTilesAccess, ptArrSomeTilesAccess.Length - 1);
                    // The index is decremented so that the element just swapped into this slot is
                    // still checked.
                    intCounterValidDoors--;
                } // if neighbor is not free and not me - otherwise I'm exiting where I stand
            } // for :: all valid doors


            if (ptArrSomeTilesAccess.Length == 0) return false;                      // no doors available to evaluate
            ptTileOfBestDoor = ptArrSomeTilesAccess[0];                             // start by assuming 1st door is best

            // A passage listed first is replaced by a regular door when one exists, so it is not
            // the default choice.
            if (cFloor[ptTileOfBestDoor.X, ptTileOfBestDoor.Y].dirDoor == enuDir.secretPassage)
                if (ptArrSomeTilesAccess.Length > 1)                                // using secretPassage==> take the other option only
                    ptTileOfBestDoor = ptArrSomeTilesAccess[1];                    // only works if one of the doors isn't a secret passage
                else
                {
                    if (bolAllowSecretPassage)
                    {   switch (cRoom.name)
                        {
                            case enuRooms.Lounge:
                                // negative coordinates encode the room at the other end of the secret passage
                                ptTileOfBestDoor = new Point(-6, -6);
                                return true;
                            case enuRooms.Study:
                                // negative coordinates encode the room at the other end of the secret passage
                                ptTileOfBestDoor = new Point(-4, -4);
                                return true;
                            case enuRooms.Kitchen:
                                // negative coordinates encode the room at the other end of the secret passage
                                ptTileOfBestDoor = new Point(-9, -9);
                                return true;
                            case enuRooms.Conservatory:
                                // negative coordinates encode the room at the other end of the secret passage
                                ptTileOfBestDoor = new Point(-2, -2);
                                return true;
                        } // end switch
                    } // end if we're allowed to use secret passage
                    else
                        return false;   // no available moves if the only door is a secret passage
                } // only 1 available door - use it!

            // need to cycle all doors to determine which will be the best
            for (int intCounter = 0; intCounter < ptArrSomeTilesAccess.Length; intCounter++)
            {   Point ptThisTile = ptArrSomeTilesAccess[intCounter];
                if (cFloor[ptThisTile.X, ptThisTile.Y].dirDoor == enuDir.secretPassage)
                {   // check out which is closer: secret passage or regular door
                    Point ptPassageEnd = new Point(0, 0);
                    switch (cRoom.name)
                    {
                        case enuRooms.Lounge:
                            ptPassageEnd = new Point(0, 23);
                            break;  // enuRooms.Lounge
                        case enuRooms.Study:
                            ptPassageEnd = new Point(23, 23);
                            break;  // enuRooms.Study
                        case enuRooms.Kitchen:
                            ptPassageEnd = new Point(0, 0);
                            break;  // enuRooms.Kitchen
                        case enuRooms.Conservatory:
                            ptPassageEnd = new Point(23, 0);
                            break;  // enuRooms.Conservatory
                    } // switch

                    // The passage wins only if its far corner was reached and costs strictly less
                    // than the current best door.
                    if (cShortestPath[ptPassageEnd.X, ptPassageEnd.Y] != null &&
                        (cShortestPath[ptPassageEnd.X, ptPassageEnd.Y].intTurns * 3 + cShortestPath[ptPassageEnd.X, ptPassageEnd.Y].intSteps <
                        (cShortestPath[ptTileOfBestDoor.X, ptTileOfBestDoor.Y].intTurns * 3 + cShortestPath[ptTileOfBestDoor.X, ptTileOfBestDoor.Y].intSteps)))
                    {   // distance (in # of tiles + potentially a turn penalty if over 3) for starting tile corner is smaller than normal road to exit location
                        switch (cRoom.name)
                        {
                            case enuRooms.Lounge:
                                // negative coordinates encode the room at the other end of the secret passage
                                ptTileOfBestDoor = new Point(-6, -6);
                                return true;
                            case enuRooms.Study:
                                // negative coordinates encode the room at the other end of the secret passage
                                ptTileOfBestDoor = new Point(-4, -4);
                                return true;
                            case enuRooms.Kitchen:
                                // negative coordinates encode the room at the other end of the secret passage
                                ptTileOfBestDoor = new Point(-9, -9);
                                return true;
                            case enuRooms.Conservatory:
                                // negative coordinates encode the room at the other end of the secret passage
                                ptTileOfBestDoor = new Point(-2, -2);
                                return true;
                            default:
                                return true;
                        } // switch
                    }  // if
                } // is a secret passage tile
                else
                {
                    // possibly update 
                    Point ptNeighbor = MainForm.movePoint(ptThisTile, cFloor[ptThisTile.X, ptThisTile.Y].dirDoor);
                    // The tiles outside the two doors are compared.
                    Point ptBestNeighbor = MainForm.movePoint(ptTileOfBestDoor, cFloor[ptTileOfBestDoor.X, ptTileOfBestDoor.Y].dirDoor);
                    if (cShortestPath[ptNeighbor.X, ptNeighbor.Y] != null)
                    if (cShortestPath[ptBestNeighbor.X, ptBestNeighbor.Y] == null ||
                        cShortestPath[ptNeighbor.X, ptNeighbor.Y].intTurns * 3 + cShortestPath[ptNeighbor.X, ptNeighbor.Y].intSteps <
                        cShortestPath[ptBestNeighbor.X, ptBestNeighbor.Y].intTurns * 3 + cShortestPath[ptBestNeighbor.X, ptBestNeighbor.Y].intSteps)
                    {   // this door leads to a better route to move forward
                        ptTileOfBestDoor = ptArrSomeTilesAccess[intCounter];
                    }
                } // not secret passage
            } // for loop :: looking for the best door out of this room
            return true;      // found some way to get out / an exit tile
        } // getBestDoorOutThisRoom(enuRooms eRoom)

        private void PickDestinationRoom()
        {   // pick destination room
            // Only rooms with a cost between 0 and 1000, not inclusive, are kept.
            classTurnsReachRoom[] udrCostRoomsWithMoreThanZero = new classTurnsReachRoom[0];
            // The names of reachable rooms are collected in upper case, separated by dots, for the
            // Contains test in the room-card search.
            string strTheRooms = ".";
            for (int intLoop = 0; intLoop < this.cNumTurnsToReachRooms.Length; intLoop++)
            { 
                if (this.cNumTurnsToReachRooms[intLoop].getCost > 0 && this.cNumTurnsToReachRooms[intLoop].getCost < 1000)           // case there is a route and the room counter hasn't been initialized
                { Array.Resize(ref udrCostRoomsWithMoreThanZero, udrCostRoomsWithMoreThanZero.Length+1);
                    udrCostRoomsWithMoreThanZero[udrCostRoomsWithMoreThanZero.Length - 1] = cNumTurnsToReachRooms[intLoop];
                    strTheRooms += cNumTurnsToReachRooms[intLoop].eRoom.ToString().ToUpper() + ".";
                } // end if
            } // end for


            // dumb Suspect
            cNumTurnsToReachRooms = udrCostRoomsWithMoreThanZero;
            if (this.eAILevel == enuAILevel.stupid && (int)(MainForm.rnd.NextDouble() * 1000) % 2 == 0 ||
                this.eAILevel == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 5 == 0 ||
                this.eAILevel == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 50 == 0 ||
                this.eAILevel == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 500 == 0 ||
                this.eAILevel == enuAILevel.genius && (int)(MainForm.rnd.NextDouble() * 1000) % 5000 == 0)
            {   // AI throws random option to go to - null option - no route available fot this turn
                if (cNumTurnsToReachRooms.Length != 0)
                {
                    udrAILogic.eDestinationRoom = cNumTurnsToReachRooms[(int)(MainForm.rnd.NextDouble() * 1000) % cNumTurnsToReachRooms.Length].eRoom;
                    return;
                }
                else
                {   // no room reachable -> stay
                    udrAILogic.eDestinationRoom = this.eRoom;
                    return;
                }
            } // end
            else
            {
                // preprocessing: reordering (we know we have room distances to reach all rooms at this point)
                int intSmall;
                // This is a selection sort in ascending order of cost, so index 0 is the cheapest
                // room.
                for (int intLoopTop = 0; intLoopTop < cNumTurnsToReachRooms.Length - 1; intLoopTop++)
                {   intSmall = intLoopTop;
                    for (int intLoopBottom = intLoopTop + 1; intLoopBottom < cNumTurnsToReachRooms.Length; intLoopBottom++)
                    {   if (cNumTurnsToReachRooms[intLoopBottom].getCost < cNumTurnsToReachRooms[intSmall].getCost)
                            intSmall = intLoopBottom;
                    } // end for :: top loop
                    if (intSmall != intLoopTop)
                    {   // swap the rooms around
                        classTurnsReachRoom udrTmpRoom = cNumTurnsToReachRooms[intLoopTop];
                        cNumTurnsToReachRooms[intLoopTop] = cNumTurnsToReachRooms[intSmall];
                        cNumTurnsToReachRooms[intSmall] = udrTmpRoom;
                    } // end if
                } // for :: bottom loop


                if (cNumTurnsToReachRooms.Length == 0)
                    udrAILogic.eDestinationRoom = this.eRoom;
                else
                {   if (udrAILogic.eRoomsLeft.Length == 1)
                    {   // AI knows destination room of Murder!
                        udrAILogic.eDestinationRoom = cNumTurnsToReachRooms[0].eRoom;

                        if (this.eAILevel == enuAILevel.stupid && (int)(MainForm.rnd.NextDouble() * 1000) % 2 == 0 ||
                                                                this.eAILevel == enuAILevel.dull && (int)(MainForm.rnd.NextDouble() * 1000) % 5 == 0 ||
                                                                this.eAILevel == enuAILevel.average && (int)(MainForm.rnd.NextDouble() * 1000) % 50 == 0 ||
                                                                this.eAILevel == enuAILevel.bright && (int)(MainForm.rnd.NextDouble() * 1000) % 500 == 0 ||
                                                                this.eAILevel == enuAILevel.genius && (int)(MainForm.rnd.NextDouble() * 1000) % 5000 == 0)
                        {
                            return;
                        } // test

                        // 1st choice --> if I hold a card for a room I can reach, then test other players with it
                        if (eRoomsIHoldACardFor.Length != 0)
                        {
                            for (int intReachRoomIndex = 0; intReachRoomIndex < cNumTurnsToReachRooms.Length; intReachRoomIndex++)
                            {   if (cNumTurnsToReachRooms[intReachRoomIndex].getCost > 0)
                                {   for (int intI_Hold_LoopCounter = 0; intI_Hold_LoopCounter < eRoomsIHoldACardFor.Length; intI_Hold_LoopCounter++)
                                    {   if (eRoomsIHoldACardFor[intI_Hold_LoopCounter] == this.cNumTurnsToReachRooms[intReachRoomIndex].eRoom)
                                        {   // found one room that I hold the card for and that I can still reach
                                            udrAILogic.eDestinationRoom = this.cNumTurnsToReachRooms[intReachRoomIndex].eRoom;
                                            return;
                                        } // The destination room has a Room Card that I hold
                                    } // inner for
                                } // room has a route available
                            } // all rooms Calculus
                        } // I hold at least 1 Room Card

                        for (int intCounter = 1; intCounter < (int)enuSuspects._numSuspects; intCounter++)
                        {   enuSuspects eSuspectToTest = (enuSuspects)(((int)eName + (int)enuSuspects._numSuspects - intCounter) % (int)enuSuspects._numSuspects);
                            enuRooms[] eRoomsToAskAbout = new enuRooms[0];
                            for (enuCards eCardCounter = enuCards.Study; eCardCounter < enuCards._numCards; eCardCounter++)
                            {   if (strTheRooms.Contains(eCardCounter.ToString().ToUpper()))
                                {   if (udrAILogic.eNotes[(int)eSuspectToTest, (int)eCardCounter] == enuNote.check)
                                    {   Array.Resize(ref eRoomsToAskAbout, eRoomsToAskAbout.Length + 1);
                                        eRoomsToAskAbout[eRoomsToAskAbout.Length - 1] = MainForm.getERoomFromCard(eCardCounter);
                                    } // some suspect has a room card for a room I have a route to
                                } // got the Room of interest
                            }  // for     

                            for (int intReachRoomIndex = 0; intReachRoomIndex < cNumTurnsToReachRooms.Length; intReachRoomIndex++)
                            {   if (cNumTurnsToReachRooms[intReachRoomIndex].getCost > 0)
                                {   for (int intRoomsToAskCounter = 0; intRoomsToAskCounter < eRoomsToAskAbout.Length; intRoomsToAskCounter++)
                                        if (eRoomsToAskAbout[intRoomsToAskCounter] == cNumTurnsToReachRooms[intReachRoomIndex].eRoom)
                                        {
                                            udrAILogic.eDestinationRoom = cNumTurnsToReachRooms[intReachRoomIndex].eRoom;
                                            return;
                                        }
                                } // end if :: element still has an avaiable route that we reach this turn
                            } // for :: all elements in destination calculation
                        } // for :: all other suspects
                    } // calamity opa
                    // The default is the cheapest room. The loop replaces it with the cheapest
                    // room that is still a possible solution.
                    udrAILogic.eDestinationRoom = cNumTurnsToReachRooms[0].eRoom;
                    for (int intLoopRooms = 0; intLoopRooms < cNumTurnsToReachRooms.Length; intLoopRooms++)
                    {   if (cNumTurnsToReachRooms[intLoopRooms].getCost > 0)
                    {   if (eRoomIsStillPossibleSolution(cNumTurnsToReachRooms[intLoopRooms].eRoom))
                            {
                                udrAILogic.eDestinationRoom = cNumTurnsToReachRooms[intLoopRooms].eRoom;
                                return;
                            } // first Room element that is still a possible solution
                        } // at the head of the list
                    } // for
                } // else 
            } // initial branch else
        } // pickDestinationRoom

        private bool eRoomIsStillPossibleSolution(enuRooms eRoom)
        {
            for (int intSearch = 0; intSearch < udrAILogic.eRoomsLeft.Length; intSearch++)
                if (eRoom == udrAILogic.eRoomsLeft[intSearch])
                    return true;
            return false;
        }

        private bool eWeaponIsStillPossibleSolution(enuWeapons eWeapon)
        {
            for (int intSearch = 0; intSearch < udrAILogic.eWeaponsLeft.Length; intSearch++)
                if (eWeapon == udrAILogic.eWeaponsLeft[intSearch])
                    return true;
            return false;
        }

        private bool eSuspectIsStillPossibleSolution(enuSuspects eSuspect)
        {
            for (int intSearch = 0; intSearch < udrAILogic.eSuspectsLeft.Length; intSearch++)
                if (eSuspect == udrAILogic.eSuspectsLeft[intSearch])
                    return true;
            return false;
        }
        /// <summary>
        /// This builds the lists of rooms, suspects and weapons in this hand. It must run after the
        /// cards are dealt, and it clears every set of possibly-shown cards.
        /// </summary>
        public void setAI()
        {   eRoomsIHoldACardFor = new enuRooms[0];
            for (int intRooms = 0; intRooms < cCards.Length; intRooms++)
            {   if (cCards[intRooms].IsARoom)
                {   Array.Resize(ref eRoomsIHoldACardFor, eRoomsIHoldACardFor.Length + 1);
                    eRoomsIHoldACardFor[eRoomsIHoldACardFor.Length - 1] = MainForm.getERoomFromCard(cCards[intRooms].eCardName);
                } // found a room to add to my list
            } // find all rooms I'm holding
            eSuspectsIHoldACardFor = new enuSuspects[0];
            for (int intSuspects = 0; intSuspects < cCards.Length; intSuspects++)
            {   if (cCards[intSuspects].IsASuspect)
                {   Array.Resize(ref eSuspectsIHoldACardFor, eSuspectsIHoldACardFor.Length + 1);
                    eSuspectsIHoldACardFor[eSuspectsIHoldACardFor.Length - 1] = MainForm.getESuspectFromCard(cCards[intSuspects].eCardName);
                } // found a suspect to add to my list
            } // find all suspects I'm holding
            eWeaponsIHoldACardFor = new enuWeapons[0];
            for (int intWeapons = 0; intWeapons < cCards.Length; intWeapons++)
            {   if (cCards[intWeapons].IsAWeapon)
                {   Array.Resize(ref eWeaponsIHoldACardFor, eWeaponsIHoldACardFor.Length + 1);
                    eWeaponsIHoldACardFor[eWeaponsIHoldACardFor.Length - 1] = MainForm.getEWeaponFromCard(cCards[intWeapons].eCardName);
                } // found a weapon to add to my list
            } // find all weapons I'm holding

            for (enuSuspects eSuspect= enuSuspects.MissScarlet; eSuspect<enuSuspects._numSuspects; eSuspect++)
                udrAILogic.cSuspectsUnknowns[(int)eSuspect] = new classSuspectCardsCalled();
        } // setAI

        /// <summary>
        /// Every cell goes back to null and its element back to the pool. setAllowableMoves puts
        /// one element in both a door cell and the tile outside it, so an element is pooled only
        /// from the cell its pt names, never twice.
        /// </summary>
        public void resetAllowableMoves()
        {   for (int X = 0; X < MainForm.sz.Width; X++)
                for (int Y = 0; Y < MainForm.sz.Height; Y++)
                {   if (cSEAllowableMoves[X, Y] != null)
                    {   if (cSEAllowableMoves[X, Y].pt.X == X && cSEAllowableMoves[X, Y].pt.Y == Y)
                            disposeSE(ref cSEAllowableMoves[X, Y]);
                        cSEAllowableMoves[X, Y] = null;
                    } // end if
                } // end for
            searchQ.head = searchQ.tail = null;
        } // resetAllowableMoves

        /// <summary>
        /// The path array is made on first use and emptied after that. The room costs start over
        /// with one entry per room, indexed by room, because PickDestinationRoom replaces the array
        /// with the subset it keeps.
        /// </summary>
        void resetShortestPath()
        {   if (cShortestPath == null)
                cShortestPath = new classSearchElement[MainForm.sz.Width, MainForm.sz.Height];
            else
                for (int X = 0; X < MainForm.sz.Width; X++)
                    for (int Y = 0; Y < MainForm.sz.Height; Y++)
                    {   if (cShortestPath[X, Y] != null)
                        {   disposeSE(ref cShortestPath[X, Y]);
                            cShortestPath[X, Y] = null;
                        } // end if
                    } // end for
            searchQ.head = searchQ.tail = null;

            cNumTurnsToReachRooms = new classTurnsReachRoom[(int)enuRooms._numRooms];
            for (enuRooms eRoomLoop = enuRooms.Study; eRoomLoop < enuRooms._numRooms; eRoomLoop++)
            {   cNumTurnsToReachRooms[(int)eRoomLoop] = new classTurnsReachRoom();
                cNumTurnsToReachRooms[(int)eRoomLoop].eRoom = eRoomLoop;
                cNumTurnsToReachRooms[(int)eRoomLoop].resetCost();
            } // for eRoomLoop
        } // resetShortestPath

        /// <summary>
        /// The doors of the room being left are taken off, so the suspect can neither stay in it
        /// nor walk back into it this turn. They are not pooled, because a door cell may share its
        /// element with the tile outside it.
        /// </summary>
        void removeDoorsFromAllowableMoves()
        {   classRoom udrRoom = MainForm.cRooms[(int)eRoom];
            for (int intDoorCounter = 0; intDoorCounter < udrRoom.ptDoors.Length; intDoorCounter++)
                cSEAllowableMoves[udrRoom.ptDoors[intDoorCounter].X, udrRoom.ptDoors[intDoorCounter].Y] = null;
        } // removeDoorsFromAllowableMoves
    } // end class
}
