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

        static classSuspect Human(formClue_2022 form, enuRooms eRoom)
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
                classSuspect cSus = Human(form, enuRooms.start);
                Game.Click("btnRollDie_Click");
                Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.showAllowableMoves, 10000));
                Assert.InRange(form.cRollDieInfo.intDieValue, 1, 6);

                ClickTile(new Point(3, 20));
                Assert.Equal(enuMode.showAllowableMoves, Game.Mode);
                Assert.Equal(enuRooms.start, cSus.eRoom);

                Point ptTo = Cells(cSus).OrderBy(c => c.intSteps).Last().pt;
                ClickTile(ptTo);
                Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.playerTurnIdle, 10000));
                Assert.Equal(enuRooms.tiles, cSus.eRoom);
                Assert.Equal(ptTo, cSus.ptTile);
            });
        }

        [Fact]
        public void SecretPassage_TakesThePieceToTheOppositeCorner()
        {
            Game.Run(() =>
            {
                formClue_2022 form = NewGame(enuSuspects.MissScarlet);
                classSuspect cSus = Human(form, enuRooms.Study);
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
                Human(form, enuRooms.start);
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

        static classSearchElement[] Cells(classSuspect cSus)
        {
            return cSus.cSEAllowableMoves.Cast<classSearchElement>().Where(c => c != null).ToArray();
        }
    }
}
