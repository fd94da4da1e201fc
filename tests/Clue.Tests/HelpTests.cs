/*
 * Checks the windows opened by the Help and developer menu items. Help is modal, so its checks run
 * from a polling timer that fires inside the window's message loop. That timer passes any
 * assertion failure back to the caller and closes the window. The Help test covers chapter
 * loading, the scribblate font toggle and a missing chapter file. The journal test checks that the
 * title names the murder and that typed text is still there when a new instance opens.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Clue_CS2022;
using Wordinator;
using Xunit;

namespace Clue.Tests
{
    public class HelpTests
    {
        /// <summary>
        /// Help blocks in ShowDialog, so the checks run from a timer inside its modal loop, which
        /// then closes the window.
        /// </summary>
        static void WhileHelpIsOpen(Action<Form> act)
        {
            // An exception thrown inside the tick would surface in the modal loop rather than in
            // the test. It is stored here and rethrown once Click returns.
            Exception excInside = null;
            Timer tmr = new Timer { Interval = 50 };
            tmr.Tick += (s, e) =>
            {
                Form frm = (Form)Game.Get("frmInstructions");
                // Ticks before the window is shown do nothing. The timer stops on the first tick
                // that finds the window, so the checks run only once.
                if (frm == null || !frm.Visible) return;
                tmr.Stop();
                try { act(frm); } catch (Exception ex) { excInside = ex; }
                frm.Close();
            };
            tmr.Start();
            Game.Click("Instructions");
            tmr.Dispose();
            if (excInside != null) throw new Exception("in the Help window", excInside);
        }

        static Font FirstCharFont(RichTextBox rtx)
        {
            // Selecting the first character makes SelectionFont report that character's font.
            rtx.Select(0, 1);
            return rtx.SelectionFont;
        }

        [Fact]
        public void Help_LoadsChaptersAndScribblates()
        {
            Game.Run(() =>
            {
                Game.Start();
                WhileHelpIsOpen(frm =>
                {
                    ListBox lst = (ListBox)Game.Get("lstHeadings", frm);
                    RichTextBox rtx = (RichTextBox)Game.Get("rtxInstructions", frm);
                    // The list holds 17 chapter headings and opens on the Introduction.
                    Assert.Equal(17, lst.Items.Count);
                    Assert.StartsWith("Introduction", rtx.Text);

                    lst.SelectedIndex = lst.Items.IndexOf("The Accusation");
                    Assert.StartsWith("The Accusation", rtx.Text);
                    Assert.False(FirstCharFont(rtx).Italic);

                    // Scribblated: the whole text takes the bold italic hand-written font; back:
                    // the file's own heading font returns.
                    Game.Call(frm, "btnScribblate_Click", frm, EventArgs.Empty);
                    Assert.True(FirstCharFont(rtx).Italic);
                    Game.Call(frm, "btnScribblate_Click", frm, EventArgs.Empty);
                    Assert.False(FirstCharFont(rtx).Italic);
                    Assert.StartsWith("The Accusation", rtx.Text);

                    // A chapter without its file leaves the text as it was.
                    string strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "instructions", "About.rtf");
                    // The file is moved aside and always moved back in the finally block, so later
                    // tests still find it.
                    File.Move(strFile, strFile + ".away");
                    try
                    {
                        lst.SelectedIndex = lst.Items.IndexOf("About");
                        Assert.StartsWith("The Accusation", rtx.Text);
                    }
                    finally { File.Move(strFile + ".away", strFile); }
                });
            });
        }

        [Fact]
        public void Developer_JournalNamesTheMurderAndKeepsItsText()
        {
            Game.Run(() =>
            {
                Game.Start();
                classMurder cMurder = (classMurder)Game.Get("cMurder");
                Game.Click("MnuDebugger_Click");
                formCodeUpdateJournal frm = formCodeUpdateJournal.instance;
                Assert.Equal(cMurder.eSuspect + " in the " + cMurder.eRoom + " with the " + cMurder.eWeapon, frm.Text);

                RichTextBox rtx = (RichTextBox)Game.Get("rtx", frm);
                // A fresh GUID makes the typed text unique, so finding it later cannot come from
                // text already in the journal.
                string strTyped = "fixed bug - " + Guid.NewGuid().ToString("N");
                rtx.Select(rtx.TextLength, 0);
                rtx.SelectedText = strTyped;
                frm.Close();

                Game.Click("MnuDebugger_Click");
                // The closed window means the next menu click makes a new instance, and that
                // instance must load what the old one held.
                Assert.NotSame(frm, formCodeUpdateJournal.instance);
                Assert.Contains(strTyped, ((RichTextBox)Game.Get("rtx", formCodeUpdateJournal.instance)).Text);
                formCodeUpdateJournal.instance.Close();
            });
        }
    }
}
