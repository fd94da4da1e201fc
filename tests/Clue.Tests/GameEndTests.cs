/*
 * Drives whole games through the form's own handlers to check how they end. The helpers choose a
 * new game, skip the deal with a board click, and begin the human's turn before an accusation.
 * Each helper relies on the mode the previous one leaves, so they must run in that order. A right
 * accusation runs the newspaper, ends the game and returns to the intro, and a wrong one
 * eliminates the accuser and passes the turn. Other tests check that the deal gives out each
 * non-murder card once, and that a computer's wrong accusation leaves the human's next-turn
 * warning in place.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Clue_CS2022;
using Xunit;

namespace Clue.Tests
{
    public class GameEndTests
    {
        /// <summary>File > New Game and a suspect chosen (MissScarlet, seat 0, has the first turn), at top speed unless told.</summary>
        static void NewGameChosen(enuSuspects ePlayer = enuSuspects.MissScarlet, bool bolTopSpeed = true)
        {
            Game.Start();
            var hsbSpeed = (HScrollBar)Game.Get("hsbSpeed");
            // Top speed is the slider's Maximum. It is left off only when a test needs the default
            // speed's longer delay timer.
            if (bolTopSpeed) hsbSpeed.Value = hsbSpeed.Maximum;
            Game.Call("NewGame", Game.Form, System.EventArgs.Empty);
            ((PicTray.classPicTray_V2)Game.Get("cLibPicTraySuspects")).setSelectedImage((int)ePlayer);
            Game.Click("btnChooseSuspect_Click");
        }

        /// <summary>A click on the board skips the deal.</summary>
        static void SkipDeal()
        {
            Game.Call("pic_MouseClick", Game.Form.picBoard, new MouseEventArgs(MouseButtons.Left, 1, 300, 300, 0));
            // The click must move the game on to warning the player whose turn it is, and the test
            // fails if this has not happened within 5000.
            Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.warnPlayerNextTurn, 5000), "the deal was not skipped");
        }

        /// <summary>The deal skipped, then the human's turn begun and Accuse pressed.</summary>
        static void Accuse(bool bolRight)
        {
            NewGameChosen();
            SkipDeal();
            Game.Click("btnWarnPlayerWhoseTurnItIs_Click");
            Game.Click("btnAccuse_Click");
            Assert.Equal(enuMode.Accuse, Game.Mode);
            // A wrong accusation names the suspect after the murderer.
            var cMurder = Game.Form.cMurder;
            ((PicTray.classPicTray_V2)Game.Get("cLibPicTraySuspects")).setSelectedImage(((int)cMurder.eSuspect + (bolRight ? 0 : 1)) % 6);
            ((PicTray.classPicTray_V2)Game.Get("cLibPicTrayWeapons")).setSelectedImage((int)cMurder.eWeapon);
            ((PicTray.classPicTray_V2)Game.Get("cLibPicTrayRooms")).setSelectedImage((int)cMurder.eRoom);
            Game.Click("btnAccuse_Ok_Click");
        }

        [Fact]
        public void NewGame_DealSkippedByAClick_DealsEachCardOnceAndShowsTheHand()
        {
            Game.Run(() =>
            {
                NewGameChosen();
                Game.Pump(500);
                SkipDeal();

                var cMurder = Game.Form.cMurder;
                var eDealt = Game.Form.cSuspects.SelectMany(s => s.cCards.Select(c => c.eCardName)).ToList();
                // Six suspects with three cards each make 18 cards. They must all be different,
                // and none may be one of the three murder cards.
                Assert.All(Game.Form.cSuspects, s => Assert.Equal(3, s.cCards.Length));
                Assert.Equal(18, eDealt.Distinct().Count());
                Assert.DoesNotContain(classCard.getECardFromESuspect(cMurder.eSuspect), eDealt);
                Assert.DoesNotContain(classCard.getECardFromEWeapon(cMurder.eWeapon), eDealt);
                Assert.DoesNotContain(classCard.getECardFromERoom(cMurder.eRoom), eDealt);
                var picHand = (PictureBox)Game.Get("picPlayerCards");
                Assert.True(picHand.Visible && picHand.Image != null, "the hand is not shown");
                // The hand's picture must be wider than three single card images laid side by
                // side.
                Assert.True(picHand.Width > 3 * Game.Form.cCards[0].cBmp.getImage(0).Width);
            });
        }

        [Fact]
        public void Accusation_Right_RunsTheNewspaperEndsTheGameAndReturnsToTheIntro()
        {
            Game.Run(() =>
            {
                Accuse(true);
                var cAnimation = Game.Form.cAnimationAccusation;
                // The accusation animation is given up to 60000 to reach gameOver.
                Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.gameOver, 60000), "the game did not end");
                Assert.Equal(enuAccuseAnimationMode.showNewspaper, cAnimation._eMode);
                // A dblSizeFactor above 15 is taken as proof that the newspaper grew through its
                // animation.
                Assert.True(cAnimation.cNewspaper.dblSizeFactor > 15, "the newspaper did not run");
                // The newspaper's named rotations are its image turned by those RotateFlipTypes.
                var cNews = cAnimation.cNewspaper.cBmp;
                foreach (var udtTurn in new[] {
                    Tuple.Create(classRotatedImage.enuFlipRotateType.rotate270, RotateFlipType.Rotate270FlipNone),
                    Tuple.Create(classRotatedImage.enuFlipRotateType.rotate180, RotateFlipType.Rotate180FlipNone),
                    Tuple.Create(classRotatedImage.enuFlipRotateType.rotate90, RotateFlipType.Rotate90FlipNone) })
                {
                    // Each check copies the unturned image, turns it with the library's RotateFlip
                    // and runs MakeTransparent on it. It then compares the result pixel by pixel
                    // with the image stored under the matching named rotation.
                    var bmpTurned = new Bitmap(cNews.getImage(0));
                    bmpTurned.RotateFlip(udtTurn.Item2);
                    bmpTurned.MakeTransparent();
                    var bmpNamed = cNews.getImage(udtTurn.Item1);
                    Assert.Equal(bmpTurned.Size, bmpNamed.Size);
                    for (int x = 0; x < bmpTurned.Width; x++)
                        for (int y = 0; y < bmpTurned.Height; y++)
                            Assert.Equal(bmpTurned.GetPixel(x, y).ToArgb(), bmpNamed.GetPixel(x, y).ToArgb());
                }
                // The control panel is hidden once the game is over.
                Assert.False(((GroupBox)Game.Get("grbControls")).Visible);
                Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.animateIntroduction, 5000), "the intro did not return");
            });
        }

        [Fact]
        public void Accusation_Wrong_EliminatesTheAccuserAndPlayGoesOnWithTheNextSuspect()
        {
            Game.Run(() =>
            {
                Accuse(false);
                var cSuspects = Game.Form.cSuspects;
                // the accuser stands on a tile of the board's top edge
                cSuspects[0].eRoom = enuRooms.tiles;
                cSuspects[0].ptTile = new Point(Enumerable.Range(0, Game.Form.sz.Width).First(x => classSuspect.cFloor[x, 0].eType == enuFloor.tile), 0);
                Assert.True(Game.PumpUntil(() => cSuspects[0].bolEliminated, 60000), "the accuser was not eliminated");
                // Play must pass to seat 1 and start its die-roll animation.
                Assert.True(Game.PumpUntil(() => Game.Form.intSuspectTurn == 1 && Game.Mode == enuMode.rollDie_animate, 10000), "the next suspect did not play");
            });
        }

        [Fact]
        public void WrongAccusationByAComputer_LeavesTheHumanNextItsTurnWarning()
        {
            Game.Run(() =>
            {
                // At the default speed the delay timer outlasts the next-player ticket.
                NewGameChosen(enuSuspects.ColMustard, false);
                SkipDeal();
                var cMurder = Game.Form.cMurder;
                // MissScarlet, a computer, accuses the way its AI does, naming the wrong suspect.
                var cAccusation = new classMurder { eSuspect = (enuSuspects)(((int)cMurder.eSuspect + 1) % 6), eWeapon = cMurder.eWeapon, eRoom = cMurder.eRoom };
                // Accuse is called directly for MissScarlet, the computer at seat 0, rather than
                // through the accusation panel.
                Game.Form.Accuse(enuSuspects.MissScarlet, cAccusation);
                Assert.True(Game.PumpUntil(() => Game.Form.intSuspectTurn == 1, 60000), "the turn did not pass on");
                // After the turn reaches seat 1, a further second of pumping must still leave the
                // game waiting on the human's next-turn warning.
                Game.Pump(1000);
                Assert.Equal(enuMode.warnPlayerNextTurn, Game.Mode);
            });
        }

        [Fact]
        public void DealToPlayers_GivesNoCardASecondTime()
        {
            Game.Run(() =>
            {
                NewGameChosen();
                // The hands dealt by NewGame are recorded before the deal animation is stepped.
                var eHands = Game.Form.cSuspects.Select(s => s.cCards.Select(c => c.eCardName).ToArray()).ToArray();
                // The animation's own phase, frame by frame, without the timers.
                Game.Set("eDealMode", enuDealCardsMode.dealToPlayers);
                // animateDealCards is called until it leaves the dealToPlayers phase by itself.
                // The hands afterwards must match the recorded ones card for card, in the same
                // order.
                while ((enuDealCardsMode)Game.Get("eDealMode") == enuDealCardsMode.dealToPlayers)
                    Game.Call("animateDealCards");
                Assert.Equal(eHands, Game.Form.cSuspects.Select(s => s.cCards.Select(c => c.eCardName).ToArray()).ToArray());
            });
        }
    }
}
