/*
 * Shows the instructions as one RTF file per heading, picked from a list on the left. The
 * constructor finds the folder, fills the list, loads the introduction and takes an event ticket
 * whose handler sizes and centers the form. Picking a heading loads its file. The button lays an
 * alternate font over the text and list, and turning it off reloads the file to restore the RTF's
 * own fonts.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Wordinator;

namespace Clue_CS2022
{
    public partial class formInstructions : Form
    {
        private classEventController.classEventTicket cEventTicket_Init = null;
        /// <summary>
        /// The order must match the list, since initListBox adds headings in this order and the
        /// selected index is cast straight back. Names also give file names with underscores turned
        /// to spaces, so Arranging_The_Cards reads "Arranging The Cards.rtf".
        /// </summary>
        private enum enuInstructions { Introduction, Equipment, Preparation, Arranging_The_Cards, Dealing_The_Cards, To_Begin, Movement_Of_Tokens, Moving_Into_A_Room, Getting_Out_Of_A_Room, The_Suggestion, Proving_The_Suggestion_True_Or_False, The_Accusation, Winning_The_Game, SecretPassages, Interesting_Notes_And_Hints, User_Interface, About, _numInstructions };
        private string strDirectory = "";
        private enuInstructions eCurrentFile = enuInstructions.Introduction;

        private Font fnt = new Font("blackadder itc", 14.0f);                                                                                       // Normal font
        private Font fntDescribblated = new Font("ink free", 14.0f, (FontStyle.Bold | FontStyle.Italic));                                           // Describblated font

        private bool bolDeScribblate = false;                                                                                                       // Whether to scribblate or not
        private string[] strScribblate = new string[] { "Scribblate", "Scribblify", "Scribblificate", "Scribblize", "Run Scribblator", "Override describlator", "run anti describblation device" };      // Button text strings
        private string[] strDeScribblate = new string[] { "Describblate", "deScribblify", "deScribblificate", "deScribblize", "run describblator", "unscribblate", "unScribblify", "unScribblificate", "unScribblize", "run unscribblator", "override scriblator", "run emergency anti describle subroutine", "reset scribblation device" };      // Button text strings
        private Random rnd = new Random();                                                                                                          // Randomizer

        public formInstructions()
        {
            InitializeComponent();

            // The count value names no file, so the LoadInstructions call below sees a change and
            // loads; left at Introduction, that load would be skipped.
            eCurrentFile = enuInstructions._numInstructions;

            SizeChanged += new EventHandler(formInstructions_SizeChanged);
            lstHeadings.SelectedIndexChanged += new EventHandler(lstHeadings_SelectedIndexChanged);

            Font = fnt;

            findFiles();
            initListBox();
            LoadInstructions(enuInstructions.Introduction);

            cEventTicket_Init = formClue_2022.cEC.Ticket("Instructions_Init", 5, tmrInit_Tick);
            cEventTicket_Init.AutoRepeat = true;
        }

        private void tmrInit_Tick(object sender, EventArgs e)
        {
            // AutoRepeat is cleared on the first call. The form takes 70% of the primary working
            // area and is centered in it: a 1920 x 1040 area at (0, 0) gives 1344 x 728 at left
            // 288 and top 156.
            cEventTicket_Init.AutoRepeat = false;
            Width = (int)(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width * 0.7);
            Height = (int)(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height * 0.7);

            Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Left + (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - Width) / 2;
            Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Top + (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - Height) / 2;
        }
        private void lstHeadings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection the list reports -1, which names no heading.
            if (lstHeadings.SelectedIndex < 0) return;
            LoadInstructions((enuInstructions)lstHeadings.SelectedIndex);
        }
        /// <summary>
        /// Set the text for each of the text headings
        /// </summary>
        private void initListBox()
        {
            // Set the font for the listbox
            lstHeadings.Font = (bolDeScribblate ? fntDescribblated : fnt);

            // Clear the items
            lstHeadings.Items.Clear();

            // Set the new items
            for (enuInstructions eInstructions = enuInstructions.Introduction; eInstructions < enuInstructions._numInstructions; eInstructions++)
            {
                lstHeadings.Items.Add(eInstructions.ToString().Replace("_", " "));
            }
        }
        /// <summary>
        /// Simplified LoadInstructions
        /// </summary>
        /// <param name="eInstructions"></param>
        private void LoadInstructions(enuInstructions eInstructions)
        {
            LoadInstructions(eInstructions, false);
        }
        /// <summary>
        /// Loads the selected instructions
        /// </summary>
        /// <param name="eInstructions"></param>
        private void LoadInstructions(enuInstructions eInstructions, bool bolForceLoad)
        {
            string strFilename;

            // Skips reloading the page already shown unless forced. The title and eCurrentFile
            // change even when the file is missing, and then the text box keeps the previous page.
            if (!(eCurrentFile == eInstructions) | bolForceLoad)
            {
                eCurrentFile = eInstructions;
                Text = eCurrentFile.ToString().Replace("_", " ");
                strFilename = strDirectory + "\\" + eInstructions.ToString().Replace("_", " ") + ".rtf";
                if (File.Exists(strFilename))
                {
                    rtxInstructions.LoadFile(strFilename);
                    runScribblator();
                }
            }
        }
        /// <summary>
        /// Run the scribblator if it is set to be run
        /// </summary>
        private void runScribblator()
        {
            if (bolDeScribblate)
            {
                // Select all, set the font, then collapse the selection so nothing stays
                // highlighted. Nothing here undoes the font; turning the flag off reloads the file
                // instead.
                rtxInstructions.SelectAll();
                rtxInstructions.SelectionFont = fntDescribblated;
                rtxInstructions.SelectionLength = 0;
                lstHeadings.Font = fntDescribblated;
            }
        }
        /// <summary>
        /// Find the folder that contains the instructions
        /// </summary>
        private void findFiles()
        {
            string strFilename;
            string strName;

            // Get starting directory
            strDirectory = Directory.GetCurrentDirectory() + "\\instructions";
            strName = enuInstructions.Introduction.ToString() + ".rtf";
            strFilename = strDirectory + "\\" + strName;

            // Find the folder with instructions
            while (strDirectory.Length > 0 && !File.Exists(strFilename))
            {
                int pos = strDirectory.LastIndexOf("\\");
                if (pos > 0)
                {
                    strDirectory = strDirectory.Substring(0, pos);
                }
                else
                {
                    strDirectory = "";
                }
                strFilename = strDirectory + "\\" + strName;
            }
        }
        /// <summary>
        /// Resize form elements to the current size of the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void formInstructions_SizeChanged(object sender, EventArgs e)
        {
            lstHeadings.Top = 15;
            lstHeadings.Left = 5;
            // The list is half the width below 400, 200 below 600 and 290 otherwise. A Width of
            // 500 puts the text box at left 210 with width 265.
            if (Width < 400) lstHeadings.Width = Width / 2;
            else if (Width < 600) lstHeadings.Width = 200;
            else lstHeadings.Width = 290;
            lstHeadings.Height = Height - lstHeadings.Top - 25;

            btnScribblate.Top = Height - 40 - btnScribblate.Height;
            btnScribblate.Left = Width - 20 - btnScribblate.Width;

            rtxInstructions.Left = lstHeadings.Left + lstHeadings.Width + 5;
            rtxInstructions.Width = Width - rtxInstructions.Left - 25;

            rtxInstructions.Top = lstHeadings.Top;
            rtxInstructions.Height = btnScribblate.Top - rtxInstructions.Top - 5;
        }
        /// <summary>
        /// Alter the button text and the text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScribblate_Click(object sender, EventArgs e)
        {
            bolDeScribblate = !bolDeScribblate;

            // On, the font is laid over the current page; off, the page is reloaded with force
            // since it is already shown. Each label comes from NextDouble × 10000 truncated,
            // modulo the array length: 0.12345 gives 1234, and 1234 % 7 = 2 picks Scribblificate.
            if (bolDeScribblate)
            {
                runScribblator();
                btnScribblate.Text = strScribblate[(int)(rnd.NextDouble() * 10000) % strScribblate.Length];
            }
            else
            {
                LoadInstructions(eCurrentFile, true);
                btnScribblate.Text = strDeScribblate[(int)(rnd.NextDouble() * 10000) % strDeScribblate.Length];
            }

            initListBox();
            // The button autosizes to its new text, so the layout runs again to keep it at the
            // lower right with the text box above it.
            formInstructions_SizeChanged(this, new EventArgs());
        }
    }
}
