/*
 * A single, lazily built rich-text window that keeps a journal of code changes in an RTF file in
 * the working directory or in a set directory. Size, position, scroll point, caret and top-most
 * setting are kept in static fields, so a form built after the last one closed opens the way the
 * previous one was left. The file is loaded when the form is built, saved when it closes, and can
 * be archived under a time-stamped name, after which a fresh template starts. Ctrl+B, Ctrl+I,
 * Ctrl+U and Ctrl+K toggle one style on the selection, and Esc closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Wordinator
{
	public class formCodeUpdateJournal : System.Windows.Forms.Form
	{
		/// <summary>
		/// Closing the form sets _instance to null, so the next read builds a new form, which loads
		/// the file again.
		/// </summary>
		public static formCodeUpdateJournal instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new formCodeUpdateJournal();
				}

				return _instance;
			}
		}

		static int _intScrollToCaretIndex_Load = 0;
		public static int ScrollToCaretIndex_Load
		{
			get { return _intScrollToCaretIndex_Load; }
			set { _intScrollToCaretIndex_Load = value; }
		}

		static int _intSelectionStart_Load = 0;
		public static int SelectionStart_Load
		{
			get { return _intSelectionStart_Load; }
			set { _intSelectionStart_Load = value; }
		}

		static Point _ptLocation_Load = new Point(int.MinValue, int.MinValue);
		public static Point ptLocation_Load
		{
			get
			{
				// The starting value of int.MinValue always passes this test, so the first read
				// gives the point (10, 10).
				if(_ptLocation_Load.X < -Screen.PrimaryScreen.Bounds.Width) // if we somehow got lost off screen at the left, assume new user, put near origin
				{
					_ptLocation_Load = new Point (10, 10);
				}

				return _ptLocation_Load;
			}
			set { _ptLocation_Load = value; }
		}

		static Size _szSize_Load = new Size (1, 1);
		public static Size szSize_Load
		{
			get
			{
				// The starting width of 1 passes this test, so the first read gives a quarter of
				// the screen width by half its height, for example 480 by 540 on a 1920 by 1080
				// screen.
				if(_szSize_Load.Width < 10)
				{
					Size szScreen = Screen.PrimaryScreen.Bounds.Size;
					_szSize_Load = new Size (szScreen.Width / 4 , szScreen.Height / 2);
				}

				return _szSize_Load;
			}
			set { _szSize_Load = value; }
		}

		private RichTextBox rtx = new RichTextBox ();
		/// <summary>
		/// The file is loaded into the text box while the form is still hidden; the saved size,
		/// position and scroll point are only applied when the form is first shown.
		/// </summary>
		public formCodeUpdateJournal ()
		{
			TopMost = TopMostLoad;

			Controls.Add (rtx);
			rtx.Dock = DockStyle.Fill;

			rtx.ContextMenu = new ContextMenu ();
			rtx.ContextMenu.Popup += new System.EventHandler(ContextMenu_Popup);

			rtx.KeyDown += new KeyEventHandler (Rtx_KeyDown);

			Text = "Code Updates Journal";

			// Loading here means the file's contents, or a fresh template, are in place before the
			// first save on closing.
			File_Load ();

			Hide ();

			this.VisibleChanged += new System.EventHandler (FormCodeUpdateJournal_VisibleChanged);
			FormClosing += new System.Windows.Forms.FormClosingEventHandler (FormCodeUpdateJournal_FormClosing);
			this.GotFocus += new System.EventHandler (FormCodeUpdateJournal_GotFocus);
		}

		private void FormCodeUpdateJournal_GotFocus(object sender, EventArgs e)
		{
			rtx.Focus ();
		}

		bool bolFirstAppearance = true;
		private void FormCodeUpdateJournal_VisibleChanged(object sender, EventArgs e)
		{
			// Runs only once per form instance, so later hiding and showing keep wherever the user
			// has moved the window.
			if (bolFirstAppearance)
			{
				this.Size = szSize_Load;
				this.Location = ptLocation_Load;

				// The caret is first moved to the character that was at the top of the view, and
				// the view is scrolled to it; only then is the saved caret put back, so both the
				// view and the caret come back as they were.
				rtx.Select (ScrollToCaretIndex_Load, 0);
				rtx.ScrollToCaret();
				rtx.Select(SelectionStart_Load, 0);
				
				bolFirstAppearance = false;
			}
		}

		private void FormCodeUpdateJournal_FormClosing(Object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			szSize_Load = Size;
			ptLocation_Load = Location;
			// This stores the index of the character at the top-left of the text area, which is
			// the first visible character.
			ScrollToCaretIndex_Load = rtx.GetCharIndexFromPosition (new Point(0,0));
				SelectionStart_Load = rtx.SelectionStart;

			File_Save ();

			// Runs after File_Save, so the journal is written to disk every time the form closes.
			_instance = null;	// the closed form is not reused; the next access builds a new one
		}

		private void Rtx_KeyDown(object sender, KeyEventArgs e)
		{
			// The test is for Control alone, so Ctrl+Shift or Ctrl+Alt with one of these letters
			// passes straight through.
			if (e.Modifiers == Keys.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.K: // strikeout

						Font font = rtx.SelectionFont;

						// SelectionFont is null when the selection mixes fonts; the style is then
						// left unchanged, but the key press is still swallowed.
						if (font != null)
						{
							bool bol_S = !font.Strikeout;
							bool bolU = font.Underline;
							bool bolB = font.Bold;
							bool bolI = font.Italic;

							// Only one style flag is flipped and the other three are kept; for
							// example, Ctrl+K on bold italic text gives Strikeout, Italic and
							// Bold.
							FontStyle fs = (bol_S? FontStyle.Strikeout : 0) | (bolU? FontStyle.Underline : 0) | (bolI? FontStyle.Italic : 0) | (bolB? FontStyle.Bold : 0);

							font = new Font (font.Name, font.Size, fs);

							rtx.SelectionFont = font;
						}

						e.SuppressKeyPress = true;
						break;

					case Keys.B: // bold

						Font font_B = rtx.SelectionFont;

						if (font_B != null)
						{
							bool bol_S = font_B.Strikeout;
							bool bolU = font_B.Underline;
							bool bolB = !font_B.Bold;
							bool bolI = font_B.Italic;

							FontStyle fs = (bol_S ? FontStyle.Strikeout : 0) | (bolU ? FontStyle.Underline : 0) | (bolI ? FontStyle.Italic : 0) | (bolB ? FontStyle.Bold : 0);

							font_B = new Font (font_B.Name, font_B.Size, fs);

							rtx.SelectionFont = font_B;
						}

						e.SuppressKeyPress = true;
						break;

					case Keys.U: // underline

						Font font_U = rtx.SelectionFont;

						if (font_U != null)
						{
							bool bol_S = font_U.Strikeout;
							bool bolU = !font_U.Underline;
							bool bolB = font_U.Bold;
							bool bolI = font_U.Italic;

							FontStyle fs = (bol_S ? FontStyle.Strikeout : 0) | (bolU ? FontStyle.Underline : 0) | (bolI ? FontStyle.Italic : 0) | (bolB ? FontStyle.Bold : 0);

							font_U = new Font (font_U.Name, font_U.Size, fs);

							rtx.SelectionFont = font_U;
						}

						e.SuppressKeyPress = true;
						break;

					case Keys.I: // italic

						Font font_I = rtx.SelectionFont;

						if (font_I != null)
						{
							bool bol_S = font_I.Strikeout;
							bool bolU = font_I.Underline;
							bool bolB = font_I.Bold;
							bool bolI = !font_I.Italic;

							FontStyle fs = (bol_S ? FontStyle.Strikeout : 0) | (bolU ? FontStyle.Underline : 0) | (bolI ? FontStyle.Italic : 0) | (bolB ? FontStyle.Bold : 0);

							font_I = new Font (font_I.Name, font_I.Size, fs);

							rtx.SelectionFont = font_I;
						}

						e.SuppressKeyPress = true;
						break;
				}
			}
			else if(e.KeyCode == Keys.Escape)
			{
				// Closing goes through FormClosing, so Esc also saves the window state and the
				// file.
				this.Close ();
			}
		}

		/// <summary>
		/// Read by each new form's constructor, and updated by the menu toggle, so the choice
		/// carries over to later forms.
		/// </summary>
		static bool _bolTopMostLoad = true;
		public static bool TopMostLoad
		{
			get { return _bolTopMostLoad; }
			set { _bolTopMostLoad = value; }
		}
		private void ContextMenu_Popup (object sender, EventArgs e)
		{
			// The menu is rebuilt on every popup so that the TopMost check mark matches the form's
			// current state.
			rtx.ContextMenu.MenuItems.Clear ();

			MenuItem mnuTopMost = new MenuItem ("TopMost", new System.EventHandler (mnuTopMost_Click));
			mnuTopMost.Checked = this.TopMost;
			rtx.ContextMenu.MenuItems.Add (mnuTopMost);

			rtx.ContextMenu.MenuItems.Add (new MenuItem ("store current file", new System.EventHandler (mnuStoreCurrentFile_Click)));
		}

		private void mnuTopMost_Click (object sender, EventArgs e)
		{
			TopMost = !TopMost;		// toggle
			TopMostLoad = TopMost;
		}

		/// <summary>
		/// The journal is saved, then copied to a time-stamped file, then deleted; the reload then
		/// finds no file and starts a fresh template. That new template reaches disk only when it
		/// is next saved.
		/// </summary>
		private void mnuStoreCurrentFile_Click (object sender, EventArgs e)
		{
			if (MessageBox.Show ("Storing current file will create a fresh journal. \r\n\tproceed storing current file?", "store file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				File_Save();

				if (File.Exists(FilenameCurrentUpdates))
				{
					string strFilenameStamped = FilenameStamped ();

					// The stamped name only changes once a minute, so a second store within the
					// same minute stops here and leaves the current file in place.
					if (File.Exists (strFilenameStamped))
					{
						MessageBox.Show ("the file already exists - call your local coder");
						return;
					}

					File.Copy (FilenameCurrentUpdates, strFilenameStamped);

					if (File.Exists (FilenameCurrentUpdates))
						File.Delete (FilenameCurrentUpdates);

					File_Load ();	// builds new file with stamp at head
				}
			}

		}

		/// <summary>
		/// Builds year, month, day, a dash, then hour, minute and second, each padded with zeros,
		/// from the local time.
		/// </summary>
		static private string dateStamp()
		{
			DateTime dt = DateTime.Now;
			int Year = dt.Year;
			int Month = dt.Month;
			int Day = dt.Day;
			int Hour = dt.Hour;
			int Minute = dt.Minute;
			int Second = dt.Second;

			return Year.ToString ("0000") + Month.ToString ("00") + Day.ToString ("00") + "-" + Hour.ToString ("00") + Minute.ToString ("00") + Second.ToString ("00");
		}

		/// <summary>
		/// Unlike dateStamp, this name joins date and time with an underscore and leaves out
		/// seconds.
		/// </summary>
		static private string FilenameStamped()
		{
			DateTime dt = DateTime.Now;

			return FilenameBase + dt.Year.ToString ("0000") + dt.Month.ToString ("00") + dt.Day.ToString ("00") + "_" + dt.Hour.ToString ("00") + dt.Minute.ToString ("00") + ".rtf";
		}

		static private string FilenameCurrentUpdates
		{
			get
			{
				return FilenameBase + "CurrentUpdates.rtf";
			}
		}

		private static string FilenameBase
		{
			get { 
				return Directory + "\\CodeUpdatesJournal_";
			}
		}

		static string _strDirectory  = "";
		/// <summary>
		/// Resolves to the working directory the first time it is read and keeps that path; setting
		/// it to an empty string makes the next read look it up again.
		/// </summary>
		static public string Directory
		{
			get
			{
				if (_strDirectory.Length == 0)
				{
					_strDirectory = System.IO.Directory.GetCurrentDirectory() ;
				}

				return _strDirectory ;
			}
			set
			{
				_strDirectory = value;
			}
		}

		void File_Save()
		{
			rtx.SaveFile (FilenameCurrentUpdates);	// saves current updates
		}

		void File_Load()
		{
			if (File.Exists (FilenameCurrentUpdates))
			{
				rtx.LoadFile (FilenameCurrentUpdates);
			}
			else // create file with empty template and load into richtext
			{
				Rtx_InitFile();
			}
		}

		/// <summary>
		/// The date stamp is written first and the caret is moved to its end; SelectedRtf then puts
		/// the formatted template, with its numbered fixed-bug and new-feature lists, after the
		/// stamp and not in place of it.
		/// </summary>
		void Rtx_InitFile()
		{
			rtx.Text = dateStamp() + "\r\n  ";
			rtx.Select (rtx.Text.Length, 0);

			rtx.SelectedRtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\nouicompat\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Calibri;}}\r\n{\\*\\generator Riched20 10.0.22621}{\\*\\mmathPr\\mdispDef1\\mwrapIndent1440 }\\viewkind4\\uc1 \r\n\\pard\\sl240\\slmult1\\f0\\fs22\\lang9\\par\r\n\\par\r\n\r\n\\pard \r\n{\\pntext\\f0 1.\\tab}{\\*\\pn\\pnlvlbody\\pnf0\\pnindent0\\pnstart1\\pndec{\\pntxta.}}\r\n\\fi-360\\li360\\sl240\\slmult1 fixed bug - \\par\r\n{\\pntext\\f0 2.\\tab}fixed bug - \\par\r\n{\\pntext\\f0 3.\\tab}fixed bug - \\par\r\n{\\pntext\\f0 4.\\tab}fixed bug - \\par\r\n{\\pntext\\f0 5.\\tab}fixed bug - \\par\r\n{\\pntext\\f0 6.\\tab}fixed bug - \\par\r\n{\\pntext\\f0 7.\\tab}fixed bug - \\par\r\n\r\n\\pard\\sl240\\slmult1\\par\r\n\\par\r\n\\par\r\n\r\n\\pard \r\n{\\pntext\\f0 1.\\tab}{\\*\\pn\\pnlvlbody\\pnf0\\pnindent0\\pnstart1\\pndec{\\pntxta.}}\r\n\\fi-360\\li360\\sl240\\slmult1 new feature - \\par\r\n{\\pntext\\f0 2.\\tab}new feature - \\par\r\n{\\pntext\\f0 3.\\tab}new feature - \\par\r\n{\\pntext\\f0 4.\\tab}new feature - \\par\r\n{\\pntext\\f0 5.\\tab}new feature - \\par\r\n{\\pntext\\f0 6.\\tab}new feature - \\par\r\n\r\n\\pard\\sl240\\slmult1\\par\r\n\r\n\\pard\\sl240\\slmult1\\par\r\n\\par\r\n\\par\r\n\\par\r\n\r\n\\pard\\sl240\\slmult1\\par\r\n}\r\n ";

			rtx.Refresh();
		}

		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formCodeUpdateJournal));
			this.SuspendLayout();
			// 
			// formCodeUpdateJournal
			// 
			this.ClientSize = new System.Drawing.Size(284, 261);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "formCodeUpdateJournal";
			this.ResumeLayout(false);
		}

		static private formCodeUpdateJournal _instance = null;
	}
}
