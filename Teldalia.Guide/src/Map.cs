/*
 * Holds one map: its bitmap, the site table from the .M4F file beside it, and a favourites index
 * from the .FAV file. Load reads these files and calls Label, which draws the icon and text of
 * every site passing the category filter onto a copy of the map at zoom 1. Zoom rescales that
 * labelled copy, and Paint copies the part starting at Position into the view. Sites are stored in
 * map pixels while Position is in display pixels, so Center, Locate, Scan and Extract convert
 * between them with the zoom. Seek and the Locate methods put matching sites into Result and the
 * first match's values into Detail. Extract then draws a box with buttons for Detail and keeps
 * their rectangles, which the Press methods test.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using Teldalia.Mobile;

namespace Teldalia.Guide
{
	/// <summary>
	/// 地圖: 地圖圖檔 X.Map, 地點資料 X.M4F, 我的最愛 X.FAV
	/// </summary>
	/// <remarks>
	/// 座標: 地圖座標 = 縮放 1 時的地圖像素 (地點的 X, Y); 顯示座標 = 目前縮放後的圖像素 (Position, Center, Goto).
	/// </remarks>
	public class Map
	{
		/// <summary>
		/// Cells are read by index (0 No, 1 X, 2 Y, 3 W, 4 H, 5 Category, 6 Name, 8 Image, 9 Flag,
		/// 10 FontSize, 11 FontColor, 16 Address, 17 Phone, 23 CategoryName), so inserting a column
		/// here shifts them all.
		/// </summary>
		private const string Fields = "No,X,Y,W,H,Category,Name,Code,Image,Flag,FontSize,FontColor,LableTo,Relation,"
			+ "ChineseLabel,EnglishLabel,Address,Phone,Fax,URL,Email,Wave,Note,CategoryName";
		/// <summary>
		/// One type code per column of Fields, 24 of each, in the same order.
		/// </summary>
		private const string Types = "9,9,9,9,9,9,x,x,9,9,9,9,9,x,x,x,x,x,x,x,x,x,x,x";

		/// <summary>
		/// 目前顯示的 (縮放後) 地圖寬高, GPS 座標投影到這個大小上
		/// </summary>
		public static int _ScreenWidth = 0;
		/// <summary>
		/// Static, so shared by every Map; Label and Zoom set them to the size of the image now
		/// shown.
		/// </summary>
		public static int _ScreenHeight = 0;

		private Access _Sites;
		private Index _Favorites;
		/// <summary>
		/// _MapImage is the bare map, _Labelled is that map with site labels at zoom 1, and _Image
		/// is _Labelled scaled by _Zoom, which is what Paint shows.
		/// </summary>
		private Image _MapImage = null;
		private Image _Labelled = null;
		private Image _Image = null;
		private Image _BackGround = null;
		private float _Zoom = 1f;
		private Point _Position = Point.Empty;
		/// <summary>
		/// The view area on the target Graphics; Paint draws into it, and Sub_Clamp limits Position
		/// by its size.
		/// </summary>
		private Rectangle _Screen = new Rectangle(0, 0, 240, 268);
		private Size _MapSize = Size.Empty;
		/// <summary>
		/// Kept so that Remove can redraw with the filter last given to Label.
		/// </summary>
		private bool[] _CategoryFilter = new bool[0];
		private DataRow[] _Result = new DataRow[0];
		/// <summary>
		/// DataRow.ItemArray returns a new array, so later edits of the chosen row do not show
		/// here.
		/// </summary>
		private object[] _Detail = null;
		private bool _IsPaintDetail = false;
		/// <summary>
		/// Maps a button name to its Rectangle from the last Extract, in the coordinates Extract
		/// drew in.
		/// </summary>
		private Hashtable _Buttons = new Hashtable();
		private string _Caption = "";
		private string _Title = "";
		private string _MapPath = "";

		/// <summary>
		/// Column drawn as each site's text, 6 being Name; -2 draws no sites, -1 draws icons even
		/// when NoIcon is set, and other negative values draw no text.
		/// </summary>
		public int ShowIndex = 6;
		public bool NoIcon = false;
		public bool FullScreen = false;
		public string Filter = "";
		public Image[] Legend = new Image[0];
		public Image[] LegendW = new Image[0];
		public Image ImgResize, ImgMark, ImgClose, ImgMore, ImgPhone, ImgMap, ImgMht, ImgWmv, ImgMff;
		public string ButtonMore = "More";
		public string ButtonPhone = "Phone";

		public Map()
		{
			_Sites = new Access(Fields.Split(','), Types.Split(','));
		}

		#region 屬性
		public string Caption
		{
			get { return _Caption; }
			set { _Caption = value; }
		}

		/// <summary>
		/// 地圖檔名 (不含副檔名)
		/// </summary>
		public string Title
		{
			get { return _Title; }
		}

		/// <summary>
		/// 地圖所在目錄, 含結尾的分隔符號
		/// </summary>
		public string MapPath
		{
			get { return _MapPath; }
		}

		public Size MapSize
		{
			get { return _MapSize; }
		}

		public Image Image
		{
			get { return _Image; }
		}

		public Image BackGround
		{
			get { return _BackGround; }
		}

		public Rectangle Screen
		{
			get { return _Screen; }
			// A new view size can leave the old Position past the image edge, so Position is
			// clamped again.
			set { _Screen = value; _Position = Sub_Clamp(_Position); }
		}

		public Point Position
		{
			get { return _Position; }
		}

		public Point Center
		{
			get { return new Point(_Position.X + _Screen.Width / 2, _Position.Y + _Screen.Height / 2); }
			// Example: view 240x268, image 600x500, Center set to (500,400) gives (380,266); the
			// clamp limits it to (360,232).
			set { _Position = Sub_Clamp(new Point(value.X - _Screen.Width / 2, value.Y - _Screen.Height / 2)); }
		}

		public Rectangle DisplayRectangle
		{
			get { return new Rectangle(_Position, _Screen.Size); }
		}

		public DataRow[] Result
		{
			get { return _Result; }
		}

		public object[] Detail
		{
			get { return _Detail; }
		}

		public bool IsPaintDetail
		{
			get { return _IsPaintDetail; }
		}

		public string Phone
		{
			get { return _Detail == null ? "" : _Detail[17].ToString(); }
		}
		#endregion

		#region 載入與繪製
		public void Load(string MapFile, string Background, bool[] CategoryFilter, bool RectFullColor)
		{
			_Result = new DataRow[0];
			_Detail = null;
			_IsPaintDetail = false;
			_Position = Point.Empty;
			_Zoom = 1f;
			_Image = _Labelled = _MapImage = _BackGround = null;
			_MapSize = Size.Empty;
			// Backslashes become '/' first, so the title is cut at either kind of separator.
			_Title = Path.GetFileNameWithoutExtension(MapFile.Replace('\\', '/'));
			// Keeps everything up to and including the last separator; with none, LastIndexOfAny
			// gives -1 and the path is empty.
			_MapPath = MapFile.Substring(0, MapFile.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
			// The site table and the favourites share the map's file name, with the .M4F and .FAV
			// extensions.
			_Sites = new Access(Fields.Split(','), Types.Split(','), Path.ChangeExtension(MapFile, ".M4F"));
			_Sites.AutoSave = true;
			_Favorites = new Index(Path.ChangeExtension(MapFile, ".FAV"));

			_MapImage = Sub_ReadImage(MapFile);
			// A missing background file leaves BackGround null.
			if (File.Exists(Background)) _BackGround = Sub_ReadImage(Background);
			_MapSize = _MapImage.Size;
			Label(CategoryFilter);
			_Position = Point.Empty;
		}

		private static Image Sub_ReadImage(string FileName)
		{
			// The whole file is read into memory first, so the Bitmap reads from the MemoryStream
			// rather than from the file.
			return new Bitmap(new MemoryStream(File.ReadAllBytes(FileName)));
		}

		/// <summary>
		/// 以縮放 1 重新繪製地點標示; 空的陣列表示全部分類
		/// </summary>
		public void Label(bool[] CategoryFilter)
		{
			_CategoryFilter = CategoryFilter;
			if (_MapImage == null) return;
			// The current center is turned back into map pixels so the redrawn view stays on the
			// same spot; at zoom 2, Center (800,600) gives (400,300).
			Point MapCenter = new Point((int)(Center.X / _Zoom), (int)(Center.Y / _Zoom));
			Bitmap Img = new Bitmap(_MapImage.Width, _MapImage.Height);
			using (Graphics g = Graphics.FromImage(Img))
			{
				g.DrawImage(_MapImage, 0, 0, _MapImage.Width, _MapImage.Height);
				if (ShowIndex != -2)
					foreach (DataRow Row in _Sites.Select("", ""))
					{
						int Category = (int)Row[5];
						// An empty filter passes every site; with a filter of length 3, a site of
						// category 5 is skipped, just like one whose entry is false.
						if (CategoryFilter.Length > 0 && (Category >= CategoryFilter.Length || !CategoryFilter[Category])) continue;
						Sub_DrawSite(g, Row);
					}
			}
			_Labelled = _Image = Img;
			// Labels are drawn at zoom 1, so any earlier zoom is dropped until Zoom is called
			// again.
			_Zoom = 1f;
			_ScreenWidth = Img.Width;
			_ScreenHeight = Img.Height;
			// Set after _Zoom is back to 1, so MapCenter lands at the middle of the view, clamped.
			Center = MapCenter;
		}

		private void Sub_DrawSite(Graphics g, DataRow Row)
		{
			int X = (int)Row[1], Y = (int)Row[2];
			int Left = X;
			if (ShowIndex == -1 || !NoIcon)
			{
				// The sign of the Image code is dropped; a code past the end of Legend gets an
				// empty 16x16 icon.
				int Index = Math.Abs((int)Row[8]);
				Image Icon = Index < Legend.Length ? Legend[Index] : Teldalia.Guide.Legend.DrawEmpty(new Size(16, 16));
				g.DrawImage(Icon, X, Y, 16, 16);
				// When an icon is drawn, the text starts 17 pixels further right: 16 for the icon
				// and 1 for a gap.
				Left += 17;
			}
			if (ShowIndex < 0) return;
			// A null or non-positive FontSize gives 9.
			int Size = Row.IsNull(10) || (int)Row[10] <= 0 ? 9 : (int)Row[10];
			Color FontColor = Row.IsNull(11) ? Color.Black : Color.FromArgb((int)Row[11]);
			using (Font font = new Font(FontFamily.GenericSansSerif, Size, FontStyle.Regular))
			using (SolidBrush brush = new SolidBrush(FontColor))
				g.DrawString(Row[ShowIndex].ToString(), font, brush, Left, Y);
		}

		public void Zoom(float zoom)
		{
			if (_Labelled == null) return;
			_Zoom = zoom;
			// Scales the labelled bitmap, so text and icons scale with the map, and Math.Max keeps
			// each side at least 1 pixel; 600x500 at zoom 0.5 gives 300x250.
			_Image = new Bitmap(_Labelled, Math.Max(1, (int)Math.Round(_Labelled.Width * zoom)), Math.Max(1, (int)Math.Round(_Labelled.Height * zoom)));
			_ScreenWidth = _Image.Width;
			_ScreenHeight = _Image.Height;
			// Position is only clamped, not scaled, so the view's top-left corner stays at the
			// same display pixel.
			_Position = Sub_Clamp(_Position);
		}

		public void Paint(Graphics g)
		{
			// Cleared first, so the Press methods fail until Extract draws the box again after
			// this Paint.
			_IsPaintDetail = false;
			if (g == null || _Image == null) return;
			// W and H are cut to what is left of the image; a 200-pixel-wide image in a 240-pixel
			// view leaves a 40-pixel white strip on the right.
			int W = Math.Min(_Screen.Width, _Image.Width - _Position.X);
			int H = Math.Min(_Screen.Height, _Image.Height - _Position.Y);
			using (SolidBrush Brush = new SolidBrush(Color.White))
			{
				if (W < _Screen.Width) g.FillRectangle(Brush, _Screen.X + W, _Screen.Y, _Screen.Width - W, _Screen.Height);
				if (H < _Screen.Height) g.FillRectangle(Brush, _Screen.X, _Screen.Y + H, _Screen.Width, _Screen.Height - H);
			}
			g.DrawImage(_Image, new Rectangle(_Screen.X, _Screen.Y, W, H), new Rectangle(_Position.X, _Position.Y, W, H), GraphicsUnit.Pixel);
			// The resize icon is drawn at the Graphics origin, not at the corner of _Screen.
			if (FullScreen && ImgResize != null) g.DrawImage(ImgResize, new Rectangle(0, 0, 16, 16));
		}

		/// <summary>
		/// 在選定的地點畫出說明框與按鈕
		/// </summary>
		public void Extract(Graphics g, float zoom, bool showAddress)
		{
			_Buttons.Clear();
			if (g == null || _Detail == null) return;
			// Map pixels times the given zoom, minus Position, give the spot relative to the
			// view's corner; _Screen.X and _Screen.Y are not added.
			int X = (int)((int)_Detail[1] * zoom) - _Position.X;
			int Y = (int)((int)_Detail[2] * zoom) - _Position.Y;
			// The marker is drawn so that its bottom edge sits on the site.
			if (ImgMark != null) g.DrawImage(ImgMark, X, Y - ImgMark.Height);

			string Text = _Detail[6].ToString();
			if (showAddress && _Detail[16].ToString() != "") Text += "\r\n" + _Detail[16].ToString();
			int Flag = (int)_Detail[9];
			ArrayList Names = new ArrayList();
			Names.Add("More");
			if (Phone != "") Names.Add("Phone");
			// Flags 11 and 12 add Mht, 13 and 14 add Wmv, and 9 adds Map, after More and an
			// optional Phone.
			if (Flag == 11 || Flag == 12) Names.Add("Mht");
			if (Flag == 13 || Flag == 14) Names.Add("Wmv");
			if (Flag == 9) Names.Add("Map");

			using (Font font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular))
			using (SolidBrush Black = new SolidBrush(Color.Black))
			{
				SizeF TextSize = g.MeasureString(Text, font);
				// The box is wide enough for the text or for all the buttons; three buttons need
				// at least 3*34+4 = 106 pixels.
				int W = Math.Max((int)TextSize.Width + 24, Names.Count * 34 + 4);
				int H = (int)TextSize.Height + 24;
				// The box stands beside the site and is kept inside the view.
				int Left = Math.Max(0, Math.Min(X + 8, _Screen.Width - W));
				// Example: X 230, W 106, view 240 wide: Left = max(0, min(238, 134)) = 134; a box
				// wider than the view starts at 0.
				int Top = Math.Max(0, Math.Min(Y + 8, _Screen.Height - H));
				g.FillRectangle(new SolidBrush(Color.LightYellow), Left, Top, W, H);
				g.DrawRectangle(new Pen(Color.Black), Left, Top, W - 1, H - 1);
				g.DrawString(Text, font, Black, Left + 2, Top + 2);
				if (ImgClose != null) g.DrawImage(ImgClose, new Rectangle(Left + W - 18, Top + 2, 16, 16));
				for (int i = 0; i < Names.Count; i++)
				{
					// Buttons sit in a row along the bottom of the box, each 32x16 and 34 pixels
					// apart.
					Rectangle Button = new Rectangle(Left + 2 + i * 34, Top + H - 19, 32, 16);
					Image Img = Sub_ButtonImage((string)Names[i]);
					if (Img != null) g.DrawImage(Img, Button);
					if ((string)Names[i] == "More") g.DrawString(ButtonMore, font, Black, Button.X, Button.Y);
					if ((string)Names[i] == "Phone") g.DrawString(ButtonPhone, font, Black, Button.X, Button.Y);
					_Buttons[Names[i]] = Button;
				}
			}
			_IsPaintDetail = true;
		}

		private Image Sub_ButtonImage(string Name)
		{
			switch (Name)
			{
				case "More": return ImgMore;
				case "Phone": return ImgPhone;
				case "Mht": return ImgMht;
				case "Wmv": return ImgWmv;
				// Any other name, which here can only be Map, gets ImgMap.
				default: return ImgMap;
			}
		}

		private bool Sub_Press(string Name, int x, int y)
		{
			// True only if Extract has run since the last Paint and drew this button, with the
			// point in the coordinates Extract drew in.
			return _IsPaintDetail && _Buttons.ContainsKey(Name) && ((Rectangle)_Buttons[Name]).Contains(x, y);
		}

		public bool PressMore(int x, int y) { return Sub_Press("More", x, y); }
		public bool PressPhone(int x, int y) { return Sub_Press("Phone", x, y); }
		public bool PressMht(int x, int y) { return Sub_Press("Mht", x, y); }
		public bool PressWmv(int x, int y) { return Sub_Press("Wmv", x, y); }
		public bool PressMap(int x, int y) { return Sub_Press("Map", x, y); }
		public bool PressMff(int x, int y) { return Sub_Press("Mff", x, y); }
		#endregion

		#region 移動
		private Point Sub_Clamp(Point p)
		{
			// The largest Position puts the image's right and bottom edges at the view's edges; an
			// image smaller than the view, or no image, allows only 0.
			int W = _Image == null ? 0 : Math.Max(0, _Image.Width - _Screen.Width);
			int H = _Image == null ? 0 : Math.Max(0, _Image.Height - _Screen.Height);
			return new Point(Math.Max(0, Math.Min(W, p.X)), Math.Max(0, Math.Min(H, p.Y)));
		}

		public void Move(int dx, int dy)
		{
			// dx and dy are display pixels; a move past an edge stops at that edge.
			_Position = Sub_Clamp(new Point(_Position.X + dx, _Position.Y + dy));
		}

		public void Goto(int x, int y)
		{
			// x and y are display pixels, the same space that Center uses.
			Center = new Point(x, y);
		}
		#endregion

		#region 搜尋
		private DataRow[] Sub_Rows(bool IsFilter)
		{
			// With IsFilter, the Filter expression is passed as Select's first argument.
			return _Sites.Select(IsFilter ? Filter : "", "");
		}

		private bool Sub_Select(DataRow[] Rows)
		{
			// No hits leave the previous Result and Detail as they were.
			if (Rows.Length == 0) return false;
			_Result = Rows;
			_Detail = Rows[0].ItemArray;
			return true;
		}

		public bool Seek(int x, int y, bool IsFilter)
		{
			ArrayList Hits = new ArrayList();
			// Hits are inclusive on all four sides; a site at X 100 with W 20 is hit for any x
			// from 100 to 120.
			foreach (DataRow Row in Sub_Rows(IsFilter))
				if ((int)Row[1] <= x && x <= (int)Row[1] + (int)Row[3] && (int)Row[2] <= y && y <= (int)Row[2] + (int)Row[4])
					Hits.Add(Row);
			return Sub_Select((DataRow[])Hits.ToArray(typeof(DataRow)));
		}

		public bool Locate(Point p, bool IsFilter)
		{
			// p is in map pixels and is scaled to display pixels for Center; the view moves even
			// when Seek finds nothing.
			Center = new Point((int)(p.X * _Zoom), (int)(p.Y * _Zoom));
			return Seek(p.X, p.Y, IsFilter);
		}

		public bool Locate(int ID)
		{
			foreach (DataRow Row in _Sites.Select("", ""))
				if ((int)Row[0] == ID)
				{
					Sub_Select(new DataRow[] { Row });
					// Centers on the site's X, Y corner, not on the middle of its W by H box.
					Center = new Point((int)((int)Row[1] * _Zoom), (int)((int)Row[2] * _Zoom));
					return true;
				}
			return false;
		}

		public DataRow[] Scan(bool IsFilter)
		{
			Rectangle R = DisplayRectangle;
			// Turns the view into map pixels; at zoom 2, Position (200,100) and a 240x268 view
			// give (100,50,120,134).
			return Scan(new Rectangle((int)(R.X / _Zoom), (int)(R.Y / _Zoom), (int)(R.Width / _Zoom), (int)(R.Height / _Zoom)), IsFilter);
		}

		public DataRow[] Scan(Rectangle r, bool IsFilter)
		{
			ArrayList Hits = new ArrayList();
			// Overlap test with inclusive bounds, so a site that only touches the rectangle's edge
			// is included.
			foreach (DataRow Row in Sub_Rows(IsFilter))
				if ((int)Row[1] <= r.Right && (int)Row[1] + (int)Row[3] >= r.X && (int)Row[2] <= r.Bottom && (int)Row[2] + (int)Row[4] >= r.Y)
					Hits.Add(Row);
			return (DataRow[])Hits.ToArray(typeof(DataRow));
		}

		public DataRow[] Select()
		{
			return _Sites.Select("", "");
		}

		public DataRow[] Search(string filter, string lookAt, bool IsFilter)
		{
			// Both expressions are wrapped in parentheses, so an OR inside either one stays within
			// its own side of the AND.
			if (IsFilter && Filter != "") filter = "(" + filter + ") AND (" + Filter + ")";
			return _Sites.Select(filter, "");
		}

		public DataRow[] SearchCategory(int key, bool IsFilter)
		{
			ArrayList Hits = new ArrayList();
			foreach (DataRow Row in Sub_Rows(IsFilter))
				if ((int)Row[5] == key) Hits.Add(Row);
			return (DataRow[])Hits.ToArray(typeof(DataRow));
		}

		/// <summary>
		/// 將分類名稱填入每個地點的 CategoryName 欄位
		/// </summary>
		public void UpdateCategory(DataArray Category)
		{
			if (Category == null || Category.ONE == null) return;
			foreach (DataRow Row in _Sites.Select("", ""))
				for (int i = 0; i < Category.ONE.Length; i++)
					if (Category.ONE[i] != null && Category.ONE[i] == Row[5].ToString())
					{
						Row[23] = Category.THREE[i];
						break;
					}
		}
		#endregion

		#region 我的最愛與編輯
		public bool ExistFavorite(int ID)
		{
			// False before any Load, because _Favorites is still null then.
			return _Favorites != null && _Favorites.Exist(ID);
		}

		public void AddToFavorite(int ID)
		{
			// The file is written only when Add returns true.
			if (_Favorites != null && _Favorites.Add(ID)) _Favorites.Save();
		}

		public void RemoveFromFavorite(int ID)
		{
			if (!ExistFavorite(ID)) return;
			_Favorites.Delete(ID);
			// An empty index would select every site in the favourites screen, so its file goes.
			if (_Favorites.Count == 0) File.Delete(_Favorites.FileName);
			else _Favorites.Save();
		}

		public DataRow[] SearchFavorite()
		{
			ArrayList Hits = new ArrayList();
			foreach (DataRow Row in _Sites.Select("", ""))
				if (ExistFavorite((int)Row[0])) Hits.Add(Row);
			return (DataRow[])Hits.ToArray(typeof(DataRow));
		}

		public DataRow NewRow()
		{
			return _Sites.NewRow;
		}

		/// <summary>
		/// A new site is not drawn until the next Label.
		/// </summary>
		public void Add(object[] data)
		{
			_Sites.Add(data);
		}

		public void Remove(int ID)
		{
			foreach (DataRow Row in _Sites.Select("", ""))
				if ((int)Row[0] == ID)
				{
					_Sites.Remove(Row);
					break;
				}
			if (_Detail != null && (int)_Detail[0] == ID)
			{
				_Detail = null;
				_Result = new DataRow[0];
			}
			// Redrawing through Label also resets the zoom to 1 while keeping the same map point
			// at the center of the view.
			Label(_CategoryFilter);
		}
		#endregion
	}
}
