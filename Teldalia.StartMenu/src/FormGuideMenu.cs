/*
 * Runs a start-menu window for city guide content. The constructor stops with a warning when
 * Dir.Alishan returns true for the assembly's code base. Otherwise it loads the symbol, stamp and
 * start-picture files, then scans for folders named City-<name> that hold .mnu catalogs. From
 * those it builds per-city icon lists and select and remove menu items in English, Traditional and
 * Simplified Chinese. The start picture stays until the first mouse-up or key-up; Sub_StartUp then
 * reselects the city saved in IniCityName.ini and fills listView1 through SearchCityMnu, and
 * activating an item sends its caption, file field and command number to Execute, which opens
 * child forms that are created once and kept for reuse. The methods share cityPageArrayList and
 * the arrays indexed like it, the current city path and name, the Catalog of the shown menu, and
 * static fields on FormMap and the other forms that carry the city path and language.
 */
namespace Teldalia.StartMenu
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Data;
	using System.IO;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	using Teldalia.Guide;
	using Teldalia.Mobile;
	using Teldalia.Forms;
	using Teldalia.Document;
	using Teldalia.DEMO;

	/// <summary>
	/// Index i of cityPageArrayList, imageList, cityDirName and each of the six city menu arrays
	/// all refer to the same city; entries below dirinfoCityArrayLength were found in the program
	/// folder, and later ones under the root that MainStorageCardAddress selects.
	/// </summary>
	public class FormGuideMenu : System.Windows.Forms.Form
	{
		/// <summary>
		/// 取得記憶體使用量狀態結構
		/// </summary>
		public struct MEMORYSTATUS
		{
			/// <summary>
			/// Field order and the uint width of each field must stay as written, because
			/// GlobalMemoryStatus fills the struct in this sequential layout; ShowMemory reads only
			/// dwAvailPhys.
			/// </summary>
			public uint dwLength;//佔用記憶體大小
			public uint dwMemoryLoad; //已使用中記憶體比率（0％無使用、10０％全部已使用)
			public uint dwTotalPhys; //實體記憶體量
			public uint dwAvailPhys; //尚未使用實體記憶體量
			public uint dwTotalPageFile; //分頁檔案量
			public uint dwAvailPageFile;//尚未使用分頁檔案量
			public uint dwTotalVirtual; //虛擬記憶體量
			public uint dwAvailVirtual;//尚未使用虛擬記憶體量
		}

		/// <summary>
		/// 取得記憶體使用量狀態函式
		/// </summary>
		/// <param name="lpBuffer">取得記憶體使用量狀態結構參數</param>
		[DllImport("CoreDll.dll")]
		public extern static void GlobalMemoryStatus(out  MEMORYSTATUS lpBuffer);

		//Win32 API Function caller for the storage memory information

		//The number of storage blocks
		//在系統中 storage 記憶體裡面的 block 塊數
		[DllImport("CoreDll.dll")]
		public extern static int GetSystemMemoryDivision(ref uint lpdwStorePages, ref uint lpdwRamPages, ref uint lpdwPageSize);

		//文字變數宣告
		public string cSite = "Site";
		/// <summary>
		/// cSite and cCategory are used only as the first two column headings that Sub_DM gives the
		/// DM list.
		/// </summary>
		public string cCategory = "Category";
		//章圖示索引
		private int _iStamp = 0;
		//最愛書籤圖示索引
		private int _ImgIdxFavorite = -1;
		//Top Level 名稱
		string caption = "Teldalia";
		/// <summary>
		/// _Caption keeps the Caption argument as passed and names per-product files such as
		/// &lt;_Caption&gt;.RCD, .DM and the help pages, while caption is the built window title
		/// that OnActivated restores; e.g. Caption GuideCHT with SubCaption Menu gives the title
		/// "Guide: Menu".
		/// </summary>
		string _Caption = "Teldalia";
		//應用程式目錄
		string _AppPath = "";
		//啟始音效檔名
		string _StartWave = "";
		//目前選定城市目錄
		string currentCityFileNameAppPath = "";
		//選定城市目錄
		string cityFileNameAppPath = "";
		//選定城市二次選單個數
		int intSecondMnuNum = 0;

		//主程式目錄內的城市檔數
		private int dirinfoCityArrayLength;
		//城市檔是否位於儲存卡
		private bool MainStorageCardAddress;

		//子視窗
		private FormAbout frmAbout;
		/// <summary>
		/// Each child form is created on first use, kept in its field and shown again on later
		/// requests, so settings made at creation time, such as frmMap's Symbol or frmReader's
		/// MapPath, stay as they were at the first opening.
		/// </summary>
		private FormMap frmMap;
		private FormMemo frmMemo;
		private FormTreeView frmFavorite;
		private FormListView frmCatalog;
		private FormListView frmDM;
		private FormTreeView frmSDM;
		private FormDetail frmReader;
		private FormSWC frmSWC;
		private FormMapIndex frmMapIDX;
		private FormBrowser frmBrowser;
		private FormGPSMapsDownload frmGPSMapsDownload;

		//目前選單內容
		private DataArray Catalog;
		//圖例種類及索引
		private ArrayList _Category;
		/// <summary>
		/// _LegendIndex[k] is the position in _Legend where the images of the category _Category[k]
		/// start; Sub_GetLegendIndex returns it so callers can add a record's image number to get a
		/// tree or list image index.
		/// </summary>
		private int[] _LegendIndex;
		//作業中判定
		private bool OnWorking;
		//符號、圖例、章及啟動圖像
		private Symbol _Symbol;
		/// <summary>
		/// Flat list of the 16 by 16 legend images loaded by Sub_LoadIcon; it is handed to the
		/// favourite, SDM, memo and DM views as their image list.
		/// </summary>
		private System.Drawing.Image[] _Legend;
		/// <summary>
		/// Stamp images from Stamp.dat; Sub_DM passes _Stamp[_iStamp] to the reader and steps
		/// _iStamp through 0, 1, 2, 3 and back to 0, so at least four images are needed.
		/// </summary>
		private System.Drawing.Image[] _Stamp;
		private System.Drawing.Image _StartLogo;
		//不詢問直接關閉
		private bool _Close;
		//说明(About)選單名稱
		private string _About;
		//台灣旅行版
		private bool _Valrifen;
		//城市檔之陣列清單
		private ArrayList cityPageArrayList;

		//選單元件
		private System.Windows.Forms.MenuItem menuItemExitEng;
		/// <summary>
		/// The three main menus share one layout; the language handlers switch this.Menu between
		/// them, and the Checked state of menuItemENGEng, menuItemCHTCht and menuItemCHSChs is what
		/// OnClosing, the help and delete handlers and listView1_ItemActivate read as the current
		/// language.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItemHelpEng;
		private System.Windows.Forms.MenuItem menuItemAboutEng;
		private System.Windows.Forms.MenuItem menuItemToolsEng;
		private System.Windows.Forms.MenuItem menuItemENGEng;
		private System.Windows.Forms.MenuItem menuItemCHTEng;
		private System.Windows.Forms.MenuItem menuItemCHSEng;
		private System.Windows.Forms.MenuItem menuItemLanEng;
		private System.Windows.Forms.MenuItem menuItemExitChs;
		private System.Windows.Forms.MenuItem menuItemToolsChs;
		private System.Windows.Forms.MenuItem menuItemLanChs;
		private System.Windows.Forms.MenuItem menuItemExitCht;
		private System.Windows.Forms.MenuItem menuItemToolsCht;
		private System.Windows.Forms.MenuItem menuItemHelpCht;
		private System.Windows.Forms.MenuItem menuItemAboutCht;
		private System.Windows.Forms.MenuItem menuItemLanCht;
		private System.Windows.Forms.MenuItem menuItemENGCht;
		private System.Windows.Forms.MenuItem menuItemCHTCht;
		private System.Windows.Forms.MenuItem menuItemCHSCht;
		private System.Windows.Forms.MenuItem menuItemHelpChs;
		private System.Windows.Forms.MenuItem menuItemAboutChs;
		private System.Windows.Forms.MenuItem menuItemENGChs;
		private System.Windows.Forms.MenuItem menuItemCHTChs;
		private System.Windows.Forms.MenuItem menuItemCHSChs;
		private System.Windows.Forms.MainMenu mainMenuCht;
		private System.Windows.Forms.MainMenu mainMenuChs;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.MenuItem menuItemSub2Cht;
		private System.Windows.Forms.MenuItem menuItemMainCht;
		private System.Windows.Forms.MenuItem menuItemSelCityCht;
		private System.Windows.Forms.MenuItem menuItemSetupCityCht;
		private System.Windows.Forms.MenuItem menuItemDelCityCht;
		private System.Windows.Forms.MenuItem menuItemSub1Cht;
		private System.Windows.Forms.MenuItem menuItemSub3Cht;
		private System.Windows.Forms.MenuItem menuItemWapCht;
		private System.Windows.Forms.MenuItem menuItemMainEng;
		private System.Windows.Forms.MenuItem menuItemSub1Eng;
		private System.Windows.Forms.MenuItem menuItemSelCityEng;
		private System.Windows.Forms.MenuItem menuItemSetupCityEng;
		private System.Windows.Forms.MenuItem menuItemSub2Eng;
		private System.Windows.Forms.MenuItem menuItemDelCityEng;
		private System.Windows.Forms.MenuItem menuItemSub3Eng;
		private System.Windows.Forms.MenuItem menuItemWapEng;
		private System.Windows.Forms.MenuItem menuItemSub2Chs;
		private System.Windows.Forms.MenuItem menuItemMainChs;
		private System.Windows.Forms.MenuItem menuItemSub1Chs;
		private System.Windows.Forms.MenuItem menuItemSelCityChs;
		private System.Windows.Forms.MenuItem menuItemSetupCityChs;
		private System.Windows.Forms.MenuItem menuItemDelCityChs;
		private System.Windows.Forms.MenuItem menuItemSub3Chs;
		private System.Windows.Forms.MenuItem menuItemWapChs;
		private System.Windows.Forms.MainMenu mainMenuEng;

		//城市選項
		private System.Windows.Forms.MenuItem[] menuItemCitySelEng;
		/// <summary>
		/// The select arrays carry one item per city in each language; a city counts as current
		/// when its item is checked in any of the three arrays, and MenuItemCitySelClick keeps the
		/// three in step.
		/// </summary>
		private System.Windows.Forms.MenuItem[] menuItemCitySelCht;
		private System.Windows.Forms.MenuItem[] menuItemCitySelChs;
		private System.Windows.Forms.MenuItem[] menuItemCityRemoveEng;
		private System.Windows.Forms.MenuItem[] menuItemCityRemoveCht;
		private System.Windows.Forms.MenuItem[] menuItemCityRemoveChs;

		//目前選定城市名稱
		private string currentCityName;
		//城市 Imagelist
		private ImageList[] imageList;
		//城市選項名稱
		private string[] cityDirName;

		/// <summary>
		/// The GPS items of all three menus are wired to menuItemGPSOrientationEng_Click.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItemGPSOrientationEng;
		private System.Windows.Forms.MenuItem menuItemGPSOrientationCht;
		private System.Windows.Forms.MenuItem menuItemGPSOrientationChs;

		//GPS 地區資料
		private ArrayList CityZoneNameGPS;
		//二次選單 Imagelist
		private ImageList[] imageSecondList;
		//GPS 標示後是否需重繪清單
		private bool boolRefreshMenuListViewItem;

		/// <summary>
		/// Opens the menu with Valrifen false; the flag is only passed on to FormMap.Open.
		/// </summary>
		public FormGuideMenu(string Caption, string SubCaption , string[] MenuIcon)
		{
			Sub_FormGuideMenu(Caption,SubCaption,MenuIcon,false); 
		}
		/// <summary>
		/// Same as the three-argument constructor, with Valrifen chosen by the caller.
		/// </summary>
		public FormGuideMenu(string Caption, string SubCaption , string[] MenuIcon, bool Valrifen)
		{
			Sub_FormGuideMenu(Caption,SubCaption,MenuIcon,Valrifen); 
		}
		/// <summary>
		/// Steps run in a fixed order: InitializeComponent must come before listView1 and the menus
		/// are touched, and SearchCityName must come before CreatImageList, CreatCityMenuItem and
		/// CreatCityImageList, since those size their arrays by cityPageArrayList.Count and choose
		/// paths by dirinfoCityArrayLength and MainStorageCardAddress.
		/// </summary>
		private void Sub_FormGuideMenu(string Caption, string SubCaption , string[] MenuIcon, bool Valrifen)
		{
			string s;

			//程式檔名校驗
			if(Dir.Alishan(Assembly.GetExecutingAssembly().GetName().CodeBase))
			{
				// Set before Close so that OnClosing skips both the exit question and the
				// IniCityName.ini write.
				_Close = true;
				MessageBox.Show(@"The edition that you use at present is not registered and authorized, either use overdue!", @"Infomation", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				this.Close();
			}
			else
			{
				// With _Close false, later closings ask the user before exiting.
				_Close = false;//啟動_Close變數
			
				//製作名稱
				this._Caption = Caption;

				//说明(About)選單名稱
				_About = string.Format("About{0}", _Caption);

				//台灣旅行版
				_Valrifen = Valrifen;

				//初步化元件
				InitializeComponent();

				#region 啟動畫面及啟動音效宣告

				s = "";

				//產牛 Symbol 物件
				_Symbol = Symbol.Open(this.AppPath + @"Symbol.dat");
            
				//顯示章的圖示來源
				_Stamp = Symbol.Open(this.AppPath + @"Stamp.dat").Icons;

				//產生啟動圖像
				s = AppPath + Caption + ".img";
			
				// The picture named after the caption wins, e.g. Caption GuideCHT loads
				// GuideCHT.img, and Start.img is the fallback; the bytes are read whole into a
				// MemoryStream so the Bitmap does not keep the file open.
				bool StartLogoFile;
				StartLogoFile = File.Exists(s);
			
				//找不到啟動圖像
				if(!StartLogoFile)
				{
					//載入預設啟動圖像
					s = AppPath + "Start.img";
				}
				//載入啟動圖像
				_StartLogo =new Bitmap(new MemoryStream(File.ReadAllBytes(s)));

				//啟動時撥放音效
				_StartWave = AppPath + Caption + ".wav";
			
				// The start sound follows the same rule: <Caption>.wav when it exists, otherwise
				// Start.wav; Sub_StartUp stops it.
				StartLogoFile = File.Exists(_StartWave);
			
				//找不到啟動音效
				if(!StartLogoFile)
				{
					//播放預設啟動音效
					_StartWave = AppPath + "Start.wav";
				}
				//播放啟動音效
				Sound.Play(_StartWave);

				#endregion

				//整理程式視窗名稱
				this.Text = caption = Caption.Replace("CHT","").Replace("ENG","") + @": " + SubCaption;

				//清單大小與視窗相同
				listView1.Size = this.ClientSize;

				//匯入已安裝的地圖套件
				string MapItems;
				// Import is called only when Scan returns true, and both run before SearchCityName
				// looks for city folders.
				FormMapImport frmMapImport = new FormMapImport();
				if (frmMapImport.Scan()) frmMapImport.Import(out MapItems);

				//判定GUIDE檔是否存在，並搜尋其中的MNU檔
				SearchCityName();

				//清空、建立城市 Imagelist
				CreatImageList ();

				//建立城市 MenuItem
				CreatCityMenuItem ();

				//載入城市制定符號
				CreatCityImageList();

				// No GPS highlight has been drawn yet, so listView1_GotFocus has nothing to reset
				// until an item activation or the GPS dialog sets this flag.
				boolRefreshMenuListViewItem = false;
	
			}
		}

		#region 記憶體狀態

		/// <summary>
		/// Returns the free physical memory in bytes from GlobalMemoryStatus; SearchCityName and
		/// listView1_ItemActivate warn when it is below one MB per city, e.g. 3 cities need at
		/// least 3 145 728 bytes.
		/// </summary>
		public uint ShowMemory()
		{
			uint lpdwStorePages=0;
			uint lpdwRamPages=0;
			uint lpdwPageSize=0;
			//宣告記憶體狀態結構變數
			MEMORYSTATUS apiMEMORYSTATUS;
			int i=GetSystemMemoryDivision(ref lpdwStorePages,ref lpdwRamPages,ref lpdwPageSize);
			//執行記憶體狀態
			GlobalMemoryStatus(out apiMEMORYSTATUS);
			//傳回目前可用實體記憶體量
			return (apiMEMORYSTATUS.dwAvailPhys);
		}
		#endregion	

		/// <summary>
		/// 清理任一所使用的資源
		/// </summary>
		/// <param name="disposing">如果為</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes whichever of the listed child forms exist, then the form itself through
			// base.Dispose.
			if(frmAbout != null) frmAbout.Dispose();

			if(frmMap		!= null) frmMap.Dispose();
			if(frmMemo		!= null) frmMemo.Dispose();
			if(frmFavorite  != null) frmFavorite.Dispose();
			if(frmCatalog	!= null) frmCatalog.Dispose();
			if(frmDM		!= null) frmDM.Dispose();
			if(frmSDM		!= null) frmSDM.Dispose();
			if(frmReader	!= null) frmReader.Dispose();
			if(frmSWC		!= null) frmSWC.Dispose();
			if(frmBrowser	!= null) frmBrowser.Dispose();

			base.Dispose(disposing);

		}

		/// <summary>
		/// 逼生器開始之前的 Method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		/// <summary>
		/// 容器被啟動時的 Method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnActivated(EventArgs e)
		{
			// OnWorking is true while this form is in front; each method that opens a child dialog
			// sets it false first, so OnDeactivate can tell its own dialog taking over from
			// another window doing so.
			OnWorking = true;
			this.Text = caption;
			base.OnActivated (e);
		}

		/// <summary>
		/// 容器被隱藏時的 Method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDeactivate(EventArgs e)
		{
			// The title is blanked only when one of this form's child dialogs takes over, and
			// OnActivated puts it back from caption when focus returns.
			if(!OnWorking) this.Text = "";
			base.OnDeactivate (e);
		}
		
		/// <summary>
		/// 容器被描繪圖像時的 Method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			//當很小裡表不顯示時
			if(!listView1.Visible)
			{
				//顯示啟動圖
				e.Graphics.DrawImage(_StartLogo,this.ClientRectangle,new Rectangle(0,0,this._StartLogo.Width,this._StartLogo.Height),GraphicsUnit.Pixel);
			}
			// The start picture is drawn stretched over the whole client area only while listView1
			// is hidden; Sub_StartUp disposes _StartLogo in the same step that shows the list, so
			// the disposed image is not drawn.
			base.OnPaint (e);
		}

		/// <summary>
		/// 當關閉程式時候的 Method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The question follows the checked language item; when none is checked the text stays
			// empty.
			string sAskstr="";

			if (this.menuItemENGEng.Checked)
			{
				sAskstr = "Are you sure to EXIT？";
			}
			if (this.menuItemCHTCht.Checked)
			{
				sAskstr = "確定要離開主程式？";
			}
			if (this.menuItemCHSChs.Checked)
			{
				sAskstr = "确定要离开主程序？";
			}
			// With _Close set, nothing is asked or saved and the close goes ahead; otherwise No
			// keeps the form open, and Yes saves the city, stops GPS, closes the child forms and
			// exits.
			if(!_Close)
			{
				//確定要離開提問
				if(MessageBox.Show(sAskstr,_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)==DialogResult.No)
				{
					//取消程式關閉
					e.Cancel = true;
				}
				else
				{
					//如果寫 GUIDE 檔
					if (File.Exists(AppPath + @"IniCityName.ini"))
					{
						// An existing file is rewritten with the current city's folder name, e.g.
						// Taipei for City-Taipei, which Sub_StartUp reads back to reselect that
						// city.
						StreamWriter writer;
						writer = File.CreateText(AppPath + @"IniCityName.ini");
						writer.WriteLine(currentCityName);
						writer.Close();
					}
					else
					{
						// A new file is made only when at least one city was found, so a run
						// without cities leaves no file behind.
						if (this.cityPageArrayList.Count > 0)
						{

							//以建立格式建立檔案
							using (FileStream WStream = File.Create(AppPath + @"IniCityName.ini", 1024)) 
							{
								//將要寫入檔的字串轉成 byte
								byte[] Info = (new System.Text.UTF8Encoding(true)).GetBytes(currentCityName);
								//寫入檔
								WStream.Write(Info, 0, Info.Length);
							}  
						}
					}

					// Any exception from disposing the GPS parser is swallowed so the shutdown
					// steps below still run.
					try
					{
						FormGPSOrientation.objParser.Dispose();//關閉GPS連線
					}
					catch
					{

					}
					//置換回原所有權
					if(frmAbout != null) frmAbout.Close();

					// The map and other child dialogs are closed before Application.Exit.
					if(frmMap		!= null) frmMap.Close();
					if(frmMemo		!= null) frmMemo.Close();
					if(frmFavorite  != null) frmFavorite.Close();
					if(frmCatalog	!= null) frmCatalog.Close();
					if(frmDM		!= null) frmDM.Close();
					if(frmSDM		!= null) frmSDM.Close();
					if(frmReader	!= null) frmReader.Close();
					if(frmSWC		!= null) frmSWC.Close();
					if(frmBrowser	!= null) frmBrowser.Dispose();

					if(FormMap.frmGPSOrientation != null) FormMap.frmGPSOrientation.Dispose();

					// Exit closes this form again, and that close must not ask a second time.
					_Close = true;
					System.Windows.Forms.Application.Exit();

				}
			}

			//根據結果，進入Cancel這項屬性中
			base.OnClosing (e);
		}

		/// <summary>
		/// 主要物件元素所顯示的容器格式改變時時的 Method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			// Keeps the list the size of the client area, as the constructor set it; listView1
			// exists only once InitializeComponent has run.
			if(listView1!=null)listView1.Size=this.ClientSize;
			base.OnResize (e);
		}

		/// <summary>
		/// 按一下滑鼠鍵後的 Method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Any tap ends the start picture; once the list is visible Sub_StartUp returns at
			// once, so later taps do nothing more here.
			Sub_StartUp();	
			base.OnMouseUp (e);
		}

		/// <summary>
		/// 按鍵放開後的 Method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Key releases end the start picture the same way taps do.
			Sub_StartUp();	
			base.OnKeyUp (e);
		}
		#region 程式設計者自訂常式
		/// <summary>
		/// Computed once from the executing assembly and cached with a trailing backslash, e.g.
		/// \Program Files\Guide\, so callers append file names directly; the empty string marks it
		/// as not yet computed.
		/// </summary>
		public  string AppPath
		{
			get
			{
				//取得目錄路徑
				if(_AppPath == "") _AppPath =  Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\";
				//回應目錄路徑
				return _AppPath;
			}
		}

		/// <summary>
		/// Fills cityPageArrayList from three roots in turn: the program folder, the storage card
		/// path plus AppPath, and AppPath with the storage card prefix removed. A subfolder counts
		/// as a city only if it holds at least one .mnu file and its name starts with City and a
		/// dash; the part after the first dash is kept, e.g. City-Taipei gives Taipei and
		/// City-New-York gives New. dirinfoCityArrayLength records how many came from the program
		/// folder, and the two later passes run only when a card is found.
		/// </summary>
		private void SearchCityName()
		{
			/* ******************
			 * 此部分功回傳城市檔名稱，分別為
			 * 1.主程式目錄
			 * 2.主程式目錄+\Storage
			 * 3.\SD Card +主程式名稱+\Storage
			 * 
			 * DirecrtoryInfo 類別	檔案系統資訊
			 * FileSystemInfo 類別		檔案系統資訊
			 * ****************** */

			//程式路徑
			DirectoryInfo dirinfoMainPath = new DirectoryInfo(AppPath); 
			//取得子目錄名稱陣列
			DirectoryInfo[] dirinfoArray = dirinfoMainPath.GetDirectories(); 
			//主儲存體路徑
			FormMap.strGetStorageCard = GetStorageCard();
			//建立城市檔之陣列清單
			cityPageArrayList = new ArrayList();
			//宣告 城市名稱文字變數
			string strCityName;
			//清空字串
			strCityName = "";
			//目前主程式目錄內存在檔案數
			FormMap.intDirinfoCityArrayLength = dirinfoCityArrayLength;

			
			// GetFiles is called on the program folder with the subfolder in the pattern, so it
			// lists the .mnu files inside that subfolder.
			for(int i = 0; i < dirinfoArray.Length; i++)
			{
				//取得子目錄名稱
				strCityName = dirinfoArray[i].Name;
				//取得子目錄內所有的 mnu 檔
				System.IO.FileSystemInfo[] fsiFiles = dirinfoMainPath.GetFiles (strCityName + @"\*.mnu");

				//如果檔案數量大於 0
				if(fsiFiles.Length > 0)
				{
					//如果子目錄名稱的開始内含(字串 = “City-”(-城市)等同於 0 的話
					if(strCityName.Split('-')[0] == "City")
					{
						//由字與字中間分割出所要的檔名稱
						strCityName = strCityName.Split('-')[1];
						//記憶體附加等同於[城市名]的檔
						cityPageArrayList.Add(strCityName);
					}

					
				}
			}
			//檔案陣列個數
			dirinfoCityArrayLength = cityPageArrayList.Count;

			//主儲存體檔案數加 cityPageArrayList (只有在有儲存卡時)
			if (GetStorageCard() != "")
			try
			{
				// The card path is put in front of AppPath, e.g. \Storage Card plus \Program
				// Files\Guide\ gives \Storage Card\Program Files\Guide\; a folder that does not
				// exist throws, and the catch leaves MainStorageCardAddress unchanged.
				System.IO.DirectoryInfo dirinfoMainStorageCardPath = new System.IO.DirectoryInfo(GetStorageCard() + AppPath) ;
				//取得子目錄名稱陣列
				System.IO.DirectoryInfo[] dirinfoArrayMainStorageCardPath = dirinfoMainStorageCardPath.GetDirectories();
				//尋找 GUIDE 目錄
				for(int i = 0; i < dirinfoArrayMainStorageCardPath.Length; i++)
				{
					//取得子目錄名稱
					strCityName = dirinfoArrayMainStorageCardPath[i].Name;
					//取得子目錄內所有的 mnu 檔
					System.IO.FileSystemInfo[] fsiFiles = dirinfoMainStorageCardPath.GetFiles (strCityName + @"\*.mnu");

					//如果檔案數量大於 0
					if(fsiFiles.Length > 0)
					{
						//如果子目錄名稱的開始内含(字串 = “City-”(-城市)等同於 0 的話
						if(strCityName.Split('-')[0] == "City")
						{
							//由字與字中間分割出所要的檔名稱
							strCityName = strCityName.Split('-')[1];
							//記憶體附加等同於[城市名]的檔
							cityPageArrayList.Add(strCityName);
						}
					}
				}

				// Set only when this whole pass finished without an exception.
				MainStorageCardAddress = true;
				FormMap.boolMainStorageCardAddress = true;
			}
			catch
			{
			}
			//記憶體不足警語文字變數宣告
			string lowMemoryWarning;
			//在主程式目錄尋找 一般目錄 (只有在有儲存卡時)
			if (GetStorageCard() != "")
			try
			{
				//指向程式路徑、程式名稱
				System.IO.DirectoryInfo dirinfoMainStorageCardPath = new System.IO.DirectoryInfo(AppPath.Remove(0,GetStorageCard().Length) ) ;
				//取得子目錄名稱陣列
				System.IO.DirectoryInfo[] dirinfoArrayMainStorageCardPath = dirinfoMainStorageCardPath.GetDirectories();
				//尋找 GUIDE 目錄
				for(int i = 0; i < dirinfoArrayMainStorageCardPath.Length; i++)
				{
					//取得子目錄名稱
					strCityName = dirinfoArrayMainStorageCardPath[i].Name;
					//取得子目錄內所有的 mnu 檔
					System.IO.FileSystemInfo[] fsiFiles = dirinfoMainStorageCardPath.GetFiles (strCityName + @"\*.mnu");

					//如果檔案數量大於 0
					if(fsiFiles.Length > 0)
					{
						//如果子目錄名稱的開始内含(字串 = “City-”(-城市)等同於 0 的話
						if(strCityName.Split('-')[0] == "City")
						{
							//由字與字中間分割出所要的檔名稱
							strCityName = strCityName.Split('-')[1];
							//記憶體附加等同於[城市名]的檔
							cityPageArrayList.Add(strCityName);
						}
					}
				}
				// This pass looks at AppPath with the card prefix cut off, e.g. \Storage
				// Card\Guide\ becomes \Guide\; when it finishes the flag is set false, so one flag
				// decides the root for every city after the program-folder ones, whichever pass
				// found them.
				MainStorageCardAddress = false;		
				FormMap.boolMainStorageCardAddress = false;		
			}
			catch
			{
			}

			//記憶體不足警語
			lowMemoryWarning = "";

			// Only en-US, zh-TW and zh-CN have a warning text; for any other culture it stays
			// empty.
			switch(System.Globalization.CultureInfo.CurrentCulture.TextInfo.CultureName.ToString())
				{
				case "en-US":
					//記憶體不足警語 = 程式使用的記憶體不足,將導致操作不正常！ + 建議您！ + 關掉其他暫時不使用的程式。
					lowMemoryWarning = "The program uses of out of memory, will cause Map4Fun operation the iniquity is inaccuracy.\nSuggest you！\nTurn off other the program temporarily that  you don't used.";
					break;
				case "zh-TW":
					//記憶體不足警語 = 程式使用的記憶體不足,將導致操作不正常！ + 建議您！ + 關掉其他暫時不使用的程式。
					lowMemoryWarning = "程式使用的記憶體不足,將導致Map4Fun操作不正常！\n建議您！\n關掉其他暫時不使用的程式。";
                    break;
				case "zh-CN":
					//記憶體不足警語 = 程式使用的記憶體不足,將導致操作不正常！ + 建議您！ + 關掉其他暫時不使用的程式。
					lowMemoryWarning = "程式使用的記憶體不足,將導致Map4Fun操作不正常！\n建議您！\n關掉其他暫時不使用的程式。";
                    break;
				}

            // The limit is one MB per city found, e.g. 2 cities give 2 097 152 bytes.
            if (ShowMemory() < System.Convert.ToUInt32(cityPageArrayList.Count * 1024 * 1024))
			{
				System.Windows.Forms.MessageBox.Show(lowMemoryWarning);
			}
			
		}
		/// <summary>
		/// Scans the entries of the root folder and returns the full path of the last one flagged
		/// Temporary other than \Bluetooth, as mounted storage cards are flagged on Windows CE; it
		/// returns an empty string when none is found, and every call scans again.
		/// </summary>
		private static string GetStorageCard()
		{
			//目前主程式目錄內存在檔案數
			string strGetStorageCard;
			strGetStorageCard = "";
			//主程式目錄
			DirectoryInfo dirinfoMainPath = new DirectoryInfo("\\") ; 
			//取得子目錄名稱陣列
			FileSystemInfo[] dirinfoArray = dirinfoMainPath.GetFileSystemInfos(); 
			//利用尋路程式情況尋找
			for(int i = 0; i < dirinfoArray.Length; i++)
			{
				//判定 dirinfoMainPath 下的子目錄
				if((dirinfoArray[i].Attributes & System.IO.FileAttributes.Temporary) == System.IO.FileAttributes.Temporary)//指出檔案系統資料存在，但儲存於記憶體，而不是永久儲存。應用程式可以暫存這些檔案。這個檔案屬性將被檔案系統用來快取組態
				{
					//判定 dirinfoMainPath 下的子目錄名稱非“Bluetooth”
					if(dirinfoArray[i].FullName != @"\Bluetooth")
					{
						//回笱檔案系統資料存在的路徑(包括子目錄及檔案名稱)
						strGetStorageCard = dirinfoArray[i].FullName;
					}
				}
			}
			//回傳檔名
			return strGetStorageCard;
		}

		/// <summary>
		/// With no cities imageList stays null; otherwise it gets one 32 by 32 list per city, at
		/// the same index as the city, for CreatCityImageList to fill.
		/// </summary>
		private void CreatImageList ()
		{
			//檔案數量等不上初步值 0
			if(this.cityPageArrayList.Count == 0)return;
			//依檔案數量初步城市 Imagelist
			imageList = new ImageList[this.cityPageArrayList.Count]; 
			//依檔案數量初步城市 Imagelist 內每一個個體並設定個體大小
			for(int i = 0; i < this.cityPageArrayList.Count; i++)
			{
				//初步城市 Imagelist
                imageList[i] = new ImageList(); 
				//設定個體大小
                imageList[i].ImageSize = new Size(32, 32);
			}
		}

		/// <summary>
		/// Creates, per city, a select item and a remove item in each of the three languages, all
		/// wired to shared handlers. The first line of the file &lt;city&gt;Name in the city folder
		/// is split at semicolons into English, Traditional and Simplified names, e.g. A;B;C, and
		/// the whole line is kept in cityDirName for MenuItemCityRemoveClick to match against. The
		/// folder is the program folder for indexes below dirinfoCityArrayLength, otherwise the
		/// card or main-memory root picked by MainStorageCardAddress.
		/// </summary>
		private void CreatCityMenuItem ()
		{
			//設定城市選項名稱陣列長度
			menuItemCitySelEng = new MenuItem[cityPageArrayList.Count];
			menuItemCitySelCht = new MenuItem[cityPageArrayList.Count];
			menuItemCitySelChs = new MenuItem[cityPageArrayList.Count];

			//設定城市選項名稱陣列長度
			menuItemCityRemoveEng = new MenuItem[cityPageArrayList.Count];
			menuItemCityRemoveCht = new MenuItem[cityPageArrayList.Count];
			menuItemCityRemoveChs = new MenuItem[cityPageArrayList.Count];

			//設定城市路徑名稱陣列長度
			cityDirName = new string[cityPageArrayList.Count];
			string CityName;
			CityName = "";

			//依檔案數量初步城市 Imagelist 內每一個個體
			for (int i = 0; i < this.cityPageArrayList.Count; i++)
			{
				menuItemCitySelEng[i] = new MenuItem();
				menuItemCitySelCht[i] = new MenuItem();
				menuItemCitySelChs[i] = new MenuItem();

				menuItemCityRemoveEng[i] = new MenuItem();
				menuItemCityRemoveCht[i] = new MenuItem();
				menuItemCityRemoveChs[i] = new MenuItem(); 
				
				// A city whose Name file cannot be read is named after its folder in every language.
				CityName = cityPageArrayList[i] + ";" + cityPageArrayList[i] + ";" + cityPageArrayList[i];
				//讀取 Catalog 檔之內容
				if (i < dirinfoCityArrayLength)
				{
					//讀取城市選項名稱檔於CityName 
					try
					{
						string Name;
						Name = AppPath + "City-" + cityPageArrayList[i].ToString() + @"\" + cityPageArrayList[i].ToString() + "Name";
						StreamReader sr = new System.IO.StreamReader(Name,System.Text.Encoding.Default);
						CityName = sr.ReadLine();
						sr.Close();
					}
					catch
					{
						System.Windows.Forms.MessageBox.Show(@"Can not Open " + AppPath + "City-" + cityPageArrayList[i].ToString() + @" of CityName !");
					}

				}
				else
				{
					if (this.MainStorageCardAddress)
					{
						//讀取城市選項名稱檔於CityName 
						try
						{
							string Name;
							Name = GetStorageCard() + AppPath + "City-" + cityPageArrayList[i].ToString() + @"\" + cityPageArrayList[i].ToString() + "Name";
							StreamReader sr = new System.IO.StreamReader(Name,System.Text.Encoding.Default);
							CityName = sr.ReadLine();
							sr.Close();
						}
						catch
						{
							System.Windows.Forms.MessageBox.Show(@"Can not Open " + GetStorageCard() + AppPath + "City-" + cityPageArrayList[i].ToString() + @" of CityName !");
						}
					}
					else
					{
						//讀取城市選項名稱檔於CityName 
						try
						{
							string Name;
							Name =	AppPath.Remove(0,GetStorageCard().Length) + "City-" + cityPageArrayList[i].ToString() + @"\" + cityPageArrayList[i].ToString() + "Name";
							StreamReader sr = new System.IO.StreamReader(Name,System.Text.Encoding.Default);
							CityName = sr.ReadLine();
							sr.Close();
						}
						catch
						{
							System.Windows.Forms.MessageBox.Show(@"Can not Open " + AppPath.Remove(0,GetStorageCard().Length) + "City-" + cityPageArrayList[i].ToString() + @" of CityName !");
						}
					}
				}

				//取得CityName選項英文名稱
				menuItemCitySelEng[i].Text = CityName.Split(';')[0];
				//取得CityName選項繁體中文名稱
				menuItemCitySelCht[i].Text = CityName.Split(';')[1];
				//取得CityName選項簡體中文名稱
				menuItemCitySelChs[i].Text = CityName.Split(';')[2];
				//取得CityName選項英文名稱
				menuItemCityRemoveEng[i].Text = CityName.Split(';')[0];
				//取得CityName選項繁體中文名稱
				menuItemCityRemoveCht[i].Text = CityName.Split(';')[1];
				//取得CityName選項簡體中文名稱
				menuItemCityRemoveChs[i].Text = CityName.Split(';')[2];

				//紀錄所紀錄城市路徑名稱
				this.cityDirName[i] = CityName;


				//加上城市選項的引導
				menuItemCitySelEng[i].Click +=new System.EventHandler(MenuItemCitySelClick);
				// One handler serves every language, since it works from the sender.
				menuItemCitySelCht[i].Click +=new System.EventHandler(MenuItemCitySelClick);
				menuItemCitySelChs[i].Click +=new System.EventHandler(MenuItemCitySelClick);

				menuItemCityRemoveEng[i].Click +=new System.EventHandler(MenuItemCityRemoveClick);
				menuItemCityRemoveCht[i].Click +=new System.EventHandler(MenuItemCityRemoveClick);
				menuItemCityRemoveChs[i].Click +=new System.EventHandler(MenuItemCityRemoveClick);

				// The new items go under menuItemSelCity and menuItemDelCity of each language's
				// menu.
				menuItemSelCityCht.MenuItems.Add(menuItemCitySelCht[i]);
				menuItemSelCityChs.MenuItems.Add(menuItemCitySelChs[i]);
				menuItemSelCityEng.MenuItems.Add(menuItemCitySelEng[i]);
				menuItemDelCityEng.MenuItems.Add(menuItemCityRemoveEng[i]);
				menuItemDelCityCht.MenuItems.Add(menuItemCityRemoveCht[i]);
				menuItemDelCityChs.MenuItems.Add(menuItemCityRemoveChs[i]);
			}
		}
			
		/// <summary>
		/// Makes the clicked city current in all three menus and reloads the list for it.
		/// </summary>
		private void MenuItemCitySelClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MenuItem mnuCity = (System.Windows.Forms.MenuItem)sender;

			// All items are first unchecked and enabled, then only the sender is checked and
			// disabled.
			for (int i = 0; i < cityPageArrayList.Count; i++)
			{
				menuItemCitySelEng[i].Checked = false;
				menuItemCitySelCht[i].Checked = false;
				menuItemCitySelChs[i].Checked = false;

				menuItemCitySelEng[i].Enabled = true;
				menuItemCitySelCht[i].Enabled = true;
				menuItemCitySelChs[i].Enabled = true;
			}
			mnuCity.Checked = true;
			mnuCity.Enabled = false;

			// The check is copied to the same index in the other two languages, so the city reads
			// as current whichever menu is on screen; the current city is disabled so it cannot be
			// picked again.
			for (int i = 0; i < cityPageArrayList.Count; i++)
			{
				if (menuItemCitySelEng[i].Checked | menuItemCitySelCht[i].Checked | menuItemCitySelChs[i].Checked)
				{
						menuItemCitySelEng[i].Checked = true;
						menuItemCitySelCht[i].Checked = true;
						menuItemCitySelChs[i].Checked = true;
						menuItemCitySelEng[i].Enabled = false;
						menuItemCitySelCht[i].Enabled = false;
						menuItemCitySelChs[i].Enabled = false;
				}
			}
			//判定GUIDE檔是否存在，並搜尋其中的MNU檔
			SearchCityMnu();
		}

		/// <summary>
		/// Finds the city whose name in any language equals the clicked item's text, asks, and on
		/// Yes deletes its whole folder. Errors from the delete are ignored, a restart notice is
		/// shown, and Close goes through OnClosing, which asks its own exit question because _Close
		/// is still false.
		/// </summary>
		private void MenuItemCityRemoveClick(object sender, System.EventArgs e)
		{
			string AskStr = "";
			string ColumnHead = "";
			string AskHead = "";
			string Remind = "";
			System.Windows.Forms.MenuItem mnuCity = (System.Windows.Forms.MenuItem)sender;

			if (this.menuItemENGEng.Checked)
			{
				AskStr = "Are you sure to Delete ";
				ColumnHead = " City Map ?";
				AskHead = "Delete City Query！";
				Remind = "The Program will be Exit !\nPlease Restar the Program !";
			}
			if (this.menuItemCHTCht.Checked)
			{
				AskStr = "確定要刪除 ";
				ColumnHead = " 城市圖資嗎？";
				AskHead = "移除程式詢問！";
				Remind = "主程式將要關閉！\n請重新啟動程式，以確保功能正常運作！";
			}
			if (this.menuItemCHSChs.Checked)
			{
				AskStr = "确定要删除 ";
				ColumnHead = " 城市图资吗？";
				AskHead = "移除程序询问！";
				Remind = "主程序将要关闭！\n请重新启动程序，以确保功能正常运作！";
			}
			// cityDirName[i] holds the English;Traditional;Simplified line, so the match works for
			// items from any of the three menus.
			for (int i = 0; i < cityPageArrayList.Count; i++)
			{
				if (mnuCity.Text == cityDirName[i].Split(';')[0] | mnuCity.Text == cityDirName[i].Split(';')[1] | mnuCity.Text == cityDirName[i].Split(';')[2])
				{
					if(System.Windows.Forms.MessageBox.Show(AskStr + mnuCity.Text + ColumnHead, AskHead,MessageBoxButtons.YesNo ,MessageBoxIcon.Warning ,MessageBoxDefaultButton.Button1) == DialogResult.Yes)
					{
						//開啟滑鼠等待畫面
						System.Windows.Forms.Cursor.Show();
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						try
						{
							// The folder to delete is chosen by the same index and
							// MainStorageCardAddress rule used when the city's name was read.
							if (i < dirinfoCityArrayLength)
							{
								System.IO.Directory.Delete(AppPath + @"City-" + cityPageArrayList[i].ToString(), true);
							}
							else
							{
								if (this.MainStorageCardAddress)
								{
									System.IO.Directory.Delete(GetStorageCard() + AppPath + @"City-" + cityPageArrayList[i].ToString(), true);
								}
								else
								{
									System.IO.Directory.Delete(AppPath.Remove(0,GetStorageCard().Length) + @"City-" + cityPageArrayList[i].ToString(), true);
								}
							}
						}
						catch
						{
						}
						//關閉滑鼠等待畫面
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
						System.Windows.Forms.Cursor.Hide();
						System.Windows.Forms.MessageBox.Show(Remind);
						this.Close();
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds listView1 from the .mnu catalog of the checked city. It sets the city path and
		/// name, publishes them to FormMap and FormBrowser, reloads the legend and keeps the parsed
		/// catalog in Catalog, which later favourite, SDM and GPS look-ups read. Rows whose third
		/// field is 12 are counted as second-level menus, whose icon lists are then built. With no
		/// cities it returns without touching the list.
		/// </summary>
		private void SearchCityMnu()
		{
			if (this.cityPageArrayList.Count == 0)return;
			//目前選單的路徑、檔名、影像元件
			string Caption, FileName, strImageListNum;
			Caption = "";
			FileName = "";
			strImageListNum = "";
			int ImageIndex = -1;
			//清除列表
			listView1.Items.Clear();
			//將二次選單歸零
			intSecondMnuNum = 0;
			// The second image lists are the shown city's own: they are built again for it.
			imageSecondList = null;
			//依選擇選單數量
			for (int i = 0; i < cityPageArrayList.Count; i++)
			{
				// Only the city checked in one of the three menus is loaded; with none checked the
				// list stays empty.
				if (menuItemCitySelEng[i].Checked | menuItemCitySelCht[i].Checked | menuItemCitySelChs[i].Checked)
				{
					//影像表格內容
					listView1.LargeImageList = imageList[i];
					//完成目錄作業
					if (i < dirinfoCityArrayLength)
					{
						// For a program-folder city, e.g. AppPath \Guide\ and city Taipei, the
						// catalog is \Guide\City-Taipei\Taipei.mnu and the city folder
						// \Guide\City-Taipei\.
						cityFileNameAppPath = AppPath + "City-" + cityPageArrayList[i].ToString() + @"\" + cityPageArrayList[i].ToString() + ".mnu";
						currentCityFileNameAppPath = AppPath + "City-" + cityPageArrayList[i].ToString() + @"\";
					}
					else
					{
						if (this.MainStorageCardAddress)
						{
							cityFileNameAppPath = GetStorageCard() + AppPath + "City-" + cityPageArrayList[i].ToString() + @"\" + cityPageArrayList[i].ToString() + ".mnu";
							currentCityFileNameAppPath = GetStorageCard() + AppPath + "City-" + cityPageArrayList[i].ToString() + @"\";
						}
						else
						{
							cityFileNameAppPath = AppPath.Remove(0,GetStorageCard().Length) + "City-" + cityPageArrayList[i].ToString() + @"\" + cityPageArrayList[i].ToString() + ".mnu";
							currentCityFileNameAppPath = AppPath.Remove(0,GetStorageCard().Length) + "City-" + cityPageArrayList[i].ToString() + @"\";
						}
					}
					//完成目錄作業
					currentCityName = cityPageArrayList[i].ToString();

					//****地圖***
					FormMap.currentCityPath = this.currentCityFileNameAppPath;
					// Child forms read the current city through these static fields, so they must
					// be set before any of them opens.
					FormMap.currentCityName = this.currentCityName;

					//****檔案****
					FormBrowser.currentCityPath = this.currentCityFileNameAppPath;

					//載入城市圖示
					Sub_LoadIcon();

					// Lines are read with a comma separator, and GetValue hands back caption, file
					// field, command text and image index per row.
					Catalog = new DataArray();
					Catalog.SetValue(cityFileNameAppPath,',',System.Text.Encoding.Default);
					for (int j = 0; j < Catalog.Count; j++)
					{
						Catalog.GetValue
							(j, ref Caption, ref FileName, ref strImageListNum, ref ImageIndex);
						// A caption starting with a backslash or // marks a row the list leaves
						// out.
						if (Caption.StartsWith(@"\") | Caption.StartsWith("//"))
						{

						}
						else
						{
							//建立清單細項
							ListViewItem witem = new ListViewItem(Caption);
							witem.SubItems.Add(FileName);
							witem.SubItems.Add(strImageListNum);
							// The image index is the catalog row number j, and subitems 1 and 2
							// carry the file field and command that Execute receives.
							witem.ImageIndex = j;
							listView1.Items.Add(witem);
							//查看是否有二次選單
							if (strImageListNum == "12")
							{
								// Rows with command 12 open a second-level menu; their count sizes
								// imageSecondList.
								intSecondMnuNum = intSecondMnuNum + 1;
							}
						}
					}
				}
			}

			//判定城市有二次選單並顯示
			if (intSecondMnuNum > 0)
			{
				Sub_CreatCitySecondImageList();
			}

			// Marks the item of the current GPS zone; any exception, e.g. when no GPS zone file
			// has been read yet, is ignored.
			try
			{
				Sub_GetCurrentGPSCityZone();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Fills each city's image list from its own .mnu catalog: for every row not marked as
		/// skipped, the file field is cut at the first semicolon and then at the first dot, and
		/// &lt;base&gt;.smi in the city folder is loaded as an icon, e.g. Taipei_1.Map;A.ctg gives
		/// Taipei_1.smi. A file that cannot be opened shows a message and adds no image, so later
		/// icons in that list move up one place. The Catalog field is overwritten here and set
		/// again by SearchCityMnu.
		/// </summary>
		private void CreatCityImageList()
		{
			//檔名宣告
			string FileName = "", Caption = "", strImageListNum = "", MainImage =  "";
			//圖示索引宣告
			int ImageIndex = -1;

			for (int i = 0; i < this.cityPageArrayList.Count; i++)
			{
				if (i < dirinfoCityArrayLength)
				{
					MainImage = AppPath + "City-" + cityPageArrayList[i].ToString() + @"\" + cityPageArrayList[i].ToString() + ".mnu";
				}
				else
				{
					if (this.MainStorageCardAddress)
					{
						MainImage = GetStorageCard() + AppPath + "City-" + cityPageArrayList[i].ToString() + @"\" + cityPageArrayList[i].ToString() + ".mnu";
					}
					else
					{
						MainImage = AppPath.Remove(0,GetStorageCard().Length) + "City-" + cityPageArrayList[i].ToString() + @"\" + cityPageArrayList[i].ToString() + ".mnu";
					}
				}

				Catalog = new DataArray();
				Catalog.SetValue(MainImage,',',System.Text.Encoding.Default);
				for (int j = 0; j < Catalog.Count; j++)
				{
					Catalog.GetValue
						(j, ref Caption, ref FileName, ref strImageListNum, ref ImageIndex);
					if (Caption.StartsWith(@"\") | Caption.StartsWith("//"))
					{

					}
					else
					{
						string[] FileNameStr = FileName.Split(';');
						FileName = FileNameStr[0];
						string[] FileNameStr1 = FileName.Split('.');
						FileName = FileNameStr1[0];

						//當是第一個時的內容表格
						if (i < dirinfoCityArrayLength)
						{
							//讀取圖示檔
							try
							{
								imageList[i].Images.Add(new Icon(System.IO.File.Open(AppPath + @"City-" + cityPageArrayList[i].ToString() + @"\" + FileName + ".smi",System.IO.FileMode.Open )));
							}
							catch
							{
								System.Windows.Forms.MessageBox.Show(@"Can not Open " + AppPath + @"City-" + cityPageArrayList[i].ToString() + @" of " + FileName + @".smi !");
							}
						}
						else
						{
							if (this.MainStorageCardAddress)
							{
								//讀取圖示檔
								try
								{
									imageList[i].Images.Add(new Icon(System.IO.File.Open(GetStorageCard() + AppPath + @"City-" + cityPageArrayList[i].ToString() + @"\" + FileName + ".smi",System.IO.FileMode.Open )));
								}
								catch
								{
									System.Windows.Forms.MessageBox.Show(@"Can not Open " + GetStorageCard() + AppPath + @"City-" + cityPageArrayList[i].ToString() + @" of " + FileName + @".smi !");
								}
							}
							else
							{
								//讀取圖示檔
								try
								{
									imageList[i].Images.Add(new Icon(System.IO.File.Open(AppPath.Remove(0,GetStorageCard().Length) + @"City-" + cityPageArrayList[i].ToString() + @"\" + FileName + ".smi",System.IO.FileMode.Open )));
								}
								catch
								{
									System.Windows.Forms.MessageBox.Show(@"Can not Open " + AppPath.Remove(0,GetStorageCard().Length) + @"City-" + cityPageArrayList[i].ToString() + @" of " + FileName + @".smi !");
								}
							}
						}

					}
				}
			}
		}

		/// <summary>
		/// 選單點撃後的開啟表格
		/// </summary>
		/// <param name="Caption"></param>
		/// <param name="FileName"></param>
		/// <param name="Command"></param>
		/// <param name="ImageIndex"></param>
		private void Execute(string Caption, string FileName, int Command, int ImageIndex)
		{
			// Dispatches a list item by its command number, and the file field is read differently
			// per command, e.g. map info for 1, file;page for 10, map file;data file for 11 and
			// catalog;list number for 12. Command 0 and any number without a case do nothing.
			string[] FileNames;
			FormMapWebBroeser FrmWebBrowser;
			switch (Command)
			{
				#region 換城市外
				case 0:

					break;
				// The zone name is the file field up to the first underscore, e.g.
				// Taipei_1.Map;A.ctg gives Taipei, and FormMap keeps it as the current zone.
				case 1: //地图
					FormMap.strCityZoneNameCurrent = FileName.Split('_')[0];
					Sub_Map(Caption, FileName);
					break;
				case 2: //常用
					Sub_Favorite(Caption, ImageIndex);
					break;
				case 3: //資料槽
					// The DM list opens with LockPage 0 and stamps on.
					Sub_DM(Caption, 0, true);
					break;
				// Commands 4 and 5 both open the SDM tree.
				case 4: //個別表格
				case 5: //個别表格
					Sub_SDM(Caption, ImageIndex);
					break;
				case 6: //比賽幹線
					Sub_BizCard();
					break;
				case 7: //留言簿
					Sub_Memo(Caption);
					break;
				case 8: //一般特別報導
					Sub_Read(Caption, FileName, 0, -1, null, false);
					break;

				case 9: //程式
					
					// DirPath joins the value Registry.GetValue returns for the file field's
					// folder with its file name and puts it under the city folder; when that file
					// does not exist the command does nothing.
					string DirPath;
					//將路徑及目前選定的地圖內較替代路徑相連
					DirPath = System.IO.Path.Combine( (string)(Teldalia.Mobile.Registry.GetValue(System.IO.Path.GetDirectoryName(FileName),"",""))  , System.IO.Path.GetFileName(FileName));
					//檔案路徑內容
					DirPath = currentCityFileNameAppPath + DirPath;
					//找到執行檔
					if(System.IO.File.Exists (DirPath))
					{
						//檔案類型為執行檔
						if(FileName.IndexOf(".exe")>-1)
						{
							try
							{
								// An .exe is started as a new process; a failure shows a message.
								Shell.CreateProcess (DirPath, null, null);
							}
							catch
							{
								MessageBox.Show(@"Can not Open " + DirPath + @" !");
							}
						}
						else
						{
							// An .mht file is opened through Shell.Execute from the city folder
							// plus the file field, and the case ends there.
							if(FileName.IndexOf(".mht")>-1)
							{
								try
								{
									Shell.Execute(currentCityFileNameAppPath +FileName);
								}
								catch
								{
									MessageBox.Show(@"Can not Open " + FileName + @" !");
								}
								break;
							}
							// An .htm or .html file is shown modally in FormMapWebBroeser, titled
							// with the selected list item's text, so an item must be selected when
							// command 9 runs.
							if(FileName.IndexOf(".htm")>-1 | FileName.IndexOf(".html")>-1)
							{
								if(System.IO.File.Exists (DirPath))
								{
									try
									{
										FormMapWebBroeser.strUrlTemp		= DirPath;
										FormMapWebBroeser.strCaptionTemp	= @"Map4Fun : " + this.listView1.Items[this.listView1.SelectedIndices[0]].Text;
										FrmWebBrowser = new FormMapWebBroeser();
										FrmWebBrowser.ShowDialog();
									}
									catch
									{
										MessageBox.Show(@"Can not Open " + DirPath + ".htm !");
									}
									break;
								}
							}
							else
							{
								//檔案路徑內容
								string[] paths=new string[5];
								// Any other file is looked for in these five places in order, and
								// the first that exists is run and ends Execute; _AppPath is read
								// directly and is already filled because the constructor reads
								// AppPath.
								paths[0]=System.IO.Path.Combine(_AppPath,FileName);
								paths[1]=string.Format(@"\SDMMC\Teldalia {0}\{1}",System.IO.Path.GetDirectoryName(FileName),System.IO.Path.GetFileName(FileName));
								paths[2]=string.Format(@"\儲存卡\Teldalia {0}\{1}",System.IO.Path.GetDirectoryName(FileName),System.IO.Path.GetFileName(FileName));
								paths[3]=string.Format(@"\SDMMC\{0}\{1}",System.IO.Path.GetDirectoryName(FileName),System.IO.Path.GetFileName(FileName));
								paths[4]=string.Format(@"\儲存卡\{0}\{1}",System.IO.Path.GetDirectoryName(FileName),System.IO.Path.GetFileName(FileName));

								//尋找程式執行
								foreach(string path in paths)
								{
									if(System.IO.File.Exists (path))
									{
										try
										{
											//執行路徑
											Shell.Execute (path);
										}
										catch
										{
											MessageBox.Show(@"Can not Open " + path + @" !!!");
										}
										//找到程式後結束作業
										return;
									}
								}
							}
							// Reached when none of the five paths exists.
							MessageBox.Show("The registered information of the file is omitted , so unable to run" + DirPath,
								"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
						}
					}
					break;
				case 10: //報導
					FileNames = FileName.Split(';');
					// The file field is name;page, e.g. News.txt;3 opens News.MFF at page 3; a
					// missing or non-numeric page throws.
					Sub_Browse(Caption, FileNames[0], System.Convert.ToInt32(FileNames[1]), false);
					break;
				case 11: //經緯度
					FileNames = FileName.Split(';');
					Sub_MapIndex(Caption, FileNames[0], FileNames[1]);
					break;
				case 12: //二次選單
					// The file field is catalog;n, where n picks imageSecondList[n], the list
					// built for the n-th second-level row of the city menu, counted from 0.
					Sub_MenuItemSecondList(FileName.Split(';')[0], FileName.Split(';')[1]);
					break;
				case 13: //城市選單
					// Reloads the city's own menu, e.g. to go back from a second-level list.
					SearchCityMnu();
					break;
				#endregion
				case 33://大陸原著地圖管理平台 TQM開啟地圖

					try
					{
						// Starts the program named by the first part of the file field, taken from
						// AppPath, with the second part as its arguments.
						System.Diagnostics.Process.Start(this.AppPath + FileName.Split(';')[0],FileName.Split(';')[1]);
					}
					catch
					{
						MessageBox.Show(@"Can not Open " + this.AppPath + FileName.Split(';')[0] + @" !");
					}
					break;
			}
		}

		/// <summary>
		///顯示經緯度地圖檔
		/// </summary>
		/// <param name="Caption">地圖標題</param>
		/// <param name="mapFile">地圖檔</param>
		/// <param name="dbfFile">經緯度資料檔</param>
		private void Sub_MapIndex(string Caption, string mapFile, string dbfFile)
		{
			if(frmMapIDX == null)
			{
				frmMapIDX = new Teldalia.Guide.FormMapIndex();
			}
			// Shown on activation; Mono raises no Activated here, so the title is set as well.
			frmMapIDX.Text = frmMapIDX.caption = Caption;

			//宣告字串
			string strValue = "";
			//開啟所要的檔案
			frmMapIDX.Open(System.IO.Path.Combine(currentCityFileNameAppPath, mapFile), System.IO.Path.Combine(currentCityFileNameAppPath, dbfFile));
			// Each Yes from the index dialog opens the map named in column 22 of the first result
			// row and then shows the index again; any other result ends the loop.
			while(frmMapIDX.ShowDialog() == DialogResult.Yes)
			{
				//傳回選單中的所要檔名稱
				strValue = frmMapIDX.Result[0][22].ToString();
				if (strValue == "")
				{
					//顯示檔案不存在
					MessageBox.Show("File no fount!", caption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					//地图
					Sub_Map(Caption, strValue);	
				}
			}
		}
		#endregion


		#region 程式設計者自訂 routines
		/// <summary>
		/// 執行啟始畫面
		/// </summary>
		private void Sub_StartUp()
		{
			// Only the first tap on the start picture starts up; on Mono later releases can reach the form.
			if (listView1.Visible) return;
			// Runs once: releases the start picture and sound, shows the list, reselects the city
			// saved in IniCityName.ini or the first city when the name is missing or unknown,
			// loads its menu and attaches the menu for the current culture. No main menu is
			// attached before this, since InitializeComponent builds the three menus without
			// assigning Menu.
			string strCityName;
			//啟始畫面釋放
			_StartLogo.Dispose();	

			//啟始畫面音效停止
			Sound.Stop();	

			//調整視窗大小
			WindowState = FormWindowState.Normal;
			//表格清單為畫面
			listView1.Visible = true;
			//游標定位至該物件
			listView1.Focus();
			//選項定位至上次選定
			if(0 < cityPageArrayList.Count)
			{
				//確定目前選項布林變數
				if (File.Exists(AppPath + @"IniCityName.ini"))
				{
					// Only the first line is read; it holds the folder name OnClosing wrote.
					StreamReader reader = new System.IO.StreamReader(AppPath + @"IniCityName.ini",System.Text.Encoding.Default);
					//取得檔案給字陣列
					strCityName = reader.ReadLine();
					reader.Close();

					// The saved name is matched against folder names such as Taipei, not against
					// display names.
					if(cityPageArrayList.IndexOf(strCityName) != -1)
					{
						//讀取目前所選取城市
						menuItemCitySelEng[cityPageArrayList.IndexOf(strCityName)].Checked = true;
						menuItemCitySelCht[cityPageArrayList.IndexOf(strCityName)].Checked = true;
						menuItemCitySelChs[cityPageArrayList.IndexOf(strCityName)].Checked = true;

						menuItemCitySelEng[cityPageArrayList.IndexOf(strCityName)].Enabled = false;
						menuItemCitySelCht[cityPageArrayList.IndexOf(strCityName)].Enabled = false;
						menuItemCitySelChs[cityPageArrayList.IndexOf(strCityName)].Enabled = false;
					}
					else
					{
						menuItemCitySelEng[0].Checked = true;
						menuItemCitySelCht[0].Checked = true;
						menuItemCitySelChs[0].Checked = true;

						menuItemCitySelEng[0].Enabled = false;
						menuItemCitySelCht[0].Enabled = false;
						menuItemCitySelChs[0].Enabled = false;
					}
				}
				else
				{
					menuItemCitySelEng[0].Checked = true;
					menuItemCitySelCht[0].Checked = true;
					menuItemCitySelChs[0].Checked = true;

					menuItemCitySelEng[0].Enabled = false;
					menuItemCitySelCht[0].Enabled = false;
					menuItemCitySelChs[0].Enabled = false;
				}

				//判定GUIDE檔是否存在，並搜尋其中的MNU檔
				SearchCityMnu();
			}

			//檢視目前選項為何程式語系
			switch (System.Globalization.CultureInfo.CurrentCulture.TextInfo.CultureName.ToString())
			{
				// The static language fields of all these form classes are set together so every
				// child form uses the same language; cultures other than the three named fall back
				// to English in the default case.
				case "en-US":
					//確定使用哪一種語系
					this.Menu = mainMenuEng;
					//此語系關聯到我自己定義的副程式上為何種語系
					FormMap.strLanCurrent = "en-US";
					FormListView.strLanCurrent = "en-US";
					FormTreeView.strLanCurrent = "en-US";
					FormQuery.strLanCurrent = "en-US";
					FormDetail.strLanCurrent = "en-US";
					FormMapWebBroeser.strLanCurrent = "en-US";
					FormBrowser.strLanCurrent = "en-US";
					FormMapIndex.strLanCurrent = "en-US";
					FormGPSOrientation.strLanCurrent = "en-US";
					FormGPSMapsDownload.strLanCurrent = "en-US";
					//選擇正確的選項
					this.menuItemENGEng.Checked = true;
					this.menuItemENGEng.Enabled = false;

					this.menuItemCHTCht.Checked = false;
					this.menuItemCHSChs.Checked = false;
					break;
				case "zh-TW":
					//確定使用哪一種語系
					this.Menu = mainMenuCht;
					//此語系關聯到我自己定義的副程式上為何種語系
					FormMap.strLanCurrent = "zh-TW";
					FormListView.strLanCurrent = "zh-TW";
					FormTreeView.strLanCurrent = "zh-TW";
					FormQuery.strLanCurrent = "zh-TW";
					FormDetail.strLanCurrent = "zh-TW";
					FormMapWebBroeser.strLanCurrent = "zh-TW";
					FormBrowser.strLanCurrent = "zh-TW";
					FormMapIndex.strLanCurrent = "zh-TW";
					FormGPSOrientation.strLanCurrent = "zh-TW";
					FormGPSMapsDownload.strLanCurrent = "zh-TW";
					//選擇正確的選項
					this.menuItemCHTCht.Checked = true;
					this.menuItemCHTCht.Enabled = false;

					this.menuItemENGEng.Checked = false;
					this.menuItemCHSChs.Checked = false;
					break;
				case "zh-CN":
					//確定使用哪一種語系
					this.Menu = mainMenuChs;
					//此語系關聯到我自己定義的副程式上為何種語系
					FormMap.strLanCurrent = "zh-CN";
					FormListView.strLanCurrent = "zh-CN";
					FormTreeView.strLanCurrent = "zh-CN";
					FormQuery.strLanCurrent = "zh-CN";
					FormDetail.strLanCurrent = "zh-CN";
					FormMapWebBroeser.strLanCurrent = "zh-CN";
					FormBrowser.strLanCurrent = "zh-CN";
					FormMapIndex.strLanCurrent = "zh-CN";
					FormGPSOrientation.strLanCurrent = "zh-CN";
					FormGPSMapsDownload.strLanCurrent = "zh-CN";
					//選擇選項
					this.menuItemCHSChs.Checked = true;
					this.menuItemCHSChs.Enabled = false;

					this.menuItemCHTCht.Checked = false;
					this.menuItemENGEng.Checked = false;
					break;
				default:
					//確定使用哪一種語系
					this.Menu = mainMenuEng;
					//此語系關聯到我自己定義的副程式上為何種語系
					FormMap.strLanCurrent = "en-US";
					FormListView.strLanCurrent = "en-US";
					FormTreeView.strLanCurrent = "en-US";
					FormQuery.strLanCurrent = "en-US";
					FormDetail.strLanCurrent = "en-US";
					FormMapWebBroeser.strLanCurrent = "en-US";
					FormBrowser.strLanCurrent = "en-US";
					FormMapIndex.strLanCurrent = "en-US";
					FormGPSOrientation.strLanCurrent = "en-US";
					FormGPSMapsDownload.strLanCurrent = "en-US";
					//選擇正確的選項
					this.menuItemENGEng.Checked = true;
					this.menuItemENGEng.Enabled = false;

					this.menuItemCHTCht.Checked = false;
					this.menuItemCHSChs.Checked = false;
					break;

			}
		}

		/// <summary>
		///調出地圖檔
		/// </summary>
		/// <param name="Caption">地圖標題</param>
		/// <param name="MapInfo">地圖資訊</param>
		private void Sub_Map(string Caption, string MapInfo)
		{
			//切割刪除不需要的字串
			Sub_Map(Caption, MapInfo, - 1);
		}	
		
		/// <summary>
		///調出地圖檔
		/// </summary>
		/// <param name="Caption">地圖標題</param>
		/// <param name="MapInfo">地圖資訊</param>
		/// <param name="Start">地圖啟始處</param>
		private void Sub_Map(string Caption, string MapInfo, int Start)
		{
			//切割刪除不需要的字串
			string[] Infos = MapInfo.Split(';') ;
			//當在主地圖繪製圖示時是否<不>繪製圖示
			bool NoIcon = Infos.Length > 4 && Infos[4] != "0";
			//當在海報繪製長方形時是否<延用>上一次背景顏色
			bool blnRectFullColor = !(Infos.Length > 5 && Infos[5] == "0");
			//地點
			Point Locate = Point.Empty;
			//字串宣告
			string L = "";
			//當用Html檔案案顯示地圖經緯度時所紀錄的字串
			if (Infos.Length > 6) L = Infos[6];
			//當檔案紀錄字串不等於空字串時
			if (L != "")
			{

				// The seventh field holds a point as one leading character followed by x#y, e.g.
				// @120#45 gives (120, 45); the first character is dropped without being checked.
				string[] Points = L.Substring(1).Split('#');
				Locate = new Point(System.Convert.ToInt32(Points[0]), System.Convert.ToInt32(Points[1]));
			}
			// Fields 0 to 3 are map file, category file, background and show index, e.g.
			// A.Map;A.ctg;A.bmp;2;0;1 gives show index 2, NoIcon false and RectFullColor true; at
			// least four fields are needed.
			Sub_Map(Caption, Infos[0], Infos[1], Infos[2], System.Convert.ToInt32(Infos[3]), Start, Locate, NoIcon, blnRectFullColor);
		}

		/// <summary>
		/// 開啟地圖
		/// </summary>
		/// <param name="Caption">顯示在地圖上的字影</param>
		/// <param name="MapFile">地圖檔道路檔名(含副檔名)</param>
		/// <param name="CategoryFile">種類檔檔名(含副檔名)</param>
		/// <param name="Background">海報檔(含副檔名)</param>
		/// <param name="ShowIndex">海報顯示地圖地區傳回位置</param>
		/// <param name="Start">啟始地點</param>
		/// <param name="Location">地點</param>
		/// <param name="NoIcon">當在主地圖繪製圖示時是否<不>繪製圖示</param>
		/// <param name="RectFullColor">當在海報繪製長方形時是否<延用>上一次背景顏色</param>
		private void Sub_Map(string Caption, string MapFile, string CategoryFile, string Background, int ShowIndex, int Start, Point Location, bool NoIcon, bool RectFullColor)
		{
			//地圖字彙宣告
			string currentCityFileNameAppPath = "";
			//地圖檔案路徑字彙
			currentCityFileNameAppPath = this.currentCityFileNameAppPath;

			//建立 FormMap
			if(frmMap == null)
			{
				// The map form is built once with the first caption and the shared symbols, and
				// later calls only reopen it.
				frmMap = new FormMap(_Caption, Caption);
				frmMap.Symbol = _Symbol;
			}
			frmMap.NoIcon = NoIcon;
			//開啟地圖檔
			try
			{

				// All three files are taken from the city folder; a failed Open is reported and
				// the code goes on to position and show the form.
				frmMap.Open(System.IO.Path.Combine(currentCityFileNameAppPath,MapFile), Caption, 
					System.IO.Path.Combine(currentCityFileNameAppPath,CategoryFile), 
					System.IO.Path.Combine(currentCityFileNameAppPath,Background), ShowIndex, RectFullColor, this._Valrifen);
			}
			catch
			{
				//顯示檔案不存在
				System.Windows.Forms.MessageBox.Show(@"Can not Open City-" + currentCityName + @" of " + MapFile + @" Group");
			}

			//設定地圖觀視點
			if(!Location.IsEmpty)
			{	
				// A stored location wins over Start; Start below 0, as the two-argument overload
				// passes, sets no start point.
				frmMap.Locate(Location);
			}
			else if(Start >= 0)	
			{	
				frmMap.Locate(Start);
			}	
			
			//作業中判定
			OnWorking = false;
			//尋找其下路徑資料
			string currentCityFileNameAppPathNext;
			currentCityFileNameAppPathNext = "";
			// A Yes from the map reads NextMap and opens it through the two-argument overload with
			// the same caption, so a chain of maps nests one call per map; an empty NextMap only
			// shows a message.
			if(frmMap.ShowDialog() == DialogResult.Yes)
			{

				//由地圖觀視點尋找下一個地圖
				currentCityFileNameAppPathNext = frmMap.NextMap;
				//尋找城市資料夾尋找下一個地圖，當檔案不存在時
				if(currentCityFileNameAppPathNext == "" )
				{
					//顯示檔案不存在
					MessageBox.Show("File no fount!", caption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					//地图
					Sub_Map(Caption, currentCityFileNameAppPathNext);	
				}

			}
		}

		/// <summary>
		/// 載入所有圖示
		/// </summary>
		private void Sub_LoadIcon()
		{
			//宣告物件
			ArrayList imgArray = new ArrayList();
			//宣告物件
			ArrayList idxArray = new ArrayList();
			//宣告物件
			Teldalia.Guide.Legend Legend = new Teldalia.Guide.Legend();
			// Although the loop runs once per city, EDC is always currentCityName and CTG already
			// holds it after the first pass, so at most one category is added: the current city,
			// at legend index 0. Its legend comes from <city>.img in the city folder, read as 16
			// by 16 images, e.g. \Guide\City-Taipei\Taipei.img.
			string EDC = currentCityName;
			string CTG = "";
			int Index = 0;
			_Category = new ArrayList();
			//尋找城市圖檔內容
			for (int j = 0; j < this.cityPageArrayList.Count; j++)
			{
				if(CTG.IndexOf(EDC) < 0)
				{
					CTG = CTG + EDC + "\t";
					_Category.Add(EDC);
					idxArray.Add(Index);
				
					string LegendFile = System.IO.Path.Combine(currentCityFileNameAppPath, System.IO.Path.ChangeExtension(currentCityName, ".img"));
					// A city with no map has no legend strip: its legend stays empty.
					if (File.Exists(LegendFile)) Legend.Read(LegendFile, new System.Drawing.Size(16, 16));
					for(int k = 0; k < Legend.ImagesW.Length; k++)
					{
						imgArray.Add(Legend.ImagesW[k]);
					}
					Index += Legend.ImagesW.Length;
				}
			}
			_Legend = new System.Drawing.Image[imgArray.Count];
			imgArray.CopyTo(_Legend);
			_LegendIndex = new int[idxArray.Count];
			idxArray.CopyTo(_LegendIndex);
		}

		/// <summary>
		///判定加入的索引值
		/// </summary>
		/// <param name="CategoryName"></param>
		/// <returns></returns>
		private int Sub_GetLegendIndex(string CategoryName)
		{
			// Returns the start of the category's images in _Legend, or 0 for an unknown name;
			// e.g. with _Category {Taipei} and _LegendIndex {0}, Taipei and any other name both
			// give 0.
			int Index = _Category.IndexOf(CategoryName);
			if(Index < 0) return 0;
			return _LegendIndex[Index];
		}

		/// <summary>
		/// 調出最愛書籤
		/// </summary>
		/// <param name="Caption">地圖標題</param>
		/// <param name="ImageIndex">圖示索引</param>
		private void Sub_Favorite(string Caption, int ImageIndex)
		{

			// Builds a tree with one group per favourites file of the current city and one leaf
			// per stored record, then shows it until the user leaves.
			System.Windows.Forms.TreeNode group;
			System.Windows.Forms.TreeNode note;
			int ImgIndex = -1;
			// Only on first creation are the legend and the current city's icon at ImageIndex
			// loaded; that icon's index becomes _ImgIdxFavorite, which the SDM tree also uses for
			// its top nodes.
			if(frmFavorite == null)
			{
				frmFavorite = new FormTreeView(_Caption, Caption);
			
				frmFavorite.SetImage(_Legend);
				frmFavorite.AddMenuItemDelete();
				//尋找城市圖檔內容
				for (int j = 0; j < this.cityPageArrayList.Count; j++)
				{
					//完成目錄作業
					if (menuItemCitySelEng[j].Checked | menuItemCitySelCht[j].Checked | menuItemCitySelChs[j].Checked)
					{
						_ImgIdxFavorite = frmFavorite.AddImage(this.imageList[j].Images[ImageIndex]);
					}
				}
			}
			//清除目錄器裡内容
			frmFavorite.Clear();
			string CTG = "";
			Access Access = new Access(("No,X,Y,W,H,Category,Name,Code,Image,"
				+ "Flag,FontSize,FontColor,LableTo,Relation,"
				+ "ChineseLabel,EnglishLabel,Address,Phone,Fax,"
				+ "URL,Email,Wave,Note,CategoryName").Split(','), 
				"9,9,9,9,9,9,x,x,9,9,9,9,9,x,x,x,x,x,x,x,x,x,x,x".Split(','));

			//讀取體驗城市最愛書籤
			string[] FavFiles = System.IO.Directory.GetFiles(currentCityFileNameAppPath, "*.FAV");

			// A .FAV file counts only when Catalog has a row whose file field matches <name>.Map;
			// and the others are skipped.
			for(int f = 0; f < FavFiles.Length; f++)
			{
				//判別字串是否開始是否以數值為開
				ImgIndex = Catalog.SearchLike(2, System.IO.Path.GetFileNameWithoutExtension(FavFiles[f])+ ".Map;");
			
				if(ImgIndex < 0)
				{
				}
				else
				{

					// The second part of that row's map info, e.g. A.ctg from A.Map;A.ctg;A.bmp;2,
					// is the category passed to Sub_GetLegendIndex.
					CTG = Catalog.TWO[ImgIndex].Split(';')[1];

					// The group text is the row caption with // and backslashes removed, and its
					// Tag keeps the full map info for Sub_Map.
					group = new System.Windows.Forms.TreeNode(Catalog.ONE[ImgIndex].Replace("//","").Replace(@"\",""));
					group.Tag = Catalog.TWO[ImgIndex] ;
					group.ImageIndex = _ImgIdxFavorite;

					Access.Clear();
					// Records come from the .M4F file next to the .FAV, with the field list that
					// Index builds from the .FAV split at tabs.
					Access.Open(System.IO.Path.ChangeExtension(FavFiles[f],".M4F"), new Index(FavFiles[f]).ToString().Split('\t'));
					DataRow[] rows = Access.Select("", "");

					for(int i = 0; i < rows.Length; i++)
					{
						// A leaf's text is ChineseLabel, its Tag is No, and its image is the
						// legend offset plus the absolute value of Image.
						note = new System.Windows.Forms.TreeNode((string)rows[i][14]);
						note.Tag = rows[i][0];
						note.ImageIndex = Sub_GetLegendIndex(CTG) +  System.Math.Abs((int)rows[i][8]);
						group.Nodes.Add(note);
					}
					group.ExpandAll();
					frmFavorite.InsertAt(-1, group);
				}
			}
			//完成作業
			OnWorking = false;
			//類型決定後的動作
			while(frmFavorite.ShowDialog() == DialogResult.Yes)
			{
				// Pending deletions are applied after every answer; choosing a group node ends the
				// loop, and choosing a leaf opens its map at the leaf's key as start.
				Sub_DeleteFavorites(frmFavorite._DeleteItems, frmFavorite._DeleteValues);
				if(frmFavorite.SelectedNode.Parent == null) break;
				Sub_Map(frmFavorite.SelectedNode.Text, frmFavorite.SelectedNode.Parent.Tag.ToString(), System.Convert.ToInt32(frmFavorite.SelectedKey));
			}			
			// Deletions made in the last round are applied as well.
			Sub_DeleteFavorites(frmFavorite._DeleteItems, frmFavorite._DeleteValues);
		}

		/// <summary>
		/// 刪除最愛書籤
		/// </summary>
		/// <param name="Maps"></param>
		/// <param name="Items"></param>
		private void Sub_DeleteFavorites(ArrayList Maps, ArrayList Items)
		{
			// Maps and Items are parallel: Maps[i], e.g. A.Map, names the file A.FAV in the city
			// folder, and Items[i] holds its record numbers separated by tabs, e.g. 3 and 7, each
			// deleted before the index is saved. Both lists are cleared at the end, so a second
			// call with the same lists does nothing.
			if(Maps == null) return;
			if(Items == null) return;

			Index Index;
			string[] Values;
			string FavName = "";
			for(int i = 0; i < Maps.Count; i++)
			{
				//判別 FavName 檔名
				FavName = Maps[i].ToString().Split('.')[0];
				//檢視檔案路徑
				FavName = System.IO.Path.Combine(currentCityFileNameAppPath, FavName + @".FAV");
				Index = new Index(FavName);

				Values = Items[i].ToString().Trim().Split('\t');
				for(int j = 0; j < Values.Length; j++)
				{
					Index.Delete(System.Convert.ToInt32(Values[j]));
				}
				Index.Save();
			}
			Maps.Clear();
			Items.Clear();
		}


		/// <summary>
		///調出個別表格
		/// </summary>
		/// <param name="Caption"></param>
		private void Sub_SDM(string Caption, int ImageIndex)
		{
			// Builds a tree from the current city's .SDM files: one top node per file whose map
			// has a catalog row, one group node per new Relation value, and the later records with
			// that Relation as leaves. Selecting a leaf opens its reader page, and a Retry from
			// the reader opens the map at that record.
			int Index = -1;
			int GroupIndex = -1;
			string[] CTGs={};
			string CTG;
			DataRow[] rows;
			Access Access;
			//令考慮到有字串宣告
			System.Windows.Forms.TreeNode Source, Group, Note;
			//兩個專用的集合用以存放類型及備註
			ArrayList Tags = new ArrayList();
			ArrayList Nts = new ArrayList();
			int	GroupCount = 0;

			if(frmSDM == null)
			{
				frmSDM = new FormTreeView(_Caption, Caption);
				frmSDM.SetImage(_Legend);
			}

			frmSDM.Clear();
			Access = new Access(("No,X,Y,W,H,Category,Name,Code,Image,"
				+ "Flag,FontSize,FontColor,LableTo,Relation,"
				+ "ChineseLabel,EnglishLabel,Address,Phone,Fax,"
				+ "URL,Email,Wave,Note,CategoryName").Split(','), 
				"9,9,9,9,9,9,x,x,9,9,9,9,9,x,x,x,x,x,x,x,x,x,x,x".Split(','));

			//判定共用參數
			string[] SDMMFIles = System.IO.Directory.GetFiles(currentCityFileNameAppPath,"*.SDM");

			for(int i = 0; i < SDMMFIles.Length; i++)
			{
				//判別字串是否開始是否以數值為開
				Index = Catalog.SearchLike(2, System.IO.Path.GetFileNameWithoutExtension(SDMMFIles[i])+ ".Map;");
			
				//判別數字是否被檢索到
				if(Index < 0)
				{
				}
				else
				{
					CTG = Catalog.TWO[Index].Split(';')[1];

					Source = new System.Windows.Forms.TreeNode(Catalog.ONE[Index]);
					Source.Tag = Catalog.TWO[Index] ;
					Source.ImageIndex = _ImgIdxFavorite;

					Access.Clear();
					Access.Open(System.IO.Path.ChangeExtension(SDMMFIles[i], ".M4F"), new Index(SDMMFIles[i]).ToString().Split('\t'));
					rows = Access.Select("", "");

					// Subtracting GroupCount, the number of tags from earlier files, turns a
					// position in Tags into a position among this file's group nodes, e.g. with 5
					// earlier tags a tag at position 6 is node 1; a result below 0 starts a new
					// group.
					GroupCount = Tags.Count;
					for(int j = 0; j < rows.Length; j++)
					{
						if(rows[j][13].ToString() != "") //Relation
						{	
                			//串組集合集(Collection)有穿究竟的陣列
							GroupIndex = Tags.IndexOf(rows[j][13]) - GroupCount;
						
							if(GroupIndex < 0)
							{
								Tags.Add(rows[j][13]);
								Nts.Add(rows[j][14]);		
			
								// A group node takes Name, or ChineseLabel when Name is empty; its
								// Tag is Relation and No joined by a tab, the same form the leaves
								// use.
								Group = new System.Windows.Forms.TreeNode((string)rows[j][6]);
								if(Group.Text == "") Group.Text = (string)rows[j][14];
								Group.Tag = string.Format("{0}\t{1}",rows[j][13],rows[j][0]);
								Group.ImageIndex = Sub_GetLegendIndex(CTG) +  System.Math.Abs((int)rows[j][8]);
								Source.Nodes.Add(Group);
							}
							else
							{
								Group = Source.Nodes[GroupIndex];
						
								Note = new System.Windows.Forms.TreeNode((string)rows[j][14]);
								Note.Tag = string.Format("{0}\t{1}",rows[j][13],rows[j][0]);
								Note.ImageIndex = Sub_GetLegendIndex(CTG) +  System.Math.Abs((int)rows[j][8]);
								Group.Nodes.Add(Note);
							}
						}
					}
               
					// Each group with leaves gets one more leaf carrying the group's own record,
					// with Nts[GroupCount + j] as its text, so that record can still be opened;
					// the group's Tag is then replaced by the file's map info, so every leaf's
					// parent Tag holds map info for Sub_Map.
					for(int j = 0; j < Source.Nodes.Count; j++)
					{
						if(Source.Nodes[j].Nodes.Count > 0)
						{
							Note = new System.Windows.Forms.TreeNode();
							//目錄名稱
							Note.Text = Nts[GroupCount + j].ToString();
							//目錄來自何方
							Note.Tag = Source.Nodes[j].Tag;
							Note.ImageIndex = Source.Nodes[j].ImageIndex;
							Source.Nodes[j].Nodes.Add(Note);
							//節點個數等於0
							Source.Nodes[j].Tag = Source.Tag;
						}
					}
				
					frmSDM.InsertAt(-1, Source);
				}
			}
			//完成作業
			OnWorking = false;
			string MapFile = "", MapName = "", GroupIdx = "";
			int iColor = 0;
			//完成作業
			DialogResult result = DialogResult.None;
			while(frmSDM.ShowDialog() == DialogResult.Yes)
			{
				// What the reader answered is for the leaf it was opened from alone.
				result = DialogResult.None;
				// A leaf's Tag splits at the tab into Relation and No: Relation names the reader
				// file, and No is the start handed to Sub_Map on Retry.
				if(frmSDM.SelectedNode.Nodes.Count == 0 && frmSDM.SelectedNode.Parent != null)
				{
					CTGs = frmSDM.SelectedNode.Tag.ToString().Split('\t');
					MapFile = CTGs[0];
					GroupIdx = CTGs[1];
					MapName = frmSDM.SelectedNode.Text;
					iColor = frmSDM.SelectedNode.ImageIndex;
					result = Sub_Read(MapName, MapFile, iColor, -1, null, true);

				}

				if(result == DialogResult.Retry)
				{
					Sub_Map(frmSDM.SelectedNode.Text, frmSDM.SelectedNode.Parent.Tag.ToString(), System.Convert.ToInt32(GroupIdx));
				}
				frmSDM.SelectedNode.ExpandAll();
			}
		}

		/// <summary>
		///調出留言簿
		/// </summary>
		/// <param name="Caption"></param>
		private void Sub_Memo(string Caption)
		{
			// Memo entries live in <_Caption>.RCD in the city folder; the list form is built once
			// with a Delete menu item, and every Yes opens the chosen memo and rebuilds the list
			// when it was saved or deleted.
			if(frmMemo == null)
			{
				frmMemo = new FormMemo(_Caption, Caption);
				frmMemo.SetEnable(true, false, true, true);
			}
			frmMemo.Open(System.IO.Path.Combine(currentCityFileNameAppPath, _Caption + ".RCD"));

			DataArray Values = new DataArray();
			// Memo entries are rebuilt after a save or delete, and the list shows them.
			Values.SetValue(frmMemo.Catalog, 6, 4, 3, 2);
			if(frmCatalog == null)
			{
				frmCatalog = new FormListView(_Caption, "Memo");
				frmCatalog.SetColumn(new string[]{"Name", "Map", ""});
				frmCatalog.SetSmallImage(_Legend);

				//加上Delete選項
				System.Windows.Forms.MenuItem item = new System.Windows.Forms.MenuItem();
				item.Text = "Delete";
				frmCatalog.contextMenu.MenuItems.Add(item);
				// Delete removes the selected memo from the file and from the list through
				// Sub_MenuItemClick.
				item.Click +=new EventHandler(Sub_MenuItemClick);
			}
			frmCatalog.SetValue(Values);
			frmCatalog.Build();

			OnWorking = false;
			while(frmCatalog.ShowDialog() == DialogResult.Yes)
			{
				frmMemo.Read(frmCatalog.SelectedTHREE);
				frmMemo.ShowDialog();
				if(frmMemo.IsSaved || frmMemo.IsDeleted)
				{
					Values = new DataArray();
					Values.SetValue(frmMemo.Catalog, 6, 4, 3, 2);
					frmCatalog.SetValue(Values);
					frmCatalog.Build();
				}
			}
		}

		/// <summary>
		/// Lists the SWC folder under the program folder in FormSWC, using the up and down images
		/// of the shared symbols.
		/// </summary>
		private void Sub_BizCard()
		{
			if(frmSWC == null)
			{
				frmSWC = new FormSWC();
				frmSWC.bmpDown = _Symbol.GetImage("down");
				frmSWC.bmpUP = _Symbol.GetImage("up");
			}
			frmSWC.Dir(System.IO.Path.Combine(AppPath, "SWC"));
			OnWorking = false;
			frmSWC.ShowDialog();
		}

		/// <summary>
		///瀏覽檔案
		/// </summary>
		/// <param name="Caption"></param>
		/// <param name="FileName">檔名</param>
		/// <param name="Paging">啟始頁</param>
		/// <param name="IsFullScreen">全螢幕開啟</param>
		private void Sub_Browse(string Caption, string FileName, int Paging, bool IsFullScreen)
		{
			//設定開啟網頁啟始頁
			FileName = currentCityFileNameAppPath + System.IO.Path.GetFileNameWithoutExtension(FileName) + ".MFF";
			//播放聲音檔
			string Sound = currentCityFileNameAppPath + System.IO.Path.GetFileNameWithoutExtension(FileName) + ".WAV";
			// Only the base name of the file field is kept and .MFF is added in the city folder,
			// e.g. News.txt opens \Guide\City-Taipei\News.MFF; the caption is set on every call
			// since the form is reused.
			if(frmBrowser == null)
			{
				frmBrowser = new FormBrowser(Caption, "");
			}
			frmBrowser.Caption = Caption;
			frmBrowser.Open(FileName, Paging);
			frmBrowser.ShowDialog();
		}

		/// <summary>
		///顯示檔案
		/// </summary>
		/// <param name="Caption"></param>
		/// <param name="FileName"></param>
		/// <param name="ImageIndex"></param>
		/// <param name="LockPage"></param>
		/// <param name="Stamp"></param>
		/// <param name="MemuGoto"></param>
		/// <returns></returns>
		private DialogResult Sub_Read(string Caption, string FileName, int ImageIndex, int LockPage, Image Stamp, bool MemuGoto)
		{
			//設定開啟訊息啟始頁
			FileName = currentCityFileNameAppPath + System.IO.Path.GetFileNameWithoutExtension(FileName).Trim() + ".MFF";
			//播放聲音檔
			string Sound = currentCityFileNameAppPath + System.IO.Path.GetFileNameWithoutExtension(FileName).Trim() + ".WAV";

			//當檔案不存在時
			if(!System.IO.File.Exists(FileName))
			{
				// The trimmed base name of the file field gets .MFF and .WAV in the city folder,
				// e.g. " Intro .txt" gives Intro.MFF and Intro.WAV; a missing .MFF shows an error
				// and returns None, so Sub_SDM does not act on it.
				MessageBox.Show("File not fount!!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				return DialogResult.None;
			}
			if(frmReader == null)
			{
				// The reader is built once with the city folder of that moment and the shared up
				// and down images.
				frmReader = new FormDetail(_Caption, Caption);
				frmReader.MapPath = currentCityFileNameAppPath;
				frmReader.ImageBOF = _Symbol.GetImage("down");
				frmReader.ImageEOF = _Symbol.GetImage("up");
				frmReader.RemoveMenu();
			}
			//多媒體檔開啟是否作為點選換頁
			frmReader.Goto = MemuGoto;
			frmReader.LockPage = LockPage;
			frmReader.Stamp = Stamp;
			frmReader.SubCaption = Caption;

			//開啟多媒體檔
			frmReader.OpenMMF(FileName);
			frmReader.IndexKey = string.Format("{0}.{1}", _Caption, "Introduce");
			frmReader.Name = Caption;
			frmReader.ImageIndex = ImageIndex;
			frmReader.PlaySound(Sound);
			OnWorking = false;
			// The dialog result goes back to the caller, and Sub_SDM opens the map on Retry.
			return frmReader.ShowDialog();
		}

		/// <summary>
		///製作表格
		/// </summary>
		/// <param name="Caption"></param>
		private void Sub_MakeDM(string Caption)
		{
			// Writes <_Caption>.DM in the city folder: all .M4F files are opened as DM, each row
			// whose CATEGORY matches a Category.CTG entry gets that entry's third value in column
			// 23, CategoryName, and the rows with a non-empty RELATION are saved.
			Access Access = new Access(("No,X,Y,W,H,Category,Name,Code,Image,"
				+ "Flag,FontSize,FontColor,LableTo,Relation,"
				+ "ChineseLabel,EnglishLabel,Address,Phone,Fax,"
				+ "URL,Email,Wave,Note,CategoryName").Split(','), 
				"9,9,9,9,9,9,x,x,9,9,9,9,9,x,x,x,x,x,x,x,x,x,x,x".Split(','), "", -1);

			//思考檔案路徑、城市檔名稱
			string[] Maps=System.IO.Directory.GetFiles(currentCityFileNameAppPath, "*.M4F");
			//儲存檔案路徑層、檔名至變數
			Access.Open(Maps, "DM");

			DataArray Source = new DataArray();
			//發動路徑檔
			Source.SetValue(currentCityFileNameAppPath + @"Category.CTG");
		
			for(int i = 0; i < Source.Count; i++)
			{
				// The category value goes into the filter as written, e.g. CATEGORY = 3.
				DataRow[] rows = Access.Select(string.Format("CATEGORY = {0}", Source.ONE[i]), "");
				for(int j = 0; j < rows.Length; j++)
				{
					rows[j][23] = Source.THREE[i];
				}
			}

			Access.Select("RELATION <> ''", "");
			Access.SaveResult(System.IO.Path.Combine(currentCityFileNameAppPath, _Caption + @".DM"));
		}

		/// <summary>
		///調出資料查詢
		/// </summary>
		/// <param name="Caption">地圖標題</param>
		/// <param name="LockPage">是否鎖定</param>
		/// <param name="IsStamp">設定地圖查詢開啟</param>
		private void Sub_DM(string Caption, int LockPage, bool IsStamp)
		{
			//宣告欄位變數
			string FileName="";
			//填入表格格式
			Access Access = new Access(("No,X,Y,W,H,Category,Name,Code,Image,"
				+ "Flag,FontSize,FontColor,LableTo,Relation,"
				+ "ChineseLabel,EnglishLabel,Address,Phone,Fax,"
				+ "URL,Email,Wave,Note,CategoryName").Split(','), 
				"9,9,9,9,9,9,x,x,9,9,9,9,9,x,x,x,x,x,x,x,x,x,x,x".Split(','),
				System.IO.Path.Combine(currentCityFileNameAppPath, _Caption + @".DM"), -1);

			// Reads <_Caption>.DM from the city folder, the file Sub_MakeDM writes; the list form
			// is built once with cSite and cCategory as headings.
			if(frmDM == null)
			{
				frmDM = new FormListView(_Caption, Caption);
				frmDM.SetColumn(new string[]{cSite, cCategory, ""});
				frmDM.SetSmallImage(_Legend);
			}
			frmDM.SubCaption = Caption;
			DataArray Values = new DataArray();
			Values.SetValue(Access.Select("",""), 6, 23, 13, 8);
			frmDM.SetValue(Values);
			frmDM.Build();
			//完成作業
			OnWorking = false;
			while(frmDM.ShowDialog() == DialogResult.Yes)
			{
				// The third value is a file name template: %1% becomes the site name and spaces
				// are removed, e.g. %1%.txt with Park A gives ParkA.txt; an empty template does
				// nothing.
				FileName = frmDM.SelectedTHREE;
				if(FileName != "")
				{
					//取代掉檔名為指定文字
					FileName = FileName.Replace("%1%", frmDM.SelectedONE);
					//將空格拆散
					FileName = FileName.Replace(" ", "");
					if(IsStamp)
					{						
						//開啟資料檔
						Sub_Read(frmDM.SelectedONE, FileName, frmDM.SelectedImageIndex, LockPage, _Stamp[_iStamp], false);
						// Stamps rotate 0, 1, 2, 3 and back to 0, one step per opening.
						_iStamp ++;
						if(_iStamp > 3) _iStamp = 0;
					}
					else
					{
						//開啟資料檔
						Sub_Read(frmDM.SelectedONE, FileName, frmDM.SelectedImageIndex, LockPage, null, false);
					}
				}
			}
		}

		/// <summary>
		///清除選項
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Sub_MenuItemClick(object sender, System.EventArgs e)
		{
			//刪除檔案
			frmMemo.Delete(frmCatalog.SelectedTHREE);
			//刪除選中物件
			frmCatalog.Remove();
		} 

		/// <summary>
		/// Builds one icon list per second-level row of the current city menu, only while
		/// imageSecondList is null, which SearchCityMnu sets for each city. For each row with
		/// command 12, the catalog named before the semicolon in its file field is read, and each
		/// of its rows not marked as skipped adds &lt;base&gt;.smi as an icon to list b, where b
		/// counts those rows in order, so list n belongs to the n-th second-level row.
		/// </summary>
		private void Sub_CreatCitySecondImageList()
		{
			//二次選單檔案路徑
			string strSecondListFileName;
			//各個檔名
			string Caption, objImageName, strImageListNum;
			//圖示索引
			int ImageIndex = -1;
			// The second image lists are built once for the shown city. When the array is still null,
			// Length throws, and the catch lets the build go ahead.
			try
			{
				//判定二次選單物件是否存在
				if(imageSecondList.Length > 0) return;
			}
			catch
			{
			}

					//二次選單物件設定
					strSecondListFileName = "";
					Caption = "";
					objImageName = "";
					strImageListNum = "";
					ImageIndex = -1;

					DataArray Catalog = new DataArray();
					string FileName, strImageListNum2, city;
					int ImageIndex2;
					city = "";
					FileName = "";
					strImageListNum2 = "";
					ImageIndex2 = 0;
					int b = 0;
					//依二次選單數量建立	imageSecondList 物件
					imageSecondList = new ImageList[this.intSecondMnuNum];

					for (int i = 0; i < intSecondMnuNum; i++)
					{
						//依檔案數量初步城市 Imagelist 內每一個個體
						imageSecondList[i] = new ImageList(); 
						//影像朿的大小
						imageSecondList[i].ImageSize = new Size(32, 32);
					}
					// The city menu is read again from currentCityFileNameAppPath and
					// currentCityName, so SearchCityMnu must have set both.
					Catalog.SetValue(currentCityFileNameAppPath + currentCityName + ".mnu",',',System.Text.Encoding.Default);
					for (int j = 0; j < Catalog.Count; j++)
					{
						Catalog.GetValue(j, ref city, ref FileName, ref strImageListNum2, ref ImageIndex2);
						if(strImageListNum2 == "12")
						{
							//檢察城市檔名稱
							strSecondListFileName = currentCityFileNameAppPath + FileName.Split(';')[0];
							// E.g. a file field Sub.mnu;0 reads Sub.mnu from the city folder.
							DataArray Catalog2 = new DataArray();
							Catalog2.SetValue(strSecondListFileName ,',',System.Text.Encoding.Default);
							for (int k = 0; k < Catalog2.Count; k++)
							{
								//影像檔索引
								Catalog2.GetValue(k, ref Caption, ref objImageName, ref strImageListNum, ref ImageIndex);
								if (Caption.StartsWith(@"\") | Caption.StartsWith("//"))
								{

								}
								else
								{
									//設定影像檔內容
									string[] FileNameStr = objImageName.Split(';');
									// The icon name is the file field up to the first semicolon
									// and then the first dot, e.g. Park_1.Map;A.ctg gives
									// Park_1.smi.
									objImageName = FileNameStr[0];
									string[] FileNameStr1 = objImageName.Split('.');
									objImageName = FileNameStr1[0];

									//讀取影像檔
									try
									{
										//載入影像檔
										imageSecondList[b].Images.Add(new Icon(System.IO.File.Open(currentCityFileNameAppPath + objImageName + ".smi",System.IO.FileMode.Open)));
									}
									catch
									{
										//報導無法開啟
										System.Windows.Forms.MessageBox.Show(@"Can not Open " + currentCityFileNameAppPath + @" of " + objImageName + @".smi !");
									}

								}
							}
						
							// b moves on once per second-level row, matching the number Execute
							// passes for command 12.
							b = b + 1;		

						}
					}


		}
	
		/// <summary>
		/// Replaces the list with the rows of a second-level catalog and shows them with
		/// imageSecondList[n]. Catalog now holds these rows, so favourite, SDM and GPS look-ups
		/// read them until SearchCityMnu runs again.
		/// </summary>
		private void Sub_MenuItemSecondList(string SecondListFileName, string strImageListNum)
		{
			string Caption, FileName, strImageListNum2;
			int ImageIndex2;
			Caption = "";
			FileName = "";
			strImageListNum2 = "";
			ImageIndex2 = -1;
			//清除列表
			listView1.Items.Clear();


			Catalog = new DataArray();
			Catalog.SetValue(currentCityFileNameAppPath + SecondListFileName,',',System.Text.Encoding.Default);
			for (int j = 0; j < Catalog.Count; j++)
			{
				Catalog.GetValue
					(j, ref Caption, ref FileName, ref strImageListNum2, ref ImageIndex2);
				if (Caption.StartsWith(@"\") | Caption.StartsWith("//"))
				{

				}
				else
				{
					//建立清單細項
					ListViewItem witem = new ListViewItem(Caption);
					witem.SubItems.Add(FileName);
					witem.SubItems.Add(strImageListNum2);
					witem.ImageIndex = j;
					listView1.Items.Add(witem);
				}
			}

			// strImageListNum is the number after the semicolon, e.g. 1 picks the second list.
			listView1.LargeImageList = imageSecondList[Convert.ToInt32(strImageListNum)];
		}
		#endregion

		/// <summary>
		/// Builds the three menus with one layout and applies their resource settings; several
		/// items share handlers, e.g. all Setup City items call menuItemSetupCityEng_Click and all
		/// Wap items call menuItemWapCht_Click. The list activates an item on a single tap, the
		/// form starts maximized, and no Menu is assigned here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGuideMenu));
			this.menuItemExitEng = new System.Windows.Forms.MenuItem();
			this.menuItemHelpEng = new System.Windows.Forms.MenuItem();
			this.menuItemAboutEng = new System.Windows.Forms.MenuItem();
			this.menuItemToolsEng = new System.Windows.Forms.MenuItem();
			this.menuItemLanEng = new System.Windows.Forms.MenuItem();
			this.menuItemENGEng = new System.Windows.Forms.MenuItem();
			this.menuItemCHTEng = new System.Windows.Forms.MenuItem();
			this.menuItemCHSEng = new System.Windows.Forms.MenuItem();
			this.menuItemSub2Eng = new System.Windows.Forms.MenuItem();
			this.menuItemGPSOrientationEng = new System.Windows.Forms.MenuItem();
			this.menuItemSub3Eng = new System.Windows.Forms.MenuItem();
			this.menuItemWapEng = new System.Windows.Forms.MenuItem();
			this.mainMenuEng = new System.Windows.Forms.MainMenu();
			this.menuItemMainEng = new System.Windows.Forms.MenuItem();
			this.menuItemSelCityEng = new System.Windows.Forms.MenuItem();
			this.menuItemSetupCityEng = new System.Windows.Forms.MenuItem();
			this.menuItemDelCityEng = new System.Windows.Forms.MenuItem();
			this.menuItemSub1Eng = new System.Windows.Forms.MenuItem();
			this.mainMenuCht = new System.Windows.Forms.MainMenu();
			this.menuItemMainCht = new System.Windows.Forms.MenuItem();
			this.menuItemSelCityCht = new System.Windows.Forms.MenuItem();
			this.menuItemSetupCityCht = new System.Windows.Forms.MenuItem();
			this.menuItemDelCityCht = new System.Windows.Forms.MenuItem();
			this.menuItemSub1Cht = new System.Windows.Forms.MenuItem();
			this.menuItemExitCht = new System.Windows.Forms.MenuItem();
			this.menuItemToolsCht = new System.Windows.Forms.MenuItem();
			this.menuItemLanCht = new System.Windows.Forms.MenuItem();
			this.menuItemENGCht = new System.Windows.Forms.MenuItem();
			this.menuItemCHTCht = new System.Windows.Forms.MenuItem();
			this.menuItemCHSCht = new System.Windows.Forms.MenuItem();
			this.menuItemSub2Cht = new System.Windows.Forms.MenuItem();
			this.menuItemGPSOrientationCht = new System.Windows.Forms.MenuItem();
			this.menuItemSub3Cht = new System.Windows.Forms.MenuItem();
			this.menuItemHelpCht = new System.Windows.Forms.MenuItem();
			this.menuItemWapCht = new System.Windows.Forms.MenuItem();
			this.menuItemAboutCht = new System.Windows.Forms.MenuItem();
			this.mainMenuChs = new System.Windows.Forms.MainMenu();
			this.menuItemMainChs = new System.Windows.Forms.MenuItem();
			this.menuItemSelCityChs = new System.Windows.Forms.MenuItem();
			this.menuItemSetupCityChs = new System.Windows.Forms.MenuItem();
			this.menuItemDelCityChs = new System.Windows.Forms.MenuItem();
			this.menuItemSub1Chs = new System.Windows.Forms.MenuItem();
			this.menuItemExitChs = new System.Windows.Forms.MenuItem();
			this.menuItemToolsChs = new System.Windows.Forms.MenuItem();
			this.menuItemLanChs = new System.Windows.Forms.MenuItem();
			this.menuItemENGChs = new System.Windows.Forms.MenuItem();
			this.menuItemCHTChs = new System.Windows.Forms.MenuItem();
			this.menuItemCHSChs = new System.Windows.Forms.MenuItem();
			this.menuItemSub2Chs = new System.Windows.Forms.MenuItem();
			this.menuItemGPSOrientationChs = new System.Windows.Forms.MenuItem();
			this.menuItemSub3Chs = new System.Windows.Forms.MenuItem();
			this.menuItemHelpChs = new System.Windows.Forms.MenuItem();
			this.menuItemWapChs = new System.Windows.Forms.MenuItem();
			this.menuItemAboutChs = new System.Windows.Forms.MenuItem();
			this.listView1 = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// menuItemExitEng
			// 
			resources.ApplyResources(this.menuItemExitEng, "menuItemExitEng");
			this.menuItemExitEng.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemHelpEng
			// 
			resources.ApplyResources(this.menuItemHelpEng, "menuItemHelpEng");
			this.menuItemHelpEng.Click += new System.EventHandler(this.menuItemHelp_Click);
			// 
			// menuItemAboutEng
			// 
			resources.ApplyResources(this.menuItemAboutEng, "menuItemAboutEng");
			this.menuItemAboutEng.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// menuItemToolsEng
			// 
			this.menuItemToolsEng.MenuItems.Add(this.menuItemLanEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemSub2Eng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemGPSOrientationEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemSub3Eng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemHelpEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemWapEng);
			this.menuItemToolsEng.MenuItems.Add(this.menuItemAboutEng);
			resources.ApplyResources(this.menuItemToolsEng, "menuItemToolsEng");
			// 
			// menuItemLanEng
			// 
			this.menuItemLanEng.MenuItems.Add(this.menuItemENGEng);
			this.menuItemLanEng.MenuItems.Add(this.menuItemCHTEng);
			this.menuItemLanEng.MenuItems.Add(this.menuItemCHSEng);
			resources.ApplyResources(this.menuItemLanEng, "menuItemLanEng");
			// 
			// menuItemENGEng
			// 
			resources.ApplyResources(this.menuItemENGEng, "menuItemENGEng");
			this.menuItemENGEng.Click += new System.EventHandler(this.menuItemENG_Click);
			// 
			// menuItemCHTEng
			// 
			resources.ApplyResources(this.menuItemCHTEng, "menuItemCHTEng");
			this.menuItemCHTEng.Click += new System.EventHandler(this.menuItemCHTT_Click);
			// 
			// menuItemCHSEng
			// 
			resources.ApplyResources(this.menuItemCHSEng, "menuItemCHSEng");
			this.menuItemCHSEng.Click += new System.EventHandler(this.menuItemCHTS_Click);
			// 
			// menuItemSub2Eng
			// 
			resources.ApplyResources(this.menuItemSub2Eng, "menuItemSub2Eng");
			// 
			// menuItemGPSOrientationEng
			// 
			resources.ApplyResources(this.menuItemGPSOrientationEng, "menuItemGPSOrientationEng");
			this.menuItemGPSOrientationEng.Click += new System.EventHandler(this.menuItemGPSOrientationEng_Click);
			// 
			// menuItemSub3Eng
			// 
			resources.ApplyResources(this.menuItemSub3Eng, "menuItemSub3Eng");
			// 
			// menuItemWapEng
			// 
			resources.ApplyResources(this.menuItemWapEng, "menuItemWapEng");
			this.menuItemWapEng.Click += new System.EventHandler(this.menuItemWapCht_Click);
			// 
			// mainMenuEng
			// 
			this.mainMenuEng.MenuItems.Add(this.menuItemMainEng);
			this.mainMenuEng.MenuItems.Add(this.menuItemToolsEng);
			// 
			// menuItemMainEng
			// 
			this.menuItemMainEng.MenuItems.Add(this.menuItemSelCityEng);
			this.menuItemMainEng.MenuItems.Add(this.menuItemSetupCityEng);
			this.menuItemMainEng.MenuItems.Add(this.menuItemDelCityEng);
			this.menuItemMainEng.MenuItems.Add(this.menuItemSub1Eng);
			this.menuItemMainEng.MenuItems.Add(this.menuItemExitEng);
			resources.ApplyResources(this.menuItemMainEng, "menuItemMainEng");
			// 
			// menuItemSelCityEng
			// 
			resources.ApplyResources(this.menuItemSelCityEng, "menuItemSelCityEng");
			// 
			// menuItemSetupCityEng
			// 
			resources.ApplyResources(this.menuItemSetupCityEng, "menuItemSetupCityEng");
			this.menuItemSetupCityEng.Click += new System.EventHandler(this.menuItemSetupCityEng_Click);
			// 
			// menuItemDelCityEng
			// 
			resources.ApplyResources(this.menuItemDelCityEng, "menuItemDelCityEng");
			// 
			// menuItemSub1Eng
			// 
			resources.ApplyResources(this.menuItemSub1Eng, "menuItemSub1Eng");
			// 
			// mainMenuCht
			// 
			this.mainMenuCht.MenuItems.Add(this.menuItemMainCht);
			this.mainMenuCht.MenuItems.Add(this.menuItemToolsCht);
			// 
			// menuItemMainCht
			// 
			this.menuItemMainCht.MenuItems.Add(this.menuItemSelCityCht);
			this.menuItemMainCht.MenuItems.Add(this.menuItemSetupCityCht);
			this.menuItemMainCht.MenuItems.Add(this.menuItemDelCityCht);
			this.menuItemMainCht.MenuItems.Add(this.menuItemSub1Cht);
			this.menuItemMainCht.MenuItems.Add(this.menuItemExitCht);
			resources.ApplyResources(this.menuItemMainCht, "menuItemMainCht");
			// 
			// menuItemSelCityCht
			// 
			resources.ApplyResources(this.menuItemSelCityCht, "menuItemSelCityCht");
			// 
			// menuItemSetupCityCht
			// 
			resources.ApplyResources(this.menuItemSetupCityCht, "menuItemSetupCityCht");
			this.menuItemSetupCityCht.Click += new System.EventHandler(this.menuItemSetupCityEng_Click);
			// 
			// menuItemDelCityCht
			// 
			resources.ApplyResources(this.menuItemDelCityCht, "menuItemDelCityCht");
			// 
			// menuItemSub1Cht
			// 
			resources.ApplyResources(this.menuItemSub1Cht, "menuItemSub1Cht");
			// 
			// menuItemExitCht
			// 
			resources.ApplyResources(this.menuItemExitCht, "menuItemExitCht");
			this.menuItemExitCht.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemToolsCht
			// 
			this.menuItemToolsCht.MenuItems.Add(this.menuItemLanCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemSub2Cht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemGPSOrientationCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemSub3Cht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemHelpCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemWapCht);
			this.menuItemToolsCht.MenuItems.Add(this.menuItemAboutCht);
			resources.ApplyResources(this.menuItemToolsCht, "menuItemToolsCht");
			// 
			// menuItemLanCht
			// 
			this.menuItemLanCht.MenuItems.Add(this.menuItemENGCht);
			this.menuItemLanCht.MenuItems.Add(this.menuItemCHTCht);
			this.menuItemLanCht.MenuItems.Add(this.menuItemCHSCht);
			resources.ApplyResources(this.menuItemLanCht, "menuItemLanCht");
			// 
			// menuItemENGCht
			// 
			resources.ApplyResources(this.menuItemENGCht, "menuItemENGCht");
			this.menuItemENGCht.Click += new System.EventHandler(this.menuItemENG_Click);
			// 
			// menuItemCHTCht
			// 
			resources.ApplyResources(this.menuItemCHTCht, "menuItemCHTCht");
			this.menuItemCHTCht.Click += new System.EventHandler(this.menuItemCHTT_Click);
			// 
			// menuItemCHSCht
			// 
			resources.ApplyResources(this.menuItemCHSCht, "menuItemCHSCht");
			this.menuItemCHSCht.Click += new System.EventHandler(this.menuItemCHTS_Click);
			// 
			// menuItemSub2Cht
			// 
			resources.ApplyResources(this.menuItemSub2Cht, "menuItemSub2Cht");
			// 
			// menuItemGPSOrientationCht
			// 
			resources.ApplyResources(this.menuItemGPSOrientationCht, "menuItemGPSOrientationCht");
			this.menuItemGPSOrientationCht.Click += new System.EventHandler(this.menuItemGPSOrientationEng_Click);
			// 
			// menuItemSub3Cht
			// 
			resources.ApplyResources(this.menuItemSub3Cht, "menuItemSub3Cht");
			// 
			// menuItemHelpCht
			// 
			resources.ApplyResources(this.menuItemHelpCht, "menuItemHelpCht");
			this.menuItemHelpCht.Click += new System.EventHandler(this.menuItemHelp_Click);
			// 
			// menuItemWapCht
			// 
			resources.ApplyResources(this.menuItemWapCht, "menuItemWapCht");
			this.menuItemWapCht.Click += new System.EventHandler(this.menuItemWapCht_Click);
			// 
			// menuItemAboutCht
			// 
			resources.ApplyResources(this.menuItemAboutCht, "menuItemAboutCht");
			this.menuItemAboutCht.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// mainMenuChs
			// 
			this.mainMenuChs.MenuItems.Add(this.menuItemMainChs);
			this.mainMenuChs.MenuItems.Add(this.menuItemToolsChs);
			// 
			// menuItemMainChs
			// 
			this.menuItemMainChs.MenuItems.Add(this.menuItemSelCityChs);
			this.menuItemMainChs.MenuItems.Add(this.menuItemSetupCityChs);
			this.menuItemMainChs.MenuItems.Add(this.menuItemDelCityChs);
			this.menuItemMainChs.MenuItems.Add(this.menuItemSub1Chs);
			this.menuItemMainChs.MenuItems.Add(this.menuItemExitChs);
			resources.ApplyResources(this.menuItemMainChs, "menuItemMainChs");
			// 
			// menuItemSelCityChs
			// 
			resources.ApplyResources(this.menuItemSelCityChs, "menuItemSelCityChs");
			// 
			// menuItemSetupCityChs
			// 
			resources.ApplyResources(this.menuItemSetupCityChs, "menuItemSetupCityChs");
			this.menuItemSetupCityChs.Click += new System.EventHandler(this.menuItemSetupCityEng_Click);
			// 
			// menuItemDelCityChs
			// 
			resources.ApplyResources(this.menuItemDelCityChs, "menuItemDelCityChs");
			// 
			// menuItemSub1Chs
			// 
			resources.ApplyResources(this.menuItemSub1Chs, "menuItemSub1Chs");
			// 
			// menuItemExitChs
			// 
			resources.ApplyResources(this.menuItemExitChs, "menuItemExitChs");
			this.menuItemExitChs.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemToolsChs
			// 
			this.menuItemToolsChs.MenuItems.Add(this.menuItemLanChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemSub2Chs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemGPSOrientationChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemSub3Chs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemHelpChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemWapChs);
			this.menuItemToolsChs.MenuItems.Add(this.menuItemAboutChs);
			resources.ApplyResources(this.menuItemToolsChs, "menuItemToolsChs");
			// 
			// menuItemLanChs
			// 
			this.menuItemLanChs.MenuItems.Add(this.menuItemENGChs);
			this.menuItemLanChs.MenuItems.Add(this.menuItemCHTChs);
			this.menuItemLanChs.MenuItems.Add(this.menuItemCHSChs);
			resources.ApplyResources(this.menuItemLanChs, "menuItemLanChs");
			// 
			// menuItemENGChs
			// 
			resources.ApplyResources(this.menuItemENGChs, "menuItemENGChs");
			this.menuItemENGChs.Click += new System.EventHandler(this.menuItemENG_Click);
			// 
			// menuItemCHTChs
			// 
			resources.ApplyResources(this.menuItemCHTChs, "menuItemCHTChs");
			this.menuItemCHTChs.Click += new System.EventHandler(this.menuItemCHTT_Click);
			// 
			// menuItemCHSChs
			// 
			resources.ApplyResources(this.menuItemCHSChs, "menuItemCHSChs");
			this.menuItemCHSChs.Click += new System.EventHandler(this.menuItemCHTS_Click);
			// 
			// menuItemSub2Chs
			// 
			resources.ApplyResources(this.menuItemSub2Chs, "menuItemSub2Chs");
			// 
			// menuItemGPSOrientationChs
			// 
			resources.ApplyResources(this.menuItemGPSOrientationChs, "menuItemGPSOrientationChs");
			this.menuItemGPSOrientationChs.Click += new System.EventHandler(this.menuItemGPSOrientationEng_Click);
			// 
			// menuItemSub3Chs
			// 
			resources.ApplyResources(this.menuItemSub3Chs, "menuItemSub3Chs");
			// 
			// menuItemHelpChs
			// 
			resources.ApplyResources(this.menuItemHelpChs, "menuItemHelpChs");
			this.menuItemHelpChs.Click += new System.EventHandler(this.menuItemHelp_Click);
			// 
			// menuItemWapChs
			// 
			resources.ApplyResources(this.menuItemWapChs, "menuItemWapChs");
			this.menuItemWapChs.Click += new System.EventHandler(this.menuItemWapCht_Click);
			// 
			// menuItemAboutChs
			// 
			resources.ApplyResources(this.menuItemAboutChs, "menuItemAboutChs");
			this.menuItemAboutChs.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// listView1
			// 
			this.listView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.Name = "listView1";
			this.listView1.ItemActivate += new System.EventHandler(this.listView1_ItemActivate);
			this.listView1.GotFocus += new System.EventHandler(this.listView1_GotFocus);
			// 
			// FormGuideMenu
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.listView1);
			this.MinimizeBox = false;
			this.Name = "FormGuideMenu";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);

		}

		//目前選表格點選時立即做何種動作
		private void listView1_ItemActivate(object sender, System.EventArgs e)
		{
			// Warns when memory is low, in the checked menu language, flags the list for a
			// highlight reset, then passes the selected item's caption, file field and command
			// number to Execute; the third subitem must parse as an integer.
			string sAskstr = "";

			//判定記憶體狀態
			if (this.menuItemENGEng.Checked)
			{
				sAskstr="The program uses of out of memory, will cause Map4Fun operation the iniquity is inaccuracy.\nSuggest you！\nTurn off other the program temporarily that  you don't used.";
			}
			if (this.menuItemCHTCht.Checked)
			{
				sAskstr="程式使用的記憶體不足,將導致Map4Fun操作不正常！\n建議您！\n關掉其他暫時不使用的程式。";
			}
			if (this.menuItemCHSChs.Checked)
			{
				sAskstr="程式使用的記憶體不足,將導致Map4Fun操作不正常！\n建議您！\n關掉其他暫時不使用的程式。";
			}

            // The same one-MB-per-city limit as at start-up, e.g. 4 cities need 4 194 304 bytes
            // free.
            if (ShowMemory() < System.Convert.ToUInt32(cityPageArrayList.Count * 1024 * 1024)) MessageBox.Show(sAskstr);

			//GPS
			boolRefreshMenuListViewItem = true;
			//判定清單內選項是否被選中
			if(listView1.SelectedIndices.Count == 0)return;

			//判定清單內選項路徑為何
			ListViewItem item = listView1.Items[listView1.SelectedIndices[0]];

			//開啟選單中點選檔案
			Execute(item.Text, item.SubItems[1].Text, Convert.ToInt32(item.SubItems[2].Text), item.ImageIndex);
		}
		/// <summary>
		/// The About form is created once and shown modally.
		/// </summary>
		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			if(frmAbout == null)
			{
				frmAbout = new FormAbout();
			}
			OnWorking = false;
			frmAbout.ShowDialog();
		}

		/// <summary>
		/// Close runs OnClosing, which asks before exiting.
		/// </summary>
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Picks &lt;_Caption&gt;_en.htm, _tw.htm or _cn.htm in the program folder by the checked
		/// language, e.g. GuideCHT_tw.htm, and shows it modally; with no language checked the name
		/// stays empty and the not-found message is shown.
		/// </summary>
		private void menuItemHelp_Click(object sender, System.EventArgs e)
		{
			string FileName = "";
			FormMapWebBroeser Form;
			MessageBox.Show("EN : " + this.menuItemENGEng.Checked.ToString() + "\nTW : " + this.menuItemCHTCht.Checked.ToString() + "\nCN : " + this.menuItemCHSChs.Checked.ToString());

			if(this.menuItemENGEng.Checked)
			{
				FileName = System.IO.Path.Combine(AppPath, _Caption + @"_en.htm");
			}
			if(this.menuItemCHTCht.Checked)
			{
				FileName = System.IO.Path.Combine(AppPath, _Caption + @"_tw.htm");
			}
			if(this.menuItemCHSChs.Checked)
			{
				FileName = System.IO.Path.Combine(AppPath, _Caption + @"_cn.htm");
			}
			if(System.IO.File.Exists(FileName))
			{
				try
				{
					FormMapWebBroeser.strUrlTemp		= FileName;
					FormMapWebBroeser.strCaptionTemp	= @"Map4Fun : Help Document";
					Form = new FormMapWebBroeser();
					Form.ShowDialog();
				}
				catch
				{
					MessageBox.Show(@"Can not Open " + FileName + @" !");
				}
			}
			else
			{
				MessageBox.Show(@"File not found!!", "Help", MessageBoxButtons.OK, MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
			}

		}

		/// <summary>
		/// Switches to the Simplified Chinese menu and sets the static language field of every
		/// child form class; the same three items as in Sub_StartUp record the choice.
		/// </summary>
		private void menuItemCHTS_Click(object sender, System.EventArgs e)
		{
			//插入主視窗目錄選單
			this.Menu = mainMenuChs;

			//關聯到我自己定義的副程式會哪一種語系
			FormMap.strLanCurrent = "zh-CN";			FormListView.strLanCurrent = "zh-CN";
			FormTreeView.strLanCurrent = "zh-CN";			FormQuery.strLanCurrent = "zh-CN";
			FormDetail.strLanCurrent = "zh-CN";			FormMapWebBroeser.strLanCurrent = "zh-CN";
			FormBrowser.strLanCurrent = "zh-CN";			FormMapIndex.strLanCurrent = "zh-CN";
			FormGPSOrientation.strLanCurrent = "zh-CN";			FormGPSMapsDownload.strLanCurrent = "zh-CN";

			//選項
			this.menuItemCHSChs.Checked = true;
			this.menuItemCHSChs.Enabled = false;

			this.menuItemCHTCht.Checked = false;
			this.menuItemENGEng.Checked = false;
		}

		/// <summary>
		/// Same steps as menuItemCHTS_Click, for Traditional Chinese.
		/// </summary>
		private void menuItemCHTT_Click(object sender, System.EventArgs e)
		{
			//插入主視窗目錄選單
			this.Menu = mainMenuCht;

			//關聯到我自己定義的副程式會哪一種語系
			FormMap.strLanCurrent = "zh-TW";			FormListView.strLanCurrent = "zh-TW";
			FormTreeView.strLanCurrent = "zh-TW";			FormQuery.strLanCurrent = "zh-TW";
			FormDetail.strLanCurrent = "zh-TW";			FormMapWebBroeser.strLanCurrent = "zh-TW";
			FormBrowser.strLanCurrent = "zh-TW";			FormMapIndex.strLanCurrent = "zh-TW";
			FormGPSOrientation.strLanCurrent = "zh-TW";			FormGPSMapsDownload.strLanCurrent = "zh-TW";

			//選項
			this.menuItemCHTCht.Checked = true;
			this.menuItemCHTCht.Enabled = false;

			this.menuItemENGEng.Checked = false;
			this.menuItemCHSChs.Checked = false;
		}

		/// <summary>
		/// Same steps, for English.
		/// </summary>
		private void menuItemENG_Click(object sender, System.EventArgs e)
		{
			//插入主視窗目錄選單
			this.Menu = mainMenuEng;

			//關聯到我自己定義的副程式會哪一種語系
			FormMap.strLanCurrent = "en-US";
			FormListView.strLanCurrent = "en-US";
			FormTreeView.strLanCurrent = "en-US";
			FormQuery.strLanCurrent = "en-US";
			FormDetail.strLanCurrent = "en-US";
			FormMapWebBroeser.strLanCurrent = "en-US";
			FormBrowser.strLanCurrent = "en-US";
			FormMapIndex.strLanCurrent = "en-US";
			FormGPSOrientation.strLanCurrent = "en-US";
			FormGPSMapsDownload.strLanCurrent = "en-US";

			//選項
			this.menuItemENGEng.Checked = true;
			this.menuItemENGEng.Enabled = false;

			this.menuItemCHTCht.Checked = false;
			this.menuItemCHSChs.Checked = false;
		}

		/// <summary>
		/// Starts a browser process on a fixed page address.
		/// </summary>
		private void menuItemWapCht_Click(object sender, System.EventArgs e)
		{
			Shell.CreateProcess(@"iexplore.exe" ,@"http://www.cityguide.example/",null);	
		}
			
		/// <summary>
		/// Loads &lt;city&gt;GPS.ini from the city folder, one entry per line, when it exists, then
		/// shows the GPS window shared through FormMap.frmGPSOrientation; without the file
		/// CityZoneNameGPS keeps its earlier content.
		/// </summary>
		private void menuItemGPSOrientationEng_Click(object sender, System.EventArgs e)
		{
			//當GPS模擬檔存在時
			if(File.Exists(currentCityFileNameAppPath + currentCityName + @"GPS.ini"))
			{
				//Read GPS AI、三角點、GPS三角點與所有地圖相關資料，如果新增 GPS 資料檔要由主程式讀取
				CityZoneNameGPS = new ArrayList();
				System.IO.StreamReader reader = new System.IO.StreamReader(currentCityFileNameAppPath + currentCityName + @"GPS.ini",System.Text.Encoding.Default);
				while(reader.Peek() != -1) CityZoneNameGPS.Add(reader.ReadLine());
				reader.Close();
			}
			// Set so that the next focus return resets the highlight.
			boolRefreshMenuListViewItem = true;
			if(FormMap.frmGPSOrientation == null)
			{
				FormMap.frmGPSOrientation = new FormGPSOrientation();
			}
			OnWorking = false;
			FormMap.frmGPSOrientation.ShowDialog();
			// On Mono the list does not get the focus back: mark the zone as its focus would.
			listView1_GotFocus(listView1, EventArgs.Empty);
		}

		private void menuItemSetupCityEng_Click(object sender, System.EventArgs e)
		{
			if(frmGPSMapsDownload == null)
			{
				frmGPSMapsDownload = new FormGPSMapsDownload();
			}
			OnWorking = false;
			frmGPSMapsDownload.ShowDialog();
		}

		/// <summary>
		/// Only when intGPSTrackEnable is 2, reads CityZoneNameGPS in groups of five lines: zone
		/// name, lower longitude, upper latitude, upper longitude, lower latitude. A zone contains
		/// the position when both values lie strictly inside its bounds, e.g. Taipei, 121.4, 25.2,
		/// 121.7, 24.9 contains latitude 25.0 and longitude 121.5. The first catalog row whose map
		/// name before the underscore equals the zone name is painted red on pale green, and the
		/// method returns.
		/// </summary>
		private void Sub_GetCurrentGPSCityZone()
		{
			//GPS 追蹤開啟時
			if(FormGPSOrientation.intGPSTrackEnable == 2)
			{
				//檢視二次選單數量
				for(int intCityZone = 0;intCityZone < CityZoneNameGPS.Count/4; intCityZone ++)
				{
					//當開啟GPS時＜且＞GPS所在座標存在時
					if(Convert.ToDouble(CityZoneNameGPS[intCityZone * 5 + 2].ToString()) > FormGPSOrientation.floatLatitudeValue && Convert.ToDouble(CityZoneNameGPS[intCityZone * 5 + 4].ToString()) < FormGPSOrientation.floatLatitudeValue)
					{
						//當開啟GPS時＜且＞GPS所在座標存在時
						if(Convert.ToDouble(CityZoneNameGPS[intCityZone * 5 + 1].ToString()) < FormGPSOrientation.floatLongitudeValue && Convert.ToDouble(CityZoneNameGPS[intCityZone * 5 + 3].ToString()) > FormGPSOrientation.floatLongitudeValue)
						{
							//顯示地區名稱、地區圖檔名稱、顯示地區圖檔城市名稱
							string Caption, FileName, strImageListNum;
							int ImageIndex = -1;
							Caption = "";
							FileName = "";
							strImageListNum = "";
							//讀取相對地圖資料
							try
							{
								//檢視檔案數量
								for (int i = 0; i < Catalog.Count; i++)
								{
									//當檔案存在時讀取檔案內容
									Catalog.GetValue (i, ref Caption, ref FileName, ref strImageListNum, ref ImageIndex);
									//判定開啟檔名檢查
									if (Caption.StartsWith(@"\") | Caption.StartsWith("//"))
									{

									}
									else
									{
										//當所在地座標＝地區名稱時，標示出目前GPS所在地
										if(CityZoneNameGPS[intCityZone * 5].ToString() == FileName.Split(';')[0].Split('_')[0])
										{
											//讀取列表內選項
											ListViewItem witem = listView1.Items[i];
											//選項前景顏色
											witem.ForeColor = Color.Red;
											//選項背景顏色
											witem.BackColor = Color.PaleGreen;
											// listView1.Items[i] is taken as the item for catalog
											// row i.
											return ;
										}
									}
								}

							}
							catch
							{
								// Any failure, e.g. a bound line that is not a number, stops the
								// search.
								return ;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Runs when the list regains focus and after the GPS dialog closes: it first marks the GPS
		/// zone, then, when both FormMap.boolRefreshListViewItem and boolRefreshMenuListViewItem
		/// are set, paints every item black on white and clears the local flag so that reset runs
		/// once.
		/// </summary>
		private void listView1_GotFocus(object sender, System.EventArgs e)
		{
			try
			{
				Sub_GetCurrentGPSCityZone();
			}
			catch
			{
			}

			//判定當物件物件列數大於0
			if(FormMap.boolRefreshListViewItem & boolRefreshMenuListViewItem)
			{
				//檢視檔案數量
				for(int i = 0; i < listView1.Items.Count; i++)
				{
					//讀取列表內選項
					ListViewItem witem = listView1.Items[i];
					//選項前景顏色
					witem.ForeColor = Color.Black;
					//選項背景顏色
					witem.BackColor = Color.White;
				}
				boolRefreshMenuListViewItem = false;
			}
		}
	}
}
