/*
 * Drives the options panels and the notebook through the form's mouse and click handlers, then
 * reads the results from the form's fields and from what is drawn. Clicks and the wheel step
 * notebook marks, and the AI panel cycles a suspect's level. The speed slider sets the delay
 * tickets, and auto-proceed shows the human's only matching card by itself. A genius computer
 * picks its destination room from its notes and the turns each room takes to reach.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Clue_CS2022;
using Wordinator;
using Xunit;

namespace Clue.Tests
{
    public class OptionsAndNotebookTests
    {
        /// <summary>
        /// Builds a single click at pt. intDelta is the wheel turn, 120 per notch, and negative
        /// values turn towards the user.
        /// </summary>
        static MouseEventArgs Mouse(MouseButtons btn, Point pt, int intDelta = 0)
        {
            return new MouseEventArgs(btn, 1, pt.X, pt.Y, intDelta);
        }

        [Fact]
        public void Notebook_HoverHighlightsANote_ClicksAndWheelStepItsMark()
        {
            Game.Run(() =>
            {
                Game.Start();
                Game.Call("NewGame", Game.Form, EventArgs.Empty);
                PictureBox pic = (PictureBox)Game.Get("picNotebook");
                classNote cNote = ((classNote[,])Game.Get("cPlayerNotes"))[(int)enuSuspects.RevGreen, (int)enuCards.Rope];
                Point ptOver = new Point(cNote.pt.X + 12, cNote.pt.Y + 12);
                // Turns a 25 by 25 block at ptAt into a string of ARGB values, so two drawings can
                // be compared with one equality check.
                Func<Image, Point, string> Pixels = (img, ptAt) =>
                {
                    Bitmap bmp = new Bitmap(img);
                    string str = "";
                    for (int x = 0; x < 25; x++)
                        for (int y = 0; y < 25; y++) str += bmp.GetPixel(ptAt.X + x, ptAt.Y + y).ToArgb() + " ";
                    return str;
                };
                string strBefore = Pixels(pic.Image, cNote.pt);

                Game.Call("picNotebook_MouseMove", pic, Mouse(MouseButtons.None, ptOver));
                Assert.Same(cNote, Game.Get("cMouseOverNote"));
                Assert.NotEqual(strBefore, Pixels(pic.Image, cNote.pt));
                // leaving the notebook shows the blank note without its highlight
                Game.Call("picNotebook_MouseLeave", pic, EventArgs.Empty);
                Assert.Null(Game.Get("cMouseOverNote"));
                // Once the mouse leaves, the notebook at the note's place must match the note's
                // blank image, bmpMyself, pixel for pixel.
                Assert.Equal(Pixels((Image)Game.Get("bmpMyself", cNote), Point.Empty), Pixels(pic.Image, cNote.pt));
                // The mouse goes back over the note so that the clicks below act on it.
                Game.Call("picNotebook_MouseMove", pic, Mouse(MouseButtons.None, ptOver));

                string strMarks = "";
                for (int i = 0; i < 4; i++)
                {
                    Game.Call("picNotebook_MouseClick", pic, Mouse(MouseButtons.Left, ptOver));
                    strMarks += cNote.Note + " ";
                }
                Game.Call("picNotebook_MouseClick", pic, Mouse(MouseButtons.Right, ptOver));
                strMarks += cNote.Note + " ";
                Game.Call("picNotebook_MouseWheel", pic, Mouse(MouseButtons.None, ptOver, -120));
                strMarks += cNote.Note + " ";
                Game.Call("picNotebook_MouseWheel", pic, Mouse(MouseButtons.None, ptOver, 120));
                strMarks += cNote.Note;
                // Left clicks step blank, X, check, question, then back to blank. A right click
                // steps back to question. Wheel down steps forward to blank, and wheel up steps
                // back to question.
                Assert.Equal("X check question blank question blank question", strMarks);
            });
        }

        [Fact]
        public void SetAI_ClickOnASuspectStepsItsLevel_WrapsAndShowsIt()
        {
            Game.Run(() =>
            {
                Game.Start();
                Game.Click("SetAI");
                GroupBox grb = (GroupBox)Game.Get("grbSetAI");
                Assert.True(grb.Visible);
                classSuspect cPlum = ((classSuspect[])Game.Get("cSuspects"))[(int)enuSuspects.ProfPlum];
                Point ptText = ((Point[])Game.Get("ptSetAI"))[(int)enuSuspects.ProfPlum];
                Rectangle recText = new Rectangle(ptText, new Size(120, 26));

                string strLevels = cPlum.eAILevel.ToString();
                string strShown = Shown(grb, recText);
                for (int i = 0; i < 5; i++)
                {
                    // (300, 75) is taken to fall on ProfPlum's row of the panel.
                    Game.Call("grbSetAI_MouseClick", grb, Mouse(MouseButtons.Left, new Point(300, 75)));
                    strLevels += " " + cPlum.eAILevel;
                    // the level drawn on the panel changes with each step
                    Assert.NotEqual(strShown, strShown = Shown(grb, recText));
                }
                // From average the levels run bright and genius, then wrap round to stupid and
                // dull before returning to average.
                Assert.Equal("average bright genius stupid dull average", strLevels);
            });
        }

        /// <summary>The panel as drawn, inside rec, as text; it must hold some dark (text) pixels.</summary>
        static string Shown(GroupBox grb, Rectangle rec)
        {
            Bitmap bmp = new Bitmap(grb.Width, grb.Height);
            grb.DrawToBitmap(bmp, new Rectangle(Point.Empty, grb.Size));
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int x = rec.Left; x < rec.Right; x++)
                for (int y = rec.Top; y < rec.Bottom; y++)
                    sb.Append(bmp.GetPixel(x, y).GetBrightness() < 0.3 ? '#' : '.');
            Assert.Contains("#", sb.ToString());
            return sb.ToString();
        }

        [Fact]
        public void Speed_SliderSetsTheAnimationStepAndAutoProceedDelays()
        {
            Game.Run(() =>
            {
                Game.Start();
                Game.Click("SetSpeed");
                Assert.True(((GroupBox)Game.Get("grbSpeed")).Visible);
                HScrollBar hsb = (HScrollBar)Game.Get("hsbSpeed");
                var cDelay = (classEventController.classEventTicket)Game.Get("cEventTicket_Delay");
                var cAutoProceed = (classEventController.classEventTicket)Game.Get("cEventTicket_AutoProceed");

                hsb.Value = hsb.Maximum;
                Game.Call("setDelayTimer", 1000);
                // At the slider's Maximum, a requested 1000 gives the delay ticket about 100 and
                // auto-proceed about 350. Each range allows one below.
                Assert.InRange(cDelay.Milliseconds_ConditionTestDelay, 99, 100);
                Assert.InRange(cAutoProceed.Milliseconds_ConditionTestDelay, 349, 350);
            });
        }

        [Fact]
        public void AutoProceed_TheHumansOnlyCardIsShownByItself()
        {
            Game.Run(() =>
            {
                Game.Start();
                HScrollBar hsb = (HScrollBar)Game.Get("hsbSpeed");
                hsb.Value = hsb.Maximum;
                CheckBox chk = (CheckBox)Game.Get("chkSpeed_AutoProceed");
                // Unchecking and then checking makes the change handler run even if the box
                // started checked.
                chk.Checked = false;
                chk.Checked = true;
                // a new game as MissScarlet; ProfPlum, seated before her, suggests one of her cards
                // with the two murder cards, so her answer is forced
                Game.Call("NewGame", Game.Form, EventArgs.Empty);
                Game.Click("btnChooseSuspect_Click");
                classSuspect cHuman = ((classSuspect[])Game.Get("cSuspects"))[(int)enuSuspects.MissScarlet];
                Assert.True(cHuman.bolPlayerControlled);
                // The suggestion starts as the murder, whose cards no one holds. Swapping in the
                // category of the human's first card leaves that card as the only one she can
                // show.
                Game.Set("intSuspectTurn", (int)enuSuspects.ProfPlum);
                classMurder cMurder = (classMurder)Game.Get("cMurder");
                classMurder cSuggestion = (classMurder)Game.Get("cSuggestion");
                cSuggestion.eSuspect = cMurder.eSuspect;
                cSuggestion.eWeapon = cMurder.eWeapon;
                cSuggestion.eRoom = cMurder.eRoom;
                classCard cCard = cHuman.cCards[0];
                if (cCard.IsARoom) cSuggestion.eRoom = Game.Form.getERoomFromCard(cCard.eCardName);
                else if (cCard.IsAWeapon) cSuggestion.eWeapon = Game.Form.getEWeaponFromCard(cCard.eCardName);
                else cSuggestion.eSuspect = Game.Form.getESuspectFromCard(cCard.eCardName);

                Game.Call("ProveSuggestion");
                Assert.Equal(enuMode.playerChoosesCardToShow, Game.Mode);
                // With auto-proceed on, the game must leave the choosing mode by itself within
                // 3000 and go on to answering.
                Assert.True(Game.PumpUntil(() => Game.Mode != enuMode.playerChoosesCardToShow, 3000));
                Assert.Equal(enuMode.respondToSuggestion, Game.Mode);
            });
        }

        [Fact]
        public void Exit_ClosesTheWindow()
        {
            Game.Run(() =>
            {
                Game.Start();
                Game.Call("Exit", Game.Form, EventArgs.Empty);
                Assert.True(Game.Form.IsDisposed);
            });
        }

        [Fact]
        public void ComputerRoomChoice_GoesToAReachableRoomWhoseCardAnotherSuspectHolds()
        {
            Game.Run(() =>
            {
                Game.Start();
                // A seeded Random makes the AI's random choices repeat from run to run.
                Game.Form.rnd = new Random(1);
                classSuspect cPlum = ((classSuspect[])Game.Get("cSuspects"))[(int)enuSuspects.ProfPlum];
                cPlum.initNotes();
                cPlum.eAILevel = enuAILevel.genius;
                cPlum.eRoomsIHoldACardFor = new enuRooms[0];
                // the murder room is known and out of reach; the Kitchen is nearest, the Library
                // further, and RevGreen is known to hold the Library card
                cPlum.udrAILogic.eRoomsLeft = new[] { enuRooms.Study };
                cPlum.udrAILogic.eNotes[(int)enuSuspects.RevGreen, (int)enuCards.Library] = enuNote.check;
                for (enuRooms eRoom = enuRooms.Study; eRoom < enuRooms._numRooms; eRoom++)
                {
                    cPlum.cNumTurnsToReachRooms[(int)eRoom] = new classTurnsReachRoom { eRoom = eRoom };
                    // Every room gets a fresh cost; then only the Kitchen is set to 2 and the
                    // Library to 5.
                    cPlum.cNumTurnsToReachRooms[(int)eRoom].resetCost();
                }
                cPlum.cNumTurnsToReachRooms[(int)enuRooms.Kitchen].setCost(2);
                cPlum.cNumTurnsToReachRooms[(int)enuRooms.Library].setCost(5);

                Game.Call(cPlum, "PickDestinationRoom");
                // The Kitchen is nearer, but the Library is chosen because RevGreen is noted to
                // hold its card.
                Assert.Equal(enuRooms.Library, cPlum.udrAILogic.eDestinationRoom);
            });
        }
    }
}
