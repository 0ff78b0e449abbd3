/*
 * Runs a tree picker dialog built from DataArray rows of key, dotted path, text and image index.
 * Build sorts the rows, works out each row's depth from the separators in its path, hangs the row
 * under the last node read one level up, and stores the key in the node's Tag. Return or Done runs
 * Sub_Done, which copies the chosen node's text, path, key and image into fields behind the
 * Selected properties and sets DialogResult to Yes; Back sets No. With check boxes on, checks flow
 * down to children, and GetCheckItems, GetChecked and SetChecked move check states between the
 * tree and key-indexed arrays.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Teldalia.Mobile;

namespace Teldalia.Forms
{
	public class FormTreeView : System.Windows.Forms.Form
	{
        /// <summary>
        /// Shared by every instance; OnLoad maps "en-US", "zh-TW" and "zh-CN" to a menu, and any
        /// other value, null included, falls back to English.
        /// </summary>
        public static string strLanCurrent;
        private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.MainMenu mainMenuEng;
        private System.Windows.Forms.MainMenu mainMenuChtS;
        private ContextMenu contextMenu;
        private ImageList imageList;
        private MenuItem menuItemBackEng;
        private MenuItem menuItemBackChtS;
        private MenuItem menuItemDoneChtS;
        private MainMenu mainMenuChtT;
        private MenuItem menuItemBackChtT;
        private MenuItem menuItemDoneChtT;
        private MenuItem menuItemDoneEng;
        /// <summary>
        /// False until the first activation; OnDeactivate blanks the caption only while it is still
        /// false.
        /// </summary>
        private bool OnWorking;
        private string caption = "Teldalia";
        private string _Caption = "Teldalia";
        private string _SelectedKey;
        private string _SelectedPath;
        private string _SelectedText;
        private int _SelectedImageIndex = 0;
        private char _PathSeparator = '.';
        /// <summary>
        /// Read only when Build starts, to size its per-depth array, so set Tier before calling
        /// Build.
        /// </summary>
        private int _tier = 5;
        private string[] _CheckItems = new string[0];
        private bool[] _Checked = new bool[0];
        /// <summary>
        /// Highest key seen by any Build on this form. It is never lowered, and GetChecked sizes
        /// its array from it. Every key must parse as an int, or Convert.ToInt32 throws.
        /// </summary>
        private int _MaxKey = -1;
        private Mobile.DataArray DA = new Teldalia.Mobile.DataArray();
        private TreeNode _SelectedNode;
        /// <summary>
        /// Parallel lists filled by menuItemDelete_Click: entry i of _DeleteItems is a parent Tag,
        /// and entry i of _DeleteValues holds that parent's removed child keys. Both stay null
        /// until the first confirmed deletion.
        /// </summary>
        public ArrayList _DeleteItems;
        public ArrayList _DeleteValues;
        /// <summary>
        /// Set on every Delete click before any check, so it is true even when nothing was removed;
        /// the form never resets it.
        /// </summary>
        public bool _delete;

		public FormTreeView(string Caption, string SubCaption)
		{
			_Caption = Caption;
			InitializeComponent();
            treeView.Font = new Font(this.Font.Name, 10, FontStyle.Bold);
            treeView.KeyDown += new KeyEventHandler(treeView_KeyDown);
			// SubCaption goes only into the title and is not kept for later.
			this.Text = caption = Caption + ": " + SubCaption;
			treeView.Size = this.ClientSize;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Replaces the designer's default mainMenuChtT with the menu for strLanCurrent.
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

            base.OnLoad(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            OnWorking = true;
            if (this.Text == "") this.Text = caption;
            // The selection is cleared on each activation, so Return or Done needs a fresh pick;
            // SelectedNode then falls back to _SelectedNode.
            treeView.SelectedNode = null;
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            if (!OnWorking) this.Text = "";
            base.OnDeactivate(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            treeView.Focus();
            base.OnGotFocus(e);
        }

        protected override void OnResize(EventArgs e)
        {
            treeView.Size = this.ClientSize;
            base.OnResize(e);
        }

        public bool CheckBoxs
        {
            set { treeView.CheckBoxes = value; }
            get { return treeView.CheckBoxes; }
        }

        public int Tier
        {
            set { _tier = value; }
            get { return _tier; }
        }

        public string SelectedKey
        {
            get { return _SelectedKey; }
        }

        public string SelectedPath
        {
            get { return _SelectedPath; }
        }

        public string SelectedText
        {
            get { return _SelectedText; }
        }

        public int SelectedImageIndex
        {
            get { return _SelectedImageIndex; }
        }

        /// <summary>
        /// The selected node; once the dialog has closed (Mono then clears the tree's selection),
        /// the node that was picked.
        /// </summary>
        public System.Windows.Forms.TreeNode SelectedNode
        {
            get { return treeView.SelectedNode ?? _SelectedNode; }
        }

        public void AddMenuItemDelete()
        {
            // Each call adds another Delete item to the context menu, with English text whatever
            // the language.
            MenuItem menuItemDelete = new MenuItem();
            menuItemDelete.Text = "Delete";
            menuItemDelete.Click += new EventHandler(menuItemDelete_Click);
            contextMenu.MenuItems.Add(menuItemDelete);
        }

        public void RemoveMenuItemBack()
        {
            // Only the English menu loses Back; the zh-TW and zh-CN menus keep theirs. The IndexOf
            // check makes a repeat call do nothing.
            if (mainMenuEng.MenuItems.IndexOf(this.menuItemBackEng) > -1)
            {
                mainMenuEng.MenuItems.Remove(this.menuItemBackEng);
            }
        }

        public void RemoveMenuItemTools()
        {
          
        }


        public void SetValue(string[] Keys, string[] Paths, string[] Texts, int[] ImageIndexs)
        {
            DA.SetValue(Keys, Paths, Texts, ImageIndexs);
        }

        public void SetValue(Teldalia.Mobile.DataArray Data)
        {
            DA = Data;
        }

        public void SetImage(Image[] Images)
        {
            imageList.Images.Clear();
            AddImage(Images);
        }

        public int AddImage(Image image)
        {
            imageList.Images.Add(image);
            // Returns the new image's index, which can be used as a node ImageIndex.
            return imageList.Images.Count - 1;
        }

        public void AddImage(Image[] Images)
        {
            for (int i = 0; i < Images.Length; i++)
            {
                imageList.Images.Add(Images[i]);
            }
        }

        public void Clear()
        {
            treeView.Nodes.Clear();
        }

		public void Build()
		{
            System.Windows.Forms.TreeNode _TreeNode;
            // One slot per depth: slot n holds the last node placed at depth n, which becomes the
            // parent for the next row at depth n + 1.
            System.Windows.Forms.TreeNode[] _TreeNodes = new System.Windows.Forms.TreeNode[_tier];

            //-------------------------------Sort
            DA.Sort(1);
            //-------------------------------Sort

			int _tierCurrent = 0;
			string _Key = "";
			string _Path = "";
			string _Text = "";
			int _imgIndex = -1;

            // The old check array no longer matches the new tree, so it is emptied; SetChecked
            // then does nothing until GetChecked runs again.
            _Checked = new bool[0];
            treeView.Nodes.Clear();

            // A child joins the last node at the depth above, so rows must arrive parents first,
            // and the Sort(1) above works on the path column. Trace: paths 1, 1.1, 1.2, 2, 2.1
            // give roots 1 and 2, with 1.1 and 1.2 under 1 and 2.1 under 2, because reading 2
            // replaces slot 0.
            for (int i = 0; i < DA.Count; i++)
			{
                DA.GetValue(i, ref _Key, ref _Path, ref _Text, ref _imgIndex);

				// Rows without a path are left out of the tree, and their keys do not count toward
				// _MaxKey.
				if (_Path == null || _Path == "") continue;
                // The tier is the count of separators in the path, so "1.2.3" is tier 2 and "1" is
                // tier 0. A path needs no more than _tier - 1 separators, or the index runs past
                // _TreeNodes.
                _tierCurrent = _Path.Split(_PathSeparator).Length - 1;

                _TreeNode = new System.Windows.Forms.TreeNode(_Text);
                _TreeNode.Tag = _Key;
                _TreeNode.ImageIndex = _imgIndex;
				_MaxKey = Math.Max(_MaxKey, Convert.ToInt32(_Key));
                if (_tierCurrent == 0)
                {
                    treeView.Nodes.Add(_TreeNode);
                }
                else
                {
                    _TreeNodes[_tierCurrent - 1].Nodes.Add(_TreeNode);
                }

                _TreeNodes[_tierCurrent] = _TreeNode;
			}

            treeView.SelectedImageIndex = -1;
			// A lone root is expanded so its children show at once.
			if (treeView.Nodes.Count == 1)
			{
				treeView.Nodes[0].Expand();
			}
		}

        public void InsertAt(int ParentIndex, System.Windows.Forms.TreeNode NodeX)
        {
            // A negative index means top level; otherwise ParentIndex counts only top-level nodes,
            // so deeper parents cannot be reached here.
            if (ParentIndex < 0)
            {
                treeView.Nodes.Add(NodeX);
            }
            else
            {
                treeView.Nodes[ParentIndex].Nodes.Add(NodeX);
            }
        }

        private void Sub_Done()
        {
            if (treeView.SelectedNode == null) return;
			// Without check boxes, a top-level node that has children cannot be chosen, and Done
			// on it leaves the dialog open; leaves and nested nodes can be chosen. With check
			// boxes on, any selected node passes.
			if (!treeView.CheckBoxes && treeView.SelectedNode.Nodes.Count != 0 && treeView.SelectedNode.Parent == null)
			{
				return;
			}
            _SelectedText = treeView.SelectedNode.Text;
            // FullPath joins node texts with the tree's PathSeparator; it is not the key and not
            // the dotted path from the data.
            _SelectedPath = treeView.SelectedNode.FullPath;
            // Tag must be set: Build stores the row key there, and a node added through InsertAt
            // needs one of its own.
            _SelectedKey = treeView.SelectedNode.Tag.ToString();
            _SelectedImageIndex = treeView.SelectedNode.ImageIndex;
            _SelectedNode = treeView.SelectedNode;
            this.DialogResult = DialogResult.Yes;
        }

        public string[] GetCheckItems()
        {
            string _CheckItem = "";
            // Walks every root depth first, parents before children, collecting each checked key
            // followed by a tab. Example: checked keys 3 and 7 give "3\t7\t", which is trimmed to
            // "3\t7" and split into {"3", "7"}. With nothing checked the result is an empty array.
            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                _CheckItem += Sub_GetCheckItems(treeView.Nodes[i]);
            }
            if (_CheckItem == "")
            {
                _CheckItems = new string[0];
            }
            else
            {
                if (_CheckItem.EndsWith("\t")) _CheckItem = _CheckItem.Substring(0, _CheckItem.Length - 1);
                _CheckItems = _CheckItem.Split('\t');
            }
            return _CheckItems;
        }

        private string Sub_GetCheckItems(TreeNode Node)
        {
            // The cast needs string Tags, as Build sets them.
            string _CheckItems = Node.Checked ? (string)Node.Tag + "\t" : "";
            for (int i = 0; i < Node.Nodes.Count; i++)
            {
                _CheckItems += Sub_GetCheckItems(Node.Nodes[i]);
            }
            return _CheckItems;
        }

        public string[] CheckItems
        {
            get { return _CheckItems; }
        }

        public bool[] GetChecked()
        {
            GetCheckItems();
            // The array is indexed by key and has length _MaxKey + 1. With keys 0 to 9 and keys 3
            // and 7 checked, it has ten entries, and [3] and [7] are true. Every checked key must
            // lie between 0 and _MaxKey.
            _Checked = new bool[_MaxKey + 1];
            for (int i = 0; i < _Checked.Length; i++)
            {
                _Checked[i] = false;
            }
            for (int i = 0; i < _CheckItems.Length; i++)
            {
                _Checked[Convert.ToInt32(_CheckItems[i])] = true;
            }
            return _Checked;
        }

        public void SetChecked()
        {
            // Applies the array from the last GetChecked; after a Build that array is empty and
            // nothing changes.
            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                Sub_SetChecked(treeView.Nodes[i]);
            }
        }

        private void Sub_SetChecked(TreeNode Node)
        {
            if (_Checked.Length == 0) return;
            // Only the node and its direct children are read from the array. Setting Checked
            // raises AfterCheck, which copies the value down, so each child is set after its
            // parent to end with its own stored value; deeper nodes take their parent's value from
            // that cascade.
            int _Index = Convert.ToInt32((string)Node.Tag);
            Node.Checked = _Checked[_Index];
            for (int i = 0; i < Node.Nodes.Count; i++)
            {
                _Index = Convert.ToInt32((string)Node.Nodes[i].Tag);
                Node.Nodes[i].Checked = _Checked[_Index];
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTreeView));
            this.treeView = new System.Windows.Forms.TreeView();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.imageList = new System.Windows.Forms.ImageList();
            this.mainMenuEng = new System.Windows.Forms.MainMenu();
            this.menuItemBackEng = new System.Windows.Forms.MenuItem();
            this.menuItemDoneEng = new System.Windows.Forms.MenuItem();
            this.mainMenuChtS = new System.Windows.Forms.MainMenu();
            this.menuItemBackChtS = new System.Windows.Forms.MenuItem();
            this.menuItemDoneChtS = new System.Windows.Forms.MenuItem();
            this.mainMenuChtT = new System.Windows.Forms.MainMenu();
            this.menuItemBackChtT = new System.Windows.Forms.MenuItem();
            this.menuItemDoneChtT = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.ContextMenu = this.contextMenu;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.ImageList = this.imageList;
            this.treeView.Name = "treeView";
            this.treeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCheck);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // contextMenu
            // 
            this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            // 
            // imageList
            // 
            resources.ApplyResources(this.imageList, "imageList");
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
            // FormTreeView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.treeView);
            this.MaximizeBox = false;
            this.Menu = this.mainMenuChtT;
            this.MinimizeBox = false;
            this.Name = "FormTreeView";
            this.ResumeLayout(false);

        }
        #endregion

        private void contextMenu_Popup(object sender, EventArgs e)
        {
        }

        private void menuItemBack_Click(object sender, EventArgs e)
        {
            // No closes the dialog and leaves the Selected values as they were.
            this.DialogResult = DialogResult.No;
        }

        private void menuItemDone_Click(object sender, EventArgs e)
        {
            Sub_Done();
        }

		private void treeView_KeyDown(object sender, KeyEventArgs e)
		{
			// Only Return is consumed; every other key goes on to the tree view.
			e.Handled = true;
			if (e.KeyData == Keys.Return)
			{
				Sub_Done();
				return;
			}
			e.Handled = false;
		}

        private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
        }

        private void treeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Setting a child here raises AfterCheck again for that child, so checking a node
            // checks its whole subtree, and unchecking it clears the subtree.
            bool _Checked = e.Node.Checked;
            for (int i = 0; i < e.Node.Nodes.Count; i++)
            {
                e.Node.Nodes[i].Checked = _Checked;
            }
        }

        /// <summary>
        /// Removes a non-root node after a confirmation. For each parent Tag it records the removed
        /// child keys, each followed by a tab.
        /// </summary>
        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            _delete = true;
            TreeNode tvNode2Delete;
            TreeNode parentNode;
            int index;
            string deleteValue;
            // Top-level nodes cannot be deleted, and _delete is already true when this returns.
            if (treeView.SelectedNode == null || treeView.SelectedNode.Parent == null) return;
            tvNode2Delete = treeView.SelectedNode;
            parentNode = treeView.SelectedNode.Parent;
            if (MessageBox.Show("Are you sure to delete it? ", "Delete", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {                
                if (_DeleteItems == null) _DeleteItems = new ArrayList();
                if (_DeleteValues == null) _DeleteValues = new ArrayList();
                // Trace: deleting key 5 and then key 6 under a parent tagged "2" leaves
                // _DeleteItems as {"2"} and _DeleteValues as {"5\t6\t"}.
                index = _DeleteItems.IndexOf(parentNode.Tag);
                if (index < 0)
                {
                    _DeleteItems.Add(parentNode.Tag);
                    _DeleteValues.Add(tvNode2Delete.Tag.ToString() + "\t");
                }
                else
                {
                    deleteValue = _DeleteValues[index].ToString();
                    deleteValue += tvNode2Delete.Tag.ToString() + "\t";                    
                    _DeleteValues[index] = deleteValue;                    
                }
                // Only the tree changes; DA keeps the row, so a later Build shows the node again
                // unless the caller's data changes.
                tvNode2Delete.Remove();
            }
        }
    }
}
