/*
 * Shows a paged document loaded by a Reader: the Reader raises Draw, Click and Alert events, which
 * this form turns into painting, actions and warning markers. Mouse releases, arrow keys and, on
 * non-SmartPhone platforms, two toolbar buttons turn pages. A tap that is not a page gesture goes
 * to the Reader as a click on a page element. Each drawn page rebuilds the Tools submenus, in the
 * menu chosen by the static strLanCurrent, from that page's phone numbers, web addresses and mail
 * addresses. Hyperlink jumps record the page they left, and closing the form walks back through
 * those pages before it really closes.
 */
using Teldalia.Forms;
using Teldalia.Mobile;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Teldalia.Document {
	/// <summary>
	/// Document browser form.
	/// </summary>
	public class FormBrowser : System.Windows.Forms.Form {
        /// <summary>
        /// Language code read by OnLoad and Sub_ToolsItem; it must be set before the form loads and
        /// stay unchanged, so that refreshed submenus land in the menu that is shown.
        /// </summary>
        public static string strLanCurrent;
        /// <summary>
        /// Prefix joined in front of a .wmv link's text before that link is run.
        /// </summary>
        public static string currentCityPath;
        private int _StartPage = 0;
		private string _SubCaption = "";
		private string _Caption = "Teldalia";
		private string caption = "Teldalia";
		private string _FileName = "";
		private string _AppPath = "";
		private string _Wave = "";
		private bool OnWorking = false;
		private bool IsClosed = false;
		private bool _IsMouseDown = false;

		/// <summary>
		/// Marker bitmaps, loaded on the first alert and reused after that.
		/// </summary>
		private System.Drawing.Image _EOF = null;
		private System.Drawing.Image _BOF = null;
		/// <summary>
		/// Last page image from Reader_Draw, kept so OnPaint can repaint without asking the Reader
		/// again.
		/// </summary>
		private System.Drawing.Image _Drawing = null;
		/// <summary>
		/// Page indexes left by hyperlink jumps, most recent first; OnClosing takes index 0 as the
		/// page to go back to.
		/// </summary>
		private System.Collections.ArrayList _History = new System.Collections.ArrayList();
		private Mouse _Mouse;
		private System.Drawing.Graphics _Graphics = null;
        /// <summary>
        /// Shared by every DrawImage call, so any color key set for one draw must be cleared before
        /// the next page draw.
        /// </summary>
        private ImageAttributes _ImgAttr = null;
		private Reader _Reader = null;
		private FormListView frmDevices = null;
		/// <summary>
		/// The toolbar exists only when this is true, which is why every toolbar access is guarded
		/// by it.
		/// </summary>
		public bool IsPocketPC = true;

        #region "English-MenuItem"
        private System.Windows.Forms.MenuItem menuItemExitEng;
        private System.Windows.Forms.MenuItem menuItemPhoneCallEng;
        private System.Windows.Forms.MenuItem menuItemBrowseWebSiteEng;
        private System.Windows.Forms.MenuItem menuItemSendEMailEng;
        private System.Windows.Forms.MenuItem menuItemToolsEng;
        private System.Windows.Forms.MainMenu mainMenuEng;
        #endregion  
        #region "ToolBar"
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ToolBarButton toolBarButtonDown;
        private System.Windows.Forms.ToolBarButton toolBarButtonUp;
        #endregion 
        #region "ProgressBar"
        private System.Windows.Forms.ProgressBar progressBar;
        #endregion
        #region "Traditional Chinese-MenuItem"
        private System.Windows.Forms.MainMenu mainMenuCht;
        private System.Windows.Forms.MenuItem menuItemExitCht;
        private System.Windows.Forms.MenuItem menuItemToolsCht;
        private System.Windows.Forms.MenuItem menuItemPhoneCallCht;
        private System.Windows.Forms.MenuItem menuItemBrowseWebSiteCht;
        private System.Windows.Forms.MenuItem menuItemSendEMailCht;
        #endregion
        #region "Simplified Chinese-MenuItem"
        private System.Windows.Forms.MainMenu mainMenuChs;
        private System.Windows.Forms.MenuItem menuItemExitChs;
        private System.Windows.Forms.MenuItem menuItemToolsChs;
        private System.Windows.Forms.MenuItem menuItemPhoneCallChs;
        private System.Windows.Forms.MenuItem menuItemBrowseWebSiteChs;
        private System.Windows.Forms.MenuItem menuItemSendEMailChs;
        #endregion

        private System.Windows.Forms.ImageList imageList;

        public FormBrowser(string Caption, string SubCaption) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Any platform value other than "SmartPhone", an empty default included, counts as
			// Pocket PC.
			IsPocketPC = (string)Registry.GetValue("Platform","","") != "SmartPhone";

			if (IsPocketPC) Ini_ToolBar();
			_ImgAttr = new ImageAttributes();
			_Graphics = this.CreateGraphics();
			_Mouse = new Mouse();
			// Handlers are attached before Open below, so the first page's Draw event already
			// reaches Reader_Draw.
			_Reader = new Reader();
			_Reader.Alert += new Reader.AlertHandler(Reader_Alert);
			_Reader.Click += new Reader.ClickHandler(Reader_Click);
			_Reader.Draw += new Reader.DrawHandler(Reader_Draw);
			_Caption = Caption;
			_SubCaption = SubCaption;
			this.Text = caption = Caption + ": " + SubCaption;
			// The sub-caption doubles as a file path: an existing file is opened at page 0.
			if (System.IO.File.Exists(SubCaption)) {
				Open(SubCaption);
				_FileName = SubCaption;
			} 
		}

		protected override void Dispose( bool disposing ) {
			if (frmDevices != null) frmDevices.Dispose();
			base.Dispose( disposing );
		}

		#region Form Event

		protected override void OnLoad(EventArgs e) {
			base.OnLoad (e);
            switch (strLanCurrent)
            {
                case "en-US":
                    this.Menu = mainMenuEng;
                    break;
                case "zh-TW":
                    this.Menu = mainMenuCht;
                    break;
                case "zh-CN":
                    this.Menu = mainMenuChs;
                    break;
                default:
                    this.Menu = mainMenuEng;
                    break;
            }
		}
		
		/// <summary>
		/// Closing while history holds pages goes back one jump and cancels the close.
		/// menuItemExit_Click sets IsClosed to skip this and close at once.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e) {
			if (_History.Count > 0 && !IsClosed) {
				_Reader.CurrentPageIndex = (int)_History[0];
				_History.RemoveAt(0);
				e.Cancel = true;
			} else {
				if (frmDevices != null) frmDevices.Close();
			}
			base.OnClosing (e);
		}
		
		/// <summary>
		/// Once the form has been activated, OnWorking stays true, so later deactivations no longer
		/// blank the title; before that, deactivation clears it and activation restores it from
		/// caption.
		/// </summary>
		protected override void OnActivated(EventArgs e) {
			OnWorking = true;
			if (this.Text == "") this.Text = caption;
			base.OnActivated (e);
		}
		
		protected override void OnDeactivate(EventArgs e) {
			if (!OnWorking) this.Text = "";
			base.OnDeactivate (e);
		}

		protected override void OnPaint(PaintEventArgs e) {
			if (_Drawing != null) {
				// Stretches the whole page image over the client area through the form's own
				// Graphics object, not the one passed in e.
				_Graphics.DrawImage(_Drawing, this.ClientRectangle, 0, 0, _Drawing.Width, _Drawing.Height, GraphicsUnit.Pixel, _ImgAttr);
			}
			base.OnPaint (e);
		}
		
		protected override void OnHandleCreated(EventArgs e) {
			// The window is made again each time the viewer is shown: draw into the new one.
			_Graphics = this.CreateGraphics();
			base.OnHandleCreated (e);
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			_IsMouseDown = true;
			_Mouse.SetMouseDown(e.X, e.Y);
			base.OnMouseDown (e);
		}
		
		protected override void OnMouseUp(MouseEventArgs e) {
			// A release whose press was not on this form (the tap that opened it) turns no page.
			if (!_IsMouseDown) return;
			_IsMouseDown = false;
			_Mouse.SetMouseUp(e.X, e.Y);
			// A gesture that _Mouse reports as down or up turns the page; any other release is a
			// tap, passed to the Reader as a click and showing both toolbar buttons.
			if (_Mouse.IsDown) {
				Sub_PageDown();
			} else if (_Mouse.IsUp) {
				Sub_PageUp();
			} else if (_Reader.PageCount > 0) {
				_Reader.OnClick(e.X , e.Y);
				if (IsPocketPC) {
					toolBar.Buttons[0].Visible = true;
					toolBar.Buttons[1].Visible = true;
				}
			} 
			base.OnMouseUp (e);
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown (e);
		}
		
		protected override void OnKeyUp(KeyEventArgs e) {
			switch (e.KeyCode) {
				case Keys.Return :
				case Keys.Back :
				case Keys.Escape :
					break;
				// Left and Down both call Sub_PageDown, while Up and Right both call Sub_PageUp;
				// the other listed keys are left alone.
				case Keys.Left :
				case Keys.Down :  
					Sub_PageDown();
					e.Handled = true;
					break;
				case Keys.Up :
				case Keys.Right :  
					Sub_PageUp();
					e.Handled = true;
					break;
				case Keys.F1 :
				case Keys.F2 :
					break;
			} 
			base.OnKeyUp (e);
		}
		#endregion
		
		#region "Properties"
		
		public string Caption {
			get {return _Caption;}
			set {this.Text = _Caption = value;}
		}
		
		/// <summary>
		/// Found once from the running assembly's folder and cached; the alert bitmaps and sound
		/// are loaded from it.
		/// </summary>
		public string AppPath {
			get {
                if (_AppPath == "")
                {
                    _AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }
				return _AppPath;
			}
		}

		public string FileName {
			get {return _FileName;}
			set {_FileName = value;}
		}

		#endregion
		
		#region "Method"
		/// <summary>
		/// Clears the hyperlink history and resets IsClosed. A file is loaded only when the name
		/// differs from the current one; a missing file clears FileName and returns without paging.
		/// Then it moves to page Paging. Toolbar: button 0 (down) shows while later pages exist and
		/// button 1 (up) shows past page 0; with 5 pages and Paging 4, down hides and up shows.
		/// </summary>
		public void Open(string FileName, int Paging) {
			_History.Clear();
			IsClosed = false;
			if (FileName != _FileName) {
				if (System.IO.File.Exists(FileName)) {
					_FileName = FileName;
					_Reader.Open(FileName);
					this.Text = caption = _Caption + " : " + Path.GetFileNameWithoutExtension(FileName);
				} else {
					_FileName = "";
					return;
				}
			}
			_StartPage = Paging;
			_Reader.Page(Paging);
			if (IsPocketPC) {
				toolBar.Buttons[0].Visible = (Paging < _Reader.PageCount - 1);
				toolBar.Buttons[1].Visible = (Paging > 0);
			}
		}

		public void Open(string FileName) {
			Open(FileName, 0);
		}

		#endregion

		#region Reader Event

		private void Reader_Alert(AlertType type) {
			// Each bitmap is built from an in-memory copy of the file's bytes, not from the file
			// path.
			if (_BOF == null) _BOF = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.Combine(AppPath, "down.bmp"))));
			if (_EOF == null) _EOF = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.Combine(AppPath, "up.bmp"))));
			if (_Wave == "") _Wave = Path.Combine(AppPath, "Alarm.wav");
			// White pixels of the marker are drawn transparent; the key is cleared at the end
			// because page drawing uses the same _ImgAttr.
			_ImgAttr.SetColorKey(Color.White, Color.White);	
			switch (type) {
				case AlertType.BOF :
				case AlertType.Head :
					_Graphics.DrawImage(_BOF, new Rectangle(0, 0, _BOF.Width, _BOF.Height), 0, 0, _BOF.Width, _BOF.Height, GraphicsUnit.Pixel, _ImgAttr);
					Sound.Play(_Wave);
					break;
				case AlertType.EOF :
				case AlertType.End :
					_Graphics.DrawImage(_EOF, new Rectangle(0, 0, _EOF.Width, _EOF.Height), 0, 0, _EOF.Width, _EOF.Height, GraphicsUnit.Pixel, _ImgAttr);
					Sound.Play(_Wave);
					break;
				case AlertType.Null :
					break;
			}
			_ImgAttr.ClearColorKey();	
		}

		private void Reader_Draw(Page page) {
			_Drawing = page.Drawing;
			// A hidden viewer's window may be gone: OnPaint draws the page when it is shown.
			if (this.Visible) _Graphics.DrawImage(page.Drawing, this.ClientRectangle, 0, 0, page.Width, page.Height, GraphicsUnit.Pixel,_ImgAttr);
			// The three Tools submenus are rebuilt from the new page's lists.
			Sub_RefreshMail(page.EMail);
			Sub_RefreshURL(page.URL);
			Sub_RefreshPhone(page.PhoneNumber);
		}

		private void Reader_Click(Element element) {
			switch (element.Type) {
				case ElementType.Phone :
					Phone.Call(element.Text, true);
					break;
				case ElementType.EMail :
					// The address has its double quotes stripped and is then wrapped in quotes;
					// subject and body are fixed text.
					Shell.CreateProcess("tmail.exe", string.Format("-to {0} -subject \"{1}\" -body \"{2}\"", Sub_QuoteArg(element.Text), "消費者回函: ", "敬啟者, 您好:"), null);
					break;
				case ElementType.URL :
                    try
                    {
                        string sUrl = element.Text;
                        char[] c = { ':' };
                        // Text whose part before the first ':' is "mms" opens in wmplayer.exe;
                        // break leaves the whole switch, so no later step runs.
                        if (sUrl.Split(c)[0] == "mms")
                        {
                            Shell.CreateProcess("wmplayer.exe", Sub_QuoteArg(element.Text), null);
                            break;
                        }
                    }
                    catch { }
                    try
                    {
                        string sVideo = element.Text;
                        // A .wmv target, matched in any case, is run through Shell.Execute with
                        // currentCityPath in front; other links fall through to Sub_BrowseURL.
                        if (string.Equals(Path.GetExtension(sVideo), ".wmv", StringComparison.OrdinalIgnoreCase))
                        {
                            Shell.Execute(currentCityPath + element.Text);
                            break;
                        }
                    }
                    catch { }
					Sub_BrowseURL(element.Text);
					break;
				case ElementType.HyperLink :
					int p = 0;
					int p1 = _Reader.CurrentPageIndex;
                    
					// A number strictly between 0 and PageCount is a page index; anything else, 0
					// or non-numeric text included, is handed to Page as a name. With 10 pages,
					// "3" goes to index 3, while "0" and "12" go by text.
					try {
						p = Convert.ToInt32(element.Text);
						if ((p > 0) && (p < _Reader.PageCount)) {
							_Reader.Page(p);
						} else {
							_Reader.Page(element.Text);
						}
					} catch {
						_Reader.Page(element.Text);
					}
					// The page left is recorded only if the jump moved, and only once, so the
					// history never holds duplicates.
					if (_Reader.CurrentPageIndex != p1) {
						if (_History.IndexOf(p1) < 0) {
							_History.Insert(0, p1);
						}
					}
					break;
				case ElementType.COWI :
					// For "#wav:ding.wav" the part after the first ':' (up to any further ':') is
					// ding.wav, found in the open document's folder.
					if (element.Text.StartsWith("#wav:")) {
						string f = element.Text.Split(':')[1];
						f = Path.Combine(Path.GetDirectoryName(FileName), f);
						Sound.Play(f, true);
					} else {
						MessageBox.Show("Server not found!! ", "COWI", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					break;
			}
		}

		private void Phone_Click(object sender, System.EventArgs e) {
			// The menu item's caption is the value itself: the phone number here, the address in
			// URL_Click and Mail_Click.
			Phone.Call(((MenuItem)sender).Text, true);
		}

		private void URL_Click(object sender, System.EventArgs e) {
			Sub_BrowseURL(((MenuItem)sender).Text);
		}

		private void Mail_Click(object sender, System.EventArgs e) {
			Shell.CreateProcess("tmail.exe", string.Format("-to {0} -subject \"{1}\" -body \"{2}\"", Sub_QuoteArg(((MenuItem)sender).Text), "消費者回函: ", "敬啟者, 您好:"), null);
		}

		/// <summary>
		/// Strips every double quote and wraps the result in quotes, so text never breaks out of
		/// its argument; a"b gives "ab" and null gives "".
		/// </summary>
		private static string Sub_QuoteArg(string value) {
			return "\"" + (value ?? "").Replace("\"", "") + "\"";
		}
		
		private void Sub_BrowseURL(string url) {
			try {
                Shell.CreateProcess("iexplore.exe", Sub_QuoteArg(url), null);
			} catch {
				MessageBox.Show("Can not Open " + url + ".htm !");
			}
		}
		
		#endregion

		#region IrDA Event

		private void IrDA_Error(string Message) {
			MessageBox.Show(Message, "IrDA", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}

		private void IrDA_SendComplete(string Receiver, string Message) {
			MessageBox.Show(string.Format("Send [{0}] Complete!", Message), Receiver, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
		}

		private void IrDA_ReceiveFileStart(string Sender, string FileName, int FileLength) {
			progressBar.Width = this.ClientSize.Width;
			progressBar.Value = 0;
			// Scales bytes by 1000 to keep the bar's range small: a 250000-byte file gives a
			// maximum of 250, and ReceiveFile divides progress the same way.
			progressBar.Maximum = FileLength / 1000;
			progressBar.Visible = true;
		}
		
		private void IrDA_ReceiveFile(string Sender, string FileName, int ProgressValue) {
			progressBar.Value = ProgressValue / 1000;
		}

		private void IrDA_ReceiveFileComplete(string Sender, string FileName) {
			progressBar.Visible = false;
			if (MessageBox.Show("Had received [" + FileName + "], open it now ? ", Sender, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
				this.Text = caption = _Caption + " : " + Path.GetFileNameWithoutExtension(FileName);
				Open(FileName);
			}
		}
		
		private void IrDA_ReceiveMessageComplete(string Sender, string Subject, string Message) {
			MessageBox.Show(Subject+"\r\n"+Message, Sender, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		
		#endregion event
	
		#region MenuItem Event

		private void menuItemTools_Popup(object sender, System.EventArgs e) {
			// The submenus are enabled only while a document with pages is open.
			bool en = _Reader.PageCount > 0;
			for (int i = 0; i < ((MenuItem)sender).MenuItems.Count; i++) {
				((MenuItem)sender).MenuItems[i].Enabled = en;
			}
		}
		
		private void menuItemExit_Click(object sender, System.EventArgs e) {
			IsClosed = true;
			this.Close();
		}
		#endregion 
	
		#region "ToolBar"

		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
			// The switch uses the button's image index: 0 is the down button and 1 the up button,
			// set in Ini_ToolBar.
			switch (e.Button.ImageIndex) {
				case 0 :
					Sub_PageDown();
					break;
				case 1 :
					Sub_PageUp();
					break;
			}
		}

		/// <summary>
		/// Moving down always makes up available; the down button's visibility follows the bool
		/// returned by PageDown. Sub_PageUp mirrors this.
		/// </summary>
		private void Sub_PageDown() {
			if (_Reader.PageCount > 0) {
				if (IsPocketPC) {
					toolBar.Buttons[1].Visible = true;
					toolBar.Buttons[0].Visible = _Reader.PageDown();
				} else {
					_Reader.PageDown();
				}
			}
		}

		private void Sub_PageUp() {
			if (_Reader.PageCount > 0) {
				if (IsPocketPC) {
					toolBar.Buttons[1].Visible = _Reader.PageUp();
					toolBar.Buttons[0].Visible = true;
				} else {
					_Reader.PageUp();
				}
			}
		}
		#endregion "ToolBar"

		#region "Sub"

		/// <summary>
		/// The Tools sub-item (0 phone, 1 web site, 2 mail) of the menu of the chosen language.
		/// </summary>
		private MenuItem Sub_ToolsItem(int Index) {
			switch (strLanCurrent) {
				case "zh-TW":
					return menuItemToolsCht.MenuItems[Index];
				case "zh-CN":
					return menuItemToolsChs.MenuItems[Index];
				default:
					return menuItemToolsEng.MenuItems[Index];
			}
		}

		/// <summary>
		/// Clears the submenu and fills it with one item per number, each calling Phone_Click. An
		/// empty array leaves the parent item disabled.
		/// </summary>
		private void Sub_RefreshPhone(string[] Phone) {
			MenuItem menuItemPhoneCall = Sub_ToolsItem(0);
			menuItemPhoneCall.MenuItems.Clear();
			menuItemPhoneCall.Enabled = (Phone.Length > 0);
			MenuItem mi;
			for (int i = 0; i < Phone.Length; i++) {
				mi = new MenuItem();
				mi.Text = Phone[i];
				mi.Click += new EventHandler(Phone_Click);
				menuItemPhoneCall.MenuItems.Add(mi);
			}
		}

		private void Sub_RefreshURL(string[] URL) {
			MenuItem menuItemBrowseWebSite = Sub_ToolsItem(1);
			menuItemBrowseWebSite.MenuItems.Clear();
			menuItemBrowseWebSite.Enabled = (URL.Length > 0);
			MenuItem mi;
			for (int i = 0; i < URL.Length; i++) {
				mi = new MenuItem();
				mi.Text = URL[i];
				mi.Click += new EventHandler(URL_Click);
				menuItemBrowseWebSite.MenuItems.Add(mi);
			}
		}

		private void Sub_RefreshMail(string[] Mail) {
			MenuItem menuItemSendEMail = Sub_ToolsItem(2);
			menuItemSendEMail.MenuItems.Clear();
			menuItemSendEMail.Enabled = (Mail.Length > 0);
			MenuItem mi;
			for (int i = 0; i < Mail.Length; i++) {
				mi = new MenuItem();
				mi.Text = Mail[i];
				mi.Click += new EventHandler(Mail_Click);
				menuItemSendEMail.MenuItems.Add(mi);
			}
		}
		
		#endregion

		#region "Ini"
        /// <summary>
        /// Button 0 goes down and button 1 goes up, matching the indexes used by Open, OnMouseUp
        /// and the page methods. Both start hidden until a page is shown.
        /// </summary>
        private void Ini_ToolBar() {
			toolBar = new System.Windows.Forms.ToolBar();
			toolBarButtonDown = new System.Windows.Forms.ToolBarButton();
			toolBarButtonUp = new System.Windows.Forms.ToolBarButton();

            toolBar.Buttons.Add(toolBarButtonDown);
            toolBar.Buttons.Add(toolBarButtonUp);
            toolBar.ImageList = imageList;
			toolBar.ButtonClick += new ToolBarButtonClickEventHandler(toolBar_ButtonClick);
			toolBarButtonDown.ImageIndex = 0;
			toolBarButtonDown.Visible = false;
			toolBarButtonUp.ImageIndex = 1;
			toolBarButtonUp.Visible = false;
            this.Controls.Add(toolBar);
		}
		#endregion		
    
        /// <summary>
        /// Builds the three language menus, the image list and the progress bar. Captions and
        /// layout come from the form's resources, and the two images are used in order as toolbar
        /// images 0 and 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBrowser));
            this.mainMenuEng = new System.Windows.Forms.MainMenu();
            this.menuItemExitEng = new System.Windows.Forms.MenuItem();
            this.menuItemToolsEng = new System.Windows.Forms.MenuItem();
            this.menuItemPhoneCallEng = new System.Windows.Forms.MenuItem();
            this.menuItemBrowseWebSiteEng = new System.Windows.Forms.MenuItem();
            this.menuItemSendEMailEng = new System.Windows.Forms.MenuItem();
            this.imageList = new System.Windows.Forms.ImageList();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.mainMenuCht = new System.Windows.Forms.MainMenu();
            this.menuItemExitCht = new System.Windows.Forms.MenuItem();
            this.menuItemToolsCht = new System.Windows.Forms.MenuItem();
            this.menuItemPhoneCallCht = new System.Windows.Forms.MenuItem();
            this.menuItemBrowseWebSiteCht = new System.Windows.Forms.MenuItem();
            this.menuItemSendEMailCht = new System.Windows.Forms.MenuItem();
            this.mainMenuChs = new System.Windows.Forms.MainMenu();
            this.menuItemExitChs = new System.Windows.Forms.MenuItem();
            this.menuItemToolsChs = new System.Windows.Forms.MenuItem();
            this.menuItemPhoneCallChs = new System.Windows.Forms.MenuItem();
            this.menuItemBrowseWebSiteChs = new System.Windows.Forms.MenuItem();
            this.menuItemSendEMailChs = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenuEng
            // 
            this.mainMenuEng.MenuItems.Add(this.menuItemExitEng);
            this.mainMenuEng.MenuItems.Add(this.menuItemToolsEng);
            // 
            // menuItemExitEng
            // 
            resources.ApplyResources(this.menuItemExitEng, "menuItemExitEng");
            this.menuItemExitEng.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItemToolsEng
            // 
            this.menuItemToolsEng.MenuItems.Add(this.menuItemPhoneCallEng);
            this.menuItemToolsEng.MenuItems.Add(this.menuItemBrowseWebSiteEng);
            this.menuItemToolsEng.MenuItems.Add(this.menuItemSendEMailEng);
            resources.ApplyResources(this.menuItemToolsEng, "menuItemToolsEng");
            this.menuItemToolsEng.Popup += new System.EventHandler(this.menuItemTools_Popup);
            // 
            // menuItemPhoneCallEng
            // 
            resources.ApplyResources(this.menuItemPhoneCallEng, "menuItemPhoneCallEng");
            this.menuItemPhoneCallEng.Click += new System.EventHandler(this.Phone_Click);
            // 
            // menuItemBrowseWebSiteEng
            // 
            resources.ApplyResources(this.menuItemBrowseWebSiteEng, "menuItemBrowseWebSiteEng");
            this.menuItemBrowseWebSiteEng.Click += new System.EventHandler(this.URL_Click);
            // 
            // menuItemSendEMailEng
            // 
            resources.ApplyResources(this.menuItemSendEMailEng, "menuItemSendEMailEng");
            this.menuItemSendEMailEng.Click += new System.EventHandler(this.Mail_Click);
            // 
            // imageList
            // 
            this.imageList.Images.Clear();
            this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // mainMenuCht
            // 
            this.mainMenuCht.MenuItems.Add(this.menuItemExitCht);
            this.mainMenuCht.MenuItems.Add(this.menuItemToolsCht);
            // 
            // menuItemExitCht
            // 
            resources.ApplyResources(this.menuItemExitCht, "menuItemExitCht");
            this.menuItemExitCht.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItemToolsCht
            // 
            this.menuItemToolsCht.MenuItems.Add(this.menuItemPhoneCallCht);
            this.menuItemToolsCht.MenuItems.Add(this.menuItemBrowseWebSiteCht);
            this.menuItemToolsCht.MenuItems.Add(this.menuItemSendEMailCht);
            resources.ApplyResources(this.menuItemToolsCht, "menuItemToolsCht");
            this.menuItemToolsCht.Popup += new System.EventHandler(this.menuItemTools_Popup);
            // 
            // menuItemPhoneCallCht
            // 
            resources.ApplyResources(this.menuItemPhoneCallCht, "menuItemPhoneCallCht");
            this.menuItemPhoneCallCht.Click += new System.EventHandler(this.Phone_Click);
            // 
            // menuItemBrowseWebSiteCht
            // 
            resources.ApplyResources(this.menuItemBrowseWebSiteCht, "menuItemBrowseWebSiteCht");
            this.menuItemBrowseWebSiteCht.Click += new System.EventHandler(this.URL_Click);
            // 
            // menuItemSendEMailCht
            // 
            resources.ApplyResources(this.menuItemSendEMailCht, "menuItemSendEMailCht");
            this.menuItemSendEMailCht.Click += new System.EventHandler(this.Mail_Click);
            // 
            // mainMenuChs
            // 
            this.mainMenuChs.MenuItems.Add(this.menuItemExitChs);
            this.mainMenuChs.MenuItems.Add(this.menuItemToolsChs);
            // 
            // menuItemExitChs
            // 
            resources.ApplyResources(this.menuItemExitChs, "menuItemExitChs");
            this.menuItemExitChs.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItemToolsChs
            // 
            this.menuItemToolsChs.MenuItems.Add(this.menuItemPhoneCallChs);
            this.menuItemToolsChs.MenuItems.Add(this.menuItemBrowseWebSiteChs);
            this.menuItemToolsChs.MenuItems.Add(this.menuItemSendEMailChs);
            resources.ApplyResources(this.menuItemToolsChs, "menuItemToolsChs");
            this.menuItemToolsChs.Popup += new System.EventHandler(this.menuItemTools_Popup);
            // 
            // menuItemPhoneCallChs
            // 
            resources.ApplyResources(this.menuItemPhoneCallChs, "menuItemPhoneCallChs");
            // 
            // menuItemBrowseWebSiteChs
            // 
            resources.ApplyResources(this.menuItemBrowseWebSiteChs, "menuItemBrowseWebSiteChs");
            // 
            // menuItemSendEMailChs
            //  
            resources.ApplyResources(this.menuItemSendEMailChs, "menuItemSendEMailChs");
            // 
            // FormBrowser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.progressBar);
            this.MinimizeBox = false;
            this.Name = "FormBrowser";
            this.ResumeLayout(false);

        }

	}
}
