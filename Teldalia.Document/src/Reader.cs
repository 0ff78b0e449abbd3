/*
 * Loads a paged document from a binary file and moves through its pages, raising events for
 * drawing, boundary alerts and clicks. Open reads a header of three 10-byte strings and two Int32
 * values, then a series of records. Each record is a 3-byte tag and two Int32 lengths, followed by
 * two payloads: PAG records create pages of elements, and IMG records attach images to the latest
 * page. After loading, the current page index drives Drawing, CurrentPage, paging and click
 * lookup, and each page change raises Draw.
 */
namespace Teldalia.Document
{
	using System;
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.Reflection;

	using Teldalia.Mobile;

	public class Reader
	{


		#region 声明类 public class Reader
		protected int _FileAs = 0;
		protected int _Category = 0;

		protected string _Version;
		protected string _ID;
		protected string _SerialNo;
		/// <summary>
		/// Decodes every header string, record tag, page name and element text in Open.
		/// </summary>
		protected System.Text.Encoding _Encoding = Encoding.Default;

		protected PageCollection _Pages = new PageCollection();

		protected int _CurrentPageIndex = -1;
		protected string _AppPath = "";

		protected string _FileName = "";
		/// <summary>
		/// When true, PageUp and PageDown ignore a page's IsHead and IsEnd stops and go on to the
		/// first or last page.
		/// </summary>
		public bool PageForevery = false;

		public Reader()
		{
		}//public Reader()

		public Image Drawing
		{
			get { return _Pages[_CurrentPageIndex].Drawing; }
		}//public Image Drawing
		#endregion



		public string AppPath
		{
			get 
			{ 
				// Cached after the first read: the directory of the executing assembly's file.
				if(_AppPath == "") 
				{
					_AppPath = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
				}
				return _AppPath; 
			}
		}//public string AppPath


		#region 初始化数据、取得档案资料 public string FileName ; public void Open(string FileName)
		public string FileName
		{
			get { return _FileName; }
			set { _FileName = value; }
		}//public string FileName
		
		public void Open(string FileName)
		{
			_FileName = FileName;
			// The list is cleared first, so if reading throws, it holds only the pages added
			// before that point and the current index is not reset.
			_Pages.Clear();

			// The file is read whole, so no handle stays open when a malformed record throws.
			MemoryStream FS = new MemoryStream(File.ReadAllBytes(FileName));
			BinaryReader BR = new BinaryReader(FS);

			// IMG records attach to this variable. Images that come before the first PAG record go
			// to this unnamed page, which is never added to the list.
			Page	page = new Page("");
			Chart	chart;

			string	strTitle = "";
			int		intSize = 0;
			int		intDrawingSize = 0;
			int		j = 0;

			byte[] bytes = new byte[10];
			// Each header string takes up to 10 bytes, and j limits decoding to the bytes actually
			// read.
			j = BR.Read(bytes, 0, 10);	_Version	= _Encoding.GetString(bytes, 0, j);
			j = BR.Read(bytes, 0, 10);	_ID			= _Encoding.GetString(bytes, 0, j);
			j = BR.Read(bytes, 0, 10);	_SerialNo	= _Encoding.GetString(bytes, 0, j);
			_FileAs = BR.ReadInt32();
			_Category = BR.ReadInt32();

			bytes	= new byte[3];

			// The loop ends when no tag bytes remain. A tag other than IMG or PAG takes up only
			// its 11 header bytes, so reading resumes right after its two lengths.
			while(BR.Read(bytes, 0, 3) > 0)
			{
				strTitle		= _Encoding.GetString(bytes, 0, 3);//档案封包头
			    intSize			= BR.ReadInt32();
				intDrawingSize	= BR.ReadInt32();

				switch(strTitle) 
				{
					//图象结构
					case "IMG":
						//载入图象档名
						intSize = RecordSize(intSize, FS);
						// RecordSize clamps the length before the buffer is allocated, and j is
						// the number of bytes actually read.
						bytes = new byte[intSize];
						j = BR.Read(bytes, 0, intSize);
						chart = new Chart(_Encoding.GetString(bytes, 0, j));
						//载入图象BIN
						intDrawingSize = RecordSize(intDrawingSize, FS);
						bytes = new byte[intDrawingSize];
						j = BR.Read(bytes, 0, intDrawingSize);
						chart.SetValue(ChartType.Binary, bytes);

						page.Charts.Add(chart);

						break;

					//页面结构
					case "PAG":
						intSize = RecordSize(intSize, FS);
						bytes = new byte[intSize];
						j = BR.Read(bytes, 0, intSize);
						page = new Page(_Encoding.GetString(bytes, 0, j));
						page.Invalidate = true;

						//载入文字区
						intDrawingSize = RecordSize(intDrawingSize, FS);
						bytes = new byte[intDrawingSize];
						j = BR.Read(bytes, 0, intDrawingSize);
						// The element text holds one tab-separated line per element, which
						// ElementCollection.AddRange parses.
						page.Elements.AddRange(_Encoding.GetString(bytes, 0, j));
						page.Invalidate = false;

						_Pages.Add( page );
						break;
				}

				bytes = new byte[3];
			}
			
			BR.Close();
			FS.Close();

			// Going through the setter raises Draw for the first page; -1 is stored directly
			// because the setter rejects it.
			if(_Pages.Count > 0)	CurrentPageIndex = 0;
			else					_CurrentPageIndex = -1;
		}

		/// <summary>
		/// Clamps a recorded length to the bytes left in the stream. A negative length, or no data
		/// left, gives 0; a length of 500 with 120 bytes remaining gives 120.
		/// </summary>
		private static int RecordSize(int size, Stream stream)
		{
			long remaining = stream.Length - stream.Position;
			if(size < 0 || remaining <= 0) return 0;
			return (size > remaining) ? (int)remaining : size;
		}
		#endregion


		#region 换页 public int PageCount ; public ReaderPage CurrentPage ; public event ReaderDrawHandler Draw ; 
		public int PageCount
		{
			get { return _Pages.Count; }
		}//public int PageCount

		public int CurrentPageIndex
		{
			get { return _CurrentPageIndex; }
			set 
			{ 
				// A rejected index is not stored: the current page stays as it was.
				if(value > -1 && value < _Pages.Count)
				{
					_CurrentPageIndex = value;
					// Draw fires on every accepted set, even when the index does not change.
					OnDraw(_Pages[_CurrentPageIndex]);
				}
				else
				{
					throw new IndexOutOfRangeException( string.Format("PageCount = {0}, CurrenPage = {1}", _Pages.Count, value) );
				}
			}
		}//CurrentPageIndex

		public Page CurrentPage
		{
			get { return _Pages[_CurrentPageIndex];	}
			set 
			{ 
				// Replaces the page at the current index and raises Draw for the new one.
				_Pages[_CurrentPageIndex] = value;
				OnDraw( _Pages[_CurrentPageIndex] );
			}
		}//public ReaderPage CurrentPage

		public bool PageUp()
		{
			// A head page stops backward paging with a Head alert unless PageForevery is set, and
			// at index 0 a BOF alert is raised. The method returns true only if it moved and
			// another page lies before the new one, so moving from index 1 to 0 returns false.
			if(_Pages[_CurrentPageIndex].IsHead && !PageForevery)
			{
				OnAlert( AlertType.Head );
			}
			else if(_CurrentPageIndex > 0)
			{
				_CurrentPageIndex --;
				OnDraw( _Pages[_CurrentPageIndex] );

				return (_CurrentPageIndex > 0);
			}
			else
			{
				OnAlert( AlertType.BOF );
			}
			return false;
		}//public bool PageUp()

		public bool PageDown()
		{
			// Mirrors PageUp: an end page gives an End alert, the last page gives EOF, and the
			// result is true only if another page follows the new one.
			if(_Pages[_CurrentPageIndex].IsEnd && !PageForevery)
			{
				OnAlert( AlertType.End );
			}
			else if(_CurrentPageIndex < _Pages.Count - 1)
			{
				_CurrentPageIndex ++;
				OnDraw( _Pages[_CurrentPageIndex] );

				return (_CurrentPageIndex < _Pages.Count - 1);
			}
			else
			{
				OnAlert( AlertType.EOF );
			}
			return false;
		}//public bool PageDown()

		public bool Page(string PageKey)
		{
			int Index = _Pages.IndexOf(PageKey);

			// A missing key returns false without changing the current page or raising Draw.
			if(Index < 0) return false;

			CurrentPageIndex = Index;
			return true;
		}//public void Page(string PageName)

		public void Page(int Paging)
		{
			// An out-of-range number throws through the CurrentPageIndex setter.
			CurrentPageIndex = Paging;
		}//public void Page(int Pay)
		#endregion


		#region 页面绘制事件 public event ReaderDrawHandler Draw ; 
		public event DrawHandler Draw;
		public delegate void DrawHandler(Page page);

		protected virtual void OnDraw(Page page) 
		{
			if(Draw != null)	Draw(page);
		}//
		#endregion

		#region 边界警告 public event ReaderAlertHadler ; 
		public event AlertHandler Alert;
		public delegate void AlertHandler(AlertType type);

		protected virtual void OnAlert(AlertType type) 
		{
			if(Alert != null)	Alert(type);
		}//protected virtual void OnAlert(AlertType type) 
		#endregion

		#region 处理按键事件 public event ReaderClickHandler Click ; 
		public event ClickHandler Click;
		public delegate void ClickHandler(Element element);

		public Element OnClick(int X, int Y) 
		{
			// A negative index from the page's hit test means no element was hit. The caller then
			// gets a new Unknow element with a fresh key, and Click is not raised.
			int Index = CurrentPage.Click(X, Y);
			if(Index >= 0)
			{
				Element element = CurrentPage.Elements[Index];
				if(Click != null)	Click(element);

				return element;
			}
			else
			{
				return new Element( ElementType.Unknow );
			}
		}//public Element OnClick(int X, int Y) 
		#endregion

	}//public class Reader
}//namespace Teldalia.Document
