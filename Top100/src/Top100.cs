/*
 * Shows a list of items for the program subfolder named by the command-line argument. Load reads a
 * menu file in that folder. Each selected menu line names a base file whose .m4f and .cls files
 * Sub_M4FReader reads whole. It adds one list row per entry with a non-zero type, holding name,
 * area, category, a path built by type, and the type. Activating a row dispatches on the stored
 * type to open the path.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using Teldalia.Document;
using Teldalia.Mobile;
using Teldalia.StartMenu;
using Teldalia.Guide;

namespace Top100
{
    public partial class Top100 : Form
    {
        /// <summary>
        /// The argument must contain a hyphen, because Load takes the text after the first one as
        /// the menu file name: "Top-City" reads AppPath\Top-City\City.mnu, and an argument without
        /// a hyphen throws.
        /// </summary>
        public Top100(string strParameter)
        {
            strArgument=strParameter;
            InitializeComponent();
        }
        /// <summary>
        /// This stays null when the menu file is absent, and Load uses that to stop before building
        /// any rows.
        /// </summary>
        private System.Collections.ArrayList arryMnuList;
        /// <summary>
        /// These two lists hold the lines of the current data file pair and are replaced on every
        /// Sub_M4FReader call.
        /// </summary>
        private System.Collections.ArrayList M4FArrayList;
        private System.Collections.ArrayList CLSArrayList;
        /// <summary>
        /// This is created on the first .mff activation and then reused, with only its caption and
        /// opened file changing.
        /// </summary>
        private FormBrowser frmBrowser;
        private string _AppPath = "";
        private string strArgument = "";

        /// <summary>
        /// The empty string marks the value as not yet computed, and the trailing backslash lets
        /// callers append folder names directly.
        /// </summary>
        public string AppPath
        {
            get  
            {
                if (_AppPath == "")
                    _AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\";
                return _AppPath;
            }
        }

        private void Top100_Load(object sender, EventArgs e)
        {
            string strM4FFileName;
            if (File.Exists(AppPath + strArgument + @"\" + strArgument.Split('-')[1] + ".mnu"))
            {
                arryMnuList = new System.Collections.ArrayList();
                StreamReader sr = new StreamReader(AppPath + strArgument + @"\" + strArgument.Split('-')[1] + ".mnu", Encoding.Default);
                // Peek returns -1 at end of stream, so every line, blank ones included, is kept.
                while (sr.Peek() != -1)
                {
                    arryMnuList.Add(sr.ReadLine());
                }
                sr.Close();
            }

            if (arryMnuList == null) return;

            for (int i = 0; i < arryMnuList.Count; i++)
            {
                // Each menu line needs at least three comma fields, and only those whose third
                // field is "1" are loaded.
                if (arryMnuList[i].ToString().Split(',')[2] == "1")
                {
                    // For "North,north.m4f;x,1", field 1 "north.m4f;x" is cut at ';' and then at
                    // '.', giving base "north" and area "North".
                    strM4FFileName = arryMnuList[i].ToString().Split(',')[1].Split(';')[0].Split('.')[0];
                    string strM4F = strM4FFileName + ".m4f";
                    string strCLS = strM4FFileName + ".cls";
                    string strIMG = strM4FFileName + ".img";
                    Sub_M4FReader(strM4F, strCLS, strIMG, arryMnuList[i].ToString().Split(',')[0], i);
                }
            }
        }
        /// <summary>
        /// Rows are appended to listView1, so the entries of all selected menu lines accumulate in
        /// menu order. The category lookup scans every .cls line for each shown row.
        /// </summary>
        private void Sub_M4FReader(string OpenM4FFileName, string OpenCLSFileName, string OpenIMGFileName, string OpenM4FFileNameArea, Int32 intImgNumber)
        {
            M4FArrayList = new System.Collections.ArrayList();
            CLSArrayList = new System.Collections.ArrayList();
            //====Read M4F File==========================================================================================================================
            StreamReader sr = new StreamReader(AppPath + strArgument + @"\" + OpenM4FFileName, Encoding.Default);
            while (sr.Peek() != -1)
            {
                M4FArrayList.Add(sr.ReadLine());
            }
            sr.Close();

            //====Read CLS File==========================================================================================================================
            StreamReader srcls = new StreamReader(AppPath + strArgument + @"\" + OpenCLSFileName, Encoding.Default);
            while (srcls.Peek() != -1)
            {
                CLSArrayList.Add(srcls.ReadLine());
            }
            srcls.Close();

            for (int i = 0; i < M4FArrayList.Count; i++)
            {
                // Each .m4f line needs at least ten tab fields. Field 9 is the type, and type "0"
                // lines are not shown.
                if (M4FArrayList[i].ToString().Split('\t')[9] != "0")
                {
                    // Field 6 becomes the row text, and the menu area becomes subitem 1.
                    ListViewItem item = new ListViewItem(M4FArrayList[i].ToString().Split('\t')[6]);
                    item.SubItems.Add(OpenM4FFileNameArea);
                    // The .m4f field 5 is matched against .cls field 0, and each match adds that
                    // line's field 2.
                    for (int j = 0; j < CLSArrayList.Count; j++)
                    {
                        if (CLSArrayList[j].ToString().Split('\t')[0] == M4FArrayList[i].ToString().Split('\t')[5])
                        {
                            item.SubItems.Add(CLSArrayList[j].ToString().Split('\t')[2]);
                        }
                    }
                    // A row whose category is not in the file keeps an empty category.
                    if (item.SubItems.Count == 2) item.SubItems.Add("");
                    // An unknown type gets an empty path, so the type stays at index 4. Known types
                    // need at least fourteen tab fields.
                    switch (M4FArrayList[i].ToString().Split('\t')[9])
                    {
                        // Types 11 and 12 resolve field 13 under DataHTM or DataMFF in the
                        // argument folder. Type 13 resolves it against the program directory, and
                        // type 14 keeps it unchanged.
                        case "11":
                            item.SubItems.Add(AppPath + strArgument + @"\DataHTM\" + M4FArrayList[i].ToString().Split('\t')[13]);
                            break;
                        case "12":
                            item.SubItems.Add(AppPath + strArgument + @"\DataMFF\" + M4FArrayList[i].ToString().Split('\t')[13]);
                            break;
                        case "13":
                            item.SubItems.Add(AppPath + M4FArrayList[i].ToString().Split('\t')[13]);
                            break;
                        case "14":
                            item.SubItems.Add(M4FArrayList[i].ToString().Split('\t')[13]);
                            break;
                        default:
                            item.SubItems.Add("");
                            break;
                    }
                    // Stored last so ItemActivate finds it at subitem 4, with the path at 3, once
                    // at most one category matched.
                    item.SubItems.Add(M4FArrayList[i].ToString().Split('\t')[9]);
                    listView1.Items.Add(item);
                }
            }
        }

        private void listView1_ItemActivate(object sender, EventArgs e)
        {
            // ItemActivate can arrive with nothing selected, and then nothing happens.
            if (listView1.SelectedIndices.Count == 0) return;

            ListViewItem item = listView1.Items[listView1.SelectedIndices[0]];
            switch (item.SubItems[4].Text)
            {
                case "11":
                    // These are substring tests, not extension checks, so the marker can sit
                    // anywhere in the path. A type 11 path with neither marker does nothing.
                    if (item.SubItems[3].Text.IndexOf(".mht") > -1)
                    {
                        try
                        {
                            Shell.Execute(item.SubItems[3].Text);
                        }
                        catch
                        {
                            MessageBox.Show("Can not Open " + item.SubItems[3].Text + " !");
                        }
                    }
                    else
                    if (item.SubItems[3].Text.IndexOf(".htm") > -1)
                    {
                        try
                        {
                            // The URL and caption are assigned to static fields before the dialog
                            // is built, and ShowDialog blocks until it closes.
                            FormMapWebBroeser.strUrlTemp = item.SubItems[3].Text;
                            FormMapWebBroeser.strCaptionTemp = "ZalroLin : " + item.Text;
                            FormMapWebBroeser frmWeb = new FormMapWebBroeser();
                            frmWeb.ShowDialog();
                        }
                        catch
                        {
                            MessageBox.Show("Can not Open " + item.SubItems[3].Text + " !");
                        }
                    }
                    break;
                case "12":
                    if (item.SubItems[3].Text.IndexOf(".mff") > -1)
                    {
                        // Reusing the one browser form keeps earlier state between activations, so
                        // only Caption and Open refresh it.
                        if (frmBrowser == null)
                        {
                            frmBrowser = new FormBrowser(item.Text, "");
                        }
                        frmBrowser.Caption = item.Text;
                        frmBrowser.Open(item.SubItems[3].Text, 0);
                        frmBrowser.ShowDialog();
                    }
                    break;
                case "13":
                    try
                    {
                        // The path is started with no arguments, and any failure is reported with
                        // a message box instead of ending the program.
                        Process.Start(item.SubItems[3].Text, null);
                    }
                    catch
                    {
                        MessageBox.Show("Can not Open " + item.SubItems[3].Text + " !");
                    }
                    break;
                case "14":
                    // For type 14 the field value is inserted into a fixed stream address followed
                    // by "_m.wmv", with no error handling.
                    Shell.CreateProcess("wmplayer.exe", @"mms://media.zalrolin.example/wap/" + item.SubItems[3].Text + "_m.wmv", null);
                    break;
            }
        }
    }

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main(string[] args)
        {
            // Only args[0] is used, and without any argument no form is shown.
            if (args.Length > 0)
            {
                Application.Run(new Top100(args[0]));
            }
            else
            {
                Application.Exit();
            }
        }
    }
}
