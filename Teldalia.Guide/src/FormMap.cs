/*
 * Shows one map as a modal dialog, with panning by arrow keys or dragging, tapping a site to show
 * its callout, and callout buttons that open details, documents, video or a phone call, all
 * through the GuideMap object. Drawing goes straight onto the Graphics G created in OnLoad. Symbol
 * must be assigned before the first Open, which reads button images from it, and a Yes dialog
 * result comes from a tap on a flag-9 site or a press on the map button, after which NextMap reads
 * column 22 of the first result. Menu commands feed the list, category tree, query, detail and
 * new-site dialogs, which are created on first use and reused, and results pass through the shared
 * DataArray DA while _Zoom returns to 1 whenever the map is relabelled. GPS tracking reads map
 * bounds from an ini file, checks the current position on each repaint, and when switched on uses
 * a timer to scroll to that position and draw an animated marker.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Teldalia.Mobile;
using Teldalia.Forms;
using Notification = Microsoft.WindowsCE.Forms.Notification;


namespace Teldalia.Guide
{
    public class FormMap : Form
    {
        /// <summary>
        /// Language code set from outside. "en-US", "zh-TW" and "zh-CN" pick the matching menu tree
        /// and message texts. Any other value gives the English menu, and the prompts in
        /// menuItemGPSTrackingEng_Click keep their English default text, but the notifications and
        /// out-of-range texts are left unchanged.
        /// </summary>
        static public string strLanCurrent;
        /// <summary>
        /// Zone name looked up in the GPS bounds list. It must equal a whole line of the ini file
        /// exactly, or the map bounds are never filled and keep their previous values.
        /// </summary>
        static public string strCityZoneNameCurrent;
        static public bool boolMainStorageCardAddress;
        static public string strGetStorageCard;
        static public int intCityNum;
        static public int intDirinfoCityArrayLength;
        /// <summary>
        /// Folder prefix joined directly to the GPS ini name, the DataHTM and DataMFF folders and
        /// launched files with no separator added, so it must end with a backslash for those paths
        /// to resolve.
        /// </summary>
        static public string currentCityPath;
        /// <summary>
        /// Joined after currentCityPath to name the city ini file, currentCityPath +
        /// currentCityName + "GPS.ini", which is read only when the application-wide
        /// IniCityMapsGPS.ini is absent.
        /// </summary>
        static public string currentCityName;
        /// <summary>
        /// Set to true when the GPS position is found outside the map, and set to false on load and
        /// when tracking starts inside the map.
        /// </summary>
        static public bool boolRefreshListViewItem;

        /// <summary>
        /// Full window title, the main caption plus the map caption. OnActivated puts it back after
        /// OnDeactivate has blanked the title.
        /// </summary>
        private string caption = "Teldalia";
        /// <summary>
        /// True while a site callout is showing. OnPaint redraws the callout for as long as it
        /// stays true, and Open clears it for each new map.
        /// </summary>
        public bool IsSeek;

        private bool IsFullScreen;
        /// <summary>
        /// True while this form is the active working window. It is set false just before a child
        /// dialog or message opens, so that the deactivation that follows blanks the title instead
        /// of leaving it visible behind the dialog.
        /// </summary>
        private bool OnWorking;

        /// <summary>
        /// Category file name last built into the tree dialog. It starts null, which differs from
        /// any loaded Category.Name, so the first Sub_Category call always builds the tree.
        /// </summary>
        private string _CategoryName;
        /// <summary>
        /// Registry key for this map's settings, "&lt;main caption&gt;\&lt;map title&gt;", set in
        /// Open and used again in OnClosing and at the next Open.
        /// </summary>
        private string _RegKey;
        private string _Caption = "Teldalia";
        /// <summary>
        /// Map file now loaded. It stays empty until the first successful call of Open, which is
        /// how Open tells the first load, when images are assigned, from later loads, when settings
        /// are saved.
        /// </summary>
        private string _CurrentMap = "";
        private string _AppPath = "";

        /// <summary>
        /// Search field and search text for the query dialog. Open reads them from the registry,
        /// Sub_Find updates them, and OnClosing and the next Open write them back.
        /// </summary>
        private string _LookAt = "";
        private string _FindWhat = "";

        /// <summary>
        /// True while a category filter or filtered search is active. It is passed on to Scan,
        /// Search, SearchCategory and Seek so that lists and taps see only filtered sites.
        /// </summary>
        private bool _IsFilter = false;

        /// <summary>
        /// Pixels panned per arrow key. Sub_MoveStep keeps it between 1 and 161, and it starts at
        /// 5.
        /// </summary>
        private int _MoveStep = 5;
        /// <summary>
        /// Display scale, 1 for full size and down to 0.25 when shrunk. Screen points become map
        /// points by dividing by it, and map points become display points by multiplying.
        /// </summary>
        private float _Zoom = 1.0f;
        /// <summary>
        /// Per-category mask passed to Load and Label. An empty array means no category is hidden.
        /// </summary>
        private bool[] _CategoryFilter = new bool[0];

        private Point _ClickPoint = Point.Empty;
        /// <summary>
        /// Start point in map coordinates. Open sets it to the map centre, Sub_ShowDetail can
        /// replace it with a site's position, menuItemStart_Click returns to it, and OnClosing
        /// saves it.
        /// </summary>
        private Point Start;
        private Point mouseDown;
        /// <summary>
        /// Last pointer position. OnMouseMove measures each drag step from it and then moves it to
        /// the new position.
        /// </summary>
        private Point mouseMove;
        /// <summary>
        /// Shared result buffer. Each list command fills it from a map query just before calling
        /// Sub_List, and the List command can reuse its last contents.
        /// </summary>
        private DataArray DA = new DataArray();
        /// <summary>
        /// Background image of the loaded map, taken after each Load and handed to the detail
        /// dialog.
        /// </summary>
        private Image background;

        /// <summary>
        /// Graphics for the form surface, created in OnLoad and disposed in OnClosing. Key, mouse,
        /// timer and OnPaint drawing all go through it instead of the paint event's Graphics.
        /// </summary>
        private Graphics G;

        private DataArray Category;

        private Symbol _Symbol;

        /// <summary>
        /// Passed to Extract to decide whether callouts include the address. Open sets it false in
        /// the ValriFen mode and true otherwise.
        /// </summary>
        private bool _ShowAddress;
        /// <summary>
        /// Memo file beside the map file, with the same name and a .mmo extension. It holds the
        /// detail text for flag-9 rows.
        /// </summary>
        private string _mmoFile;
        /// <summary>
        /// True after the zoom was raised to fit the screen, so the next zoom click goes back to 1
        /// instead of stepping down.
        /// </summary>
        private bool _IsDefaultSize;

        /// <summary>
        /// Map object holding the image, scroll position, labels, favourites and search results.
        /// Result and Detail rows share one column layout: 0 ID, 1 and 2 position, 6 and 7 the two
        /// labels, 9 flag, 13 related file, 22 next map.
        /// </summary>
        private Map GuideMap;
        /// <summary>
        /// Child dialogs, each created on its first use and then reused for the life of this form.
        /// </summary>
        private FormListView frmList;
        private FormTreeView frmCategory;
        private FormDetail frmDetail;
        private FormQuery frmQuery;
        private FormNewSite frmSite;
        private Teldalia.Document.FormBrowser frmBrowser;

        /// <summary>
        /// Shared across all map forms because it is static, so the GPS orientation dialog and its
        /// state outlive any single map.
        /// </summary>
        public static FormGPSOrientation frmGPSOrientation;
        /// <summary>
        /// Lines of the GPS ini file, read in OnLoad and again when tracking is switched on. The
        /// layout is explained in GPSPickValueTimer_Tick.
        /// </summary>
        private ArrayList arylstGPSMapsLongitudeLatitude;

        //for GPS Tracking
        private double MapXRightLongitudeValue = 0;
        /// <summary>
        /// Map bounds in degrees, filled from the GPS list. They start at 0 and keep their old
        /// values when no zone line matches.
        /// </summary>
        private double MapXLeftLongitudeValue = 0;
        private double MapYRightLatitudeValue = 0;
        private double MapYLeftLatitudeValue = 0;
        /// <summary>
        /// Index of the next marker frame to draw, cycling from 0 to 7.
        /// </summary>
        private int intImagHuman = 0;
        private int MoveXValueTemp = 0;
        private int MoveYValueTemp = 0;
        /// <summary>
        /// Lets OnPaint run the position check. It is cleared when the user chooses to keep
        /// browsing a map that does not contain the position.
        /// </summary>
        private bool boolEnableCheckGPSInMap = true;

        /// <summary>
        /// List column and callout button texts. The dialogs and map copy them when they are first
        /// created, so changes after that have no effect.
        /// </summary>
        public string cSite = "Site";
        public string cCategory = "Category";
        public string cPhone = "Phone";
        public string cMore = "More";
        /// <summary>
        /// Comma-separated field names that the query dialog offers as search targets.
        /// </summary>
        public string cLookat = "Name,Code,ChineseLabel,EnglishLabel,Address,CategoryName";

        /// <summary>
        /// Set by the Locate methods so that the next OnPaint draws the found site's callout, and
        /// cleared by that paint.
        /// </summary>
        public bool IsLocate = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// True from a press on this form until its matching release. It keeps a release whose
        /// press happened elsewhere from seeking a site.
        /// </summary>
        private bool _MouseClick;
        /// <summary>
        /// Three parallel menu trees, English, traditional Chinese and simplified Chinese. Each
        /// matching item shares one Click handler. The Display and GPS handlers set check marks in
        /// all three trees, while the list-scope state lives only on the English items, which
        /// menuItemList_Click reads.
        /// </summary>
        private MainMenu mainMenuEng;
        private MenuItem menuItemListEng;
        private MenuItem menuItemMenuEng;
        private MenuItem menuItemCategoryEng;
        private MenuItem menuItemSitesEng;
        private MenuItem menuItemALLEng;
        private MenuItem menuItemOnScreenEng;
        private MenuItem menuItemSub1Eng;
        private MenuItem menuItemMoveToEng;
        private MenuItem menuItemStartEng;
        private MenuItem menuItemFavoriteEng;
        private MenuItem menuItemFindEng;
        private MenuItem menuItemFilterEng;
        private MenuItem menuItemSub2Eng;
        private MenuItem menuItemFullScreenEng;
        private MenuItem menuItemZoomEng;
        private MenuItem menuItemSub3Eng;
        private MenuItem menuItemDisplayEng;
        private MenuItem menuItemNoneEng;
        private MenuItem menuItemIconEng;
        private MenuItem menuItemName1Eng;
        private MenuItem menuItemName2Eng;
        private ImageList imageListOther;
        private ContextMenu contextMenu;
        private MenuItem menuItemNewSite;
        private ImageList imageListMapIcon;
        private MainMenu mainMenuChtT;
        private MenuItem menuItemListChtT;
        private MenuItem menuItemMenuChtT;
        private MenuItem menuItemCategoryChtT;
        private MenuItem menuItemSitesChtT;
        private MenuItem menuItemALLChtT;
        private MenuItem menuItemOnScreenChtT;
        private MenuItem menuItemSub1Cht;
        private MenuItem menuItemMoveToChtT;
        private MenuItem menuItemStartChtT;
        private MenuItem menuItemFavoriteChtT;
        private MenuItem menuItemFindChtT;
        private MenuItem menuItemFilterChtT;
        private MenuItem menuItemSub2Cht;
        private MenuItem menuItemFullScreenChtT;
        private MenuItem menuItemZoomChtT;
        private MenuItem menuItemSub3Cht;
        private MenuItem menuItemDisplayChtT;
        private MenuItem menuItemNoneChtT;
        private MenuItem menuItemIconChtT;
        private MenuItem menuItemName1ChtT;
        private MenuItem menuItemName2ChtT;
        private MainMenu mainMenuChtS;
        private MenuItem menuItemListChtS;
        private MenuItem menuItemMenuChtS;
        private MenuItem menuItemCategoryChtS;
        private MenuItem menuItemSitesChtS;
        private MenuItem menuItemALLChtS;
        private MenuItem menuItemOnScreenChtS;
        private MenuItem menuItemSub1Chs;
        private MenuItem menuItemMoveToChtS;
        private MenuItem menuItemStartChtS;
        private MenuItem menuItemFavoriteChtS;
        private MenuItem menuItemFindChtS;
        private MenuItem menuItemFilterChtS;
        private MenuItem menuItemSub2Chs;
        private MenuItem menuItemFullScreenChtS;
        private MenuItem menuItemZoomChtS;
        private MenuItem menuItemSub3Chs;
        private MenuItem menuItemDisplayChtS;
        private MenuItem menuItemNoneChtS;
        private MenuItem menuItemIconChtS;
        private MenuItem menuItemName1ChtS;
        private MenuItem menuItemName2ChtS;
        /// <summary>
        /// Drives GPS tracking. Only menuItemGPSTrackONEng_Click enables it; load, close, leaving
        /// the map and the OFF command all disable it.
        /// </summary>
        private Timer GPSPickValueTimer;
        private MenuItem menuItemSub4Eng;
        private MenuItem menuItemSub4Cht;
        private MenuItem menuItemSub4Chs;
        private MenuItem menuItemGPSTrackingEng;
        private MenuItem menuItemGPSTrackONEng;
        private MenuItem menuItemGPSTrackOFFEng;
        private MenuItem menuItemGPSTrackingCht;
        private MenuItem menuItemGPSTrackingChs;
        private MenuItem menuItemGPSTrackONCht;
        private MenuItem menuItemGPSTrackOFFCht;
        private MenuItem menuItemGPSTrackONChs;
        private MenuItem menuItemGPSTrackOFFChs;
        /// <summary>
        /// Marker animation frames, 25×25 each, rebuilt by ReadHuman every time tracking is
        /// switched on.
        /// </summary>
        private ImageList imageList1;
        /// <summary>
        /// Bubble shown when the GPS position is outside this map.
        /// </summary>
        private Notification notification_FormMap;

        //-----------------------------------------------------------------
        public FormMap(string Caption, string SubCaption)
        {
            // The map object is created after the designer components; its view area is set on the
            // first open.
            InitializeComponent();

            _Caption = Caption;
            GuideMap = new Map();
            // Until Open runs, the title shows the given subtitle. Open then replaces it with the
            // map caption.
            Text = caption = Caption + ": " + SubCaption;
        }
        //-----------------------------------------------------------------
        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing from the map is drawn before a map image has been loaded by Open.
            if (GuideMap.Image != null)
            {
                GuideMap.Paint(G);
                // A pending callout is redrawn after the map. The locate flag lasts for one paint
                // only.
                if (IsSeek || IsLocate) GuideMap.Extract(G, _Zoom, _ShowAddress);
                IsLocate = false;
            }

            //GPS Tracking, FormMap is Open
            if (FormGPSOrientation.intGPSTrackEnable == 2 && boolEnableCheckGPSInMap)
            {
                // While GPS is in state 2, each repaint checks again whether the position lies on
                // this map. That check can show a prompt, switch tracking off or close the form.
                Sub_CheckGPSInMap();
            }

            base.OnPaint(e);
        }
        //-----------------------------------------------------------------
        protected override void OnLoad(EventArgs e)
        {
            //GPS Tracking Button Initial.
            menuItemGPSTrackONChs.Checked = false;
            menuItemGPSTrackONCht.Checked = false;
            menuItemGPSTrackONEng.Checked = false;
            menuItemGPSTrackOFFChs.Checked = true;
            menuItemGPSTrackOFFCht.Checked = true;
            menuItemGPSTrackOFFEng.Checked = true;

            // Each load starts with tracking off and the range check switched back on, so a
            // reopened map checks the position afresh.
            GPSPickValueTimer.Enabled = false;
            boolEnableCheckGPSInMap = true;
            boolRefreshListViewItem = false;

            //reload mapLongitudeLatitude
            if (File.Exists(AppPath + @"IniCityMapsGPS.ini") == true)
            {
                // The application-wide file takes precedence, and the city file is read only when
                // it is missing. Each line becomes one list entry in file order.
                arylstGPSMapsLongitudeLatitude = new ArrayList();
                StreamReader sr = new StreamReader(AppPath + @"IniCityMapsGPS.ini", Encoding.Default);
                // Peek returns -1 only at the end of the stream, so every line is read, including
                // empty ones.
                while (sr.Peek() != -1)
                {
                    arylstGPSMapsLongitudeLatitude.Add(sr.ReadLine());
                }
                sr.Close();

            }
            else
            {
                if (File.Exists(currentCityPath + currentCityName + "GPS.ini") == true)
                {
                    arylstGPSMapsLongitudeLatitude = new ArrayList();
                    StreamReader sr = new StreamReader(currentCityPath + currentCityName + "GPS.ini", Encoding.Default);

                    while (sr.Peek() != -1)
                    {
                        arylstGPSMapsLongitudeLatitude.Add(sr.ReadLine());
                    }
                    sr.Close();
                }
            }



            // The graphics object is created once and is used by the key, mouse and timer drawing
            // outside OnPaint.
            G = CreateGraphics();
            base.OnLoad(e);
        }
        //-----------------------------------------------------------------
        protected override void OnActivated(EventArgs e)
        {
            // Regaining focus restores the title and marks the form as the working window again.
            OnWorking = true;
            Text = caption;

            base.OnActivated(e);
        }
        //-----------------------------------------------------------------
        protected override void OnDeactivate(EventArgs e)
        {
            // Dialogs set OnWorking to false before opening, so the caption is blanked while
            // another window is in front.
            if (!OnWorking) Text = "";
            base.OnDeactivate(e);
        }
        //-----------------------------------------------------------------
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The map's view area follows the client area on every resize, including full-screen
            // switches.
            if (GuideMap != null) GuideMap.Screen = ClientRectangle;
        }
        //-----------------------------------------------------------------
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Look-at field, search text and start point are stored under this map's registry key
            // on close.
            Registry.SetValue(_RegKey, "_LookAt", _LookAt);
            Registry.SetValue(_RegKey, "_FindWhat", _FindWhat);
            // Start is saved as "x,y" text under the Home value of this map's key.
            Registry.SetValue(_RegKey, "Home", string.Format("{0},{1}", Start.X, Start.Y));

            // G is released here. The tracking timer, which also draws with G, is switched off
            // further down.
            G.Dispose();
            OnWorking = false;

            // The MFF browser is disposed only if a document was opened.
            if (frmBrowser != null) frmBrowser.Dispose();

            //GPS Tracking
            GPSPickValueTimer.Enabled = false;
            //--------------------------------

            base.OnClosing(e);
        }
        //-----------------------------------------------------------------
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Escape ends the modal dialog with OK. OnKeyDown lets Escape through without action,
            // so this is where it takes effect. Every character is marked handled.
            switch (e.KeyChar)
            {
                case (char)Keys.Escape:
                    DialogResult = DialogResult.OK;
                    break;
            }
            e.Handled = true;
            base.OnKeyPress(e);
        }
        //-----------------------------------------------------------------
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // F23 is ignored before any other key handling.
            if (e.KeyCode == Keys.F23) return;

            switch (e.KeyCode)
            {
                case Keys.Return:
                    // IsPaintDetail is true while a callout is on screen.
                    if (GuideMap.IsPaintDetail)
                    {
                        Sub_ShowDetail();
                    }
                    else
                    {
                        // Enter opens the details when a callout is showing; otherwise it lists
                        // the sites on screen.
                        DA.SetValue(GuideMap.Scan(_IsFilter), 6, 23, 0, 8);
                        Sub_List(DA);
                    }
                    break;

                case Keys.Escape:
                    break;

                case Keys.F1:
                    break;

                case Keys.F2:
                    break;

                case Keys.F3:
                    // F3 dials the number of the site whose callout is showing, and does nothing
                    // when no callout is up.
                    if (GuideMap.IsPaintDetail) Phone.Call(GuideMap.Phone, true);
                    break;

                // F8 enlarges the pan step; see Sub_MoveStep.
                case Keys.F8:
                    Sub_MoveStep(5);
                    break;

                case Keys.F9:
                    // F9 toggles full screen through the FullScreen property, which also swaps the
                    // menu.
                    FullScreen = !FullScreen;
                    break;

                case Keys.Down:
                    // Arrow keys pan by the current step and repaint straight to the screen.
                    GuideMap.Move(0, _MoveStep);
                    // The step is in screen pixels, so with the default step of 5 each press pans
                    // 5 pixels, whatever the zoom.
                    GuideMap.Paint(G);
                    break;

                case Keys.Up:
                    GuideMap.Move(0, _MoveStep * -1);
                    GuideMap.Paint(G);
                    break;

                case Keys.Right:
                    GuideMap.Move(_MoveStep, 0);
                    GuideMap.Paint(G);
                    break;

                case Keys.Left:
                    GuideMap.Move(_MoveStep * -1, 0);
                    GuideMap.Paint(G);
                    break;
            }

            // Every key is marked handled, including keys with no case above.
            e.Handled = true;
            base.OnKeyDown(e);
        }
        //-----------------------------------------------------------------
        protected override void OnMouseDown(MouseEventArgs e)
        {
            _MouseClick = true;
            // Both points start at the press, so the first move event measures its drag from here.
            mouseDown = mouseMove = new Point(e.X, e.Y);

            //move FullScreen to Normal
            if (IsFullScreen && new Rectangle(0, 0, 16, 16).Contains(e.X, e.Y))
            {
                FullScreen = false;
            }
            else if (GuideMap.PressMore(e.X, e.Y))
            {
                Sub_ShowDetail();
                IsSeek = true;
            }
            //click Wmv Button
            else if (GuideMap.PressWmv(e.X, e.Y))
            {
                Sub_ShowDetailWmv();
                IsSeek = true;
            }
            //click Mht Button
            else if (GuideMap.PressMht(e.X, e.Y))
            {
                Sub_ShowDetailMht();
                IsSeek = true;
            }
            //click Mff Button
            else if (GuideMap.PressMff(e.X, e.Y))
            {
                // A press on the Mff button opens nothing from here. It only keeps the callout
                // showing.
                IsSeek = true;
            }
            else if (GuideMap.PressPhone(e.X, e.Y))
            {
                Phone.Call(GuideMap.Phone, true);
                IsSeek = true;
            }
            else
            {
                // A press on the map button closes the dialog with Yes; any other press falls
                // through to normal mouse handling.
                if (GuideMap.PressMap(e.X, e.Y))
                {
                    DialogResult = DialogResult.Yes;
                }

                base.OnMouseDown(e);
            }
        }
        //-----------------------------------------------------------------
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Dragging pans by the pointer's movement since the last event, in the opposite
            // direction, so the map follows the finger; a pointer moving with no button down
            // does not pan.
            if (e.Button != MouseButtons.None)
            {
                // For example, a drag from x 100 to x 90 calls Move with +10, so the map scrolls
                // right and its content shifts left under the finger.
                GuideMap.Move(mouseMove.X - e.X, mouseMove.Y - e.Y);
                GuideMap.Paint(G);
            }
            mouseMove = new Point(e.X, e.Y);
            base.OnMouseMove(e);
        }
        //-----------------------------------------------------------------
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The press must have started on this form. OnMouseDown sets the flag and it is
            // cleared here, so a lone mouse-up does nothing.
            if (!_MouseClick) return;
            // The flag is cleared before anything else, so one press gives at most one seek.
            _MouseClick = false;

            // Screen coordinates become map coordinates by adding the scroll position and then
            // dividing by the zoom. For example, a tap at x 100 with the map scrolled to 50 at
            // zoom 0.5 gives (100 + 50) / 0.5 = 300.
            int X = e.X + GuideMap.Position.X;
            int Y = e.Y + GuideMap.Position.Y;
            if (_Zoom != 1f)
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // value, rather than truncating as a cast would.
                X = Convert.ToInt32(X / _Zoom);
                Y = Convert.ToInt32(Y / _Zoom);
            }

            // Seek looks for a site at the map point, honouring the filter, and on a hit leaves
            // its row in GuideMap.Result[0].
            IsSeek = GuideMap.Seek(X, Y, _IsFilter);
            if (IsSeek)
            {
                // A hit whose column 9 equals 9 ends the dialog with Yes instead of showing a
                // callout. The caller can then read NextMap.
                if ((int)GuideMap.Result[0][9] == 9)
                {
                    DialogResult = DialogResult.Yes;
                }
                else
                {
                    // Otherwise the map is repainted first, so any earlier callout disappears, and
                    // then the new callout is drawn on top.
                    GuideMap.Paint(G);
                    GuideMap.Extract(G, _Zoom, _ShowAddress);
                }
            }

            base.OnMouseUp(e);
        }
        //-----------------------------------------------------------------
        public bool Locate(Point Start)
        {
            // Point form of Locate, with the same false argument that Open and menuItemStart_Click
            // use. The result also decides whether the next OnPaint draws a callout.
            IsLocate = GuideMap.Locate(Start, false);
            return IsLocate;
        }
        //-----------------------------------------------------------------
        public bool Locate(int Start)
        {
            // Key form of Locate, the same call Sub_List uses for a chosen list entry.
            IsLocate = GuideMap.Locate(Start);
            return IsLocate;
        }
        //-----------------------------------------------------------------
        //格式化地图 ShowIndex=[-2:DF,-1:ICON,IDX=6]
        public void Open(string MapFile, string MapCaption, string CategoryFile, string Background, int ShowIndex,
                         bool RectFullColor, bool ValriFen)
        {
            //設定選單語系
            switch (strLanCurrent)
            {
                // The menu language is applied on every call, before the early return, so a
                // language change takes effect even when the same map is opened again.
                case "en-US":
                    Menu = mainMenuEng;
                    break;
                case "zh-TW":
                    Menu = mainMenuChtT;
                    break;
                case "zh-CN":
                    Menu = mainMenuChtS;
                    break;
                default:
                    Menu = mainMenuEng;
                    break;
            }


            // An empty file name, or the map that is already open, leaves everything as it is
            // except the menu language.
            if (MapFile == "" || MapFile == _CurrentMap) return;

            // Every newly opened map starts at full size.
            _Zoom = 1.0f;

            // The category table and legend images are reloaded only when the category file
            // changes.
            if (Category == null || Category.Name != CategoryFile)
            {
                // The category table is loaded from the given file. Its legend images are read as
                // 16×16 images from the file with the same name and an .img extension. If reading
                // fails, a message is shown and the Legend object's images are still assigned.
                Category = new DataArray(CategoryFile);
                Category.SetValue(CategoryFile);

                Legend Legend = new Legend();
                try
                {
                    Legend.Read(Path.ChangeExtension(CategoryFile, ".img"), new Size(16, 16));
                }
                catch
                {
                    MessageBox.Show("Can not Open " + CategoryFile + ".img");
                }
                GuideMap.Legend = Legend.Images;
                GuideMap.LegendW = Legend.ImagesW;
            }

            // busy.exe is launched before the load, which may take a while. Nothing in this method
            // waits for it or stops it.
            Shell.CreateProcess(AppPath + "\\busy.exe", "2", null);
            // Images and button captions are assigned only on the first open. Later opens instead
            // save the current view settings under the previous map's registry key.
            if (_CurrentMap == "")
            {
                // First open only: the view area, the callout images and the button captions are
                // set. Images from the map icon list are taken by index: 0 phone, 1 more, 2 mht, 3
                // map, 4 wmv, 5 mff.
                GuideMap.Screen = ClientRectangle;
                GuideMap.ImgResize = _Symbol.GetImage("Resize");
                GuideMap.ImgMark = _Symbol.GetImage("Flag");
                GuideMap.ImgClose = _Symbol.GetImage("Close");
                GuideMap.ImgMore = imageListMapIcon.Images[1];
                GuideMap.ImgPhone = imageListMapIcon.Images[0];
                GuideMap.ImgMap = imageListMapIcon.Images[3];
                GuideMap.ImgMht = imageListMapIcon.Images[2];
                GuideMap.ImgWmv = imageListMapIcon.Images[4];
                GuideMap.ImgMff = imageListMapIcon.Images[5];
                GuideMap.ButtonMore = cMore;
                GuideMap.ButtonPhone = cPhone;
            }
            else
            {
                // The previous map's settings are saved under its key before _RegKey changes
                // below. Here the Home value is the current view centre, whereas OnClosing saves
                // Start.
                Registry.SetValue(_RegKey, "_LookAt", _LookAt);
                Registry.SetValue(_RegKey, "_FindWhat", _FindWhat);
                Registry.SetValue(_RegKey, "Home",
                                  string.Format("{0},{1}", GuideMap.Center.X, GuideMap.Center.Y));
            }

            // A new map starts with no category filter.
            _CategoryFilter = new bool[0];
            GuideMap.ShowIndex = ShowIndex;
            try
            {
                // If the load fails, a message is shown, and the steps after it still run against
                // whatever the map now holds.
                GuideMap.Load(MapFile, Background, _CategoryFilter, RectFullColor);
            }
            catch
            {
                MessageBox.Show("Can not Open " + MapFile + ".map");
            }
            // The map gets the category table again after every load.
            GuideMap.UpdateCategory(Category);
            GuideMap.Caption = MapCaption;
            background = GuideMap.BackGround;

            _CurrentMap = MapFile;
            _mmoFile = Path.ChangeExtension(MapFile, ".mmo");
            // Registry settings are kept per map title, under the main caption.
            _RegKey = _Caption + "\\" + GuideMap.Title;

            // Without stored values, the search field defaults to Name and the search text is
            // empty.
            _LookAt = (string)Registry.GetValue(_RegKey, "_LookAt", "Name");
            _FindWhat = (string)Registry.GetValue(_RegKey, "_FindWhat", "");

            // Half the map size, rounded down for odd sizes; for example, a width of 481 gives
            // 240. The map opens centred on this point.
            int X =
                GuideMap.MapSize.Width % 2 == 1 ?
                (GuideMap.MapSize.Width - 1) / 2 : GuideMap.MapSize.Width / 2;
            int Y =
                GuideMap.MapSize.Height % 2 == 1 ?
                (GuideMap.MapSize.Height - 1) / 2 : GuideMap.MapSize.Height / 2;
            string[] arr = ((string)Registry.GetValue(_RegKey, "Home", "0, 0")).Split(',');
            Start = new Point(X, Y);
            // Start becomes the map centre. menuItemStart_Click later returns to this point.
            GuideMap.Locate(Start, false);

            IsSeek = false;
            Text = caption = string.Format("{0}: {1}", _Caption, GuideMap.Caption);

            // All three Display menus are reset to show Name1 checked for each new map.
            menuItemName1Eng.Checked = true;
            menuItemName1ChtT.Checked = true;
            menuItemName1ChtS.Checked = true;
            menuItemName2Eng.Checked = false;
            menuItemName2ChtT.Checked = false;
            menuItemName2ChtS.Checked = false;

            // For this mode the display choices are labelled Company and Booth, and the callouts
            // leave out the address.
            if (ValriFen)
            {
                menuItemName1Eng.Text = "Company";
                menuItemName1ChtT.Text = "Company";
                menuItemName1ChtS.Text = "Company";
                menuItemName2Eng.Text = "Booth";
                menuItemName2ChtT.Text = "Booth";
                menuItemName2ChtS.Text = "Booth";
                _ShowAddress = false;
            }
            else
            {
                menuItemName1Eng.Text = "Name1";
                menuItemName1ChtT.Text = "Name1";
                menuItemName1ChtS.Text = "Name1";
                menuItemName2Eng.Text = "Name2";
                menuItemName2ChtT.Text = "Name2";
                menuItemName2ChtS.Text = "Name2";
                _ShowAddress = true;
            }
        }
        //-----------------------------------------------------------------
        public string NextMap
        {
            // Column 22 of the first result row, read after OnMouseUp ended the dialog with Yes on
            // a flag-9 site.
            get { return GuideMap.Result[0][22].ToString(); }
        }
        //-----------------------------------------------------------------
        public bool NoIcon
        {
            get { return GuideMap.NoIcon; }
            set { GuideMap.NoIcon = value; }
        }
        //-----------------------------------------------------------------
        public string AppPath
        {
            get
            {
                // The application folder is worked out once from the assembly's location and kept
                // with a trailing backslash.
                if (_AppPath == "") _AppPath =
                    Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";
                // The value is cached in _AppPath, so the assembly location is looked up only once
                // per form.
                return _AppPath;
            }
        }
        //-----------------------------------------------------------------
        public bool FullScreen
        {
            get { return IsFullScreen; }
            set
            {
                // Full screen removes the menu. Leaving full screen restores the menu for the
                // current language, with English as the fallback.
                if (value)
                {
                    IsFullScreen = GuideMap.FullScreen = true;
                    Menu = null;
                    // Maximizing after the menu is removed lets the client area grow, and OnResize
                    // then passes the new size to GuideMap.Screen.
                    WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                else
                {
                    IsFullScreen = GuideMap.FullScreen = false;

                    //設定選單語系
                    switch (strLanCurrent)
                    {
                        case "en-US":
                            Menu = mainMenuEng;
                            break;
                        case "zh-TW":
                            Menu = mainMenuChtT;
                            break;
                        case "zh-CN":
                            Menu = mainMenuChtS;
                            break;
                        default:
                            Menu = mainMenuEng;
                            break;
                    }
                    WindowState = FormWindowState.Normal;
                }
            }
        }
        //-----------------------------------------------------------------
        public Image[] Legend
        {
            get { return GuideMap.Legend; }
            set { GuideMap.Legend = value; }
        }
        //-----------------------------------------------------------------
        public Symbol Symbol
        {
            // Image source for the map's resize, flag and close images and for the detail dialog's
            // paging images. Open and Sub_ShowDetail read from it on first use.
            get { return _Symbol; }
            set { _Symbol = value; }
        }
        //-----------------------------------------------------------------
        private void Sub_MoveStep(int StepUint)
        {
            // The step grows by the given amount and wraps to 1 once it passes 161. The green bar,
            // 161 pixels wide, shows the current step. The map is repainted on wrap to erase the
            // longer bar.
            _MoveStep += StepUint;
            // For example, starting at 5 with steps of 5, the values run 10, 15, … 160, then 165
            // wraps to 1. The next round goes 6, 11, … 161, and 166 wraps to 1 again.
            if (_MoveStep > 161)
            {
                GuideMap.Paint(G);
                _MoveStep = 1;
            }
            G.DrawRectangle(new Pen(Color.Green), new Rectangle(5, 5, 161, 5));
            G.FillRectangle(new SolidBrush(Color.Green), new Rectangle(5, 5, _MoveStep, 5));
        }
        //-----------------------------------------------------------------
        private void Sub_Find()
        {
            // The query dialog is created once, with the list of fields and the remembered field
            // and text as its defaults.
            if (frmQuery == null)
            {
                frmQuery = new FormQuery(_Caption, "Query");
                frmQuery.SetLookat(cLookat.Split(','));
                frmQuery.SetDefault(_LookAt, _FindWhat);
            }

            OnWorking = false;
            frmQuery.CheckValue = _IsFilter;
            if (frmQuery.ShowDialog() == DialogResult.Yes)
            {
                // The dialog's check box has the opposite meaning of _IsFilter. A filtered search
                // also relabels the map and resets the zoom to 1.
                _IsFilter = !frmQuery.CheckValue;
                if (_IsFilter)
                {
                    // An empty mask relabels the map with no category hidden.
                    GuideMap.Label(new bool[0]);
                    _Zoom = 1.0f;
                }
                // Both list-scope check marks on the English menu are cleared, so a later List
                // command shows these search results again from DA instead of running a new scan.
                menuItemOnScreenEng.Checked = false;
                menuItemALLEng.Checked = false;

                // Search takes the filter text and target field from the dialog.
                DA.SetValue(GuideMap.Search(frmQuery.Filter, frmQuery.Lookat, _IsFilter), 6, 23, 0, 8);
                Sub_List(DA);
            }

            // The look-at field and search text are remembered even when the query is cancelled,
            // and they are saved to the registry on close or on a map change.
            _LookAt = frmQuery.Lookat;
            _FindWhat = frmQuery.FindWhat;
        }
        //-----------------------------------------------------------------
        private string[] Sub_OpenMMO(string mmoFile, string Key)
        {
            // A tab is appended so that key "1" matches only a line that starts "1<tab>" and not
            // one that starts "12".
            Key += "\t";
            string line = ""; // reset line

            // The memo file is read with the system default encoding, one line at a time, until
            // the first line that matches.
            StreamReader sr = new StreamReader(_mmoFile, Encoding.Default);
            while ((line = sr.ReadLine()) != null)
            {
                if (line.StartsWith(Key))
                {
                    // Encoded line breaks in the memo file are turned back into CR LF before the
                    // line is split on tabs.
                    string Value = line.Replace(@"&#0A;&#0D;", "\r\n");
                    // The result is the matched line split on tabs, so the key itself is the first
                    // element.
                    return Value.Split('\t');
                }
            }
            sr.Close();

            // When no line matches the key, an empty array is returned.
            return new string[0];
        }
        //-----------------------------------------------------------------
        private void Sub_ShowDetailMht()
        {
            // Values taken from the callout's row: column 0 is the ID, 9 the flag, 6 the name and
            // 13 the related file name.
            int ID = (int)GuideMap.Detail[0];
            int Flag = (int)GuideMap.Detail[9];
            string SiteName = GuideMap.Detail[6].ToString();
            string Relation = GuideMap.Detail[13].ToString();
            bool isFavo = GuideMap.ExistFavorite(ID);

            // Flag 11 opens an .htm page in the in-app browser or an .mht file in the shell.
            // Flag 12 opens an MFF document and needs the normal window and menu first.
            switch (Flag)
            {
                case 11:
                    // The tests look for the text anywhere in the name, so .html names take the
                    // .htm branch too.
                    if (Relation.IndexOf(".htm") > -1)
                    {
                        try
                        {
                            // The web form reads its address and title from static fields, so they
                            // are set before the form is created.
                            FormMapWebBroeser.strUrlTemp = currentCityPath + @"DataHTM\" + Relation;
                            FormMapWebBroeser.strCaptionTemp = "ZalroLin " + SiteName;
                            FormMapWebBroeser frmMapWebBroeserFile = new FormMapWebBroeser();
                            frmMapWebBroeserFile.ShowDialog();
                        }
                        catch
                        {
                            MessageBox.Show("Can not Open " + Relation + " !");
                        }
                    }
                    if (Relation.IndexOf(".mht") > -1)
                    {
                        try
                        {
                            Shell.Execute(currentCityPath + @"DataHTM\" + Relation);
                        }
                        catch
                        {
                            MessageBox.Show("Can not Open " + Relation + " !");
                        }
                    }
                    break;
                case 12:
                    // MFF documents come from the DataMFF folder under the city path.
                    string FilePath12 = currentCityPath + @"DataMFF\" + Relation;
                    IsFullScreen = GuideMap.FullScreen = false;
                    WindowState = FormWindowState.Normal;
                    //設定選單語系
                    switch (strLanCurrent)
                    {
                        case "en-US":
                            Menu = mainMenuEng;
                            break;
                        case "zh-TW":
                            Menu = mainMenuChtT;
                            break;
                        case "zh-CN":
                            Menu = mainMenuChtS;
                            break;
                        default:
                            Menu = mainMenuEng;
                            break;
                    }
                    // The browser is created once, reused for later documents, and disposed in
                    // OnClosing.
                    if (frmBrowser == null)
                    {
                        frmBrowser = new Document.FormBrowser(SiteName, "");
                    }
                    frmBrowser.Caption = SiteName;
                    frmBrowser.Open(FilePath12, 0);
                    frmBrowser.ShowDialog();
                    break;

            }

        }
        //-----------------------------------------------------------------
        private void Sub_ShowDetailWmv()
        {
            int ID = (int)GuideMap.Detail[0];
            int Flag = (int)GuideMap.Detail[9];
            string Relation = GuideMap.Detail[13].ToString();
            bool isFavo = GuideMap.ExistFavorite(ID);

            switch (Flag)
            {
                // Flag 13 launches a local file; flag 14 streams video in the media
                // player.
                case 13:
                    // The related value is taken as a path relative to the city folder and opened
                    // by the shell.
                    Shell.Execute(currentCityPath + Relation);
                    break;
                case 14:
                    // The column-13 value is placed inside a fixed stream address passed to the
                    // media player.
                    Shell.CreateProcess("wmplayer.exe", "mms://media.zalrolin.example/wap/" + Relation + "_m.wmv", null);

                    break;
            }
        }
        //-----------------------------------------------------------------
        private void Sub_ShowDetail()
        {
            // The ID is the key for the favourites list and for removing the site.
            int ID = (int)GuideMap.Detail[0];
            bool isFavo = GuideMap.ExistFavorite(ID);

            if (frmDetail == null)
            {
                // Created once, with the caption, map path and paging images of the map open at
                // that time.
                frmDetail = new FormDetail(_Caption, GuideMap.Caption);
                frmDetail.MapPath = GuideMap.MapPath;
                frmDetail.ImageBOF = _Symbol.GetImage("down");
                frmDetail.ImageEOF = _Symbol.GetImage("up");
            }

            // Full screen is dropped while the detail dialog is shown and restored afterwards.
            bool preFull = IsFullScreen;
            if (IsFullScreen)
            {
                FullScreen = false;
            }

            // IndexKey is built as "<map title>.<column 7 value>".
            frmDetail.IndexKey = string.Format("{0}.{1}", GuideMap.Title, GuideMap.Detail[7].ToString());

            // Rows with flag 9 take their text from the memo file, keyed by the row ID; all
            // other rows use the row's own columns.
            if ((int)GuideMap.Detail[9] == 9)
            {
                // Memo rows pass the memo fields plus columns 6, 7 and 8. An ID with no memo line
                // gives an empty field array.
                frmDetail.SetData(Sub_OpenMMO(_mmoFile, GuideMap.Detail[0].ToString()),
                                  GuideMap.Detail[6].ToString(), GuideMap.Detail[7].ToString(),
                                  (int)GuideMap.Detail[8], isFavo, false, background);
            }
            else
            {
                frmDetail.SetData(GuideMap.Detail, isFavo, false, background);
            }

            frmDetail.PlaySound();

            OnWorking = false;
            frmDetail.ShowDialog();
            // The favourite state always follows the dialog's check box, being added or removed
            // after every viewing.
            if (frmDetail.IsFavorite)
            {
                GuideMap.AddToFavorite(ID);
            }
            else
            {
                GuideMap.RemoveFromFavorite(ID);
            }

            if (frmDetail.IsStart)
            {
                // The start point shown by Move to → Start becomes this site's map position.
                Start = new Point((int)GuideMap.Detail[1], (int)GuideMap.Detail[2]);
            }

            if (frmDetail.IsRemove)
            {
                // Removal uses the site's column-0 ID.
                GuideMap.Remove((int)GuideMap.Detail[0]);
            }
            // The full-screen state saved before the dialog is put back through the property,
            // which also restores or removes the menu.
            FullScreen = preFull;
        }
        //-----------------------------------------------------------------
        private bool Sub_List(DataArray DataList)
        {
            // The list dialog is created once, with its column headers and the wide legend images
            // for row icons.
            if (frmList == null)
            {
                frmList = new FormListView(_Caption, "List");
                frmList.SetColumn(new string[] { cSite, cCategory, "" });
                frmList.SetSmallImage(GuideMap.LegendW);
            }

            // The data is replaced and the list rebuilt on each call, so the dialog always shows
            // the latest query.
            frmList.SetValue(DataList);
            frmList.Build();

            OnWorking = false;
            if (frmList.ShowDialog() == DialogResult.Yes)
            {
                // The selected list entry is located by its value in SelectedTHREE.
                IsSeek = GuideMap.Locate(Convert.ToInt32(frmList.SelectedTHREE));
                if (IsSeek && _Zoom < 1f)
                {
                    // Locate works in unzoomed map coordinates, so when zoomed out, the hit is
                    // scaled to the display before scrolling to it.
                    int X = Convert.ToInt32((int)GuideMap.Result[0][1] * _Zoom);
                    int Y = Convert.ToInt32((int)GuideMap.Result[0][2] * _Zoom);
                    GuideMap.Goto(X, Y);
                }
                // Returning true tells Sub_Category that a site was chosen and its loop can end.
                return IsSeek;
            }

            // A cancelled list returns false, which sends Sub_Category back to its tree.
            return false;
        }
        //-----------------------------------------------------------------
        private void Sub_Category(bool CheckBoxs)
        {
            if (frmCategory == null)
            {
                frmCategory = new FormTreeView(_Caption, "Category");
            }

            // The tree is rebuilt only when the category file has changed since the last build.
            if (_CategoryName == "" || _CategoryName != Category.Name)
            {
                frmCategory.SetImage(GuideMap.LegendW);
                frmCategory.SetValue(Category);
                frmCategory.Build();
                _CategoryName = Category.Name;
            }

            frmCategory.CheckBoxs = CheckBoxs;
            if (CheckBoxs) frmCategory.SetChecked();

            OnWorking = false;
            // Cancelling the site list returns to the category tree. The loop ends when a site is
            // chosen, when a filter is applied, or when the tree dialog is cancelled.
            while (true)
            {
                if (frmCategory.ShowDialog() == DialogResult.Yes)
                {
                    if (frmCategory.CheckBoxs)
                    {
                        // GetChecked gives the mask passed to Label, and CheckItems gives the
                        // category keys used in the filter text.
                        _CategoryFilter = frmCategory.GetChecked();
                        if (frmCategory.CheckItems.Length > 0)
                        {
                            _IsFilter = true;
                            // The checked category keys become a filter such as "CATEGORY IN
                            // (3,5)". When nothing is checked, the filter is turned off and the
                            // category mask is emptied.
                            GuideMap.Filter =
                                string.Format("CATEGORY IN ({0})", string.Join(",", frmCategory.CheckItems));
                        }
                        else
                        {
                            _IsFilter = false;
                            _CategoryFilter = new bool[0];
                        }

                        // Relabelling draws at full size, so the zoom is reset to 1 to match.
                        GuideMap.Label(_CategoryFilter);
                        _Zoom = 1.0f;
                        return;
                    }

                    // In browse mode the chosen category's sites are listed. If that list is
                    // cancelled, the loop shows the tree again.
                    DA.SetValue(GuideMap.SearchCategory(Convert.ToInt32(frmCategory.SelectedKey), _IsFilter), 6, 23, 0, 8);
                    if (Sub_List(DA)) return;
                }
                else
                {
                    return;
                }
            }
        }
        //-----------------------------------------------------------------
        private void menuItemList_Click(object sender, EventArgs e)
        {
            // The List command repeats the scope last chosen under Sites: the sites on screen, the
            // whole map, or, when neither is checked after a search, the last results left in DA.
            if (menuItemOnScreenEng.Checked)
            {
                if (_Zoom == 1.0f)
                {
                    DA.SetValue(GuideMap.Scan(_IsFilter), 6, 23, 0, 8);
                }
                else
                {
                    // A zoomed view's display rectangle is mapped back to unzoomed map coordinates
                    // before scanning. For example, a display X of 120 at zoom 0.5 covers map X
                    // 240.
                    int X = Convert.ToInt32(GuideMap.DisplayRectangle.X / _Zoom);
                    int Y = Convert.ToInt32(GuideMap.DisplayRectangle.Y / _Zoom);
                    int W = Convert.ToInt32(GuideMap.DisplayRectangle.Width / _Zoom);
                    int H = Convert.ToInt32(GuideMap.DisplayRectangle.Height / _Zoom);
                    DA.SetValue(GuideMap.Scan(new Rectangle(X, Y, W, H), _IsFilter), 6, 23, 0, 8);
                }
            }
            else if (menuItemALLEng.Checked)
            {
                // Select returns every site on the map.
                DA.SetValue(GuideMap.Select(), 6, 23, 0, 8);
            }

            Sub_List(DA);
        }
        //-----------------------------------------------------------------
        private void menuItemCategory_Click(object sender, EventArgs e)
        {
            Sub_Category(false);
        }
        //-----------------------------------------------------------------
        private void menuItemALL_Click(object sender, EventArgs e)
        {
            menuItemOnScreenEng.Checked = false;
            menuItemALLEng.Checked = true;

            // The On Map choice lists every site and is remembered for the List command.
            DA.SetValue(GuideMap.Select(), 6, 23, 0, 8);
            Sub_List(DA);
        }
        //-----------------------------------------------------------------
        private void menuItemOnScreen_Click(object sender, EventArgs e)
        {
            menuItemOnScreenEng.Checked = true;
            menuItemALLEng.Checked = false;

            // The On Screen choice lists only the sites in view and is remembered for the List
            // command.
            DA.SetValue(GuideMap.Scan(_IsFilter), 6, 23, 0, 8);
            Sub_List(DA);
        }
        //-----------------------------------------------------------------
        private void menuItemStart_Click(object sender, EventArgs e)
        {
            // This recentres on the stored start point and shows its callout when it is found.
            IsSeek = GuideMap.Locate(Start, false);
            if (IsSeek) GuideMap.Extract(G, _Zoom, _ShowAddress);
        }
        //-----------------------------------------------------------------
        private void menuItemFavorite_Click(object sender, EventArgs e)
        {
            // SearchFavorite lists the sites marked as favourites through the detail dialog.
            DA.SetValue(GuideMap.SearchFavorite(), 6, 23, 0, 8);
            Sub_List(DA);
        }
        //-----------------------------------------------------------------
        private void menuItemFind_Click(object sender, EventArgs e)
        {
            Sub_Find();
        }
        //-----------------------------------------------------------------
        private void menuItemFilter_Click(object sender, EventArgs e)
        {
            Sub_Category(true);
        }
        //-----------------------------------------------------------------
        private void menuItemFullScreen_Click(object sender, EventArgs e)
        {
            FullScreen = true;
        }
        //-----------------------------------------------------------------
        private void menuItemZoom_Click(object sender, EventArgs e)
        {
            int x = 0;
            int y = 0;

            // The centre is first converted to unzoomed map coordinates and then rescaled to the
            // new zoom after the change, so the same spot stays centred.
            int X = Convert.ToInt32(GuideMap.Center.X / _Zoom);
            int Y = Convert.ToInt32(GuideMap.Center.Y / _Zoom);

            // Each click steps the zoom 1 → 0.75 → 0.5 → 0.25, and the next step goes back to 1.
            // After a fit-to-screen zoom, the next click also returns to 1.
            _Zoom -= 0.25f;

            // From 0.25, subtracting gives 0, which is below 0.25 and wraps back to 1.
            if (_Zoom < 0.25f || _IsDefaultSize)
            {
                _Zoom = 1;
                _IsDefaultSize = false;
            }
            else
            {
                // A positive x or y means the scaled map would be smaller than the screen in that
                // direction.
                x = GuideMap.Screen.Width - Convert.ToInt32(GuideMap.MapSize.Width * _Zoom);
                y = GuideMap.Screen.Height - Convert.ToInt32(GuideMap.MapSize.Height * _Zoom);

                // In that case the zoom is raised until the map just fills the screen. For
                // example, with a 240×268 screen, a 600×500 map and zoom 0.5, the map becomes
                // 300×250, so y = 18. The zoom is then 268 / 500 = 0.536.
                if (x > 0 && y > 0)
                {
                    float W = (float)GuideMap.Screen.Width / GuideMap.MapSize.Width;
                    float H = (float)GuideMap.Screen.Height / GuideMap.MapSize.Height;
                    // When both directions are short, the larger ratio is taken so that neither
                    // side leaves a gap.
                    _Zoom = W > H ? W : H;
                    _IsDefaultSize = true;
                }
                else if (x > 0)
                {
                    // Only the width is short here. With a 240×268 screen and a 400×800 map at
                    // zoom 0.5, x is 40, so the zoom becomes 240 / 400 = 0.6.
                    _Zoom = (float)GuideMap.Screen.Width / GuideMap.MapSize.Width;
                    _IsDefaultSize = true;
                }
                else if (y > 0)
                {
                    _Zoom = (float)GuideMap.Screen.Height / GuideMap.MapSize.Height;
                    _IsDefaultSize = true;
                }
            }

            X = Convert.ToInt32(X * _Zoom);
            Y = Convert.ToInt32(Y * _Zoom);

            // At zoom 1 the labels are re-rendered at full size rather than scaled.
            if (_Zoom == 1f)
            {
                GuideMap.Label(_CategoryFilter);
            }
            else
            {
                GuideMap.Zoom(_Zoom);
            }
            // Center is set last, after the map has been relabelled or rescaled, so the old centre
            // point is centred again.
            GuideMap.Center = new Point(X, Y);
        }
        //-----------------------------------------------------------------
        private void menuItemNone_Click(object sender, EventArgs e)
        {
            // Each display choice is mirrored across all three language menus. Picking the one
            // that is already checked does nothing.
            if (menuItemNoneEng.Checked)
                return;

            if (menuItemNoneChtT.Checked)
                return;

            if (menuItemNoneChtS.Checked)
                return;

            menuItemName1Eng.Checked = false;
            menuItemName2Eng.Checked = false;
            menuItemNoneEng.Checked = true;
            menuItemIconEng.Checked = false;

            menuItemName1ChtT.Checked = false;
            menuItemName2ChtT.Checked = false;
            menuItemNoneChtT.Checked = true;
            menuItemIconChtT.Checked = false;

            menuItemName1ChtS.Checked = false;
            menuItemName2ChtS.Checked = false;
            menuItemNoneChtS.Checked = true;
            menuItemIconChtS.Checked = false;


            // ShowIndex -2 shows no labels, -1 shows icons, and 6 or 7 selects the label column.
            GuideMap.ShowIndex = -2;
            GuideMap.Label(_CategoryFilter);
            _Zoom = 1.0f;
        }
        //-----------------------------------------------------------------
        private void menuItemIcon_Click(object sender, EventArgs e)
        {
            // Same pattern as menuItemNone_Click, for the icon display.
            if (menuItemIconEng.Checked)
                return;

            if (menuItemIconChtT.Checked)
                return;

            if (menuItemIconChtS.Checked)
                return;

            menuItemName1Eng.Checked = false;
            menuItemName2Eng.Checked = false;
            menuItemNoneEng.Checked = false;
            menuItemIconEng.Checked = true;

            menuItemName1ChtT.Checked = false;
            menuItemName2ChtT.Checked = false;
            menuItemNoneChtT.Checked = false;
            menuItemIconChtT.Checked = true;

            menuItemName1ChtS.Checked = false;
            menuItemName2ChtS.Checked = false;
            menuItemNoneChtS.Checked = false;
            menuItemIconChtS.Checked = true;

            GuideMap.ShowIndex = -1;
            GuideMap.Label(_CategoryFilter);
            _Zoom = 1.0f;
        }
        //-----------------------------------------------------------------
        private void menuItemName1_Click(object sender, EventArgs e)
        {
            if (menuItemName1Eng.Checked)
                return;

            if (menuItemName1ChtT.Checked)
                return;

            if (menuItemName1ChtS.Checked)
                return;

            menuItemName1Eng.Checked = true;
            menuItemName2Eng.Checked = false;
            menuItemNoneEng.Checked = false;
            menuItemIconEng.Checked = false;

            menuItemName1ChtT.Checked = true;
            menuItemName2ChtT.Checked = false;
            menuItemNoneChtT.Checked = false;
            menuItemIconChtT.Checked = false;

            menuItemName1ChtS.Checked = true;
            menuItemName2ChtS.Checked = false;
            menuItemNoneChtS.Checked = false;
            menuItemIconChtS.Checked = false;

            GuideMap.ShowIndex = 6;
            GuideMap.Label(_CategoryFilter);
            _Zoom = 1.0f;
        }
        //-----------------------------------------------------------------
        private void menuItemName2_Click(object sender, EventArgs e)
        {
            if (menuItemName2Eng.Checked)
                return;

            if (menuItemName2ChtT.Checked)
                return;

            if (menuItemName2ChtS.Checked)
                return;

            menuItemName1Eng.Checked = false;
            menuItemName2Eng.Checked = true;
            menuItemNoneEng.Checked = false;
            menuItemIconEng.Checked = false;

            menuItemName1ChtT.Checked = false;
            menuItemName2ChtT.Checked = true;
            menuItemNoneChtT.Checked = false;
            menuItemIconChtT.Checked = false;

            menuItemName1ChtS.Checked = false;
            menuItemName2ChtS.Checked = true;
            menuItemNoneChtS.Checked = false;
            menuItemIconChtS.Checked = false;

            GuideMap.ShowIndex = 7;
            GuideMap.Label(_CategoryFilter);
            _Zoom = 1.0f;
        }
        //-----------------------------------------------------------------
        private void menuItemNewSite_Click(object sender, EventArgs e)
        {
            // The New Site form is created once and reused.
            if (frmSite == null) frmSite = new FormNewSite(_Caption, "New Site");
            // NewRow gives an empty row with the map's columns, and the defaults are filled in
            // below.
            DataRow DR = GuideMap.NewRow();

            // The new site is placed at the point where the context menu opened, converted to map
            // coordinates through the scroll position and the zoom, as a tap is in OnMouseUp.
            DR[1] = Convert.ToInt32((_ClickPoint.X + GuideMap.Position.X) / _Zoom);
            DR[2] = Convert.ToInt32((_ClickPoint.Y + GuideMap.Position.Y) / _Zoom);
            DR[5] = 0;
            // A new site gets the first category's image index, flag 0 and a black colour. Columns
            // 6 and 7 hold the two label texts that the Name1 and Name2 display modes show.
            DR[8] = Category.ImageIndex[0];
            DR[6] = "我的地點";
            DR[7] = "New Site";
            DR[9] = 0;
            DR[11] = Color.Black.ToArgb();
            DR[10] = 9;
            DR[12] = 0;
            DR[13] = "";

            // The dialog receives the row's values and hands back the edited values, which are
            // then passed to Add.
            frmSite.SetData(DR.ItemArray);
            // Only a confirmed dialog adds the site, after which the map is relabelled at zoom 1.
            if (frmSite.ShowDialog() == DialogResult.OK)
            {
                object[] objs = frmSite.GetData();
                GuideMap.Add(objs);
                GuideMap.Label(_CategoryFilter);
                _Zoom = 1.0f;
            }
        }
        //-----------------------------------------------------------------
        private void contextMenu_Popup(object sender, EventArgs e)
        {
            // New Site uses the point that was pressed to open the menu.
            _ClickPoint = mouseDown;
        }

        /// <summary>
        /// Runs when the GPS Tracking item has no submenu, which is whenever the state is not 2.
        /// State 0 asks the user to start GPS and state 1 says data is still being searched. Yes in
        /// either case opens the shared orientation dialog.
        /// </summary>
        private void menuItemGPSTrackingEng_Click(object sender, EventArgs e)
        {
            //GPS Tracking Function is OFF
            if (FormGPSOrientation.intGPSTrackEnable == 0)
            {
                string strMessage = @"Please Start GPS Orientation Function";

                //設訂選單語系
                switch (strLanCurrent)
                {
                    case "en-US":
                        strMessage = @"Please Start GPS Orientation Function";
                        break;
                    case "zh-TW":
                        strMessage = @"請先開啟 GPS 定位功能";
                        break;
                    case "zh-CN":
                        strMessage = @"请先开启 GPS 定位功能";
                        break;
                }

                if (MessageBox.Show(strMessage, _Caption,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    if (frmGPSOrientation == null)
                    {
                        // The orientation form is a static field, so every map form shares one
                        // instance.
                        frmGPSOrientation = new FormGPSOrientation();
                    }

                    OnWorking = false;
                    frmGPSOrientation.ShowDialog();
                }
            }

            //GPS Tracking Function is ON, but Data is missing
            if (FormGPSOrientation.intGPSTrackEnable == 1)
            {
                // The two state checks run one after the other, so if the orientation dialog from
                // the first leaves the state at 1, this second prompt follows at once.
                string strMessage = "GPS Data Searching。。。\nDo you want to check it？";
                //設訂選單語系
                switch (strLanCurrent)
                {
                    case "en-US":
                        strMessage = "GPS Data Searching。。。\nDo you want to check it？";
                        break;
                    case "zh-TW":
                        strMessage = "衛星定位資料搜尋中。。。\n要查看嗎？";
                        break;
                    case "zh-CN":
                        strMessage = "卫星定位数据搜寻中。。。\n要查看吗？";
                        break;
                }

                if (MessageBox.Show(strMessage, _Caption,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    if (frmGPSOrientation == null)
                    {
                        frmGPSOrientation = new FormGPSOrientation();
                    }

                    OnWorking = false;
                    frmGPSOrientation.ShowDialog();
                }
            }

        }

        /// <summary>
        /// The ON/OFF submenu is rebuilt on every popup. It is filled only when GPS tracking is
        /// enabled (state 2). When it is left empty, the GPS Tracking item becomes a plain command,
        /// and its Click handler prompts the user to start or check GPS.
        /// </summary>
        private void menuItemMenuEng_Popup(object sender, EventArgs e)
        {
            // All three language menus use this handler, so all three GPS submenus are rebuilt on
            // each popup.
            menuItemGPSTrackingEng.MenuItems.Clear();
            menuItemGPSTrackingCht.MenuItems.Clear();
            menuItemGPSTrackingChs.MenuItems.Clear();

            if (FormGPSOrientation.intGPSTrackEnable == 2)
            {
                menuItemGPSTrackingEng.MenuItems.Add(menuItemGPSTrackONEng);
                menuItemGPSTrackingEng.MenuItems.Add(menuItemGPSTrackOFFEng);

                menuItemGPSTrackingCht.MenuItems.Add(menuItemGPSTrackONCht);
                menuItemGPSTrackingCht.MenuItems.Add(menuItemGPSTrackOFFCht);

                menuItemGPSTrackingChs.MenuItems.Add(menuItemGPSTrackONChs);
                menuItemGPSTrackingChs.MenuItems.Add(menuItemGPSTrackOFFChs);
            }
        }
        //-----------------------------------------------------------------
        //GPS Tracking
        private void GPSPickValueTimer_Tick(object sender, EventArgs e)
        {
            int intMaps = 0;
            // The GPS list is a flat run of lines. A line equal to the zone name is followed by
            // four lines: left longitude, left latitude, right longitude, right latitude. The scan
            // does not stop at a match, so when a zone name appears more than once, the last entry
            // wins. When there is no match, the bounds keep whatever values they had before.
            while (intMaps < arylstGPSMapsLongitudeLatitude.Count)
            {
                // For example, the lines Zone, 121.50, 25.10, 121.60, 25.00 give a left bound of
                // 121.50/25.10 and a right bound of 121.60/25.00.
                if (arylstGPSMapsLongitudeLatitude[intMaps].ToString() == strCityZoneNameCurrent)
                {
                    MapXLeftLongitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 1].ToString());
                    MapYLeftLatitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 2].ToString());
                    MapXRightLongitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 3].ToString());
                    MapYRightLatitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 4].ToString());
                }
                intMaps = intMaps + 1;

            }

            // The position counts as on this map only when its latitude lies strictly between the
            // two map latitudes and its longitude strictly between the two map longitudes. The
            // left latitude must be the larger (upper) value and the right latitude the smaller
            // (lower) one; with those swapped in the ini file, no position would ever match. A
            // value exactly on an edge counts as outside.
            if (MapYLeftLatitudeValue > FormGPSOrientation.floatLatitudeValue
                && MapYRightLatitudeValue < FormGPSOrientation.floatLatitudeValue
                && MapXLeftLongitudeValue < FormGPSOrientation.floatLongitudeValue
                && MapXRightLongitudeValue > FormGPSOrientation.floatLongitudeValue)
            {
                // The map is scrolled to the marker position and then repainted, so the previous
                // marker frame is drawn over.
                GuideMap.Goto(Sub_MoveXValue(), Sub_MoveYValue());
                GuideMap.Paint(G);

                // For example, a marker at (120, 240) with the map scrolled to (0, 100) is drawn
                // with its top-left corner at (107, 127).
                ImageAttributes imageAttributes = new ImageAttributes();

                // The 25×25 marker is offset by 13 pixels so that it sits centred on the GPS point
                // once the map scroll position is subtracted.
                Rectangle destRect = new Rectangle(Math.Abs(Sub_MoveXValue() - GuideMap.Position.X - 13),
                                                   Math.Abs(Sub_MoveYValue() - GuideMap.Position.Y - 13), 25, 25);

                // Pink pixels in the marker frames are drawn transparent.
                imageAttributes.SetColorKey(Color.Pink, Color.Pink);

                // The marker animates through eight frames, 0 to 7, advancing one frame per tick
                // and wrapping back to 0. The frame count must match the number of frames
                // ReadHuman produces.
                if (intImagHuman < 8)
                {
                    // The whole 25×25 source frame is drawn into destRect with the colour key
                    // applied.
                    G.DrawImage(imageList1.Images[intImagHuman], destRect, 0, 0, 25, 25, GraphicsUnit.Pixel,
                                imageAttributes);
                    intImagHuman = intImagHuman + 1;
                    if (intImagHuman > 7)
                        intImagHuman = 0;
                }
                // The last plotted screen position is kept after each successful tick.
                MoveXValueTemp = Sub_MoveXValue();
                MoveYValueTemp = Sub_MoveYValue();
            }
            else
            {
                // Leaving the map area shows a 5-second notification, turns tracking off in all
                // three menus, stops the timer, and asks for the list view to be refreshed.
                notification_FormMap.InitialDuration = 5;
                switch (strLanCurrent)
                {
                    case "en-US":
                        notification_FormMap.Text = "The location is out of range !";
                        notification_FormMap.Caption = "The map usage scope hints！";
                        break;
                    case "zh-TW":
                        notification_FormMap.Text = "現在的位置不在此地圖的範圍之內！";
                        notification_FormMap.Caption = "地圖使用範圍提示！";
                        break;
                    case "zh-CN":
                        notification_FormMap.Text = "现在的位置不在此地图的范围之内！";
                        notification_FormMap.Caption = "地图使用范围提示！";
                        break;
                }

                notification_FormMap.Visible = true;
                //GPS Tracking Button Initial.
                menuItemGPSTrackONChs.Checked = false;
                menuItemGPSTrackONCht.Checked = false;
                menuItemGPSTrackONEng.Checked = false;
                menuItemGPSTrackOFFChs.Checked = true;
                menuItemGPSTrackOFFCht.Checked = true;
                menuItemGPSTrackOFFEng.Checked = true;

                GPSPickValueTimer.Enabled = false;
                boolRefreshListViewItem = true; //refresh ListView Item
            }
        }
        //-----------------------------------------------------------------
        //GPS Tracking Human Icon
        private void ReadHuman(string FileName)
        {
            // The file is read fully into memory, and the bitmap is built from that copy.
            Image image = new Bitmap(new MemoryStream(File.ReadAllBytes(FileName)));
            Image bmp;

            int x = 0; //过程值
            int y = 0; //过程值
            // The strip is cut into 25-pixel-wide frames while x stays under 200, at x = 0, 25, …,
            // 175. That makes eight frames, so the source bitmap is expected to be at least
            // 200×25.
            while (200 - x > 0)
            {
                // Each frame is a new 25×25 bitmap, the same size as imageList1's images.
                bmp = new Bitmap(25, 25);
                using (Graphics g = Graphics.FromImage(bmp)) //以该实例创建图片
                {
                    // The blue fill shows only where the source strip does not cover the frame.
                    g.Clear(Color.Blue);
                    // Each frame copies a 25×25 block from the strip at (x, 0) onto the cleared
                    // bitmap.
                    g.DrawImage(image, new Rectangle(0, 0, bmp.Width, bmp.Height), new Rectangle(x, y, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                }
                imageList1.Images.Add(bmp); //将该部分图片加入到ImageList中
                // x takes the values 0, 25, …, 175, and the loop ends when it reaches 200.
                x += 25;//每一次自加25
            }
        }
        //-----------------------------------------------------------------
        //GPS Tracking ON
        private void menuItemGPSTrackONEng_Click(object sender, EventArgs e)
        {
            // The application-wide ini file takes precedence over the city-specific one. Without
            // either file, tracking cannot start, and a message is shown in the current language.
            if (File.Exists(AppPath + @"IniCityMapsGPS.ini") == true)
            {
                arylstGPSMapsLongitudeLatitude = new ArrayList();
                StreamReader sr = new StreamReader(AppPath + @"IniCityMapsGPS.ini", Encoding.Default);
                while (sr.Peek() != -1)
                {
                    arylstGPSMapsLongitudeLatitude.Add(sr.ReadLine());
                }

                sr.Close();
            }
            else
            {
                if (File.Exists(currentCityPath + currentCityName + "GPS.ini") == true)
                {
                    arylstGPSMapsLongitudeLatitude = new ArrayList();
                    StreamReader sr = new StreamReader(currentCityPath + currentCityName + "GPS.ini", Encoding.Default);

                    while (sr.Peek() != -1)
                    {
                        arylstGPSMapsLongitudeLatitude.Add(sr.ReadLine());
                    }

                    sr.Close();
                }
                else
                {
                    // Without either file, a message is shown in the current language, with none
                    // for other languages, and tracking stays off.
                    switch (strLanCurrent)
                    {
                        case "en-US":
                            MessageBox.Show("Can't indicate longitude value and latitude value in your PDA.");
                            break;
                        case "zh-TW":
                            MessageBox.Show("沒有最新的 Maps GPS 經緯度值！");
                            break;
                        case "zh-CN":
                            MessageBox.Show("没有最新的 Maps GPS 经纬度值！");
                            break;
                    }

                    return;
                }
            }
            // The marker frames are cleared before they are rebuilt, so turning tracking on
            // repeatedly does not append duplicate frames.
            imageList1.Images.Clear();
            // The marker strip is read from Human.bmp in the application folder.
            ReadHuman(AppPath + @"Human.bmp");

            int intMaps = 0;
            // The zone lookup is the same as in GPSPickValueTimer_Tick, so this start check and
            // the timer use the same bounds.
            while (intMaps < arylstGPSMapsLongitudeLatitude.Count)
            {
                if (arylstGPSMapsLongitudeLatitude[intMaps].ToString() == strCityZoneNameCurrent)
                {
                    MapXLeftLongitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 1].ToString());
                    MapYLeftLatitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 2].ToString());
                    MapXRightLongitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 3].ToString());
                    MapYRightLatitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 4].ToString());
                }
                intMaps = intMaps + 1;

            }

            // Only a position already inside the bounds switches tracking on. Outside them, the
            // OFF check marks stay set and the timer stays off.
            if (MapYLeftLatitudeValue > FormGPSOrientation.floatLatitudeValue
                && MapYRightLatitudeValue < FormGPSOrientation.floatLatitudeValue
                && MapXLeftLongitudeValue < FormGPSOrientation.floatLongitudeValue
                && MapXRightLongitudeValue > FormGPSOrientation.floatLongitudeValue)
            {
                // My Location is in the maps range.
                menuItemGPSTrackONChs.Checked = true;
                menuItemGPSTrackONCht.Checked = true;
                menuItemGPSTrackONEng.Checked = true;
                menuItemGPSTrackOFFChs.Checked = false;
                menuItemGPSTrackOFFCht.Checked = false;
                menuItemGPSTrackOFFEng.Checked = false;

                // The tick interval comes from the GPS orientation settings and replaces the
                // designer's default of 800 ms.
                GPSPickValueTimer.Interval = FormGPSOrientation.intGPSTrackingPickTime;
                // The timer starts only when the current position is already inside the map
                // bounds.
                GPSPickValueTimer.Enabled = true;
                boolRefreshListViewItem = false; //dont refresh ListView Item
            }
            else
            {
                // My Location isn't in the maps range.
                notification_FormMap.InitialDuration = 5;
                switch (strLanCurrent)
                {
                    case "en-US":
                        notification_FormMap.Text = "The location is out of range !";
                        notification_FormMap.Caption = "The map usage scope hints！";
                        break;
                    case "zh-TW":
                        notification_FormMap.Text = "現在的位置不在此地圖的範圍之內！";
                        notification_FormMap.Caption = "地圖使用範圍提示！";
                        break;
                    case "zh-CN":
                        notification_FormMap.Text = "现在的位置不在此地图的范围之内！";
                        notification_FormMap.Caption = "地图使用范围提示！";
                        break;
                }

                notification_FormMap.Visible = true;
                boolRefreshListViewItem = true; //refresh ListView Item
            }
        }
        //-----------------------------------------------------------------
        //GPS Tracking X Value
        private int Sub_MoveXValue()
        {
            int intX = 0;
            // Linear interpolation of longitude across the map width. With _ScreenWidth 240, left
            // 121.50, right 121.60 and a position of 121.55, this gives 240 * 0.05 / 0.10 = 120.
            // Equal left and right values make the divisor zero.
            intX =
                (int)
                Math.Round(
                    Map._ScreenWidth *
                    Math.Abs(FormGPSOrientation.floatLongitudeValue - MapXLeftLongitudeValue) /
                    Math.Abs(MapXRightLongitudeValue - MapXLeftLongitudeValue), 0);
            // The result is a pixel offset from the map's left edge. It is passed to Goto and used
            // to place the marker.
            return intX;
        }
        //-----------------------------------------------------------------
        //GPS Tracking Y Value
        private int Sub_MoveYValue()
        {
            int intY = 0;
            // The same interpolation for latitude, measured down from the upper (left) latitude.
            // With _ScreenHeight 300, top 25.10, bottom 25.00 and a position of 25.02, this gives
            // 300 * 0.08 / 0.10 = 240.
            intY =
                (int)
                Math.Round(
                    Map._ScreenHeight *
                    Math.Abs(FormGPSOrientation.floatLatitudeValue - MapYLeftLatitudeValue) /
                    Math.Abs(MapYLeftLatitudeValue - MapYRightLatitudeValue), 0);
            return intY;
        }
        //-----------------------------------------------------------------
        //GPS Tracking OFF
        private void menuItemGPSTrackOFFEng_Click(object sender, EventArgs e)
        {
            // Turning tracking off only stops the timer and updates the check marks; the last
            // marker stays drawn until the next repaint.
            GPSPickValueTimer.Enabled = false;
            menuItemGPSTrackONChs.Checked = false;
            menuItemGPSTrackONCht.Checked = false;
            menuItemGPSTrackONEng.Checked = false;
            menuItemGPSTrackOFFChs.Checked = true;
            menuItemGPSTrackOFFCht.Checked = true;
            menuItemGPSTrackOFFEng.Checked = true;
        }
        //-----------------------------------------------------------------
        //Find out current latitude and longitude is in this diagram or not.
        private void Sub_CheckGPSInMap()
        {
            // Once the user has chosen to keep browsing a map that does not contain the current
            // position, this check is skipped for the rest of the form's life, because the flag is
            // reset only in OnLoad.
            if (!boolEnableCheckGPSInMap) return;

            //find the current longitude and latitude
            int intMaps = 0;
            // The bounds are looked up the same way as in the tick handler before the range test.
            while (intMaps < arylstGPSMapsLongitudeLatitude.Count)
            {
                if (arylstGPSMapsLongitudeLatitude[intMaps].ToString() == strCityZoneNameCurrent)
                {
                    MapXLeftLongitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 1].ToString());
                    MapYLeftLatitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 2].ToString());
                    MapXRightLongitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 3].ToString());
                    MapYRightLatitudeValue = Convert.ToDouble(arylstGPSMapsLongitudeLatitude[intMaps + 4].ToString());
                }
                intMaps = intMaps + 1;

            }

            // Both texts stay empty when the language is not one of the three.
            string strMessageForYes = "";
            string strMessageForNo = "";

            switch (strLanCurrent)
            {
                case "en-US":
                    strMessageForYes = "Your current position isn't in the this diagram scope,\ndo you want continue to search this map ?";
                    strMessageForNo = "Your current position isn't in the this diagram scope,\nturn off GPS Tracking Function.";
                    break;
                case "zh-TW":
                    strMessageForYes = "目前的位置不在此地圖範圍之內，\n是否繼續查詢此圖資？";
                    strMessageForNo = "目前的位置不在此地圖範圍之內，\n關閉定位追蹤的功能。";
                    break;
                case "zh-CN":
                    strMessageForYes = "目前的位置不在此地图范围之内，\n是否继续查询此图资？";
                    strMessageForNo = "目前的位置不在此地图范围之内，\n关闭定位追踪的功能。";
                    break;
            }


            // This is the tick handler's strict inside test, negated, so a position exactly on an
            // edge counts as outside.
            if (!(MapYLeftLatitudeValue > FormGPSOrientation.floatLatitudeValue
                  && MapYRightLatitudeValue < FormGPSOrientation.floatLatitudeValue
                  && MapXLeftLongitudeValue < FormGPSOrientation.floatLongitudeValue
                  && MapXRightLongitudeValue > FormGPSOrientation.floatLongitudeValue))
            {
                // When tracking is running and the position leaves the map, tracking is switched
                // off without asking. Otherwise the user chooses between continuing to browse
                // (Yes) and closing this map (No).
                if (
                         (menuItemGPSTrackONChs.Checked == true) ||
                         (menuItemGPSTrackONCht.Checked == true) ||
                         (menuItemGPSTrackONEng.Checked == true)
                     )
                {
                    GPSPickValueTimer.Enabled = false;
                    menuItemGPSTrackONChs.Checked = false;
                    menuItemGPSTrackONCht.Checked = false;
                    menuItemGPSTrackONEng.Checked = false;
                    menuItemGPSTrackOFFChs.Checked = true;
                    menuItemGPSTrackOFFCht.Checked = true;
                    menuItemGPSTrackOFFEng.Checked = true;
                    MessageBox.Show(strMessageForNo);
                    return;
                }
                
                // Choosing No closes this map form. The call comes from OnPaint.
                if (MessageBox.Show(strMessageForYes,
                                     _Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                     MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // From here on, this form skips the range check on repaint.
                    boolEnableCheckGPSInMap = false;
                }
                else
                {
                    this.Close();
                }
            }
        }
        //-----------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // The tracking timer and image lists are designer components and are released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMap));
            this.mainMenuEng = new System.Windows.Forms.MainMenu();
            this.menuItemListEng = new System.Windows.Forms.MenuItem();
            this.menuItemMenuEng = new System.Windows.Forms.MenuItem();
            this.menuItemCategoryEng = new System.Windows.Forms.MenuItem();
            this.menuItemSitesEng = new System.Windows.Forms.MenuItem();
            this.menuItemALLEng = new System.Windows.Forms.MenuItem();
            this.menuItemOnScreenEng = new System.Windows.Forms.MenuItem();
            this.menuItemSub1Eng = new System.Windows.Forms.MenuItem();
            this.menuItemMoveToEng = new System.Windows.Forms.MenuItem();
            this.menuItemStartEng = new System.Windows.Forms.MenuItem();
            this.menuItemFavoriteEng = new System.Windows.Forms.MenuItem();
            this.menuItemFindEng = new System.Windows.Forms.MenuItem();
            this.menuItemFilterEng = new System.Windows.Forms.MenuItem();
            this.menuItemSub2Eng = new System.Windows.Forms.MenuItem();
            this.menuItemFullScreenEng = new System.Windows.Forms.MenuItem();
            this.menuItemZoomEng = new System.Windows.Forms.MenuItem();
            this.menuItemSub3Eng = new System.Windows.Forms.MenuItem();
            this.menuItemDisplayEng = new System.Windows.Forms.MenuItem();
            this.menuItemNoneEng = new System.Windows.Forms.MenuItem();
            this.menuItemIconEng = new System.Windows.Forms.MenuItem();
            this.menuItemName1Eng = new System.Windows.Forms.MenuItem();
            this.menuItemName2Eng = new System.Windows.Forms.MenuItem();
            this.menuItemSub4Eng = new System.Windows.Forms.MenuItem();
            this.menuItemGPSTrackingEng = new System.Windows.Forms.MenuItem();
            this.menuItemGPSTrackONEng = new System.Windows.Forms.MenuItem();
            this.menuItemGPSTrackOFFEng = new System.Windows.Forms.MenuItem();
            this.imageListOther = new System.Windows.Forms.ImageList();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemNewSite = new System.Windows.Forms.MenuItem();
            this.imageListMapIcon = new System.Windows.Forms.ImageList();
            this.mainMenuChtT = new System.Windows.Forms.MainMenu();
            this.menuItemListChtT = new System.Windows.Forms.MenuItem();
            this.menuItemMenuChtT = new System.Windows.Forms.MenuItem();
            this.menuItemCategoryChtT = new System.Windows.Forms.MenuItem();
            this.menuItemSitesChtT = new System.Windows.Forms.MenuItem();
            this.menuItemALLChtT = new System.Windows.Forms.MenuItem();
            this.menuItemOnScreenChtT = new System.Windows.Forms.MenuItem();
            this.menuItemSub1Cht = new System.Windows.Forms.MenuItem();
            this.menuItemMoveToChtT = new System.Windows.Forms.MenuItem();
            this.menuItemStartChtT = new System.Windows.Forms.MenuItem();
            this.menuItemFavoriteChtT = new System.Windows.Forms.MenuItem();
            this.menuItemFindChtT = new System.Windows.Forms.MenuItem();
            this.menuItemFilterChtT = new System.Windows.Forms.MenuItem();
            this.menuItemSub2Cht = new System.Windows.Forms.MenuItem();
            this.menuItemFullScreenChtT = new System.Windows.Forms.MenuItem();
            this.menuItemZoomChtT = new System.Windows.Forms.MenuItem();
            this.menuItemSub3Cht = new System.Windows.Forms.MenuItem();
            this.menuItemDisplayChtT = new System.Windows.Forms.MenuItem();
            this.menuItemNoneChtT = new System.Windows.Forms.MenuItem();
            this.menuItemIconChtT = new System.Windows.Forms.MenuItem();
            this.menuItemName1ChtT = new System.Windows.Forms.MenuItem();
            this.menuItemName2ChtT = new System.Windows.Forms.MenuItem();
            this.menuItemSub4Cht = new System.Windows.Forms.MenuItem();
            this.menuItemGPSTrackingCht = new System.Windows.Forms.MenuItem();
            this.menuItemGPSTrackONCht = new System.Windows.Forms.MenuItem();
            this.menuItemGPSTrackOFFCht = new System.Windows.Forms.MenuItem();
            this.mainMenuChtS = new System.Windows.Forms.MainMenu();
            this.menuItemListChtS = new System.Windows.Forms.MenuItem();
            this.menuItemMenuChtS = new System.Windows.Forms.MenuItem();
            this.menuItemCategoryChtS = new System.Windows.Forms.MenuItem();
            this.menuItemSitesChtS = new System.Windows.Forms.MenuItem();
            this.menuItemALLChtS = new System.Windows.Forms.MenuItem();
            this.menuItemOnScreenChtS = new System.Windows.Forms.MenuItem();
            this.menuItemSub1Chs = new System.Windows.Forms.MenuItem();
            this.menuItemMoveToChtS = new System.Windows.Forms.MenuItem();
            this.menuItemStartChtS = new System.Windows.Forms.MenuItem();
            this.menuItemFavoriteChtS = new System.Windows.Forms.MenuItem();
            this.menuItemFindChtS = new System.Windows.Forms.MenuItem();
            this.menuItemFilterChtS = new System.Windows.Forms.MenuItem();
            this.menuItemSub2Chs = new System.Windows.Forms.MenuItem();
            this.menuItemFullScreenChtS = new System.Windows.Forms.MenuItem();
            this.menuItemZoomChtS = new System.Windows.Forms.MenuItem();
            this.menuItemSub3Chs = new System.Windows.Forms.MenuItem();
            this.menuItemDisplayChtS = new System.Windows.Forms.MenuItem();
            this.menuItemNoneChtS = new System.Windows.Forms.MenuItem();
            this.menuItemIconChtS = new System.Windows.Forms.MenuItem();
            this.menuItemName1ChtS = new System.Windows.Forms.MenuItem();
            this.menuItemName2ChtS = new System.Windows.Forms.MenuItem();
            this.menuItemSub4Chs = new System.Windows.Forms.MenuItem();
            this.menuItemGPSTrackingChs = new System.Windows.Forms.MenuItem();
            this.menuItemGPSTrackONChs = new System.Windows.Forms.MenuItem();
            this.menuItemGPSTrackOFFChs = new System.Windows.Forms.MenuItem();
            this.GPSPickValueTimer = new System.Windows.Forms.Timer();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.notification_FormMap = new Microsoft.WindowsCE.Forms.Notification();
            this.SuspendLayout();
            // 
            // mainMenuEng
            // 
            this.mainMenuEng.MenuItems.Add(this.menuItemListEng);
            this.mainMenuEng.MenuItems.Add(this.menuItemMenuEng);
            // 
            // menuItemListEng
            // 
            this.menuItemListEng.Text = " List ";
            this.menuItemListEng.Click += new System.EventHandler(this.menuItemList_Click);
            // 
            // menuItemMenuEng
            // 
            this.menuItemMenuEng.MenuItems.Add(this.menuItemCategoryEng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemSitesEng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemSub1Eng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemMoveToEng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemFindEng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemFilterEng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemSub2Eng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemFullScreenEng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemZoomEng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemSub3Eng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemDisplayEng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemSub4Eng);
            this.menuItemMenuEng.MenuItems.Add(this.menuItemGPSTrackingEng);
            this.menuItemMenuEng.Text = " Menu ";
            this.menuItemMenuEng.Popup += new System.EventHandler(this.menuItemMenuEng_Popup);
            // 
            // menuItemCategoryEng
            // 
            this.menuItemCategoryEng.Text = "Category";
            this.menuItemCategoryEng.Click += new System.EventHandler(this.menuItemCategory_Click);
            // 
            // menuItemSitesEng
            // 
            this.menuItemSitesEng.MenuItems.Add(this.menuItemALLEng);
            this.menuItemSitesEng.MenuItems.Add(this.menuItemOnScreenEng);
            this.menuItemSitesEng.Text = "List";
            // 
            // menuItemALLEng
            // 
            this.menuItemALLEng.Text = "On Map";
            this.menuItemALLEng.Click += new System.EventHandler(this.menuItemALL_Click);
            // 
            // menuItemOnScreenEng
            // 
            this.menuItemOnScreenEng.Checked = true;
            this.menuItemOnScreenEng.Text = "On Screen";
            this.menuItemOnScreenEng.Click += new System.EventHandler(this.menuItemOnScreen_Click);
            // 
            // menuItemSub1Eng
            // 
            this.menuItemSub1Eng.Text = "-";
            // 
            // menuItemMoveToEng
            // 
            this.menuItemMoveToEng.MenuItems.Add(this.menuItemStartEng);
            this.menuItemMoveToEng.MenuItems.Add(this.menuItemFavoriteEng);
            this.menuItemMoveToEng.Text = "Move to";
            // 
            // menuItemStartEng
            // 
            this.menuItemStartEng.Text = "Start";
            this.menuItemStartEng.Click += new System.EventHandler(this.menuItemStart_Click);
            // 
            // menuItemFavoriteEng
            // 
            this.menuItemFavoriteEng.Text = "Hot Favorite...";
            this.menuItemFavoriteEng.Click += new System.EventHandler(this.menuItemFavorite_Click);
            // 
            // menuItemFindEng
            // 
            this.menuItemFindEng.Text = "Find";
            this.menuItemFindEng.Click += new System.EventHandler(this.menuItemFind_Click);
            // 
            // menuItemFilterEng
            // 
            this.menuItemFilterEng.Text = "Filter";
            this.menuItemFilterEng.Click += new System.EventHandler(this.menuItemFilter_Click);
            // 
            // menuItemSub2Eng
            // 
            this.menuItemSub2Eng.Text = "-";
            // 
            // menuItemFullScreenEng
            // 
            this.menuItemFullScreenEng.Text = "Full Screen";
            this.menuItemFullScreenEng.Click += new System.EventHandler(this.menuItemFullScreen_Click);
            // 
            // menuItemZoomEng
            // 
            this.menuItemZoomEng.Text = "Zoom";
            this.menuItemZoomEng.Click += new System.EventHandler(this.menuItemZoom_Click);
            // 
            // menuItemSub3Eng
            // 
            this.menuItemSub3Eng.Text = "-";
            // 
            // menuItemDisplayEng
            // 
            this.menuItemDisplayEng.MenuItems.Add(this.menuItemNoneEng);
            this.menuItemDisplayEng.MenuItems.Add(this.menuItemIconEng);
            this.menuItemDisplayEng.MenuItems.Add(this.menuItemName1Eng);
            this.menuItemDisplayEng.MenuItems.Add(this.menuItemName2Eng);
            this.menuItemDisplayEng.Text = "Display";
            // 
            // menuItemNoneEng
            // 
            this.menuItemNoneEng.Text = "None";
            this.menuItemNoneEng.Click += new System.EventHandler(this.menuItemNone_Click);
            // 
            // menuItemIconEng
            // 
            this.menuItemIconEng.Text = "Icon";
            this.menuItemIconEng.Click += new System.EventHandler(this.menuItemIcon_Click);
            // 
            // menuItemName1Eng
            // 
            this.menuItemName1Eng.Checked = true;
            this.menuItemName1Eng.Text = "Name1";
            this.menuItemName1Eng.Click += new System.EventHandler(this.menuItemName1_Click);
            // 
            // menuItemName2Eng
            // 
            this.menuItemName2Eng.Text = "Name2";
            this.menuItemName2Eng.Click += new System.EventHandler(this.menuItemName2_Click);
            // 
            // menuItemSub4Eng
            // 
            this.menuItemSub4Eng.Text = "-";
            // 
            // menuItemGPSTrackingEng
            // 
            this.menuItemGPSTrackingEng.MenuItems.Add(this.menuItemGPSTrackONEng);
            this.menuItemGPSTrackingEng.MenuItems.Add(this.menuItemGPSTrackOFFEng);
            this.menuItemGPSTrackingEng.Text = "GPS Tracking";
            this.menuItemGPSTrackingEng.Click += new System.EventHandler(this.menuItemGPSTrackingEng_Click);
            // 
            // menuItemGPSTrackONEng
            // 
            this.menuItemGPSTrackONEng.Checked = true;
            this.menuItemGPSTrackONEng.Text = "ON";
            this.menuItemGPSTrackONEng.Click += new System.EventHandler(this.menuItemGPSTrackONEng_Click);
            // 
            // menuItemGPSTrackOFFEng
            // 
            this.menuItemGPSTrackOFFEng.Text = "OFF";
            this.menuItemGPSTrackOFFEng.Click += new System.EventHandler(this.menuItemGPSTrackOFFEng_Click);
            // 
            // imageListOther
            // 
            this.imageListOther.Images.Clear();
            this.imageListOther.Images.Add((System.Drawing.Image)(resources.GetObject("resource")));
            this.imageListOther.Images.Add((System.Drawing.Image)(resources.GetObject("resource1")));
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.Add(this.menuItemNewSite);
            this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            this.ContextMenu = this.contextMenu;
            // 
            // menuItemNewSite
            // 
            this.menuItemNewSite.Text = "New Site";
            this.menuItemNewSite.Click += new System.EventHandler(this.menuItemNewSite_Click);
            // 
            // imageListMapIcon
            // 
            this.imageListMapIcon.ImageSize = new System.Drawing.Size(32, 16);
            this.imageListMapIcon.Images.Clear();
            this.imageListMapIcon.Images.Add((System.Drawing.Image)(resources.GetObject("resource2")));
            this.imageListMapIcon.Images.Add((System.Drawing.Image)(resources.GetObject("resource3")));
            this.imageListMapIcon.Images.Add((System.Drawing.Image)(resources.GetObject("resource4")));
            this.imageListMapIcon.Images.Add((System.Drawing.Image)(resources.GetObject("resource5")));
            this.imageListMapIcon.Images.Add((System.Drawing.Image)(resources.GetObject("resource6")));
            this.imageListMapIcon.Images.Add((System.Drawing.Image)(resources.GetObject("resource7")));
            // 
            // mainMenuChtT
            // 
            this.mainMenuChtT.MenuItems.Add(this.menuItemListChtT);
            this.mainMenuChtT.MenuItems.Add(this.menuItemMenuChtT);
            // 
            // menuItemListChtT
            // 
            this.menuItemListChtT.Text = "  清單  ";
            this.menuItemListChtT.Click += new System.EventHandler(this.menuItemList_Click);
            // 
            // menuItemMenuChtT
            // 
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemCategoryChtT);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemSitesChtT);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemSub1Cht);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemMoveToChtT);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemFindChtT);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemFilterChtT);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemSub2Cht);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemFullScreenChtT);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemZoomChtT);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemSub3Cht);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemDisplayChtT);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemSub4Cht);
            this.menuItemMenuChtT.MenuItems.Add(this.menuItemGPSTrackingCht);
            this.menuItemMenuChtT.Text = "  選項  ";
            this.menuItemMenuChtT.Popup += new System.EventHandler(this.menuItemMenuEng_Popup);
            // 
            // menuItemCategoryChtT
            // 
            this.menuItemCategoryChtT.Text = "類別";
            this.menuItemCategoryChtT.Click += new System.EventHandler(this.menuItemCategory_Click);
            // 
            // menuItemSitesChtT
            // 
            this.menuItemSitesChtT.MenuItems.Add(this.menuItemALLChtT);
            this.menuItemSitesChtT.MenuItems.Add(this.menuItemOnScreenChtT);
            this.menuItemSitesChtT.Text = "清單範圍";
            // 
            // menuItemALLChtT
            // 
            this.menuItemALLChtT.Text = "地圖之內";
            this.menuItemALLChtT.Click += new System.EventHandler(this.menuItemALL_Click);
            // 
            // menuItemOnScreenChtT
            // 
            this.menuItemOnScreenChtT.Checked = true;
            this.menuItemOnScreenChtT.Text = "畫面之內";
            this.menuItemOnScreenChtT.Click += new System.EventHandler(this.menuItemOnScreen_Click);
            // 
            // menuItemSub1Cht
            // 
            this.menuItemSub1Cht.Text = "-";
            // 
            // menuItemMoveToChtT
            // 
            this.menuItemMoveToChtT.MenuItems.Add(this.menuItemStartChtT);
            this.menuItemMoveToChtT.MenuItems.Add(this.menuItemFavoriteChtT);
            this.menuItemMoveToChtT.Text = "移動至";
            // 
            // menuItemStartChtT
            // 
            this.menuItemStartChtT.Text = "起始點";
            this.menuItemStartChtT.Click += new System.EventHandler(this.menuItemStart_Click);
            // 
            // menuItemFavoriteChtT
            // 
            this.menuItemFavoriteChtT.Text = "我的最愛";
            this.menuItemFavoriteChtT.Click += new System.EventHandler(this.menuItemFavorite_Click);
            // 
            // menuItemFindChtT
            // 
            this.menuItemFindChtT.Text = "尋找";
            this.menuItemFindChtT.Click += new System.EventHandler(this.menuItemFind_Click);
            // 
            // menuItemFilterChtT
            // 
            this.menuItemFilterChtT.Text = "篩選";
            this.menuItemFilterChtT.Click += new System.EventHandler(this.menuItemFilter_Click);
            // 
            // menuItemSub2Cht
            // 
            this.menuItemSub2Cht.Text = "-";
            // 
            // menuItemFullScreenChtT
            // 
            this.menuItemFullScreenChtT.Text = "全畫面";
            this.menuItemFullScreenChtT.Click += new System.EventHandler(this.menuItemFullScreen_Click);
            // 
            // menuItemZoomChtT
            // 
            this.menuItemZoomChtT.Text = "縮放畫面";
            this.menuItemZoomChtT.Click += new System.EventHandler(this.menuItemZoom_Click);
            // 
            // menuItemSub3Cht
            // 
            this.menuItemSub3Cht.Text = "-";
            // 
            // menuItemDisplayChtT
            // 
            this.menuItemDisplayChtT.MenuItems.Add(this.menuItemNoneChtT);
            this.menuItemDisplayChtT.MenuItems.Add(this.menuItemIconChtT);
            this.menuItemDisplayChtT.MenuItems.Add(this.menuItemName1ChtT);
            this.menuItemDisplayChtT.MenuItems.Add(this.menuItemName2ChtT);
            this.menuItemDisplayChtT.Text = "顯示方式";
            // 
            // menuItemNoneChtT
            // 
            this.menuItemNoneChtT.Text = "不顯示";
            this.menuItemNoneChtT.Click += new System.EventHandler(this.menuItemNone_Click);
            // 
            // menuItemIconChtT
            // 
            this.menuItemIconChtT.Text = "顯示圖示";
            this.menuItemIconChtT.Click += new System.EventHandler(this.menuItemIcon_Click);
            // 
            // menuItemName1ChtT
            // 
            this.menuItemName1ChtT.Checked = true;
            this.menuItemName1ChtT.Text = "字體1";
            this.menuItemName1ChtT.Click += new System.EventHandler(this.menuItemName1_Click);
            // 
            // menuItemName2ChtT
            // 
            this.menuItemName2ChtT.Text = "字體2";
            this.menuItemName2ChtT.Click += new System.EventHandler(this.menuItemName2_Click);
            // 
            // menuItemSub4Cht
            // 
            this.menuItemSub4Cht.Text = "-";
            // 
            // menuItemGPSTrackingCht
            // 
            this.menuItemGPSTrackingCht.MenuItems.Add(this.menuItemGPSTrackONCht);
            this.menuItemGPSTrackingCht.MenuItems.Add(this.menuItemGPSTrackOFFCht);
            this.menuItemGPSTrackingCht.Text = "定位追蹤";
            this.menuItemGPSTrackingCht.Click += new System.EventHandler(this.menuItemGPSTrackingEng_Click);
            // 
            // menuItemGPSTrackONCht
            // 
            this.menuItemGPSTrackONCht.Text = "開啟";
            this.menuItemGPSTrackONCht.Click += new System.EventHandler(this.menuItemGPSTrackONEng_Click);
            // 
            // menuItemGPSTrackOFFCht
            // 
            this.menuItemGPSTrackOFFCht.Text = "停止";
            this.menuItemGPSTrackOFFCht.Click += new System.EventHandler(this.menuItemGPSTrackOFFEng_Click);
            // 
            // mainMenuChtS
            // 
            this.mainMenuChtS.MenuItems.Add(this.menuItemListChtS);
            this.mainMenuChtS.MenuItems.Add(this.menuItemMenuChtS);
            // 
            // menuItemListChtS
            // 
            this.menuItemListChtS.Text = "  清单  ";
            this.menuItemListChtS.Click += new System.EventHandler(this.menuItemList_Click);
            // 
            // menuItemMenuChtS
            // 
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemCategoryChtS);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemSitesChtS);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemSub1Chs);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemMoveToChtS);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemFindChtS);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemFilterChtS);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemSub2Chs);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemFullScreenChtS);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemZoomChtS);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemSub3Chs);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemDisplayChtS);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemSub4Chs);
            this.menuItemMenuChtS.MenuItems.Add(this.menuItemGPSTrackingChs);
            this.menuItemMenuChtS.Text = "  选项  ";
            this.menuItemMenuChtS.Popup += new System.EventHandler(this.menuItemMenuEng_Popup);
            // 
            // menuItemCategoryChtS
            // 
            this.menuItemCategoryChtS.Text = "类别";
            this.menuItemCategoryChtS.Click += new System.EventHandler(this.menuItemCategory_Click);
            // 
            // menuItemSitesChtS
            // 
            this.menuItemSitesChtS.MenuItems.Add(this.menuItemALLChtS);
            this.menuItemSitesChtS.MenuItems.Add(this.menuItemOnScreenChtS);
            this.menuItemSitesChtS.Text = "清单范围";
            // 
            // menuItemALLChtS
            // 
            this.menuItemALLChtS.Text = "地图之内";
            this.menuItemALLChtS.Click += new System.EventHandler(this.menuItemALL_Click);
            // 
            // menuItemOnScreenChtS
            // 
            this.menuItemOnScreenChtS.Checked = true;
            this.menuItemOnScreenChtS.Text = "画面之内";
            this.menuItemOnScreenChtS.Click += new System.EventHandler(this.menuItemOnScreen_Click);
            // 
            // menuItemSub1Chs
            // 
            this.menuItemSub1Chs.Text = "-";
            // 
            // menuItemMoveToChtS
            // 
            this.menuItemMoveToChtS.MenuItems.Add(this.menuItemStartChtS);
            this.menuItemMoveToChtS.MenuItems.Add(this.menuItemFavoriteChtS);
            this.menuItemMoveToChtS.Text = "移动至";
            // 
            // menuItemStartChtS
            // 
            this.menuItemStartChtS.Text = "起始点";
            this.menuItemStartChtS.Click += new System.EventHandler(this.menuItemStart_Click);
            // 
            // menuItemFavoriteChtS
            // 
            this.menuItemFavoriteChtS.Text = "我的最爱";
            this.menuItemFavoriteChtS.Click += new System.EventHandler(this.menuItemFavorite_Click);
            // 
            // menuItemFindChtS
            // 
            this.menuItemFindChtS.Text = "寻找";
            this.menuItemFindChtS.Click += new System.EventHandler(this.menuItemFind_Click);
            // 
            // menuItemFilterChtS
            // 
            this.menuItemFilterChtS.Text = "筛选";
            this.menuItemFilterChtS.Click += new System.EventHandler(this.menuItemFilter_Click);
            // 
            // menuItemSub2Chs
            // 
            this.menuItemSub2Chs.Text = "-";
            // 
            // menuItemFullScreenChtS
            // 
            this.menuItemFullScreenChtS.Text = "全画面";
            this.menuItemFullScreenChtS.Click += new System.EventHandler(this.menuItemFullScreen_Click);
            // 
            // menuItemZoomChtS
            // 
            this.menuItemZoomChtS.Text = "缩放画面";
            this.menuItemZoomChtS.Click += new System.EventHandler(this.menuItemZoom_Click);
            // 
            // menuItemSub3Chs
            // 
            this.menuItemSub3Chs.Text = "-";
            // 
            // menuItemDisplayChtS
            // 
            this.menuItemDisplayChtS.MenuItems.Add(this.menuItemNoneChtS);
            this.menuItemDisplayChtS.MenuItems.Add(this.menuItemIconChtS);
            this.menuItemDisplayChtS.MenuItems.Add(this.menuItemName1ChtS);
            this.menuItemDisplayChtS.MenuItems.Add(this.menuItemName2ChtS);
            this.menuItemDisplayChtS.Text = "显示方式";
            // 
            // menuItemNoneChtS
            // 
            this.menuItemNoneChtS.Text = "不显示";
            this.menuItemNoneChtS.Click += new System.EventHandler(this.menuItemNone_Click);
            // 
            // menuItemIconChtS
            // 
            this.menuItemIconChtS.Text = "显示图标";
            this.menuItemIconChtS.Click += new System.EventHandler(this.menuItemIcon_Click);
            // 
            // menuItemName1ChtS
            // 
            this.menuItemName1ChtS.Checked = true;
            this.menuItemName1ChtS.Text = "字体1";
            this.menuItemName1ChtS.Click += new System.EventHandler(this.menuItemName1_Click);
            // 
            // menuItemName2ChtS
            // 
            this.menuItemName2ChtS.Text = "字体2";
            this.menuItemName2ChtS.Click += new System.EventHandler(this.menuItemName2_Click);
            // 
            // menuItemSub4Chs
            // 
            this.menuItemSub4Chs.Text = "-";
            // 
            // menuItemGPSTrackingChs
            // 
            this.menuItemGPSTrackingChs.MenuItems.Add(this.menuItemGPSTrackONChs);
            this.menuItemGPSTrackingChs.MenuItems.Add(this.menuItemGPSTrackOFFChs);
            this.menuItemGPSTrackingChs.Text = "定位追踪";
            this.menuItemGPSTrackingChs.Click += new System.EventHandler(this.menuItemGPSTrackingEng_Click);
            // 
            // menuItemGPSTrackONChs
            // 
            this.menuItemGPSTrackONChs.Text = "开始";
            this.menuItemGPSTrackONChs.Click += new System.EventHandler(this.menuItemGPSTrackONEng_Click);
            // 
            // menuItemGPSTrackOFFChs
            // 
            this.menuItemGPSTrackOFFChs.Text = "停止";
            this.menuItemGPSTrackOFFChs.Click += new System.EventHandler(this.menuItemGPSTrackOFFEng_Click);
            // 
            // GPSPickValueTimer
            // 
            this.GPSPickValueTimer.Interval = 800;
            this.GPSPickValueTimer.Tick += new System.EventHandler(this.GPSPickValueTimer_Tick);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(25, 25);
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            // 
            // notification_FormMap
            // 
            this.notification_FormMap.Text = "";
            // 
            // FormMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mainMenuEng;
            this.Name = "FormMap";
            this.Text = "FormMap";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
