/*
 * Edits one note at a time in a note book kept in a file, where each note is a row found by its
 * Key column. Open must run before Read or a save, since only Open binds _Access to a file and
 * turns on AutoSave. Read fills the fields and remembers the key and row in _Key and _Row. The
 * Save, Delete and Back menu handlers then use that pair and close the form with OK or Cancel.
 * IsSaved and IsDeleted report what the latest showing did. OnLoad picks one of three menu sets
 * and the label texts from the static language code.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Teldalia.Mobile;

namespace Teldalia.Forms
{
	/// <summary>
	/// 留言簿: 每則留言以 Key 對應一個地點, 存於 &lt;Caption&gt;.RCD
	/// </summary>
	public class FormMemo : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static, so one value serves every memo form; any value other than "zh-TW" or "zh-CN",
		/// null included, gives the English menu and labels.
		/// </summary>
		public static string strLanCurrent;
		/// <summary>
		/// Columns of the note store; the note list reads 2 (icon), 3 (key), 4 (category) and 6 (subject).
		/// </summary>
		private static readonly string[] _Fields = "No,Date,Image,Key,Category,Caption,Subject,Note".Split(',');
		/// <summary>
		/// One type name per column of _Fields, in the same order; both arrays go to every Access
		/// this form creates.
		/// </summary>
		private static readonly string[] _Types = "int,str,int,str,str,str,str,str".Split(',');
		/// <summary>
		/// The Access the constructor makes has no file; Open replaces it with one bound to the
		/// file.
		/// </summary>
		private Access _Access;
		private string _FileName = "";
		/// <summary>
		/// Written into the Caption column only when a note is first added; later saves leave that
		/// column as it is.
		/// </summary>
		private string _SubCaption = "";
		/// <summary>
		/// The key and row of the last Read; _Row stays null while that note is not stored, which
		/// makes Sub_Save add a row instead of editing one.
		/// </summary>
		private string _Key = "";
		private DataRow _Row = null;
		private int _ImageIndex = 0;
		private bool _IsSaved = false;
		private bool _IsDeleted = false;

		private System.Windows.Forms.MainMenu mainMenuEng;
		private System.Windows.Forms.MenuItem menuItemSaveEng;
		private System.Windows.Forms.MenuItem menuItemDeleteEng;
		private System.Windows.Forms.MenuItem menuItemBackEng;
		private System.Windows.Forms.MainMenu mainMenuChtT;
		private System.Windows.Forms.MenuItem menuItemSaveChtT;
		private System.Windows.Forms.MenuItem menuItemDeleteChtT;
		private System.Windows.Forms.MenuItem menuItemBackChtT;
		private System.Windows.Forms.MainMenu mainMenuChtS;
		private System.Windows.Forms.MenuItem menuItemSaveChtS;
		private System.Windows.Forms.MenuItem menuItemDeleteChtS;
		private System.Windows.Forms.MenuItem menuItemBackChtS;
		private System.Windows.Forms.Label labelSubject;
		private System.Windows.Forms.TextBox textBoxSubject;
		private System.Windows.Forms.Label labelCategory;
		private System.Windows.Forms.ComboBox comboBoxCategory;
		private System.Windows.Forms.TextBox textBoxNote;

		public FormMemo(string Caption, string SubCaption)
		{
			_SubCaption = SubCaption;
			InitializeComponent();
			this.Text = Caption + ": " + SubCaption;
			_Access = new Access(_Fields, _Types);
		}

		protected override void OnLoad(EventArgs e)
		{
			// Cleared on each showing, so IsSaved and IsDeleted describe only the current dialog.
			_IsSaved = _IsDeleted = false;
			switch (strLanCurrent)
			{
				case "zh-TW":
					this.Menu = mainMenuChtT;
					labelSubject.Text = "主旨";
					labelCategory.Text = "分類";
					break;
				case "zh-CN":
					this.Menu = mainMenuChtS;
					labelSubject.Text = "主旨";
					labelCategory.Text = "分类";
					break;
				default:
					this.Menu = mainMenuEng;
					labelSubject.Text = "Subject";
					labelCategory.Text = "Category";
					break;
			}
			base.OnLoad(e);
		}

		#region 屬性
		public string Subject
		{
			get { return textBoxSubject.Text; }
			set { textBoxSubject.Text = value; }
		}

		public int ImageIndex
		{
			get { return _ImageIndex; }
			set { _ImageIndex = value; }
		}

		/// <summary>
		/// 全部的留言
		/// </summary>
		public DataRow[] Catalog
		{
			get { return _Access.Select("", "No"); }
		}

		/// <summary>
		/// 最近一次對話是否儲存了留言
		/// </summary>
		public bool IsSaved
		{
			get { return _IsSaved; }
		}

		/// <summary>
		/// 最近一次對話是否刪除了留言
		/// </summary>
		public bool IsDeleted
		{
			get { return _IsDeleted; }
		}
		#endregion

		#region 方法
		/// <summary>
		/// 開啟留言檔; 檔案不存在時為空的留言簿
		/// </summary>
		public void Open(string FileName)
		{
			// Sub_Save later checks this name to make the file if it is still missing.
			_FileName = FileName;
			_Access = new Access(_Fields, _Types);
			_Access.AutoSave = true;
			_Access.Open(FileName);
		}

		public void SetCategory(string[] Categories)
		{
			comboBoxCategory.Items.Clear();
			comboBoxCategory.Items.AddRange(Categories);
			// An empty list leaves nothing selected, so a new note then takes whatever text the
			// combo box holds as its category.
			if (Categories.Length > 0) comboBoxCategory.SelectedIndex = 0;
		}

		/// <summary>
		/// 設定主旨, 分類, 內容是否可編輯, 以及是否可刪除
		/// </summary>
		public void SetEnable(bool Subject, bool Category, bool Note, bool Delete)
		{
			textBoxSubject.Enabled = Subject;
			comboBoxCategory.Enabled = Category;
			textBoxNote.Enabled = Note;
			// All three language menus get the same state, because OnLoad decides only later which
			// menu is shown.
			menuItemDeleteEng.Enabled = menuItemDeleteChtT.Enabled = menuItemDeleteChtS.Enabled = Delete;
		}

		/// <summary>
		/// 讀取指定的留言; 找不到時準備一則以此 Key 儲存的新留言
		/// </summary>
		public bool Read(string Key)
		{
			_Key = Key;
			_Row = Sub_Find(Key);
			// For a missing note the fields are cleared but ImageIndex keeps its last value, so a
			// caller sets it for a new note.
			if (_Row == null)
			{
				textBoxSubject.Text = "";
				textBoxNote.Text = "";
				if (comboBoxCategory.Items.Count > 0) comboBoxCategory.SelectedIndex = 0;
				return false;
			}
			textBoxSubject.Text = _Row["Subject"].ToString();
			textBoxNote.Text = _Row["Note"].ToString();
			comboBoxCategory.Text = _Row["Category"].ToString();
			// The Image cell must hold a boxed int, or this cast throws.
			_ImageIndex = (int)_Row["Image"];
			return true;
		}

		/// <summary>
		/// 儲存目前的留言
		/// </summary>
		private void Sub_Save()
		{
			string Category = comboBoxCategory.Text;
			// In a .NET custom format '/' stands for the current culture's date separator, so the
			// stored text follows the device's culture.
			string Date = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
			// A book opened on a missing file gets an empty file here and is opened again, so the
			// first write goes to a file that exists.
			if (!File.Exists(_FileName))
			{
				File.WriteAllText(_FileName, "");
				_Access.Open(_FileName);
			}
			if (_Row == null)
			{
				_Access.Add(new object[] { 0, Date, _ImageIndex, _Key, Category, _SubCaption, Subject, textBoxNote.Text });
				// Looking the new row up again lets a second save in the same dialog update it
				// instead of adding a duplicate.
				_Row = Sub_Find(_Key);
			}
			else
			{
				_Row["Date"] = Date;
				_Row["Image"] = _ImageIndex;
				_Row["Category"] = Category;
				_Row["Subject"] = Subject;
				_Row["Note"] = textBoxNote.Text;
				// The assignments above change the row in place; this explicit Save writes them
				// out.
				_Access.Save();
			}
			_IsSaved = true;
		}

		/// <summary>
		/// 刪除指定的留言
		/// </summary>
		public void Delete(string Key)
		{
			DataRow Row = Sub_Find(Key);
			if (Row == null) return;
			_Access.Remove(Row);
			// Dropping the open row makes a later save add the note afresh rather than edit a
			// removed row.
			if (Row == _Row) _Row = null;
			_IsDeleted = true;
		}
		#endregion

		private DataRow Sub_Find(string Key)
		{
			// Linear scan over every row; the first row whose Key equals the argument wins, so
			// with duplicate keys the later rows are never found.
			foreach (DataRow Row in _Access.Select("", ""))
				if ((string)Row["Key"] == Key) return Row;
			return null;
		}

		private void menuItemSave_Click(object sender, EventArgs e)
		{
			Sub_Save();
			// Setting DialogResult closes the modal form; IsSaved is already true by then.
			this.DialogResult = DialogResult.OK;
		}

		private void menuItemDelete_Click(object sender, EventArgs e)
		{
			// Any answer but Yes leaves the form open and the note untouched.
			if (MessageBox.Show("Are you sure to delete it? ", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes) return;
			// With no stored note under _Key, Delete does nothing and IsDeleted stays false, yet
			// the form still closes with OK.
			Delete(_Key);
			this.DialogResult = DialogResult.OK;
		}

		private void menuItemBack_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Each language menu gets its own Save, Delete and Back items, all wired to the same three
		/// handlers; the item texts come from the resources, and the note box is anchored on all
		/// sides so it grows with the form.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMemo));
			this.mainMenuEng = new System.Windows.Forms.MainMenu();
			this.menuItemSaveEng = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteEng = new System.Windows.Forms.MenuItem();
			this.menuItemBackEng = new System.Windows.Forms.MenuItem();
			this.mainMenuChtT = new System.Windows.Forms.MainMenu();
			this.menuItemSaveChtT = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteChtT = new System.Windows.Forms.MenuItem();
			this.menuItemBackChtT = new System.Windows.Forms.MenuItem();
			this.mainMenuChtS = new System.Windows.Forms.MainMenu();
			this.menuItemSaveChtS = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteChtS = new System.Windows.Forms.MenuItem();
			this.menuItemBackChtS = new System.Windows.Forms.MenuItem();
			this.labelSubject = new System.Windows.Forms.Label();
			this.textBoxSubject = new System.Windows.Forms.TextBox();
			this.labelCategory = new System.Windows.Forms.Label();
			this.comboBoxCategory = new System.Windows.Forms.ComboBox();
			this.textBoxNote = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.mainMenuEng.MenuItems.AddRange(new MenuItem[] { this.menuItemSaveEng, this.menuItemDeleteEng, this.menuItemBackEng });
			this.mainMenuChtT.MenuItems.AddRange(new MenuItem[] { this.menuItemSaveChtT, this.menuItemDeleteChtT, this.menuItemBackChtT });
			this.mainMenuChtS.MenuItems.AddRange(new MenuItem[] { this.menuItemSaveChtS, this.menuItemDeleteChtS, this.menuItemBackChtS });
			foreach (MenuItem item in new MenuItem[] { menuItemSaveEng, menuItemSaveChtT, menuItemSaveChtS })
				item.Click += new System.EventHandler(this.menuItemSave_Click);
			foreach (MenuItem item in new MenuItem[] { menuItemDeleteEng, menuItemDeleteChtT, menuItemDeleteChtS })
				item.Click += new System.EventHandler(this.menuItemDelete_Click);
			foreach (MenuItem item in new MenuItem[] { menuItemBackEng, menuItemBackChtT, menuItemBackChtS })
				item.Click += new System.EventHandler(this.menuItemBack_Click);
			resources.ApplyResources(this.menuItemSaveEng, "menuItemSaveEng");
			resources.ApplyResources(this.menuItemDeleteEng, "menuItemDeleteEng");
			resources.ApplyResources(this.menuItemBackEng, "menuItemBackEng");
			resources.ApplyResources(this.menuItemSaveChtT, "menuItemSaveChtT");
			resources.ApplyResources(this.menuItemDeleteChtT, "menuItemDeleteChtT");
			resources.ApplyResources(this.menuItemBackChtT, "menuItemBackChtT");
			resources.ApplyResources(this.menuItemSaveChtS, "menuItemSaveChtS");
			resources.ApplyResources(this.menuItemDeleteChtS, "menuItemDeleteChtS");
			resources.ApplyResources(this.menuItemBackChtS, "menuItemBackChtS");
			this.labelSubject.Location = new Point(3, 4);
			this.labelSubject.Size = new Size(60, 20);
			this.textBoxSubject.Location = new Point(66, 2);
			this.textBoxSubject.Size = new Size(170, 21);
			this.labelCategory.Location = new Point(3, 30);
			this.labelCategory.Size = new Size(60, 20);
			this.comboBoxCategory.Location = new Point(66, 28);
			this.comboBoxCategory.Size = new Size(170, 22);
			this.textBoxNote.Location = new Point(3, 56);
			this.textBoxNote.Size = new Size(233, 208);
			this.textBoxNote.Multiline = true;
			this.textBoxNote.ScrollBars = ScrollBars.Vertical;
			this.textBoxNote.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.Controls.Add(this.labelSubject);
			this.Controls.Add(this.textBoxSubject);
			this.Controls.Add(this.labelCategory);
			this.Controls.Add(this.comboBoxCategory);
			this.Controls.Add(this.textBoxNote);
			resources.ApplyResources(this, "$this");
			this.MinimizeBox = false;
			this.Name = "FormMemo";
			this.ResumeLayout(false);
		}
	}
}
