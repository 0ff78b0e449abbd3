/*
 * Finds map packages listed under a registry subkey and moves their files into the folder
 * IO.Path() returns. Scan must run before Import, since it fills _MapDatas with the matching
 * subkey names. Import resolves each name to its install folder, collects its .mnu text and moves
 * the folder's contents through the recursive Sub_CopyFiles. It then deletes every registry key
 * and each emptied folder.
 */
#region	Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.IO;

using Teldalia.Mobile;

#endregion

namespace Teldalia.StartMenu
{
	public class FormMapImport :System.Windows.Forms.Form
	{
		private MainMenu	 mainMenu;
        private ProgressBar progressBar1;
        private ProgressBar progressBar2;

        /// <summary>
        /// After Scan, holds the matching subkey names; Import replaces each with its install
        /// folder, or null if the package is skipped.
        /// </summary>
        string[] _MapDatas = null;
        string _subkey = @"\SOFTWARE\Apps\";

        public FormMapImport()
		{
			//
			// This call is required by the Windows Forms Designer.
			//
			InitializeComponent();
		}


		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}


		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
		}
	
        #region Windows Form Designer generated code
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(0, 219);
            this.progressBar1.Size = new System.Drawing.Size(240, 20);
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(0, 245);
            this.progressBar2.Size = new System.Drawing.Size(240, 20);
            // 
            // FormMapImport
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.progressBar1);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Text = "Map Express";

        }
		#endregion
        public bool Scan()
        {
            string _items = "";

            _MapDatas = Registry.GetSubKeys(
                Registry.HKLM,        // Key type
                _subkey);             // Subkey

            for (int i = 0; i < _MapDatas.Length; i++)
            {
                if (_MapDatas[i].IndexOf("Mobile Map") < 0) continue;

                _items += _MapDatas[i] + "\t";
            }

            // Trim drops the last tab, so Split leaves no empty entry; with no match, Split
            // returns one empty name, so the result tests _items instead of the array length.
            _items = _items.Trim();

            _MapDatas = _items.Split('\t');

            return (_items != "");
        }

        public void Import(out string Items)
        {
            this.Show();

            Items = "";

            // Kept apart because the delete loop still needs the key paths of skipped packages
            // after their slots are nulled.
            string[] _MapDataPath = new string[_MapDatas.Length];

            string _Path = "";

            for (int i = 0; i < _MapDatas.Length; i++)
            {
                _MapDataPath[i] = string.Format(@"{0}\{1}", _subkey, _MapDatas[i]);
                _Path = (string)Registry.GetValue(Registry.HKLM, _MapDataPath[i], "InstallDir", "");

                // A package without its folder is skipped: its slot is emptied, so no folder of it is deleted.
                if (_Path == "" || Directory.Exists(_Path)==false) { _MapDatas[i] = null; continue; }

                string[] _MenuFiles = Directory.GetFiles(_Path, @"*.mnu");

                for (int k = 0; k < _MenuFiles.Length; k++)
                {
                    // Each menu's text follows a CRLF, so Items begins with a line break whenever
                    // any menu was read.
                    Items += "\r\n" + Sub_GetMenuData(_MenuFiles[k]);
                }

                Sub_CopyFiles(_Path, IO.Path());

                _MapDatas[i] = _Path;
            }

            Application.DoEvents();

            for (int i = 0; i < _MapDatas.Length; i++)
            {
                Registry.DelKey(Registry.HKLM, _MapDataPath[i]);

                // Directory.Delete without the recursive flag fails on a non-empty folder;
                // Sub_CopyFiles has already emptied it.
                if (_MapDatas[i] != null) Directory.Delete(_MapDatas[i]);
            }

            this.Close();
        }

        private string Sub_GetMenuData(string mnuFile)
        {
            if (File.Exists(mnuFile) == false) return "";

            // Menu files are read as UTF-16 text.
            StreamReader sr = new StreamReader(mnuFile, Encoding.Unicode);
            string _items = sr.ReadToEnd();
            sr.Close();

            return _items;
        }

        /// <summary>
        /// Moves a tree depth-first: each subfolder is emptied and then removed, and each file is
        /// copied over any same-named target and then deleted, leaving the source folder empty for
        /// the caller.
        /// </summary>
        private void Sub_CopyFiles(string SourceDir, string TargetDir)
        {
            if (Directory.Exists(TargetDir) == false)
                Directory.CreateDirectory(TargetDir);


            string[] _SubDataPaths = Directory.GetDirectories(SourceDir);
            progressBar1.Value = 0;
            // The bars restart at every recursion level; with 3 subfolders, Maximum is 4 and Value
            // steps 0, 1, 2, so the bar never fills.
            progressBar1.Maximum = _SubDataPaths.Length + 1;
            for (int i = 0; i < _SubDataPaths.Length; i++)
            {
                progressBar1.Value = i;

                Sub_CopyFiles(_SubDataPaths[i],
                    Path.Combine(TargetDir, Path.GetFileName(_SubDataPaths[i])));

                Directory.Delete(_SubDataPaths[i]);
            }

            string[] _Files = Directory.GetFiles(SourceDir);
            progressBar2.Value = 0;
            progressBar2.Maximum = _Files.Length;
            for (int i = 0; i < _Files.Length; i++)
            {
                progressBar2.Value = i;

                File.Copy(_Files[i],
                    Path.Combine(TargetDir, Path.GetFileName(_Files[i])),
                    true);

                File.Delete(_Files[i]);
            }
        }
	}
}
