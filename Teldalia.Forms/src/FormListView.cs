/*
 * Runs a pick-one-row dialog: rows held in a DataArray are laid out in a details list view, and
 * the chosen row is handed back through the Selected properties. A caller loads rows with
 * SetValue, optionally images and column headers, then calls Build before showing the form.
 * Return, a tap on an item or the Done menu runs Sub_Done, which copies the selected row into the
 * _ONE, _TWO, _THREE and _ImageIndex fields and sets DialogResult to Yes; Back sets No. Clicking a
 * header re-sorts the data and runs Build again, and each build picks the menu from the static
 * language code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Teldalia.Forms
{
	public class FormListView : System.Windows.Forms.Form
	{		
        /// <summary>
        /// Shared by every instance and read by Sub_Build on each build: "en-US", "zh-TW" and
        /// "zh-CN" each pick a menu, and any other value, null included, falls back to English.
        /// </summary>
        public static string strLanCurrent;
		private System.Windows.Forms.MainMenu mainMenuEng;
		private System.Windows.Forms.ListView listView;
		public System.Windows.Forms.ImageList imageListSmall;
		public System.Windows.Forms.ImageList imageListLarge;
		public System.Windows.Forms.ContextMenu contextMenu;
		public System.Windows.Forms.MenuItem menuItemBackEng;
        private MainMenu mainMenuChtT;
        public MenuItem menuItemBackChtT;
        public MenuItem menuItemDoneChtT;
        private MainMenu mainMenuChtS;
        public MenuItem menuItemBackChtS;
        public MenuItem menuItemDoneChtS;
        public MenuItem menuItemDoneEng;
        private string _SubCaption = "";
        private string _Caption = "Teldalia";
        private string caption = "Teldalia";
        private string[] _Column =  new string[] {"Column1", "Column2", "Column3"};
        /// <summary>
        /// False until the first activation; OnDeactivate blanks the caption only while it is still
        /// false.
        /// </summary>
        private bool OnWorking;
        /// <summary>
        /// Written on two paths: Sub_Build leaves in them the last row it read, and Sub_Done
        /// overwrites them with the chosen row, so before a choice the Selected properties return
        /// the last built row.
        /// </summary>
        private string _ONE;
        private string _TWO;
        private string _THREE;
        private int _ImageIndex = 0;
        /// <summary>
        /// SortKey starts at 0, so the first click on column 0 counts as a repeat and flips
        /// SortDesc to descending.
        /// </summary>
        private int SortKey;
        private bool SortDesc;
        private Teldalia.Mobile.DataArray DA = new Teldalia.Mobile.DataArray();
        public bool IsPocketPC = true;

		public FormListView(string Caption, string SubCaption)
		{
			_Caption = Caption;
            _SubCaption = SubCaption;
			InitializeComponent();
            // Any platform value other than "SmartPhone", the empty default included, counts as
            // Pocket PC, which attaches the context menu to the list.
            IsPocketPC = (string)Teldalia.Mobile.Registry.GetValue("Platform", "", "") != "SmartPhone";
            if (IsPocketPC) Ini_ForPPC();
			listView.Size = this.ClientSize;
			listView.Activation = ItemActivation.OneClick;
            listView.BackColor = Color.Beige;
			listView.Font = new Font(this.Font.Name, 9, FontStyle.Bold);
			listView.KeyDown += new KeyEventHandler(listView_KeyDown);
            // The full title is kept in caption so OnActivated can put it back after OnDeactivate
            // has blanked it.
            this.Text = caption = Caption + ": " + SubCaption;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		protected override void OnLoad(EventArgs e)
		{
			listView.SmallImageList = imageListSmall;
			listView.LargeImageList = imageListLarge;
			base.OnLoad (e);
		}

        protected override void OnGotFocus(EventArgs e)
        {
            // Preselecting the first row gives Return and Done a row to act on; with no selection
            // Sub_Done does nothing.
            if (listView.Items.Count > 0 && listView.SelectedIndices.Count == 0)
            {
                listView.Items[0].Selected = true;
            }
            listView.Focus();
            base.OnGotFocus(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            OnWorking = true;
            if (this.Text == "") this.Text = caption;
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            if (!OnWorking) this.Text = "";
            base.OnDeactivate(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Build always adds two columns, so a nonzero count means Columns[1] exists; the size
            // comparison skips the work when the size has not changed.
            if (listView.Columns.Count > 0 && !listView.Size.Equals(this.ClientSize))
            {
                listView.Size = this.ClientSize;
                listView.Columns[1].Width = -2;
                listView.Columns[0].Width = 95;
            }
            base.OnResize(e);
        }

        public string SubCaption
        {
            get { return _SubCaption; }
            set
            {
                _SubCaption = value;
                // Rebuilds both the window text and the stored caption, so a later OnActivated
                // restores the new subcaption.
                this.Text = caption = _Caption + ": " + _SubCaption;
            }
        }

		public string SelectedONE
		{
			get {return _ONE;}
		}

		public string SelectedTWO
		{
			get {return _TWO;}
		}

        public string SelectedTHREE
        {
            get { return _THREE; }
        }

		public int SelectedImageIndex
		{
			get {return _ImageIndex;}
		}

		public void SetColumn(string[] Column)
		{
			_Column = Column;
		}

        public void SetFont(Font font)
        {
            listView.Font = font;
        }

        public void SetBackColor(Color color)
        {
            listView.BackColor = color;
        }

		public void SetValue(string[] ONEs, string[] TWOs, string[] THREEs, int[] ImageIndexs)
		{
            // Only the data changes; the list shows it after the next Build.
            DA.SetValue(ONEs, TWOs, THREEs, ImageIndexs);
		}

        public void SetValue(Teldalia.Mobile.DataArray Data)
        {
            DA = Data;
        }

        public void SetSmallImage(Image[] Images)
        {
            imageListSmall.Images.Clear();
            for (int i = 0; i < Images.Length; i++)
            {
                imageListSmall.Images.Add(Images[i]);
            }
        }

        public void SetLargeImage(Image[] Images)
        {
            imageListLarge.Images.Clear();
            for (int i = 0; i < Images.Length; i++)
            {
                imageListLarge.Images.Add(Images[i]);
            }
        }

        public void Build()
        {
            // Items are filled first, then the headers are rebuilt from _Column, which needs at
            // least two entries. Each row's third value rides as a sub-item with no column of its
            // own. Width -1 fits the first column to its items, but it is then fixed at 95 pixels.
            Sub_Build(SortKey, SortDesc);
            listView.Columns.Clear();
            listView.Columns.Add(_Column[0], -1, HorizontalAlignment.Left);
            listView.Columns.Add(_Column[1], -2, HorizontalAlignment.Left);
            listView.Columns[0].Width = 95;
        }

        public void Remove()
        {
            // Remove changes only the view; DA still holds the row, so the next Build shows it
            // again.
            if (listView.SelectedIndices.Count > 0)
            {
                listView.Items.RemoveAt(listView.SelectedIndices[0]);
            }
        }

        public void Remove(int Index)
        {
            // An index at or beyond the item count is ignored.
            if (listView.Items.Count > Index)
            {
                listView.Items.RemoveAt(Index);
            }            
        }

        /// <summary>
        /// Rows keep DA's current order, reversed when Descent is true: inserting each row at index
        /// 0 turns A, B, C into C, B, A.
        /// </summary>
        private void Sub_Build(int SortKey, bool Descent)
        {
            listView.Items.Clear();
            ListViewItem _ListItem;

            switch (strLanCurrent)
            {
                case "en-US":
                    this.Menu = this.mainMenuEng;
                    break;
                case "zh-TW":
                    this.Menu = this.mainMenuChtT;
                    break;
                case "zh-CN":
                    this.Menu = this.mainMenuChtS;
                    break;
                default:
                    this.Menu = this.mainMenuEng;
                    break;
            }
          
            for (int i = 0; i < DA.Count; i++)
            {
                DA.GetValue(i, ref _ONE, ref _TWO, ref _THREE, ref _ImageIndex);

                _ListItem = new ListViewItem(_ONE);
                _ListItem.SubItems.Add(_TWO);
                _ListItem.SubItems.Add(_THREE);
                // Negative image indexes are flipped, so -3 shows image 3.
                _ListItem.ImageIndex = Math.Abs(_ImageIndex);

                if (Descent)
                {
                    listView.Items.Insert(0, _ListItem);
                }
                else
                {
                    listView.Items.Add(_ListItem);
                }
            }
        }

		private void Sub_Done()
		{
			if (listView.SelectedIndices.Count > 0)
			{
                // The row is read back from the list item rather than from DA, so it matches what
                // is shown after sorting or Remove.
                int index = listView.SelectedIndices[0];
                _ONE = listView.Items[index].Text;
                _TWO = listView.Items[index].SubItems[1].Text;
                _THREE = listView.Items[index].SubItems[2].Text;
                _ImageIndex = listView.Items[index].ImageIndex;

                // Yes ends a modal ShowDialog; with no selection the dialog stays open.
                this.DialogResult = DialogResult.Yes;
			}
		}

        private void Ini_ForPPC()
        {
            this.listView.ContextMenu = this.contextMenu;
        }

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormListView));
            this.mainMenuEng = new System.Windows.Forms.MainMenu();
            this.menuItemBackEng = new System.Windows.Forms.MenuItem();
            this.menuItemDoneEng = new System.Windows.Forms.MenuItem();
            this.listView = new System.Windows.Forms.ListView();
            this.imageListLarge = new System.Windows.Forms.ImageList();
            this.imageListSmall = new System.Windows.Forms.ImageList();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.mainMenuChtT = new System.Windows.Forms.MainMenu();
            this.menuItemBackChtT = new System.Windows.Forms.MenuItem();
            this.menuItemDoneChtT = new System.Windows.Forms.MenuItem();
            this.mainMenuChtS = new System.Windows.Forms.MainMenu();
            this.menuItemBackChtS = new System.Windows.Forms.MenuItem();
            this.menuItemDoneChtS = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenuEng
            // 
            this.mainMenuEng.MenuItems.Add(this.menuItemBackEng);
            this.mainMenuEng.MenuItems.Add(this.menuItemDoneEng);
            // 
            // menuItemBackEng
            // 
            resources.ApplyResources(this.menuItemBackEng, "menuItemBackEng");
            this.menuItemBackEng.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItemDoneEng
            // 
            resources.ApplyResources(this.menuItemDoneEng, "menuItemDoneEng");
            this.menuItemDoneEng.Click += new System.EventHandler(this.menuItemDone_Click);
            // 
            // listView
            // 
            this.listView.FullRowSelect = true;
            this.listView.LargeImageList = this.imageListLarge;
            resources.ApplyResources(this.listView, "listView");
            this.listView.Name = "listView";
            this.listView.SmallImageList = this.imageListSmall;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.ItemActivate += new System.EventHandler(this.listView_ItemActivate);
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            // 
            // imageListLarge
            // 
            resources.ApplyResources(this.imageListLarge, "imageListLarge");
            // 
            // imageListSmall
            // 
            resources.ApplyResources(this.imageListSmall, "imageListSmall");
            // 
            // mainMenuChtT
            // 
            this.mainMenuChtT.MenuItems.Add(this.menuItemBackChtT);
            this.mainMenuChtT.MenuItems.Add(this.menuItemDoneChtT);
            // 
            // menuItemBackChtT
            // 
            resources.ApplyResources(this.menuItemBackChtT, "menuItemBackChtT");
            this.menuItemBackChtT.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItemDoneChtT
            // 
            resources.ApplyResources(this.menuItemDoneChtT, "menuItemDoneChtT");
            this.menuItemDoneChtT.Click += new System.EventHandler(this.menuItemDone_Click);
            // 
            // mainMenuChtS
            // 
            this.mainMenuChtS.MenuItems.Add(this.menuItemBackChtS);
            this.mainMenuChtS.MenuItems.Add(this.menuItemDoneChtS);
            // 
            // menuItemBackChtS
            // 
            resources.ApplyResources(this.menuItemBackChtS, "menuItemBackChtS");
            this.menuItemBackChtS.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItemDoneChtS
            // 
            resources.ApplyResources(this.menuItemDoneChtS, "menuItemDoneChtS");
            this.menuItemDoneChtS.Click += new System.EventHandler(this.menuItemDone_Click);
            // 
            // FormListView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.listView);
            this.MinimizeBox = false;
            this.Name = "FormListView";
            this.ResumeLayout(false);

		}

		private void listView_ItemActivate(object sender, EventArgs e)
		{
			Sub_Done();
		}

		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
            // A repeat click on the sort column flips the direction, while a new column keeps the
            // current direction; sorting DA and calling Build then redraws both the items and the
            // headers.
            if (SortKey == e.Column)
            {
                SortDesc = !SortDesc;
            }
            else
            {
                SortKey = e.Column;
            }

            DA.Sort(e.Column);
            Build();
		}

		private void listView_KeyDown(object sender, KeyEventArgs e)
		{
			// Only Return is consumed; every other key goes on to the list view.
			e.Handled = true;
			if (e.KeyData == Keys.Return)
			{
				Sub_Done();
				return;
			}
			e.Handled = false;
		}

        private void menuItemBack_Click(object sender, EventArgs e)
        {
            // No closes a modal dialog and leaves the Selected values as they were.
            this.DialogResult = DialogResult.No;
        }

        private void menuItemDone_Click(object sender, EventArgs e)
        {
            Sub_Done();
        }
    }
}
