using System;
using System.Drawing;
using System.Windows.Forms;
using Clue_CS2022;
using Xunit;

namespace Clue.Tests
{
    public class SuggestionTests
    {
        /// <summary>New game as MissScarlet, speed raised, the deal skipped, her first turn begun.</summary>
        static formClue_2022 HumanTurn()
        {
            formClue_2022 form = Game.Start();
            HScrollBar hsb = (HScrollBar)Game.Get("hsbSpeed");
            hsb.Value = hsb.Maximum;
            Game.Call("NewGame", form, EventArgs.Empty);
            form.cLibPicTraySuspects.setSelectedImage((int)enuSuspects.MissScarlet);
            Game.Click("btnChooseSuspect_Click");
            Click(300, 300);
            Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.warnPlayerNextTurn, 20000), "the deal did not end");
            Game.Click("btnWarnPlayerWhoseTurnItIs_Click");
            Assert.Equal(enuMode.playerTurnIdle, Game.Mode);
            return form;
        }

        /// <summary>The mouse moves onto the board point and clicks it, as a player does.</summary>
        static void Click(int intX, int intY)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, intX, intY, 0);
            Game.Call("Pic_MouseMove", Game.Form.picBoard, e);
            Game.Call("pic_MouseClick", Game.Form.picBoard, e);
        }

        /// <summary>The murder's own cards, which nobody holds, with eCard (if any) put in its place.</summary>
        static void SetSuggestion(formClue_2022 form, enuCards eCard)
        {
            classMurder c = form.cSuggestion;
            c.eSuspect = form.cMurder.eSuspect; c.eWeapon = form.cMurder.eWeapon; c.eRoom = form.cMurder.eRoom;
            if (eCard == enuCards.NoCardShown) return;
            if (classCard.eCardIsASuspect(eCard)) c.eSuspect = form.getESuspectFromCard(eCard);
            else if (classCard.eCardIsAWeapon(eCard)) c.eWeapon = form.getEWeaponFromCard(eCard);
            else c.eRoom = form.getERoomFromCard(eCard);
        }

        /// <summary>ProfPlum, seated just before the human, suggests as makeSuggestion does.</summary>
        static classSuspect PlumSuggests(formClue_2022 form, enuCards eCard)
        {
            classSuspect cPlum = form.cSuspects[(int)enuSuspects.ProfPlum];
            form.intSuspectTurn = (int)enuSuspects.ProfPlum;
            cPlum.bolMustMove = false;
            SetSuggestion(form, eCard);
            cPlum.eRoom = form.cSuggestion.eRoom;
            form.eMode = enuMode.Suggest;
            form.btnMakeSuggestion_OK_click();
            Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.playerChoosesCardToShow, 20000), "the human was not asked");
            return cPlum;
        }

        [Fact]
        public void Suggestion_InARoom_SummonsSuspectAndWeapon_AndAsksTheOthers()
        {
            Game.Run(() =>
            {
                formClue_2022 form = HumanTurn();
                // The piece enters the Hall as moveStep lets it on a door tile.
                form.cSuspects[0].eRoom = enuRooms.Hall;
                form.cSuspects[0].bolCanSuggest = form.SuggestButtonEnabled = true;
                Game.Click("btnSuggestion_Click");
                Assert.Equal(enuMode.Suggest, Game.Mode);
                Assert.True(form.cLibPicTraySuspects.Visible && form.cLibPicTrayWeapons.Visible);

                form.cLibPicTraySuspects.setSelectedImage((int)enuSuspects.ProfPlum);
                form.cLibPicTrayWeapons.setSelectedImage((int)enuWeapons.Rope);
                Assert.True(Game.PumpUntil(() => form.cSuggestion.eSuspect == enuSuspects.ProfPlum && form.cSuggestion.eWeapon == enuWeapons.Rope, 5000));
                // sized by both limits, each suspect keeps within the width and the height range
                Assert.All(form.cLibPicTraySuspects.Tray, t => Assert.InRange(t.sz.Width, 75, 151));
                Assert.All(form.cLibPicTraySuspects.Tray, t => Assert.InRange(t.sz.Height, 75, 250));
                // a redraw of the tray releases the picture it replaces
                Image imgShown = form.cLibPicTraySuspects.Image;
                form.cLibPicTraySuspects.rotateTray(0);
                Assert.Throws<ArgumentException>(() => imgShown.Width);
                classButton cOk = form.cButtons[(int)enuButtons.MakeSuggestion_Ok];
                Click(cOk.pt.X + 5, cOk.pt.Y + 5);

                // ProfPlum comes from his start: each frame of his way is the shown board, the
                // notebook beside it included.
                Assert.Equal(enuMode.animateSummonSuspect, Game.Mode);
                Image imgBoard = form.picBoard.Image;
                Assert.True(Game.PumpUntil(() => form.picBoard.Image != imgBoard, 5000));
                Assert.Equal(enuMode.animateSummonSuspect, Game.Mode);
                Bitmap bmpFrame = (Bitmap)form.picBoard.Image;
                Assert.Equal(imgBoard.Size, bmpFrame.Size);
                Point ptNote = new Point(form.bmpBoard.Width + 5 + 20, 20);
                Assert.Equal(((Bitmap)imgBoard).GetPixel(ptNote.X, ptNote.Y), bmpFrame.GetPixel(ptNote.X, ptNote.Y));

                Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.playerTurnIdle, 30000), "the round did not end");
                Assert.Equal(enuRooms.Hall, form.cSuspects[(int)enuSuspects.ProfPlum].eRoom);
                Assert.Equal(enuRooms.Hall, form.cWeapons[(int)enuWeapons.Rope].eRoom);
                Assert.Equal(enuRooms.Hall, form.cSuggestion.eRoom);
                Assert.Equal(6, form.cSuggestionAnimation.intProveSuggestionCycleCounter);
                // She has suggested this turn: a room she enters later this turn offers no second suggestion.
                Assert.False(form.cSuspects[0].bolHasNotYetMadeASuggestionThisTurn);
            });
        }

        [Fact]
        public void Answer_HumanWithoutACardIsToldSo_ComputersShowNone()
        {
            Game.Run(() =>
            {
                formClue_2022 form = HumanTurn();
                classSuspect cPlum = PlumSuggests(form, enuCards.NoCardShown);
                cPlum.eAILevel = enuAILevel.genius;   // a genius always takes in a "no card" reply
                Assert.Empty(form.eValidPlayerResponseCards);
                Assert.False(((Button[])Game.Get("btnPlayerResponse"))[0].Visible);
                Rectangle recBanner = (Rectangle)Game.Get("recBannerButton");
                Click(recBanner.X + 20, recBanner.Y + 20);

                // Nobody holds the murder cards, so the round passes by every computer, one by
                // one (a shown card would jump the counter to 6), and then Plum's turn ends.
                Assert.True(Game.PumpUntil(() => form.cSuggestionAnimation.intProveSuggestionCycleCounter == 5, 30000));
                Assert.True(Game.PumpUntil(() => Game.Mode == enuMode.warnPlayerNextTurn, 30000), "the round did not end");

                // Every other suspect lacks the three cards, and Plum holds none of them: Plum knows the murder.
                Assert.Equal(new[] { form.cMurder.eSuspect }, cPlum.udrAILogic.eSuspectsLeft);
                Assert.Equal(new[] { form.cMurder.eWeapon }, cPlum.udrAILogic.eWeaponsLeft);
                Assert.Equal(new[] { form.cMurder.eRoom }, cPlum.udrAILogic.eRoomsLeft);
            });
        }

        [Fact]
        public void Notebook_TheCardTheHumanShowsIsCheckedInTheSuggestersNotes()
        {
            Game.Run(() =>
            {
                formClue_2022 form = HumanTurn();
                enuCards eCard = form.cSuspects[0].cCards[0].eCardName;
                classSuspect cPlum = PlumSuggests(form, eCard);
                Assert.Equal(new[] { eCard }, form.eValidPlayerResponseCards);
                Button btnCard = ((Button[])Game.Get("btnPlayerResponse"))[0];
                Assert.True(btnCard.Visible);
                Game.Call("btnPlayerResponse_Click", btnCard, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

                Assert.Equal(enuNote.check, cPlum.udrAILogic.eNotes[(int)enuSuspects.MissScarlet, (int)eCard]);
            });
        }

        [Fact]
        public void Rule_AResponderShowsOnlyASuggestedCardItHolds()
        {
            Game.Run(() =>
            {
                formClue_2022 form = HumanTurn();
                classSuspect cMustard = form.cSuspects[(int)enuSuspects.ColMustard];
                SetSuggestion(form, enuCards.NoCardShown);
                Assert.Equal(enuCards.NoCardShown, cMustard.RespondToSuggestion());
                enuCards eHeld = cMustard.cCards[1].eCardName;
                SetSuggestion(form, eHeld);
                Assert.Equal(eHeld, cMustard.RespondToSuggestion());
            });
        }

        [Fact]
        public void Rule_TheRoundPassesInTurnOrder_AndStopsAtTheFirstWhoCanShow()
        {
            Game.Run(() =>
            {
                formClue_2022 form = HumanTurn();
                // RevGreen suggests a card of ProfPlum's; MrsPeacock, seated between them, holds none.
                form.intSuspectTurn = (int)enuSuspects.RevGreen;
                enuCards eCard = form.cSuspects[(int)enuSuspects.ProfPlum].cCards[0].eCardName;
                SetSuggestion(form, eCard);
                Game.Call("ProveSuggestion");
                Assert.Equal(2, form.cSuggestionAnimation.intProveSuggestionCycleCounter);
                Game.Call("btnRespondSuggestion_OK_click");
                Assert.Equal(6, form.cSuggestionAnimation.intProveSuggestionCycleCounter);
                Assert.Equal(enuNote.check, form.cSuspects[(int)enuSuspects.RevGreen].udrAILogic.eNotes[(int)enuSuspects.ProfPlum, (int)eCard]);
            });
        }
    }
}
