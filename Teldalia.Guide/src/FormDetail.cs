/*
 * Shows one site record in a detail form. SetData paints the record's fields onto an off-screen
 * bitmap and remembers where the phone, web and e-mail lines landed. When a matching MFF file is
 * found, SetData hands the display to a Publicity object through OpenMMF. OnPaint stretches either
 * the bitmap or the Publicity drawing over the client area and rewrites the title, while the
 * mouse, key and toolbar handlers turn taps into calls, browser or mail launches, or page turns.
 * Results go back to the caller through DialogResult: OK when the mouse helper reports IsCircle,
 * No for Back or Return, Retry for Goto and Abort for a confirmed removal. Set the static
 * strLanCurrent before the form loads, because OnLoad uses it to pick one of three parallel menus.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using Teldalia.Forms;
using Teldalia.Mobile;

namespace Teldalia.Guide
{
	/// <summary>
	/// Detail form of a site.
	/// </summary>
	public class FormDetail : Form
	{
		/// <summary>
		/// The constructor overwrites this default from the registry, and only a Pocket PC gets the
		/// paging toolbar.
		/// </summary>
		public bool IsPocketPC = true;

		/// <summary>
		/// Shared by every instance and read only in OnLoad. "en-US", "zh-TW" and "zh-CN" pick a
		/// menu, and any other value falls back to English.
		/// </summary>
		public static string strLanCurrent;

		/**************一般函數區**************/
		private int _LockPage = -1;
		/// <summary>
		/// Title restored by OnActivated after OnDeactivate has blanked it.
		/// </summary>
		private string caption = "Teldalia";
		/// <summary>
		/// True while the form is active. Sub_Note and OnClosing clear it, and only then does
		/// OnDeactivate blank the title, so the title disappears while the memo dialog covers this
		/// form.
		/// </summary>
		private bool OnWorking = false;
		private int _ImgIdx = 0 ;
		private bool _IsStart = false;
		private bool _IsFavorite = false;
		private bool _IsRemove = false;
		private bool _IsShowCode = false;
		/// <summary>
		/// Chooses between bitmap mode and Publicity mode for painting and input. OpenMMF sets it,
		/// and every SetData call clears it first.
		/// </summary>
		private bool _IsMMF = false;
		/// <summary>
		/// Pairs OnMouseDown with OnMouseUp, so a release that did not start on this form is
		/// ignored.
		/// </summary>
		private bool _MouseDown = false;
		private string _Caption = "Teldalia";
		private string _SubCaption = "";
		private string _MapPath = "";
		private string _MffPath = "";
		private string _Phone = "";
		private string _Email = "";
		private string _URL = "";
		private string _Relation = "";
		private string _Wave = "";
		/// <summary>
		/// Key used by Sub_Note to look up this site's memo record.
		/// </summary>
		private string _IndexKey = "";
		private string _Code = "";
		private string _Name = "";
		/// <summary>
		/// Stays null until OpenMMF runs. Every use is reached only after _IsMMF is set.
		/// </summary>
		private Publicity _Publicity = null;
		/// <summary>
		/// Receives every down, move and up position. Its IsCircle, IsDown and IsUp results are
		/// read after SetMouseUp.
		/// </summary>
		private Teldalia.Mobile.Mouse _Mouse = null;
		/// <summary>
		/// Rectangle.Empty makes Contains false, so a tap there does nothing. OpenMMF empties all
		/// three, which leaves tap handling in Publicity mode to Publicity.Click.
		/// </summary>
		private Rectangle _PhoneRectangle = Rectangle.Empty;
		private Rectangle _EmailRectangle = Rectangle.Empty;
		private Rectangle _URLRectangle = Rectangle.Empty;
		private Image _BackGround = null;
		/// <summary>
		/// Bitmap owned by this form. SetData disposes it and replaces it on each call, and Dispose
		/// releases it.
		/// </summary>
		private Image _Image = null;
		/// <summary>
		/// ImgBOF and ImgEOF reach Publicity only when OpenMMF copies them, so setting them later
		/// does not affect an open Publicity.
		/// </summary>
		private Image _ImgBOF = null;
		private Image _ImgEOF = null;
		private Image _Stamp = null;
		/// <summary>
		/// Created on the first Sub_Note call, reused afterwards and disposed with the form.
		/// </summary>
		private Teldalia.Forms.FormMemo frmMemo = null;

		/// <summary>
		/// Three parallel menu sets, one per language. SetData and Sub_EnableMenuItem enable the
		/// phone, web and e-mail items in all three together.
		/// </summary>
		private MainMenu mainMenuEng;
		private MenuItem menuItemBackEng;
		public MenuItem menuItemToolsEng;
		private MenuItem menuItemPhoneEng;
		private MenuItem menuItemURLEng;
		private MenuItem menuItemEmailEng;
		private MenuItem menuItem4;
		private MenuItem menuItemFavoriteEng;
		private MenuItem menuItemSetAsStartEng;
		private MenuItem menuItem7;
		private ToolBar toolBar;
		private ImageList imageList;
		private ToolBarButton toolBarButton1;
		private ToolBarButton toolBarButton2;
		private MenuItem menuItemGotoEng;
		private MenuItem menuItemDeleteEng;
		private MainMenu mainMenuCht;
		private MenuItem menuItemBackCht;
		public MenuItem menuItemToolsCht;
		private MenuItem menuItemPhoneCht;
		private MenuItem menuItemURLCht;
		private MenuItem menuItemEmailCht;
		private MenuItem menuItem8;
		private MenuItem menuItemFavoriteCht;
		private MenuItem menuItemSetAsStartCht;
		private MenuItem menuItemDeleteCht;
		private MenuItem menuItemGotoCht;
		private MenuItem menuItem13;
		private MenuItem menuItemNoteCht;
		private MainMenu mainMenuChs;
		private MenuItem menuItemBackChs;
		public MenuItem menuItemToolsChs;
		private MenuItem menuItemPhoneChs;
		private MenuItem menuItemURLChs;
		private MenuItem menuItemEmailChs;
		private MenuItem menuItem9;
		private MenuItem menuItemFavoriteChs;
		private MenuItem menuItemSetAsStartChs;
		private MenuItem menuItemDeleteChs;
		private MenuItem menuItemGotoChs;
		private MenuItem menuItem15;
		private MenuItem menuItemNoteChs;
		private MenuItem menuItemNoteEng;

		/// <summary>
		/// InitializeComponent has to run before Ini_ToolBar, because it creates the imageList the
		/// toolbar uses.
		/// </summary>
		public FormDetail( string Caption, string SubCaption )
		{
			_Caption = Caption;
			_SubCaption = SubCaption;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Any platform value other than "SmartPhone" counts as Pocket PC.
			IsPocketPC = (string)Teldalia.Mobile.Registry.GetValue("Platform","","") != "SmartPhone";
			if( IsPocketPC ) Ini_ToolBar();
			_Mouse = new Teldalia.Mobile.Mouse();
			this.Text = caption = Caption + ": " + SubCaption;
		}
		/// <summary>
		/// Initial Toolbar
		/// </summary>
		private void Ini_ToolBar()
		{
			this.toolBar = new ToolBar();
			this.toolBarButton1 = new ToolBarButton();
			this.toolBarButton2 = new ToolBarButton();
			this.toolBar.Buttons.Add(this.toolBarButton1);
			this.toolBar.Buttons.Add(this.toolBarButton2);
			this.toolBar.ImageList = this.imageList;

			this.toolBar.ButtonClick += new ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			
			this.toolBarButton1.ImageIndex = 0;
			this.toolBarButton2.ImageIndex = 1;
			this.Controls.Add(toolBar);
		}

		/// <summary>
		/// Also disposes whatever image was assigned to BackGround, so a caller should not hand the
		/// same image to another owner. Stamp, ImageBOF and ImageEOF are not released here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( _BackGround != null )
				_BackGround.Dispose();
			if( _Image != null )
				_Image.Dispose();
			if( frmMemo != null )
				frmMemo.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// To Cancel Enterdown On This Form
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			this.Capture = true; this.Capture = false;
			// Copies the chosen language into FormMemo's static field, so a memo opened from this
			// form uses the same language.
			switch( strLanCurrent )
			{
				case "en-US":
					this.Menu = this.mainMenuEng;
					FormMemo.strLanCurrent = "en-US";
					break;
				case "zh-TW":
					this.Menu = this.mainMenuCht;
					FormMemo.strLanCurrent = "zh-TW";
					break;
				case "zh-CN":
					this.Menu = this.mainMenuChs;
					FormMemo.strLanCurrent = "zh-CN";
					break;
				default:
					this.Menu = this.mainMenuEng;
					FormMemo.strLanCurrent = "en-US";
					break;
			}
			base.OnLoad (e);
		}

		protected override void OnActivated(EventArgs e)
		{
			// Marks the form as in use again, which keeps its title on the next ordinary
			// deactivation.
			OnWorking = true;
			if( this.Text == "" )
				this.Text = caption;
			base.OnActivated (e);
		}
	
		protected override void OnDeactivate(EventArgs e)
		{
			if( !OnWorking )
				this.Text = "";
			base.OnDeactivate (e);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Lets OnDeactivate blank the title while the form goes away.
			OnWorking = false;
			base.OnClosing (e);
		}
		/// <summary>
		/// Paint This Form
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Both branches rewrite the title before drawing and scale the whole source image into
			// ClientRectangle. _Image is sized to the form's Width and Height, not its client
			// size. If drawing throws, for example because no SetData has run and _Image is null,
			// the method returns without calling base.OnPaint.
			if( _IsMMF )
			{
				this.Sub_SetFormText();
				try
				{
					e.Graphics.DrawImage( this._Publicity.Drawing, 
						this.ClientRectangle,
						new Rectangle(0,0,_Publicity.Drawing.Width, _Publicity.Drawing.Height), 
						GraphicsUnit.Pixel );
				}
				catch{ return; }
			}
			else
			{
				this.Sub_SetFormText();
				try
				{
					e.Graphics.DrawImage(_Image, 
						this.ClientRectangle,
						new Rectangle(0,0,_Image.Width, _Image.Height), 
						GraphicsUnit.Pixel );
				}
				catch{ return; }
			}
			base.OnPaint (e);
		}
		/// <summary>
		/// MouseDown In This Window
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The action fires on press, not release. In Publicity mode, Publicity.Click gets the
			// first chance and consumes the tap when it returns true. After that the phone, web
			// and e-mail rectangles are tested in that order, and anything else goes to the base
			// handler.
			this._MouseDown = true;
			_Mouse.SetMouseDown(e.X, e.Y);
			if( _IsMMF && _Publicity.Click(e.X,e.Y) ) return;
			if( _PhoneRectangle.Contains(e.X,e.Y) )					// Phone
			{
				Teldalia.Mobile.Phone.Call(Phone,true);
			}
			else if( _URLRectangle.Contains(e.X,e.Y) )				// WWW
			{
				try{ Shell.CreateProcess("iexplore.exe", this.URL, null); }
				catch{ MessageBox.Show("Can not Open " + this.URL + ".htm !"); }
			}
			else if( _EmailRectangle.Contains(e.X,e.Y) )			// Email
			{
				// Only the address comes from data, and Sub_SafeArg strips it of quotes. The
				// subject and body are fixed text.
				Shell.CreateProcess("tmail.exe", string.Format(@"-to ""{0}"" -subject ""{1}"" -body ""{2}""",
					Sub_SafeArg(_Email),"消費者回函: ","敬啟者, 您好:"), null);
			}
			else
			{
				base.OnMouseDown (e);
			}
		}
		/// <summary>
		/// MouseUp In This Window
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A press and release both recorded on this form are needed before any result is
			// decided.
			if( !_MouseDown ) return;
			_MouseDown = false;
			_Mouse.SetMouseUp(e.X, e.Y);
			// Setting DialogResult ends the form with OK. Neither this branch nor bitmap mode
			// reaches base.OnMouseUp.
			if( this._Mouse.IsCircle ) // Exit this Form skip code.
			{
				DialogResult = DialogResult.OK;
			}
			else
			{
				if( !this._IsMMF ) return;
				// The page turns according to the direction the mouse helper reports. Afterwards
				// the menus are refreshed from Publicity and a repaint updates the page counter in
				// the title.
				if( this._Mouse.IsDown )
				{
					this._Publicity.NextPage();			// NextPage
				}
				else if( this._Mouse.IsUp )
				{
					this._Publicity.PreviousPage();		// PreviousPage
				}
				Sub_EnableMenuItem();
				this.Invalidate();
				base.OnMouseUp (e);
			}
		}
		/// <summary>
		/// MouseMove In This Window
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			_Mouse.SetMouseMove(e.X, e.Y);
			base.OnMouseMove (e);
		}
		/// <summary>
		/// KeyDown in This Window
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Outside Publicity mode no key is handled here, and the base handler is skipped as
			// well.
			if( !_IsMMF ) return;
			e.Handled = true;
			switch( e.KeyData )
			{
				// Return closes the form with No, the same result as the Back menu item.
				case Keys.Return:
					this.DialogResult = DialogResult.No;
					return;
				case Keys.Right: case Keys.Down:	// Next Page
					this._Publicity.NextPage();
					break;
				case Keys.Left: case Keys.Up:		// Previous Page
					this._Publicity.PreviousPage();
					break;
				// Unlisted keys are passed on unhandled, but the menu refresh and repaint below
				// still run for them.
				default:
					e.Handled = false;
					break;	
			}
			this.Sub_EnableMenuItem();
			this.Invalidate();
			base.OnKeyDown(e);
		}
		//**************************************************************
		#region 屬性區, 宣告若未主動初始化時系統自動將其設為預設值.
		/// <summary>
		/// Get Or Set SubCaption of Form
		/// </summary>
		public string SubCaption
		{
			get{ return _SubCaption; }
			// Updates the title straight away, using the page counter when in Publicity mode.
			set{ _SubCaption = value; this.Sub_SetFormText(); }
		}
		/// <summary>
		/// Get Or Set Map Path
		/// </summary>
		public string MapPath
		{
			// Defaults lazily to the folder of the running assembly with a trailing backslash.
			// Every read also refreshes _MffPath to that folder's "MFF" subfolder, while the
			// setter leaves _MffPath alone. SetData reads the _MapPath field, not this getter, so
			// set or read MapPath first, or the SND and MFF paths end up relative.
			get
			{
				if( _MapPath == "" )
					_MapPath = System.IO.Path.GetDirectoryName(
						Assembly.GetExecutingAssembly().Location) + "\\";
				_MffPath = System.IO.Path.Combine(_MapPath,"MFF");
				return _MapPath;
			}
			set{ _MapPath = value; }
		}
		/// <summary>
		/// Get Or Set Wave File
		/// </summary>
		public string Wave
		{
			get{ return _Wave; }
			set{ _Wave = value; }
		}
		/// <summary>
		/// Get Or Set Stamp
		/// </summary>
		public Image Stamp
		{
			get{ return this._Stamp; }
			set{ 
				// Kept so that a later OpenMMF passes it on. It is also forwarded at once to a
				// Publicity that is already open.
				this._Stamp = value;
				if( this._IsMMF ) this._Publicity.Stamp = value;
			}
		}
		/// <summary>
		/// Get Or Set ImageBOF
		/// </summary>
		public Image ImageBOF
		{
			get{ return this._ImgBOF; }
			set	{ this._ImgBOF = value;	}
		}
		/// <summary>
		/// Get Or Set ImageEOF
		/// </summary>
		public Image ImageEOF
		{
			get{ return this._ImgEOF; }
			set{ this._ImgEOF = value; }
		}
		/// <summary>
		/// Get Or Set ImageIndex
		/// </summary>
		public int ImageIndex
		{
			get{ return this._ImgIdx; }
			set{ this._ImgIdx = value;   }
		}
		/// <summary>
		/// Get or Set Index Key
		/// </summary>
		public string IndexKey
		{
			get{ return this._IndexKey; }
			set{ this._IndexKey = value; }
		}
		/// <summary>
		/// Get or Set Name
		/// </summary>
		public string Name
		{
			get{ return this._Name; }
			set{ this._Name = value; }
		}
		/// <summary>
		/// Get or Set Code
		/// </summary>
		public string Code
		{
			get{ return this._Code; }
			set{ this._Code = value; }
		}
		/// <summary>
		/// Get Or Set Phone
		/// </summary>
		public string Phone
		{
			get{ return this._Phone; }
			set{ this._Phone = value; }
		}
		/// <summary>
		/// Get or Set Email
		/// </summary>
		public string Email
		{
			get{ return this._Email; }
			set{ this._Email = value; }
		}
		/// <summary>
		/// Get Or Set URL
		/// </summary>
		public string URL
		{
			get{ return this._URL; }
			set{ this._URL = value == "" ? "" : "http://" + value.ToLower().Replace(@"http:\\","").Replace(@"http://","").Replace(@"http:",""); }
		}
		/// <summary>
		/// Get Or Set Phone Rectangle
		/// </summary>
		public Rectangle PhoneRectangle
		{
			get{ return this._PhoneRectangle; }
			set{ this._PhoneRectangle = value; }
		}
		/// <summary>
		/// Get Or Set Email Rectangle
		/// </summary>
		public Rectangle EmailRectangle
		{
			get{ return this._EmailRectangle; }
			set{ this._EmailRectangle = value; }
		}
		/// <summary>
		/// Get Or Set URL Rectangle
		/// </summary>
		public Rectangle URLRectangle
		{
			get{ return this._URLRectangle; }
			set{ this._URLRectangle = value; }
		}
		/// <summary>
		/// Get Or Set BackGround Image
		/// </summary>
		public Image BackGround
		{
			get{ return this._BackGround; }
			set{ this._BackGround = value; }
		}
		/// <summary>
		/// Get Or On Or Off ShowCode
		/// </summary>
		public bool ShowCode
		{
			get{ return this._IsShowCode; }
			set{ this._IsShowCode = value; }
		}
		/// <summary>
		/// Get Or On Or Off Is this Start Point
		/// </summary>
		public bool IsStart
		{
			get{ return this._IsStart; }
			set{ this._IsStart = value; }
		}
		/// <summary>
		/// Get Or On Or Off Is this Remove
		/// </summary>
		public bool IsRemove
		{
			get{ return this._IsRemove; }
			set{ this._IsRemove=value; }
		}
		/// <summary>
		/// Get Or On Or Off Is this Favorite Point
		/// </summary>
		public bool IsFavorite
		{
			get{ return this._IsFavorite; }
			set
			{ 
				this._IsFavorite = value; 
				this.menuItemFavoriteEng.Text = (this._IsFavorite) ? "Remove from favorite" : "Add to favorite";
			}
		}
		/// <summary>
		/// Get Or Set Lock Page Index
		/// </summary>
		public int LockPage
		{
			get{ return this._LockPage; }
			set{ 
				this._LockPage = value; 
				// Also applied to an open Publicity, so a page lock takes effect without reopening
				// the file.
				if( this._IsMMF )
					this._Publicity.LockPage = value;
			}
		}
		/// <summary>
		/// Menu Item Goto Enable or Disable
		/// </summary>
		public bool Goto
		{
			get{ return this.menuItemGotoEng.Enabled; }
			set{ this.menuItemGotoEng.Enabled = value; }
		}
		#endregion
		//**************************************************************
		/// <summary>
		/// Play Sound
		/// </summary>
		public void PlaySound()
		{
			// Plays nothing, silently, when the path built by SetData does not exist, including
			// when it is empty.
			if( File.Exists(this._Wave) )
			{
				Sound.Play(this._Wave);
			}
		}
		/// <summary>
		/// Play Sound
		/// </summary>
		public void PlaySound(string WaveFile)
		{
			if( File.Exists(WaveFile) )
			{
				Sound.Play(WaveFile);
			}
		}
		#region 設定資料區
		/// <summary>
		/// Show a data row on this form.
		/// </summary>
		/// <param name="Data">Data row</param>
		/// <param name="IsFavorite">Is favorite</param>
		/// <param name="IsStart">Is start point</param>
		public void SetData(object[] Data, bool IsFavorite, bool IsStart)
		{
			// Reuses the background last assigned through BackGround.
			this.SetData(Data, IsFavorite, IsStart, this._BackGround);
		}
		/// <summary>
		/// Show a data row on this form.
		/// </summary>
		/// <param name="Data">Data row</param>
		/// <param name="Name">Name</param>
		/// <param name="Code">Code</param>
		/// <param name="ImageIndex">Image index</param>
		/// <param name="IsFavorite">Is favorite</param>
		/// <param name="IsStart">Is start point</param>
		/// <param name="BackGround">Background image</param>
		public void SetData(string[] Data, string Name, string Code, int ImageIndex, bool IsFavorite, bool IsStart, Image BackGround)
		{
			// A null row leaves the form exactly as it was. Name, Code and ImageIndex come from
			// the parameters, not from the row.
			if(Data == null ) return;
			this.IsFavorite = IsFavorite;
			this.IsStart = IsStart;
			this.IsRemove = false;
			this._IsMMF = false;
			if( _Image != null )
				_Image.Dispose();
			// Each call builds a fresh bitmap and disposes the old one. Y then starts at 10, and
			// each drawn line adds the height of the rectangle Sub_DrawString returns.
			this._Image = new Bitmap(this.Width,this.Height);
			Graphics G = Graphics.FromImage(_Image);
			try
			{
				if( BackGround == null )
				{
					G.Clear(Color.White);
				}
				else
				{
					// Copies the background region at ClientRectangle to the same place without
					// scaling.
					G.DrawImage(BackGround,this.ClientRectangle,this.ClientRectangle,GraphicsUnit.Pixel);
				}
				int Y = 10;
				string strText = "";
				Font font = new Font(this.Font.Name,11,FontStyle.Bold);
				this._ImgIdx = ImageIndex;
				this._Code = Code;
				this._Name = Name;
				this.Text = this._Name;
				if( (_Name != "") && (Code != "") )
				{
					Y += Sub_DrawString(G, 10, Y,
						string.Format("{0}",Code), 
						font,Color.Black).Height;
				}
				// 負責人
				strText = Data[14].ToString();
				strText = strText.Trim();
				string str = strText;
				// A contact equal to the site name is skipped. The second contact is also skipped
				// when it repeats the first: with columns 14 and 15 both "Lee", only one line is
				// drawn.
				if( (strText!="") && (strText!=Name) )
				{
					Y += Sub_DrawString(G, 15, Y, strText, 
						new Font("Tahoma",9,FontStyle.Bold),Color.Blue).Height;
				}
				// 大專推廣負責人
				strText = Data[15].ToString();
				strText = strText.Trim();
				if( (strText!="") && (strText!=Name) && (strText!=str) )
				{
					Y += Sub_DrawString(G, 15, Y, strText, 
						new Font("Tahoma",9,FontStyle.Regular),Color.Blue).Height;
				}
				// 聯絡電話
				strText = Data[17].ToString();
				strText = strText.Trim();
				if( strText != "" )
				{
					// Stores the drawn rectangle as the tap target and enables the phone item in
					// all three menus. An empty phone clears both, so a tap there falls through to
					// the base handler.
					this.Phone = strText;
					PhoneRectangle = Sub_DrawString(G, 15, Y, this.Phone, 
						new Font("Tahoma",9,FontStyle.Underline),Color.Purple);
					this.menuItemPhoneEng.Enabled = this.menuItemPhoneCht.Enabled = this.menuItemPhoneChs.Enabled = true;
					Y += PhoneRectangle.Height;
				}
				else
				{
					this.Phone = "";
					this.PhoneRectangle = Rectangle.Empty;
					this.menuItemPhoneEng.Enabled = this.menuItemPhoneCht.Enabled = this.menuItemPhoneChs.Enabled = false;
				}
				// 傳真
				strText = Data[16].ToString();
				strText = strText.Trim();
				if( strText != "" )
				{
					Y += Sub_DrawString(G, 15, Y, strText, 
						new Font("Tahoma",9,FontStyle.Regular),Color.Blue).Height;
				}
				// WWW
				strText = Data[19].ToString().ToLower();
				strText = strText.Trim();
				if( strText != "" )
				{
					this.URL = strText;
					this.URLRectangle = Sub_DrawString(G, 15, Y, strText, 
						new Font("Tahoma",9,FontStyle.Underline),Color.Purple);
					this.menuItemURLEng.Enabled = this.menuItemURLCht.Enabled = this.menuItemURLChs.Enabled = true;
					Y += URLRectangle.Height;
				}
				else
				{
					this.URL = "";
					this.URLRectangle = Rectangle.Empty;
					this.menuItemURLEng.Enabled = this.menuItemURLCht.Enabled = this.menuItemURLChs.Enabled = false; 
				}
				// E-Mail
				strText = Data[20].ToString();
				strText = strText.Trim();
				if( strText != "" ) 
				{
					this.Email = strText;
					this.EmailRectangle = Sub_DrawString(G, 15, Y, this.Email, 
						new Font("Tahoma",9,FontStyle.Underline),Color.Purple);
					Y += EmailRectangle.Height;
					this.menuItemEmailEng.Enabled = this.menuItemEmailCht.Enabled = this.menuItemEmailChs.Enabled = true;
				}
				else
				{
					this.Email = "";
					this.EmailRectangle = Rectangle.Empty;
					this.menuItemEmailEng.Enabled = this.menuItemEmailCht.Enabled = this.menuItemEmailChs.Enabled = false;
				}
				try
				{
					#region 音效檔處理
					// Lowercases the template before substituting the name. Example: "%1%.snd"
					// with name "Park" becomes "Park.snd", then "Park", giving
					// MapPath\SND\Park.SND. A missing column leaves the path empty.
					_Wave = Data[21].ToString();
					if( _Wave != "" )
					{
						_Wave = Path.Combine(Path.Combine(_MapPath,"SND"),
							_Wave.ToLower().Replace("%1%",_Name).Replace(".snd","")+".SND");
					}
					#endregion
				}
				catch{ _Wave = ""; }
				try
				{
					// MMF備註
					strText = Data[22].ToString();
					strText = strText.Trim();
					// Adds a 6-pixel gap before the note, even when the note is empty.
					Y += 6;
					if( strText != "" )
					{
						Y += Sub_DrawString(G, 15, Y, strText, 
							new Font("Tahoma",9,FontStyle.Regular),Color.Blue).Height;
					}
				}
				catch{}
				_IsMMF = false;
				// When column 13 is empty, the lookup tries MFF\<Code with spaces removed>.MFF, so
				// code "A 12" gives "A12.MFF", and clears _Relation if the file is absent. When
				// column 13 is set, "%1%" becomes the name and ".MFF" is removed and appended
				// again. Either way OpenMMF runs only if the file exists.
				this._Relation = Data[13].ToString().Trim();
				if( this._MffPath == "" ) this._MffPath = Path.Combine(this._MapPath,"MFF");
				if( this._Relation == "" )
				{
					this._Relation = Path.Combine(this._MffPath,
						string.Format("{0}.MFF",this._Code.Trim().Replace(" ","")));
					if( File.Exists(this._Relation) )
					{
						this.OpenMMF(this._Relation);
					}
					else
					{
						this._Relation = "";
					}
				}
				else
				{
					this._Relation = Path.Combine(this._MffPath,
						_Relation.Replace("%1%",Name).Replace(".MFF","")+".MFF");
					if( File.Exists(this._Relation) )
					{
						this.OpenMMF(this._Relation);
					}
				}
				G.Dispose();
			}
			finally
			{
				if( G != null ) G.Dispose();
			}
		}
		/// <summary>
		/// Show a data row on this form.
		/// </summary>
		/// <param name="Data">Data row</param>
		/// <param name="IsFavorite">Is favorite</param>
		/// <param name="IsStart">Is start point</param>
		/// <param name="BackGround">Background image</param>
		public void SetData(object[] Data, bool IsFavorite, bool IsStart, Image BackGround)
		{
			// Unlike the string overload, this one takes the name, code and image index from
			// columns 6 to 8. Column 8 must hold a boxed int or the cast throws, and no column
			// read here is guarded, so the row needs at least 23 entries.
			if( Data == null ) return;
			this.IsFavorite = IsFavorite;
			this.IsStart = IsStart;
			this.IsRemove = false;
			this._IsMMF = false;
			if( _Image != null ) _Image.Dispose();
			_Image = new Bitmap(this.Width,this.Height);
			Graphics G = Graphics.FromImage(_Image);
			try
			{
				if(BackGround == null )
				{
					G.Clear(Color.White);
				}
				else
				{
					G.DrawImage(BackGround,this.ClientRectangle,this.ClientRectangle,GraphicsUnit.Pixel);
				}
				int Y = 10;
				string strText = "";
				Font font = new Font(this.Font.Name,11,FontStyle.Bold);
				this._ImgIdx = (int)Data[8];
				strText = Data[7].ToString().Trim();
				this._Code = strText;
				font = new Font("Tahoma",11,FontStyle.Bold);
				this._Name = Data[6].ToString().Trim();
				this.Text = this._Name;
				if( (_Name!="") && (_Code!="") )
				{
					Y += Sub_DrawString(G, 10, Y,
						string.Format("{0}",_Code),
						font, Color.Black).Height;
				}
				// 負責人
				strText = Data[14].ToString();
				strText = strText.Trim();
				string str = strText;
				if( (strText!="") && (strText!=_Name) )
				{
					Y += Sub_DrawString(G, 15, Y, strText, 
						new Font("Tahoma",9,FontStyle.Bold),Color.Blue).Height;
				}
				// 大專推廣負責人
				strText = Data[15].ToString();
				strText = strText.Trim();
				if( (strText!="") && (strText!=_Name) && (strText!=str) )
				{
					Y += Sub_DrawString(G, 15, Y, strText, 
						new Font("Tahoma",9,FontStyle.Regular),Color.Blue).Height;
				}
				// 聯絡電話
				strText = Data[17].ToString();
				strText = strText.Trim();
				if( strText != "" ) 
				{
					this.Phone = strText;
					PhoneRectangle = Sub_DrawString(G, 15, Y, this.Phone, 
						new Font("Tahoma",9,FontStyle.Underline),Color.Purple);
					this.menuItemPhoneEng.Enabled = this.menuItemPhoneCht.Enabled = this.menuItemPhoneChs.Enabled = true;
					Y += PhoneRectangle.Height;
				}
				else
				{
					this.Phone = "";
					this.PhoneRectangle = Rectangle.Empty;
					this.menuItemPhoneEng.Enabled = this.menuItemPhoneCht.Enabled = this.menuItemPhoneChs.Enabled = false; 
				}
				// 傳真
				strText = Data[16].ToString();
				strText = strText.Trim();
				if( strText != "" )
				{
					Y += Sub_DrawString(G, 15, Y, strText, 
						new Font("Tahoma",9,FontStyle.Regular),Color.Blue).Height;
				}
				// WWW
				strText = Data[19].ToString().ToLower();
				strText = strText.Trim();
				if( strText != "" )
				{
					this.URL = strText;
					this.URLRectangle = Sub_DrawString(G, 15, Y, strText, 
						new Font("Tahoma",9,FontStyle.Underline),Color.Purple);
					this.menuItemURLEng.Enabled = this.menuItemURLCht.Enabled = this.menuItemURLChs.Enabled = true;
					Y += URLRectangle.Height;
				}
				else
				{
					this.URL = "";
					this.URLRectangle = Rectangle.Empty;
					this.menuItemURLEng.Enabled = this.menuItemURLCht.Enabled = this.menuItemURLChs.Enabled = false; 
				}
				// E-Mail
				strText = Data[20].ToString();
				strText = strText.Trim();
				if( strText != "" )
				{
					this.Email = strText;
					this.EmailRectangle = Sub_DrawString(G, 15, Y, this.Email, 
						new Font("Tahoma",9,FontStyle.Underline),Color.Purple);
					Y += EmailRectangle.Height;
					this.menuItemEmailEng.Enabled = this.menuItemEmailCht.Enabled = this.menuItemEmailChs.Enabled = true;
				}
				else
				{
					this.Email = "";
					this.EmailRectangle = Rectangle.Empty;
					this.menuItemEmailEng.Enabled = this.menuItemEmailCht.Enabled = this.menuItemEmailChs.Enabled = false; 
				}
				#region 音效檔處理
				_Wave = Data[21].ToString();
				if( _Wave != "" )
				{
					_Wave = Path.Combine(Path.Combine(_MapPath,"SND"),
						_Wave.ToLower().Replace("%1%",_Name).Replace(".snd","")+".SND");
				}
				#endregion
				// MMF備註
				strText = Data[22].ToString();
				strText = strText.Trim();
				Y += 6;
				if( strText != "" ) 
				{
					Y += Sub_DrawString(G, 15, Y, strText, 
						new Font("Tahoma",9,FontStyle.Regular),Color.Blue).Height;
				}
				_IsMMF = false;
				this._Relation = Data[13].ToString().Trim();
				if( this._MffPath == "" ) this._MffPath = Path.Combine(this._MapPath,"MFF");
				if( this._Relation == "" )
				{
					this._Relation = Path.Combine(this._MffPath,string.Format("{0}.MFF",this._Code.Trim().Replace(" ","")));
					if( File.Exists(this._Relation) )
					{
						this.OpenMMF(this._Relation);
					}
					else
					{
						this._Relation = "";
					}
				}
				else
				{
					this._Relation = Path.Combine(this._MffPath,_Relation.Replace("%1%",_Name).Replace(".MFF","")+".MFF");
					if( File.Exists(this._Relation) )
					{
						this.OpenMMF(this._Relation);
					}
				}
				G.Dispose();
			}
			finally
			{
				if( G != null ) G.Dispose();
			}
		}
		#endregion
		/// <summary>
		/// Copies the page-end images, lock and stamp into the new Publicity before Open. It clears
		/// the bitmap-mode tap rectangles, then refreshes the menus after Open so they reflect
		/// Publicity's contact fields once the file is open.
		/// </summary>
		public void OpenMMF(string MMF)
		{
			_IsMMF = true;
			_PhoneRectangle = Rectangle.Empty;
			_EmailRectangle = Rectangle.Empty;
			_URLRectangle = Rectangle.Empty;
			_Publicity = new Publicity();
			_Publicity.ImageEOF = _ImgEOF;
			_Publicity.ImageBOF = _ImgBOF;
			_Publicity.LockPage = _LockPage;
			_Publicity.Stamp = this._Stamp;
			_Publicity.Open(MMF);
			Sub_EnableMenuItem();
		}
		/// <summary>
		/// Shows a 1-based page counter only when unlocked. With CurrentPage 0, PageCount 5,
		/// caption "Guide" and subcaption "Food", the title is "Guide: 1/5 Food". Otherwise it is
		/// "Guide: Food".
		/// </summary>
		private void Sub_SetFormText()
		{
			if( _IsMMF && this._LockPage < 0 )
			{
				this.Text = this._Caption + 
					string.Format(": {0}/{1} ",_Publicity.CurrentPage+1, _Publicity.PageCount)
					+ this._SubCaption;
			}
			else
			{
				this.Text = this._Caption + ": " + _SubCaption;
			}
		}
		private Rectangle Sub_DrawString(Graphics G, int X, int Y, string text,
			Font font, Color FontColor)
		{
			// Text is laid out within the form width minus 20 pixels, so the form must be wider
			// than 20 pixels for the division below.
			int W = this.Width-20;
			Size SZ = G.MeasureString(text,font).ToSize();
			// Too wide a line is given an estimated wrapped height. With width 240, W is 220, and
			// text measuring 448x14 pads to 450x16. That gives 450/220+1 = 3 lines of 18 pixels
			// plus 1, which is 55. The returned rectangle is 59 high and always W wide, so tap
			// targets span the whole row.
			SZ = new Size(SZ.Width+2, SZ.Height+2);
			if( SZ.Width > W )
			{
				SZ = new Size(W,
					((SZ.Width/W + 1)*(SZ.Height+2))+1);
			}
			Rectangle RC = new Rectangle(X,Y,W,SZ.Height+4);
			// The callers hand each line a font of its own, released with the brush once drawn.
			using (SolidBrush Brush = new SolidBrush(FontColor)) G.DrawString(text, font, Brush, RC);
			font.Dispose();
			return RC;
		}
		/// <summary>
		/// The memo form is built once. Its file is MapPath\&lt;Caption&gt;.RCD and its category
		/// list is fixed to the subcaption current at that time.
		/// </summary>
		private void Sub_Note()
		{
			if( frmMemo == null )
			{
				frmMemo = new FormMemo(_Caption, _SubCaption);
				frmMemo.Open(Path.Combine(this.MapPath,_Caption + ".RCD"));
				frmMemo.SetCategory(new string[]{this._SubCaption});
				frmMemo.SetEnable(true,false,true,true);
			}
			// When IndexKey has no stored memo, the subject and image are prefilled from this
			// site.
			if( !frmMemo.Read(IndexKey) )
			{
				frmMemo.Subject = this._Name;
				frmMemo.ImageIndex = this._ImgIdx;
			}
			// Clearing OnWorking lets the title blank while the memo dialog is up, and OnActivated
			// restores it afterwards.
			this.OnWorking = false;
			frmMemo.ShowDialog();
		}
		/// <summary>
		/// Set Enable Or disable Menu Item
		/// </summary>
		private void Sub_EnableMenuItem()
		{
			// A value taken from the row always enables the item. Otherwise the item depends on
			// Publicity's matching field being non-empty, so this needs an opened Publicity.
			menuItemPhoneEng.Enabled = menuItemPhoneCht.Enabled = menuItemPhoneChs.Enabled = _Phone == "" ? (_Publicity.PhoneNumber.Length != 0) : true;
			menuItemEmailEng.Enabled = menuItemEmailCht.Enabled = menuItemEmailChs.Enabled = _Email == "" ? (_Publicity.EMail.Length != 0) : true;
			menuItemURLEng.Enabled = menuItemURLCht.Enabled = menuItemURLChs.Enabled = _URL == "" ? (_Publicity.URL.Length != 0) : true;
		}
		/// <summary>
		/// Keep a value from breaking out of its quoted process argument
		/// </summary>
		private static string Sub_SafeArg(string value)
		{
			// Null becomes "" and every double quote is removed, so an address such as a"b@x
			// becomes ab@x.
			return value == null ? "" : value.Replace("\"", "");
		}

		public void RemoveMenu()
		{
			// Removes the start-point item, the favorite item and the separator after Goto from
			// the English Tools menu.
			this.menuItemToolsEng.MenuItems.Remove( this.menuItemSetAsStartEng );
			this.menuItemToolsEng.MenuItems.Remove( this.menuItemFavoriteEng );
			this.menuItemToolsEng.MenuItems.Remove( this.menuItem7 );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDetail));
			this.mainMenuEng = new System.Windows.Forms.MainMenu();
			this.menuItemBackEng = new System.Windows.Forms.MenuItem();
			this.menuItemToolsEng = new System.Windows.Forms.MenuItem();
			this.menuItemPhoneEng = new System.Windows.Forms.MenuItem();
			this.menuItemURLEng = new System.Windows.Forms.MenuItem();
			this.menuItemEmailEng = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemFavoriteEng = new System.Windows.Forms.MenuItem();
			this.menuItemSetAsStartEng = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteEng = new System.Windows.Forms.MenuItem();
			this.menuItemGotoEng = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemNoteEng = new System.Windows.Forms.MenuItem();
			this.imageList = new System.Windows.Forms.ImageList();
			this.mainMenuCht = new System.Windows.Forms.MainMenu();
			this.menuItemBackCht = new System.Windows.Forms.MenuItem();
			this.menuItemToolsCht = new System.Windows.Forms.MenuItem();
			this.menuItemPhoneCht = new System.Windows.Forms.MenuItem();
			this.menuItemURLCht = new System.Windows.Forms.MenuItem();
			this.menuItemEmailCht = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemFavoriteCht = new System.Windows.Forms.MenuItem();
			this.menuItemSetAsStartCht = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteCht = new System.Windows.Forms.MenuItem();
			this.menuItemGotoCht = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItemNoteCht = new System.Windows.Forms.MenuItem();
			this.mainMenuChs = new System.Windows.Forms.MainMenu();
			this.menuItemBackChs = new System.Windows.Forms.MenuItem();
			this.menuItemToolsChs = new System.Windows.Forms.MenuItem();
			this.menuItemPhoneChs = new System.Windows.Forms.MenuItem();
			this.menuItemURLChs = new System.Windows.Forms.MenuItem();
			this.menuItemEmailChs = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItemFavoriteChs = new System.Windows.Forms.MenuItem();
			this.menuItemSetAsStartChs = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteChs = new System.Windows.Forms.MenuItem();
			this.menuItemGotoChs = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItemNoteChs = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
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
			this.menuItemToolsEng.MenuItems.Add(this.menuItemPhoneEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemURLEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemEmailEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItem4);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemFavoriteEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemSetAsStartEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemDeleteEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemGotoEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItem7);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemNoteEng);
			this.menuItemToolsEng.Text = "Tools";
			// 
			// menuItemPhoneEng
			// 
			this.menuItemPhoneEng.Text = "Phone Call...";
			this.menuItemPhoneEng.Click += new System.EventHandler(this.menuItemPhone_Click);
			// 
			// menuItemURLEng
			// 
			this.menuItemURLEng.Text = "Browse WWW...";
			this.menuItemURLEng.Click += new System.EventHandler(this.menuItemURL_Click);
			// 
			// menuItemEmailEng
			// 
			this.menuItemEmailEng.Text = "Send E-Mail...";
			this.menuItemEmailEng.Click += new System.EventHandler(this.menuItemEmail_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "-";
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
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// menuItemNoteEng
			// 
			this.menuItemNoteEng.Text = "Note...";
			this.menuItemNoteEng.Click += new System.EventHandler(this.menuItemNote_Click);
			// 
			// imageList
			// 
			this.imageList.Images.Clear();
			this.imageList.Images.Add((System.Drawing.Image)(resources.GetObject("resource")));
			this.imageList.Images.Add((System.Drawing.Image)(resources.GetObject("resource1")));
			this.imageList.Images.Add((System.Drawing.Image)(resources.GetObject("resource2")));
			this.imageList.Images.Add((System.Drawing.Image)(resources.GetObject("resource3")));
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
			this.menuItemToolsCht.MenuItems.Add(this.menuItemPhoneCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemURLCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemEmailCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItem8);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemFavoriteCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemSetAsStartCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemDeleteCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemGotoCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItem13);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemNoteCht);
			this.menuItemToolsCht.Text = "工具";
			// 
			// menuItemPhoneCht
			// 
			this.menuItemPhoneCht.Text = "撥打電話 ...";
			this.menuItemPhoneCht.Click += new System.EventHandler(this.menuItemPhone_Click);
			// 
			// menuItemURLCht
			// 
			this.menuItemURLCht.Text = "瀏覽網頁 ...";
			this.menuItemURLCht.Click += new System.EventHandler(this.menuItemURL_Click);
			// 
			// menuItemEmailCht
			// 
			this.menuItemEmailCht.Text = "寄發郵件 ...";
			this.menuItemEmailCht.Click += new System.EventHandler(this.menuItemEmail_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "-";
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
			// menuItem13
			// 
			this.menuItem13.Text = "-";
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
			this.menuItemToolsChs.MenuItems.Add(this.menuItemPhoneChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemURLChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemEmailChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItem9);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemFavoriteChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemSetAsStartChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemDeleteChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemGotoChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItem15);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemNoteChs);
			this.menuItemToolsChs.Text = "工具";
			// 
			// menuItemPhoneChs
			// 
			this.menuItemPhoneChs.Text = "拨打电话 ...";
			this.menuItemPhoneChs.Click += new System.EventHandler(this.menuItemPhone_Click);
			// 
			// menuItemURLChs
			// 
			this.menuItemURLChs.Text = "浏览网页 ...";
			this.menuItemURLChs.Click += new System.EventHandler(this.menuItemURL_Click);
			// 
			// menuItemEmailChs
			// 
			this.menuItemEmailChs.Text = "寄发邮件 ...";
			this.menuItemEmailChs.Click += new System.EventHandler(this.menuItemEmail_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Text = "-";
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
			// menuItem15
			// 
			this.menuItem15.Text = "-";
			// 
			// menuItemNoteChs
			// 
			this.menuItemNoteChs.Text = "笔记本";
			this.menuItemNoteChs.Click += new System.EventHandler(this.menuItemNote_Click);
			// 
			// FormDetail
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.MaximizeBox = false;
			this.Menu = this.mainMenuChs;
			this.MinimizeBox = false;
			this.Name = "FormDetail";
			this.Text = "FormDetail";
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		///	Telephone Call
		/// </summary>
		private void menuItemPhone_Click(object sender, System.EventArgs e)
		{
			// Uses the phone number taken from the data row.
			Teldalia.Mobile.Phone.Call(Phone,true);
		}
		/// <summary>
		/// Url
		/// </summary>
		private void menuItemURL_Click(object sender, System.EventArgs e)
		{
			try
			{
				Teldalia.Mobile.Shell.CreateProcess("iexplore.exe", this.URL, null);
			}
			catch{ System.Windows.Forms.MessageBox.Show("Can not Open " + this.URL + ".htm !"); }
		}
		/// <summary>
		/// Email
		/// </summary>
		private void menuItemEmail_Click(object sender, System.EventArgs e)
		{
			Shell.CreateProcess("tmail.exe", string.Format(@"-to ""{0}"" -subject ""{1}"" -body ""{2}""",
				Sub_SafeArg(_Email),"消費者回函: ","敬啟者, 您好:"), null);
		}
		/// <summary>
		/// Add Or Remove Favorite
		/// </summary>
		private void menuItemFavorite_Click(object sender, System.EventArgs e)
		{
			// The message is chosen before the flag flips. The IsFavorite setter then updates the
			// English item's text.
			string msg = this.IsFavorite ? "Remove favorite success":"Add favorite success!";
			this.IsFavorite = !this.IsFavorite;
			MessageBox.Show(msg,"Favorite",MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
		}
		/// <summary>
		/// Set As Start Point
		/// </summary>
		private void menuItemSetAsStart_Click(object sender, System.EventArgs e)
		{
			// Only sets the flag. The form stays open, and the caller reads IsStart.
			this.IsStart = true;
			MessageBox.Show(this._Name + " is a starting point now !", "Set As Start", 
				MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
		}
		/// <summary>
		/// Show Note Form
		/// </summary>
		private void menuItemNote_Click(object sender, System.EventArgs e)
		{
			this.Sub_Note();
		}
		/// <summary>
		/// Exit This Form
		/// </summary>
		private void menuItemBack_Click(object sender, System.EventArgs e)
		{
			// Closes the form with No, the same result as Return in Publicity mode.
			this.DialogResult = DialogResult.No;
		}
		/// <summary>
		/// Toolbar Click
		/// </summary>
		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Does nothing outside Publicity mode. Unlike the key and mouse paging, it does not
			// refresh the menu items.
			if( !_IsMMF ) return;
			switch( toolBar.Buttons.IndexOf(e.Button) )
			{
				case 0:
					_Publicity.PreviousPage();
					break;
				case 1:
					_Publicity.NextPage();
					break;
			}
			this.Invalidate();
		}
		private void menuItemNewSite_Click(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Go To Site
		/// </summary>
		private void menuItemGoto_Click(object sender, System.EventArgs e)
		{
			// Retry tells the caller to go to another site.
			this.DialogResult = DialogResult.Retry;
		}
		/// <summary>
		/// Delete Site
		/// </summary>
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			// Cleared first, so answering No leaves IsRemove false. Yes sets it and closes the
			// form with Abort.
			this._IsRemove = false;
			if( MessageBox.Show("Are you sure to remove this site!", "Remove",
				MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				this._IsRemove=true;
				this.DialogResult = DialogResult.Abort;
			}
		}
	}
}
