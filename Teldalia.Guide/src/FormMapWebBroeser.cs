/*
 * Shows one place's web page in a full-window browser on Windows CE, with a Back menu and a Tools
 * menu offered in English, Traditional Chinese or Simplified Chinese. Before construction, the
 * static strings give the page URL, the caption and the language. OnLoad then picks the matching
 * menu set. The Tools handlers either flip the flag properties or close the modal form with a
 * DialogResult, and Note opens a memo form that is created once, kept and disposed with this form.
 * The outcome is read back through DialogResult, IsFavorite, IsStart and IsRemove.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.IO;
using System.Reflection;

namespace Teldalia.Guide
{
	/// <summary>
	/// FormMapWebBroeser 的摘要描述。
	/// </summary>
	public class FormMapWebBroeser : System.Windows.Forms.Form
	{
		/// <summary> 
		/// 設計工具所需的變數。
		/// </summary>
		private System.Windows.Forms.WebBrowser webBrowser1;
		/// <summary>
		/// InitializeComponent never assigns this container, so it stays null and the check in
		/// Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
				// The memo form is created lazily by Sub_Note and reused across Note clicks, so it
				// is released here together with this form, not after each dialog.
				if( frmMemo != null )
					frmMemo.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private System.Windows.Forms.MainMenu mainMenuEng;
		private System.Windows.Forms.MenuItem menuItemBackEng;
		public System.Windows.Forms.MenuItem menuItemToolsEng;
		private System.Windows.Forms.MenuItem menuItemFavoriteEng;
		private System.Windows.Forms.MenuItem menuItemSetAsStartEng;
		private System.Windows.Forms.MenuItem menuItemDeleteEng;
		private System.Windows.Forms.MenuItem menuItemGotoEng;
		private System.Windows.Forms.MenuItem menuItemSub1;
		private System.Windows.Forms.MenuItem menuItemNoteEng;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.MainMenu mainMenuCht;
		private System.Windows.Forms.MenuItem menuItemBackCht;
		public System.Windows.Forms.MenuItem menuItemToolsCht;
		private System.Windows.Forms.MenuItem menuItemFavoriteCht;
		private System.Windows.Forms.MenuItem menuItemSetAsStartCht;
		private System.Windows.Forms.MenuItem menuItemDeleteCht;
		private System.Windows.Forms.MenuItem menuItemGotoCht;
		private System.Windows.Forms.MenuItem menuItemSub2;
		private System.Windows.Forms.MenuItem menuItemNoteCht;
		private System.Windows.Forms.MainMenu mainMenuChs;
		private System.Windows.Forms.MenuItem menuItemBackChs;
		public System.Windows.Forms.MenuItem menuItemToolsChs;
		private System.Windows.Forms.MenuItem menuItemFavoriteChs;
		private System.Windows.Forms.MenuItem menuItemSetAsStartChs;
		private System.Windows.Forms.MenuItem menuItemDeleteChs;
		private System.Windows.Forms.MenuItem menuItemGotoChs;
		private System.Windows.Forms.MenuItem menuItemSub3;
		private System.Windows.Forms.MenuItem menuItemNoteChs;

		/// <summary>
		/// Builds three parallel menu trees whose items share the same Click handlers, so every
		/// language behaves the same. Only the English tree is attached here, and OnLoad may
		/// replace it.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMapWebBroeser));
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.mainMenuEng = new System.Windows.Forms.MainMenu();
			this.menuItemBackEng = new System.Windows.Forms.MenuItem();
			this.menuItemToolsEng = new System.Windows.Forms.MenuItem();
			this.menuItemFavoriteEng = new System.Windows.Forms.MenuItem();
			this.menuItemSetAsStartEng = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteEng = new System.Windows.Forms.MenuItem();
			this.menuItemGotoEng = new System.Windows.Forms.MenuItem();
			this.menuItemSub1 = new System.Windows.Forms.MenuItem();
			this.menuItemNoteEng = new System.Windows.Forms.MenuItem();
			this.imageList = new System.Windows.Forms.ImageList();
			this.mainMenuCht = new System.Windows.Forms.MainMenu();
			this.menuItemBackCht = new System.Windows.Forms.MenuItem();
			this.menuItemToolsCht = new System.Windows.Forms.MenuItem();
			this.menuItemFavoriteCht = new System.Windows.Forms.MenuItem();
			this.menuItemSetAsStartCht = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteCht = new System.Windows.Forms.MenuItem();
			this.menuItemGotoCht = new System.Windows.Forms.MenuItem();
			this.menuItemSub2 = new System.Windows.Forms.MenuItem();
			this.menuItemNoteCht = new System.Windows.Forms.MenuItem();
			this.mainMenuChs = new System.Windows.Forms.MainMenu();
			this.menuItemBackChs = new System.Windows.Forms.MenuItem();
			this.menuItemToolsChs = new System.Windows.Forms.MenuItem();
			this.menuItemFavoriteChs = new System.Windows.Forms.MenuItem();
			this.menuItemSetAsStartChs = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteChs = new System.Windows.Forms.MenuItem();
			this.menuItemGotoChs = new System.Windows.Forms.MenuItem();
			this.menuItemSub3 = new System.Windows.Forms.MenuItem();
			this.menuItemNoteChs = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// webBrowser1
			// 
			this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser1.Location = new System.Drawing.Point(0, 0);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.Size = new System.Drawing.Size(240, 268);
			// 
			// mainMenuEng
			// 
			this.mainMenuEng.MenuItems.Add(this.menuItemBackEng);
			this.mainMenuEng.MenuItems.Add(this.menuItemToolsEng);
			// 
			// menuItemBackEng
			// 
			this.menuItemBackEng.Text = "Back";
			this.menuItemBackEng.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// menuItemToolsEng
			// 
			this.menuItemToolsEng.MenuItems.Add(this.menuItemFavoriteEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemSetAsStartEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemDeleteEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemGotoEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemSub1);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemNoteEng);
			this.menuItemToolsEng.Text = "Tools";
			// 
			// menuItemFavoriteEng
			// 
			this.menuItemFavoriteEng.Text = "Add to Favorite";
			this.menuItemFavoriteEng.Click += new System.EventHandler(this.menuItemFavorite_Click);
			// 
			// menuItemSetAsStartEng
			// 
			this.menuItemSetAsStartEng.Text = "Set as start";
			this.menuItemSetAsStartEng.Click += new System.EventHandler(this.menuItemSetAsStart_Click);
			// 
			// menuItemDeleteEng
			// 
			this.menuItemDeleteEng.Text = "Remove";
			this.menuItemDeleteEng.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// menuItemGotoEng
			// 
			this.menuItemGotoEng.Text = "Goto...";
			this.menuItemGotoEng.Click += new System.EventHandler(this.menuItemGoto_Click);
			// 
			// menuItemSub1
			// 
			this.menuItemSub1.Text = "-";
			// 
			// menuItemNoteEng
			// 
			this.menuItemNoteEng.Text = "Note...";
			this.menuItemNoteEng.Click += new System.EventHandler(this.menuItemNote_Click);
			// 
			// imageList
			// 
			this.imageList.Images.Clear();
			this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
			// 
			// mainMenuCht
			// 
			this.mainMenuCht.MenuItems.Add(this.menuItemBackCht);
			this.mainMenuCht.MenuItems.Add(this.menuItemToolsCht);
			// 
			// menuItemBackCht
			// 
			this.menuItemBackCht.Text = "取消";
			this.menuItemBackCht.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// menuItemToolsCht
			// 
			this.menuItemToolsCht.MenuItems.Add(this.menuItemFavoriteCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemSetAsStartCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemDeleteCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemGotoCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemSub2);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemNoteCht);
			this.menuItemToolsCht.Text = "選項";
			// 
			// menuItemFavoriteCht
			// 
			this.menuItemFavoriteCht.Text = "加入我的最愛";
			this.menuItemFavoriteCht.Click += new System.EventHandler(this.menuItemFavorite_Click);     
			// 
			// menuItemSetAsStartCht
			// 
			this.menuItemSetAsStartCht.Text = "設定起始點";
			this.menuItemSetAsStartCht.Click += new System.EventHandler(this.menuItemSetAsStart_Click);  
			// 
			// menuItemDeleteCht
			// 
			this.menuItemDeleteCht.Text = "移除";
			this.menuItemDeleteCht.Click += new System.EventHandler(this.menuItemDelete_Click);  
			// 
			// menuItemGotoCht
			// 
			this.menuItemGotoCht.Text = "前往 ...";
			this.menuItemGotoCht.Click += new System.EventHandler(this.menuItemGoto_Click);  
			// 
			// menuItemSub2
			// 
			this.menuItemSub2.Text = "-";
			// 
			// menuItemNoteCht
			// 
			this.menuItemNoteCht.Text = "筆記本";
			this.menuItemNoteCht.Click += new System.EventHandler(this.menuItemNote_Click);
			// 
			// mainMenuChs
			// 
			this.mainMenuChs.MenuItems.Add(this.menuItemBackChs);
			this.mainMenuChs.MenuItems.Add(this.menuItemToolsChs);
			// 
			// menuItemBackChs
			// 
			this.menuItemBackChs.Text = "取消";
			this.menuItemBackChs.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// menuItemToolsChs
			// 
			this.menuItemToolsChs.MenuItems.Add(this.menuItemFavoriteChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemSetAsStartChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemDeleteChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemGotoChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemSub3);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemNoteChs);
			this.menuItemToolsChs.Text = "选项";
			// 
			// menuItemFavoriteChs
			// 
			this.menuItemFavoriteChs.Text = "加入我的最爱";
			this.menuItemFavoriteChs.Click += new System.EventHandler(this.menuItemFavorite_Click);     
			// 
			// menuItemSetAsStartChs
			// 
			this.menuItemSetAsStartChs.Text = "设定起始点";
			this.menuItemSetAsStartChs.Click += new System.EventHandler(this.menuItemSetAsStart_Click);  
			// 
			// menuItemDeleteChs
			// 
			this.menuItemDeleteChs.Text = "移除";
			this.menuItemDeleteChs.Click += new System.EventHandler(this.menuItemDelete_Click);  
			// 
			// menuItemGotoChs
			// 
			this.menuItemGotoChs.Text = "前往 ...";
			this.menuItemGotoChs.Click += new System.EventHandler(this.menuItemGoto_Click);  
			// 
			// menuItemSub3
			// 
			this.menuItemSub3.Text = "-";
			// 
			// menuItemNoteChs
			// 
			this.menuItemNoteChs.Text = "笔记本";
			this.menuItemNoteChs.Click += new System.EventHandler(this.menuItemNote_Click);
			// 
			// FormMapWebBroeser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.webBrowser1);
			this.Menu = this.mainMenuEng;
			this.Name = "FormMapWebBroeser";
			this.Text = "FormMapWebBroeser";
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// _Caption is the memo's title and the base name of its .RCD file, _SubCaption is its
		/// single category, and _Name is the default subject of a new note and the place named in
		/// the set-as-start message.
		/// </summary>
		private string _Caption = "Teldalia";
		private string _SubCaption = "";
		private string _Name = "";
		private string _MapPath = "";
		private string _MffPath = "";
		private string _IndexKey = "";
		/// <summary>
		/// These are static, so their values are shared by every instance, and each new form picks
		/// up whatever was set last.
		/// </summary>
		public static string strLanCurrent;
		public static string strUrlTemp;
		public static string strCaptionTemp;
		Teldalia.Forms.FormMemo frmMemo;

		public FormMapWebBroeser()
		{
			InitializeComponent();
			// strCaptionTemp and strUrlTemp must be set before construction; a missing or
			// malformed URL is swallowed and the browser stays blank.
			this.Text = FormMapWebBroeser.strCaptionTemp;
			try
			{
				// The Uri constructor throws on a null or relative string, and the empty catch
				// below also hides any error from Navigate.
				webBrowser1.Navigate(new System.Uri(FormMapWebBroeser.strUrlTemp));
			}
			catch {};
		}

		protected override void OnLoad(EventArgs e)
		{
			// Any language other than zh-TW or zh-CN falls back to English, and the same code is
			// passed to the note form so both screens match.
			switch ( FormMapWebBroeser.strLanCurrent )
			{
				case "en-US":
					Menu = this.mainMenuEng;
					Teldalia.Forms.FormMemo.strLanCurrent = "en-US";
					break;
				case "zh-TW":
					Menu = this.mainMenuCht;
					Teldalia.Forms.FormMemo.strLanCurrent = "zh-TW";
					break;
				case "zh-CN":
					Menu = this.mainMenuChs;
					Teldalia.Forms.FormMemo.strLanCurrent = "zh-CN";
					break;
				default:
					Menu = this.mainMenuEng;
					Teldalia.Forms.FormMemo.strLanCurrent = "en-US";
					break;
			}
			// base.OnLoad raises the Load event, so it runs only after the menu and the memo
			// language are chosen.
			base.OnLoad (e);
		}
		
		bool _IsFavorite;
		/// <summary>
		/// Assigning this before the form is shown keeps the English Favorite item's text in step
		/// with the stored state.
		/// </summary>
		public bool IsFavorite
		{
			get{ return _IsFavorite; }
			// Only the English menu text follows the favourite state; the Chinese items keep their
			// fixed text.
			set{ _IsFavorite = value; menuItemFavoriteEng.Text = (_IsFavorite)?"Remove from favorite":"Add to favorite"; }
		}

		bool _IsRemove;
		public bool IsRemove
		{
			get{ return _IsRemove; }
			set{ _IsRemove = value; }
		}

		int _ImgIdx;
		/// <summary>
		/// Icon index copied into a new note when no record exists for IndexKey.
		/// </summary>
		public int ImageIndex
		{
			get{ return _ImgIdx; }
			set{ _ImgIdx = value; }
		}

		bool _IsStart;
		public bool IsStart
		{
			get{ return _IsStart; }
			set{ _IsStart = value; }
		}

		/// <summary>
		/// Key of the memo record that Sub_Note reads and prefills.
		/// </summary>
		public string IndexKey
		{
			get{ return _IndexKey; }
			set{ _IndexKey = value; }
		}

		public string MapPath
		{
			get
			{
				// An empty path falls back to the executable's directory with a trailing
				// backslash; the MFF path is rebuilt from it on every read.
				if (_MapPath == "")
					_MapPath = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ) + "\\";
				_MffPath = Path.Combine(_MapPath , "MFF");
				return _MapPath ;
			}
			set {  _MapPath = value; }
		}

		private void Sub_Note()
		{
			if (frmMemo==null)
			{
				frmMemo = new Teldalia.Forms.FormMemo(_Caption,_SubCaption);
                // For example, with _Caption "Teldalia" and MapPath "\Program Files\Guide\" this
                // opens "\Program Files\Guide\Teldalia.RCD". Path.Combine adds no second backslash
                // because MapPath already ends with one.
                frmMemo.Open(Path.Combine(MapPath, _Caption + ".RCD"));
                frmMemo.SetCategory(new string[] { _SubCaption });
				frmMemo.SetEnable(true,false,true,true);
			}
			// When no record exists for IndexKey, the new note is prefilled with the place name
			// and icon index; an existing record keeps its own values.
			if (!frmMemo.Read(IndexKey))
			{
				frmMemo.Subject = _Name;
				frmMemo.ImageIndex = _ImgIdx;
			}
			// Blocks until the memo is closed. Because frmMemo is kept, a later Note click skips
			// setup and only rereads IndexKey.
			frmMemo.ShowDialog();
		}

		private void menuItemBack_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes a modal form; No means leave without acting, Retry means
			// goto, Abort means remove.
			DialogResult = DialogResult.No;
		}

		private void menuItemFavorite_Click(object sender, System.EventArgs e)
		{
			// The message is picked before the flag flips, so it describes the change just made.
			string s = (IsFavorite) ? "Remove favorite success" : "Add favorite success!";
			IsFavorite = !IsFavorite;
			MessageBox.Show(s, "Favorite" , MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
		}

		private void menuItemSetAsStart_Click(object sender, System.EventArgs e)
		{
			// Set as start only ever sets the flag; this form has no action that clears it.
			IsStart = true;
			MessageBox.Show(_Name + " is a starting point now !", "Set As Start" , MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			_IsRemove = false;
			// Answering No leaves DialogResult unset, so the form stays open.
			if (MessageBox.Show("Are you sure to remove this site!", "Remove" , MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				_IsRemove = true;
				// Abort tells the caller to remove the place; _IsRemove is reset first so a
				// declined prompt leaves it false.
				DialogResult = DialogResult.Abort;
			}
		}

		private void menuItemGoto_Click(object sender, System.EventArgs e)
		{
			// Goto closes the form at once with no prompt, unlike Remove.
			DialogResult = DialogResult.Retry;
		}

		private void menuItemNote_Click(object sender, System.EventArgs e)
		{
			this.Sub_Note();
		}
	}
}
