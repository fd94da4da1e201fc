using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Clue_CS2022;
using Xunit;

namespace Clue.Tests
{
    public class TurnTests
    {
        /// <summary>New game as ePlayer, speed raised, the deal skipped by a board click.</summary>
        static formClue_2022 NewGame(enuSuspects ePlayer)
        {
            formClue_2022 form = Game.Start();
            HScrollBar hsbSpeed = (HScrollBar)Game.Get("hsbSpeed");
            hsbSpeed.Value = hsbSpeed.Maximum;
            Game.Call("NewGame", form, EventArgs.Empty);
            form.cLibPicTraySuspects.setSelectedImage((int)ePlayer);
            Game.Click("btnChooseSuspect_Click");
            ClickTile(new Point(12, 12));
            Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.warnPlayerNextTurn, 20000), "the deal did not end");
            return form;
        }

        /// <summary>The mouse moves onto the tile and clicks it, as a player does.</summary>
        static void ClickTile(Point ptTile)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, Game.Form.ptBoardTL.X + ptTile.X * 28 + 3, Game.Form.ptBoardTL.Y + ptTile.Y * 28 + 3, 0);
            Game.Call("Pic_MouseMove", Game.Form.picBoard, e);
            Game.Call("pic_MouseClick", Game.Form.picBoard, e);
        }

        /// <summary>The human, put in eRoom, presses "Your turn".</summary>
        static classSuspect BeginHumanTurn(formClue_2022 form, enuRooms eRoom)
        {
            classSuspect cSus = form.cSuspects[form.intSuspectTurn];
            cSus.eRoom = eRoom;
            Game.Click("btnWarnPlayerWhoseTurnItIs_Click");
            Assert.Equal(enuMode.playerTurnIdle, Game.Mode);
            return cSus;
        }

        [Fact]
        public void RollAndMove_ShownTileMovesThePiece_OtherTileNot()
        {
            Game.Run(() =>
            {
                formClue_2022 form = NewGame(enuSuspects.MissScarlet);
                classSuspect cSus = BeginHumanTurn(form, enuRooms.start);
                Game.Click("btnRollDie_Click");
                Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.showAllowableMoves, 10000));
                Assert.InRange(form.cRollDieInfo.intDieValue, 1, 6);

                ClickTile(new Point(3, 20));
                Assert.Equal(enuMode.showAllowableMoves, Game.Mode);
                Assert.Equal(enuRooms.start, cSus.eRoom);

                // The shown tile is tinted on the board, and after the move the piece stands on it.
                Point ptTo = Cells(cSus).OrderBy(c => c.intSteps).Last().pt;
                Assert.NotEqual(form.bmpBoard.GetPixel(TileCentre(ptTo).X, TileCentre(ptTo).Y), BoardPixel(ptTo));
                ClickTile(ptTo);
                Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.playerTurnIdle, 10000));
                Assert.Equal(enuRooms.tiles, cSus.eRoom);
                Assert.Equal(ptTo, cSus.ptTile);
                Assert.Equal(form.bmpPieces[0].GetPixel(14, 14), BoardPixel(ptTo));
            });
        }

        [Fact]
        public void SecretPassage_TakesThePieceToTheOppositeCorner()
        {
            Game.Run(() =>
            {
                formClue_2022 form = NewGame(enuSuspects.MissScarlet);
                classSuspect cSus = BeginHumanTurn(form, enuRooms.Study);
                Assert.NotNull(cSus.cSEAllowableMoves[0, 0]);
                ClickTile(new Point(0, 0));
                Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.playerTurnIdle, 10000));
                Assert.Equal(enuRooms.Kitchen, cSus.eRoom);
            });
        }

        [Fact]
        public void EndTurn_NextSuspectsTurnBegins()
        {
            Game.Run(() =>
            {
                formClue_2022 form = NewGame(enuSuspects.MissScarlet);
                BeginHumanTurn(form, enuRooms.start);
                Game.Click("btnEndTurn_Click");
                Assert.True(Game.PumpUntil(() => form.intSuspectTurn == 1 && Game.Mode == enuMode.warnPlayerNextTurn, 10000));
            });
        }

        [Fact]
        public void ComputerTurns_RollMoveAlongShortestPathAndEnd()
        {
            Game.Run(() =>
            {
                formClue_2022 form = NewGame(enuSuspects.ProfPlum);
                Assert.True(Game.PumpUntil(() => form.intSuspectTurn == (int)enuSuspects.ProfPlum, 60000), "the computer turns did not end");
                for (int i = 0; i < (int)enuSuspects.ProfPlum; i++)
                {
                    classSuspect cSus = form.cSuspects[i];
                    Assert.Equal(enuRooms.tiles, cSus.eRoom);
                    Assert.Equal(cSus.udrAILogic.ptDestinationTile, cSus.ptTile);
                }
            });
        }

        /// <summary>
        /// A computer suspect summoned into a room it does not suspect may still suggest there, but
        /// moves on instead: its move runs to the tile it chose.
        /// </summary>
        [Fact]
        public void ComputerTurn_SummonedSuspectThatMovesOnReachesItsTile()
        {
            Game.Run(() =>
            {
                formClue_2022 form = NewGame(enuSuspects.ProfPlum);
                classSuspect cSus = form.cSuspects[0];
                cSus.eRoom = enuRooms.Hall;
                cSus.bolCanSuggest = true;
                cSus.udrAILogic.eRoomsLeft = cSus.udrAILogic.eRoomsLeft.Where(e => e != enuRooms.Hall).ToArray();
                Assert.True(Game.PumpUntil(() => cSus.eRoom != enuRooms.Hall && Game.Mode != enuMode.animateMove, 20000));
                Assert.Equal(cSus.udrAILogic.ptDestinationTile, cSus.ptTile);
            });
        }

        /// <summary>A suspect on the tile outside the Study door may step into the Study.</summary>
        [Fact]
        public void AllowableMoves_DieValueGivesTilesAndDoors()
        {
            Game.Run(() =>
            {
                formClue_2022 form = Game.Start();
                classSuspect cSus = form.cSuspects[0];
                cSus.eRoom = enuRooms.tiles;
                cSus.ptTile = new Point(6, 4);
                form.cRollDieInfo.intDieValue = 1;
                Assert.False(cSus.setAllowableMoves());
                Assert.Equal(new[] { "5,4", "6,3", "6,4", "6,5", "7,4" }, Names(cSus));
                Assert.Equal(enuFloor.door, classSuspect.cFloor[6, 3].eType);

                // Leaving the Study by the same door: its doors are not offered again.
                cSus.eRoom = enuRooms.Study;
                Assert.False(cSus.setAllowableMoves());
                Assert.Equal(new[] { "5,4", "6,4", "6,5", "7,4" }, Names(cSus));
            });
        }

        /// <summary>From the tile outside the Study door, the Study is 1 step away, the Hall 3; a passage costs a turn.</summary>
        [Fact]
        public void ShortestPath_CostsRoomsInStepsAndTurns()
        {
            Game.Run(() =>
            {
                formClue_2022 form = Game.Start();
                classSuspect cSus = form.cSuspects[0];
                cSus.eRoom = enuRooms.tiles;
                cSus.ptTile = new Point(6, 4);
                Assert.False(cSus.ShortestPath());
                Assert.Equal(9, cSus.cNumTurnsToReachRooms.Length);
                Assert.Equal(1, cSus.cNumTurnsToReachRooms[(int)enuRooms.Study].getCost);
                Assert.Equal(3, cSus.cNumTurnsToReachRooms[(int)enuRooms.Hall].getCost);
                Assert.All(cSus.cNumTurnsToReachRooms, c => Assert.InRange(c.getCost, 1, 999));
                // Three steps make a turn: the fourth step is step 1 of turn 1.
                Assert.Equal(1, cSus.cShortestPath[7, 7].intTurns);
                Assert.Equal(1, cSus.cShortestPath[7, 7].intSteps);
                // The path back from the Hall door leads to where the suspect stands.
                Point pt = new Point(9, 4);
                for (int i = 0; i < 3; i++) pt = form.movePoint(pt, cSus.cShortestPath[pt.X, pt.Y].SrcDir);
                Assert.Equal(cSus.ptTile, pt);

                // From inside the Study, the Study itself costs nothing: it is no destination. The
                // way out through the door is one step more.
                cSus.eRoom = enuRooms.Study;
                cSus.ShortestPath();
                Assert.Equal(0, cSus.cNumTurnsToReachRooms[(int)enuRooms.Study].getCost);
                Assert.Equal(4, cSus.cNumTurnsToReachRooms[(int)enuRooms.Hall].getCost);
                // The secret passage takes a suspect to the opposite corner room in one turn.
                Assert.Equal(3, cSus.cNumTurnsToReachRooms[(int)enuRooms.Kitchen].getCost);
                cSus.eRoom = enuRooms.Lounge;
                cSus.ShortestPath();
                Assert.Equal(3, cSus.cNumTurnsToReachRooms[(int)enuRooms.Conservatory].getCost);
            });
        }

        static Point TileCentre(Point ptTile)
        {
            return new Point(Game.Form.ptBoardTL.X + ptTile.X * 28 + 14, Game.Form.ptBoardTL.Y + ptTile.Y * 28 + 14);
        }

        static Color BoardPixel(Point ptTile)
        {
            return ((Bitmap)Game.Form.picBoard.Image).GetPixel(TileCentre(ptTile).X, TileCentre(ptTile).Y);
        }

        static string[] Names(classSuspect cSus)
        {
            return Cells(cSus).Select(c => c.pt.X + "," + c.pt.Y).OrderBy(s => s).ToArray();
        }

        static classSearchElement[] Cells(classSuspect cSus)
        {
            return cSus.cSEAllowableMoves.Cast<classSearchElement>().Where(c => c != null).ToArray();
        }
    }
}
