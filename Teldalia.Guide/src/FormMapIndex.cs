/*
 * Shows a map picture full-size and lets the user tap a site on it. The tap is looked up in a
 * table of site rectangles. Open must be called first: it loads the picture and builds the
 * Teldalia.Mobile.Access table that Sub_Seek queries. A tap that hits a site closes the dialog
 * with DialogResult.Yes and leaves the matching rows in Result. The Back menu item closes it with
 * DialogResult.OK. The menu language follows the static strLanCurrent.
 */
namespace Teldalia.Guide
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
	using System.Data;
    using Teldalia.Mobile;

    public class FormMapIndex : Form
    {
        public static string strLanCurrent;
        /// <summary>
        /// Set on activation. While true, deactivating keeps the caption, so only outside code can
        /// make the caption clear.
        /// </summary>
        public bool OnWorking;
        public string caption;
        private Point _MouseDown = Point.Empty;
        private Point _MouseUp = Point.Empty;
        private Point _Location = Point.Empty;
        private bool _MouseClick = false;
        /// <summary>
        /// Window graphics created in OnLoad, used to redraw the map after a tap that missed.
        /// </summary>
        private Graphics G;
        private string _mapFile;
        private Teldalia.Mobile.Access _Sites;
        private DataRow[] _Result;
        private Image _Map;
        private System.Windows.Forms.MainMenu mainMenuEng;
        private System.Windows.Forms.MenuItem menuItemBackEng;
        private Size _MapSize;
        private System.Windows.Forms.MainMenu mainMenuCht;
        private System.Windows.Forms.MenuItem menuItemBackCht;
        private System.Windows.Forms.MainMenu mainMenuChs;
        private System.Windows.Forms.MenuItem menuItemBackChs;
   

        public FormMapIndex()
        {
            InitializeComponent();
        }

        /// <summary> 清除任何使用中的資源。</summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void OnActivated(EventArgs e)
        {
            OnWorking = true;
            this.Text = caption;
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            if (!OnWorking) this.Text = "";
            base.OnDeactivate(e);
        }

        /// <summary>
        /// Picks the menu whose Back item matches strLanCurrent, defaulting to English.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            switch (strLanCurrent)
            {
                case "en-US":
                    this.Menu = this.mainMenuEng;
                    break;

                case "zh-TW":
                    this.Menu = this.mainMenuCht;
                    break;

                case "zh-CN":
                    this.Menu = this.mainMenuChs;
                    break;

                default:
                    this.Menu = this.mainMenuEng;
                    break;
            }


            G = this.CreateGraphics();
            base.OnLoad(e);
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            Sub_Paint(e.Graphics);
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _MouseClick = true;
            _MouseDown = new Point(e.X, e.Y);
            base.OnMouseDown(e);
        }

        /// <summary>
        /// A release is a tap unless the pointer moved more than 6 pixels on both axes. For
        /// example, down at (10,10) and up at (20,12) moves 10 and 2, so it still counts as a tap.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!_MouseClick) return;
            _MouseClick = false;
            _MouseUp = new Point(e.X, e.Y);
            if (Math.Abs(e.X - _MouseDown.X) > 6 && Math.Abs(e.Y - _MouseDown.Y) > 6)
                return;
            // Any site rectangle under the tap ends the dialog; Result then holds the hits for the
            // caller.
            if (Sub_Seek(e.X, e.Y))
            {
                DialogResult = DialogResult.Yes;
            }
            else
            {
                // A miss clears the press point and repaints the map, and the form stays open.
                _MouseDown = Point.Empty;
                Sub_Paint(G);
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Calling again with the same map path does nothing, so the site table is not rebuilt
        /// either. The picture is built from an in-memory copy of the file's bytes, so no file
        /// stream is left open.
        /// </summary>
        public void Open(string MapFile, string dbfFile)
        {
            if (_mapFile == MapFile) return;
            if (_Map != null) _Map.Dispose();
            try
            {
                _Map = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(MapFile)));
                _MapSize = _Map.Size;
                // The map counts as open only once its picture loaded.
                _mapFile = MapFile;
            }
            catch
            {
                _Map = null;
                // _mapFile is not updated on failure, so a later call with the same path tries
                // again.
                throw new Exception("Load map image error!");
            }

            // The 24 field names are paired by position with the 24 type codes on the next line;
            // both lists must keep the same order and length.
            string[] FieldName = "No,X,Y,W,H,Category,Name,Code,Image,Flag,FontSize,FontColor,LableTo,Relation,ChineseLabel,EnglishLabel,Address,Phone,Fax,URL,Email,Wave,Note,CategoryName".Split(',');
            string[] FieldType = "9,9,9,9,9,9,x,x,9,9,9,9,9,x,x,x,x,x,x,x,x,x,x,x".Split(',');
            _Sites = new Teldalia.Mobile.Access(FieldName, FieldType, dbfFile);
        }

        public DataRow[] Result
        {
            get { return _Result; }
        }

        public void Locate(int x, int y)
        {
            _Location = new Point(x, y);
        }

        /// <summary>
        /// Returns true when at least one site rectangle contains the point. Edges count as inside:
        /// for x = 50, a row with X = 40 and W = 20 matches, since 40 ≤ 50 ≤ 60.
        /// </summary>
        private bool Sub_Seek(int x, int y)
        {
            string vSort = "";
            string vExp = "X + W >= " + x.ToString() + " AND X <= " + x.ToString() + " AND Y + H >= " + y.ToString() + " AND Y <= " + y.ToString();
            _Result = _Sites.Select(vExp, vSort);

            if (_Result.Length == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Draws the picture at the origin. The source rectangle is its loaded size, so it is drawn
        /// 1:1 with no scaling.
        /// </summary>
        private void Sub_Paint(Graphics G)
        {
            #region 畫上底圖
            if (_Map != null)
            {
                G.DrawImage(_Map, new Rectangle(0, 0, _Map.Width, _Map.Height), new Rectangle(0, 0, _MapSize.Width, _MapSize.Height), GraphicsUnit.Pixel);
            }
            #endregion
        }







        #region Windows Form Designer generated code

        /// <summary> 設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenuEng = new System.Windows.Forms.MainMenu();
            this.menuItemBackEng = new System.Windows.Forms.MenuItem();
            this.mainMenuCht = new System.Windows.Forms.MainMenu();
            this.menuItemBackCht = new System.Windows.Forms.MenuItem();
            this.mainMenuChs = new System.Windows.Forms.MainMenu();
            this.menuItemBackChs = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenuEng
            // 
            this.mainMenuEng.MenuItems.Add(this.menuItemBackEng);
            // 
            // menuItemBackEng
            // 
            this.menuItemBackEng.Text = " Back";
            this.menuItemBackEng.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // mainMenuCht
            // 
            this.mainMenuCht.MenuItems.Add(this.menuItemBackCht);
            // 
            // menuItemBackCht
            // 
            this.menuItemBackCht.Text = "  取消";
            this.menuItemBackCht.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // mainMenuChs
            // 
            this.mainMenuChs.MenuItems.Add(this.menuItemBackChs);
            // 
            // menuItemBackChs
            // 
            this.menuItemBackChs.Text = "  取消";
            this.menuItemBackChs.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// FormMapIndex
			//
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMapIndex";
            this.Text = "FormMapIndex";
            this.ResumeLayout(false);

        }
        #endregion

        private void menuItemBack_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }

}
