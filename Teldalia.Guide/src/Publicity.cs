/*---------------------------------------------------------------------------
  A class to read document record and convert to the image
---------------------------------------------------------------------------*/
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Collections;
using Teldalia.Mobile;


namespace Teldalia.Guide
{
 /// <summary>
 /// Holds one loaded document, renders one page of it at a time into Drawing, and maps taps on that
 /// page to calls, mail, browsing or jumps to other pages. Open fills the page, key and image lists
 /// that Read, navigation and Click index, so it runs before them.
 /// </summary>
 public class Publicity
 {
  //Page data
  private string[]	_ImageIndex;
  /// <summary>
  /// Scratch element reused by Read, Click and SetDataToPages, and overwritten on each pass through
  /// their loops.
  /// </summary>
  private Element   _Data;
  /// <summary>
  /// Index into _Pages of the page last read. It is -1 when an opened document has no pages.
  /// </summary>
  private int _Current;
  /// <summary>
  /// The next three fields hold the tab-joined texts of the current page's Phone, EMail and URL
  /// elements, rebuilt on every Read.
  /// </summary>
  private string _PhoneNumber;
  private string _Email;
  private string _URL;

  //History
  private ArrayList _History = new ArrayList();

  //Ojects
  private ArrayList _PageKeys = new ArrayList();
  /// <summary>
  /// One ArrayList of Element per PAG record, at the same index as its name in _PageKeys.
  /// </summary>
  private ArrayList _Pages = new ArrayList();
  /// <summary>
  /// Bitmaps in IMG record order, at the same index as their names in _ImageIndex.
  /// </summary>
  private ArrayList _Charts = new ArrayList();
  /// <summary>
  /// Elements of the page last read. Click uses the index of the hit rectangle to look up the
  /// element at that position here.
  /// </summary>
  private ArrayList _Elements = new ArrayList();

  //Images-Dynamic
  private Image	_Image;
  private Image	_ImgBOF;
  private Image	_ImgEOF;

  //Images-Static
  private Image	_Stamp = null;

  //File Properties
  private string _Version;
  private string _ID;
  private string _SerialNo;
  private int _FileAs;
  private int _Category;

  //Graphics Properties
  private Rectangle[] _ClickRectangles = new Rectangle[0];
  /// <summary>
  /// Shared by the stamp and alert overlays, so pixels of ColorKey in the overlay image are left
  /// out when it is drawn.
  /// </summary>
  private ImageAttributes _ImgAttr = null;

  //View Properties
  private int _LockPage = -1;
  /// <summary>
  /// Chooses the Vertical or Horizontal rectangle of each element as its tap area. Nothing shown
  /// here changes it.
  /// </summary>
  private bool _IsVertical = true;

  //Alert properties
  private bool _IsAlert = true;
  private string _WaveAlert = "";
  
  //About connect
  private string _AppPath = "";
  public Publicity()
  {
   // Field initializers run before this body, so _ColorKey is already White when the key range is
   // set.
   _ImgAttr = new ImageAttributes();
   _ImgAttr.SetColorKey(_ColorKey ,_ColorKey );
   // The default alert sound is alert.wav in the application folder.
   _WaveAlert = Path.Combine(AppPath, "alert.wav");
  }

  private Color _ColorKey = Color.White;
  public Color ColorKey
  {
   get {return _ColorKey;}
   set 
   {
    _ColorKey = value;
    // Keeps the overlay attributes in step, so later stamps and alerts treat the new color as
    // transparent.
    _ImgAttr.SetColorKey(value,value );
   }
  }

  public Image Stamp
  {
   get {return _Stamp;}
   set {_Stamp  = value;}
  }

  public Image ImageBOF
  {
   get {return _ImgBOF;}
   set {_ImgBOF  = value;}
  }

  public Image ImageEOF
  {
   get {return _ImgEOF;}
   set {_ImgEOF  = value;}
  }

  /// <summary>
  /// Holds the page built by the last Read, or a copy with the BOF or EOF overlay after Alert.
  /// </summary>
  public Image Drawing
  {
   get {return _Image;	}
  }

  public int LockPage
  {
   get {return _LockPage;	}
   set
   {
    _LockPage = value;
    // A negative value unlocks without moving the page. A value of 0 or more also becomes the
    // current page, but it is not checked against PageCount here.
    if (value>=0) _Current = value; 
   }
  }

  public string AppPath
  {
   get 
   {
    // Computed once from the executing assembly's folder, with a trailing backslash so file names
    // can be appended.
    if (_AppPath == "")
     _AppPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\";
    return _AppPath;	
   }
   set
   {
    _AppPath = value;
   }
  }

  public ArrayList History
  {
   get {return _History;}
  }

  public string[] PhoneNumber
  {
   // An empty text gives a zero-length array rather than an array holding one empty entry.
   get {return _PhoneNumber == "" ? new string[0] : _PhoneNumber.Split('\t');}
  }

  public string[] URL
  {
   get {return _URL == "" ? new string[0] : _URL.Split('\t');}
  }

  public string[] EMail 
  {
   get {return _Email == "" ? new string[0] : _Email.Split('\t');}
  }

  #region Writer
  /// <summary>
  /// Builds a document with one page per image file. Each page has a single Image element whose
  /// text names its picture record, so GetImage can find the picture after Open.
  /// </summary>
  public void Write(string FileName, string[] ImageFiles )
  {
   FileStream fs = new FileStream(FileName, FileMode.Create, FileAccess.Write);
   BinaryWriter bw = new BinaryWriter (fs);
   FileStream image_file;
   byte[] Type, Content;
   string Tag = "";
   
   //Write header
   Content = Encoding.Default.GetBytes("SWC999XXXXXX-999-999" +  DateTime.Now.ToString("yyMMddHHmm") );
   // The header is written as raw bytes without a length prefix. Open reads it back as three
   // 10-byte text fields followed by two Int32 values.
   bw.Write(Content); //Version,ID,Ser.No,FileDate
   bw.Write(0); //FileAs
   bw.Write(0); //Category

   //dynamic elements
   Element _Data;
   int i = 0, key = 0;
   for (i=0; i<ImageFiles.Length; i++)
   {
    //Write script
    bw.Write(Encoding.Default.GetBytes("PAG"));
    // Pages are named PG00, PG01 and so on. These names become the page keys that HyperLink
    // elements refer to.
    Tag = string.Format("PG{0:00}", i);
    Type = Encoding.Default.GetBytes(Tag);
    // The picture name is the file name with its dots removed, e.g. "logo.png" gives "logopng".
    // The page element text and the IMG record name both use this value, so they match.
    Tag = Path.GetFileName(ImageFiles[i]).Replace(".","");
    _Data = new Element(Tag,ElementType.Image, new Rectangle(0,0,240,268), new Rectangle(0,0,320,188), new Font("Tahoma",9,FontStyle.Regular),Color.Black,Color.Empty,"",StatusFlag.Default,string.Format("key{0}",key++));
    Content = Encoding.Default.GetBytes(_Data.ToString());
    // Each record is a 3-byte tag, the name length, the body length, then the name bytes and the
    // body bytes. Open depends on this exact order.
    bw.Write(Type.Length);
    bw.Write(Content.Length);
    bw.Write(Type);
    bw.Write(Content);

    //Write Image
    bw.Write(Encoding.Default.GetBytes("IMG") );
    // For IMG records, the name is the picture name and the body is the image file copied byte for
    // byte.
    Content = Encoding.Default.GetBytes(Tag);
    image_file = new FileStream(ImageFiles[i],FileMode.Open, FileAccess.Read);
    Type = new byte [image_file.Length];
    image_file.Read(Type,0, Type.Length);
    bw.Write(Content.Length);
    bw.Write(Type.Length);
    bw.Write(Content);
    bw.Write(Type);
    image_file.Close();
   }

   bw.Close();
   fs.Close();
  }
  #endregion

  #region Reader
  /// <summary>
  /// Reads the header, then reads tagged records until the stream runs out. PAG records become
  /// pages and IMG records become bitmaps. It ends by rendering the first page, or the locked page.
  /// </summary>
  public void Open(string FileName)
  {
   MemoryStream ms;
   FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read);
   BinaryReader br = new BinaryReader (fs);
   byte[] Type;
   string Tag = "";
   string Page = "";
   string Images = "";
   int i=0, l_Type=0, l_Value=0;

   // Old page and picture lists are replaced, so opening a second file does not mix its pages with
   // the previous ones.
   _Charts = new ArrayList();
   _Pages = new ArrayList();
   _PageKeys = new ArrayList();
  
   //Read header  
   Type = new byte[10];
   i = br.Read(Type,0,10); //Version
   _Version = Encoding.Default.GetString(Type,0,i); 
   i = br.Read(Type,0,10); //ID
   _ID = Encoding.Default.GetString(Type,0,i); 
   i = br.Read(Type,0,10); //Ser.No.
   _SerialNo = Encoding.Default.GetString(Type,0,i); 
   _FileAs = br.ReadInt32();
   _Category = br.ReadInt32();

   //Read element data
   Type = new byte[3];
   // A read that returns zero bytes ends the loop at end of file.
   while (br.Read(Type,0,Type.Length) > 0)
   {
    Tag = Encoding.Default.GetString(Type,0,3);
    l_Type = br.ReadInt32();
    l_Value = br.ReadInt32();
    switch (Tag)
    {
     case "IMG":
      // Lengths are clamped to the bytes left, so a truncated file gives a short last record
      // instead of a read past the end.
      l_Type = RecordLength(l_Type, br.BaseStream);
      Type = new byte[l_Type];
      i = br.Read(Type,0,l_Type);	
      // Names are collected tab-separated in the same order as _Charts, so a name's position
      // matches its bitmap's index.
      Images += Encoding.Default.GetString(Type,0,i) + "\t";
		
      l_Value = RecordLength(l_Value, br.BaseStream);
      Type = new byte[l_Value];
      i = br.Read(Type,0,l_Value);	
      // The bitmap keeps reading its stream, so the stream stays open with it.
      ms = new MemoryStream(Type,true);	
      _Charts.Add(new Bitmap(ms));
      break;
     case "PAG":
      // The record name is the page key, and the body holds the page's elements as text.
      l_Type = RecordLength(l_Type, br.BaseStream);
      Type = new byte[l_Type];
      i = br.Read(Type,0,l_Type);	
      Page = Encoding.Default.GetString(Type,0,i); 
      l_Value = RecordLength(l_Value, br.BaseStream);
      Type = new byte[l_Value];
      i = br.Read(Type,0,l_Value);	
      SetDataToPages(Page, Encoding.Default.GetString(Type,0,i)); 
      break;
     default:
      // The name and body of a record of another kind are skipped.
      br.ReadBytes(RecordLength(l_Type, br.BaseStream));
      br.ReadBytes(RecordLength(l_Value, br.BaseStream));
      continue;
    }//end switch
    // Type was reused as the buffer for the name and the body, so it is sized back to 3 before the
    // next tag is read.
    Type = new byte[3];
   }//end while

   br.Close();
   fs.Close();

   // Removing the final tab keeps Split from adding an empty name at the end.
   if (Images.EndsWith("\t")) 
    Images = Images.Substring(0, Images.Length - 1);
   _ImageIndex = Images.Split('\t');
   Read(0);
  }

  /// <summary>
  /// Finds the page whose key equals PageKey and renders it. If no page matches, the current
  /// drawing is returned unchanged.
  /// </summary>
  public Image Read(string PageKey)
  {
   int p = -1, i=0;
   while(i < _PageKeys.Count)
   {
    p = _PageKeys.IndexOf(PageKey);
    if (p >= 0) break;//Found
    i++;
   }
   
   if (p >= 0) return Read(p);
   return _Image;
  }

  /// <summary>
  /// Renders a page. CurrentPage clamps the index, e.g. with 3 pages Read(7) shows page 2 and
  /// Read(-2) shows page 0. A lock overrides the request.
  /// </summary>
  public Image Read(int Page)
  {
   if (_LockPage < 0) 
    CurrentPage = Page;
   else
    CurrentPage = _LockPage;

   // A document without pages shows an empty page.
   _Elements = CurrentPage < 0 ? new ArrayList() : (ArrayList) _Pages[CurrentPage];
   // One rectangle per element, at the same index, so Click can map a hit back to its element.
   _ClickRectangles = new Rectangle[_Elements.Count];
   _PhoneNumber = string.Empty;
   _URL = string.Empty;
   _Email = string.Empty;
   // A page without an Image element is drawn as a 1x1 bitmap. If several Image elements exist,
   // the last one wins.
   _Image = new Bitmap(1,1);

   int i = 0;
   while (i < _Elements.Count)
   {
    _Data = (Element)_Elements[i];
    switch (_Data.Type)
    {
     case ElementType.Image:
      // This returns the same Bitmap object stored in _Charts, so the stamp below is drawn into
      // that stored bitmap.
      _Image = GetImage(_Data.Text);
      _ClickRectangles[i] = Rectangle.Empty;
      break;
     case ElementType.Phone:
      // Only Phone, URL, EMail and HyperLink elements get a tap area. The others keep
      // Rectangle.Empty, which contains no point.
      _ClickRectangles[i] =  _IsVertical ? _Data.Vertical : _Data.Horizontal;
      _PhoneNumber += _Data.Text + "\t";
      break;
     case ElementType.URL:
      _ClickRectangles[i] =  _IsVertical ? _Data.Vertical : _Data.Horizontal;
      _URL += _Data.Text + "\t";
      break;
     case ElementType.EMail:
      _ClickRectangles[i] =  _IsVertical ? _Data.Vertical : _Data.Horizontal;
      _Email += _Data.Text + "\t";
      break;
     case ElementType.HyperLink:
      _ClickRectangles[i] =  _IsVertical ? _Data.Vertical : _Data.Horizontal;
      break;
     case ElementType.Text:
     case ElementType.Fax:
     case ElementType.Date:
      _ClickRectangles[i] = Rectangle.Empty;
      break;
    }
    i++;
   }

   //Add stamp
   Sub_Stamp(_Image, _Stamp);

   // Trim drops the trailing tab added after the last entry, e.g. "0212\t0345\t" becomes
   // "0212\t0345".
   _PhoneNumber = _PhoneNumber.Trim();
   _URL = _URL.Trim();
   _Email = _Email.Trim();
   return _Image;
  }

  /// <summary>
  /// Throws on a negative length. Otherwise it returns the smaller of the length and the bytes
  /// left, e.g. a length of 500 with 120 bytes left gives 120.
  /// </summary>
  private static int RecordLength(int Length, Stream s)
  {
   if (Length < 0)
    throw new IOException("Invalid record length in document file.");
   long remaining = s.Length - s.Position;
   if (remaining < 0) remaining = 0;
   return Length > remaining ? (int)remaining : Length;
  }

  private void Sub_Stamp(Image Document, Image Stamp)
  {
   if (Document == null) return;
   if (Stamp == null) return;

   Graphics g = Graphics.FromImage(Document);
   // Takes the top-left area of the stamp, sized like the document, and draws it over the whole
   // document with the color key applied.
   g.DrawImage(Stamp, new Rectangle(0,0, Document.Width, Document.Height), 0, 0, Document.Width, Document.Height, GraphicsUnit.Pixel, _ImgAttr);
   g.Dispose();
  }

  /// <summary>
  /// A page body holds one element per line, with fields separated by tabs. ToString escapes tabs
  /// and newlines inside Text, so they do not split these records.
  /// </summary>
  private void SetDataToPages(string Key, string Data)
  {
   _Elements = new ArrayList();
   string[] records = Data.Split('\n');
   for (int i=0;i<records.Length ;i++)
   {
    _Data = Element.FromArray(records[i].Split('\t'));
    _Elements.Add(_Data);
   }
   _Pages.Add(_Elements);
   _PageKeys.Add(Key);
  }

  /// <summary>
  /// Looks the name up in _ImageIndex and returns the bitmap at the same index. An unknown name
  /// gives a new blank 240x268 bitmap.
  /// </summary>
  private Image GetImage(string Name)
  {
   int i=0;
   while( i< _ImageIndex.Length)
   {
    if (_ImageIndex[i] == Name)
    {
     return (Bitmap)_Charts[i];//Found
    }
    i++;
   }
   return new Bitmap(240,268);	
  }
  #endregion

  #region Ojbect-Property
  public int PageCount
  {
   get {return _Pages.Count;}
  }

  /// <summary>
  /// Clamps to the range 0 to PageCount-1, or sets -1 when there are no pages. While a page is
  /// locked, every assignment yields _LockPage.
  /// </summary>
  public int CurrentPage
  {
   get {return _Current;	}
   set 
   {
    if (_LockPage < 0) //未鎖頁時
    { 
     if (value < 0) //最小一頁
      if (_Pages.Count == 0)
      {
       _Current = -1;
      }
      else
      {
       _Current = 0;
      }
     else
      if (value < _Pages.Count)
     {
      _Current = value;
     }
     else
     {
      _Current = _Pages.Count - 1; //最大頁
     }
    }
    else
    {
     _Current = _LockPage;
    }
   }  
  }
	
  #endregion

  #region Page-Navigation
  /// <summary>
  /// Removes the most recent page index from History and renders it. Returns false when History is
  /// empty.
  /// </summary>
  public bool Back()
  {
   if (_History.Count > 0)
   {
    int p = (int) _History[_History.Count-1];
    _History.RemoveAt(_History.Count-1);
    Read(p);
    return true;
   }
   return false;
  }

  /// <summary>
  /// While locked, it stays on the locked page and returns false without rendering.
  /// </summary>
  public bool NextPage()
  {
   if (_LockPage >= 0) 
   {
    _Current = _LockPage;
    return false;
   }

   if (_Current < _Pages.Count -1)
   {
    _Current++;
    this.Read(_Current);
    return true;
   }

   // At the last page, the EOF image is overlaid on the current drawing instead of moving.
   Alert(_ImgEOF);
   return false;
  }

  public bool PreviousPage()
  {
   if (_LockPage >= 0) 
   {
    _Current = _LockPage;
    return false;
   }

   if (_Current > 0)
   {
    _Current--;
    this.Read(_Current);
    return true;
   }
   Alert(_ImgBOF);
   return false;
  }

  /// <summary>
  /// The first tap rectangle containing the point decides the action. Returns false when nothing is
  /// hit or the element has no action.
  /// </summary>
  public bool Click(int X, int Y)
  {
   int n = -1;
   int i = 0;
   while (i < _ClickRectangles.Length)
   {
    // The rectangles come from the last Read, so taps use the same orientation the page was laid
    // out with.
    if (_ClickRectangles[i].Contains(X,Y))
    {
     n = i;
     break;
    }
    i++;
   }

   if (n < 0) return false;
   
   string url = "";
   int p;

   _Data = (Element)_Elements[n];
   switch (_Data.Type)
   {
    case ElementType.EMail:
     SendEmail(_Data.Text); 
     break;
    case ElementType.Phone:
     PhoneCall( _Data.Text); 
     break;
    case ElementType.URL:
     url = _Data.Text.ToLower().Replace("http://","");
     BrowseWWW("http://" +  url); 
     break;
    case ElementType.HyperLink:
     // A HyperLink's text is a page key. The page shown before the jump is saved only when the
     // jump actually changed the page.
     p = CurrentPage;
     Read(_Data.Text);//Read the page
     if (p != CurrentPage)
     {
      // A page already in History clears the whole list instead of adding a duplicate.
      if (_History.IndexOf(p) < 0)
       _History.Add(p);
      else
       _History.Clear();
     }
     break;
    default:
     return false;
   }
   return true;
  }
  #endregion
	
  #region Phone Call
  public void PhoneCall()
  {
   PhoneCall(_PhoneNumber);
  }
  public void PhoneCall(string PhoneNumber)
  {
   // Brackets, spaces and dashes are removed before dialing, e.g. "(02) 555-1234" becomes
   // "025551234".
   PhoneNumber = PhoneNumber.Replace("(","").Replace(")","").Replace(" ","").Replace("-","");
   Phone.Call( PhoneNumber, true);
  }
  #endregion

  #region E-Mail
  public void SendEmail()
  {
   SendEmail(_Email);
  }

  public void SendEmail(string EmailAddress)
  {
   // Double quotes are removed because the address is placed inside a quoted command-line
   // argument.
   string address = (EmailAddress ?? "").Replace("\"", "");
   Shell.CreateProcess("tmail.exe", 
    string.Format(@"-to ""{0}"" -subject ""{1}"" -body ""{2}""", address, @"消費者回函: ", "敬啟者, 您好:"), null);
  }
  #endregion

  #region WWW
  public void BrowseWWW()
  {
   BrowseWWW(_URL);
  }

  public void BrowseWWW(string http)
  {
   http = "http://" + http.ToLower().Replace("http://","");
   Shell.Execute(http);
  }
  #endregion

  #region Alert
  public void SetAlert(bool TurnOn, string Wave, Image BOF, Image EOF)
  {
   _IsAlert = TurnOn;
   _WaveAlert = Wave;
   _ImgEOF = EOF;
   _ImgBOF = BOF;
  }

  /// <summary>
  /// Plays the alert sound and overlays the image at its own size in the top-left corner. Callers
  /// must read Drawing again to see the result.
  /// </summary>
  public void Alert(Image image)
  {
   if (!_IsAlert) return;
   if (image == null) image = new Bitmap(1,1);
   Sound.Play(_WaveAlert);

   //Add BOF, EOF images
   Bitmap b = new Bitmap(_Image);
   Graphics g = Graphics.FromImage(b);
   g.DrawImage(image, new Rectangle(0,0,image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, _ImgAttr);
   _Image = b; //Refresh the page
   g.Dispose();
  }
  #endregion

  #region Structures
  public enum ElementType
  {
   Unknow,
   Text,
   Image,
   URL,
   EMail,
   Phone, 
   Fax, 
   Date,
   HyperLink
  };

  [FlagsAttribute()]
  public enum StatusFlag
  {
   Default = 0,
   Enabled = 1,
   ReadOnly = 2,
   Visible = 4
  }

  /// <summary>
  /// One page item. Its text form is ten tab-separated fields, in the order given by the index
  /// constants below.
  /// </summary>
  public struct Element
  {
   public const bool bVisible = true;
   public const bool bEnabled = true;
   public const bool bReadOnly = false;

   public const int iText = 0;
   public const int iType = 1;
   public const int iVertical = 2;
   public const int iHorizontal = 3;
   public const int iFont = 4;
   public const int iForeColor = 5;
   public const int iBackColor = 6;
   public const int iFormat = 7;
   public const int iFlag = 8;
   public const int iKey = 9;

   public string Key;
   public string Text;
   public ElementType Type;
   public Rectangle Vertical;
   public Rectangle Horizontal;
   public Font Font;
   public Color ForeColor;
   public Color BackColor;
   public string Format;

   public bool Visible;
   public bool Enabled;
   public bool ReadOnly;

   public bool IsEmpty {get{return this.Equals(Empty);}}
   /// <summary>
   /// Rebuilt from the three booleans, so the default state gives Visible|Enabled (5) rather than
   /// Default (0). Both values decode to the same booleans.
   /// </summary>
   public StatusFlag Flag
   {
    get 
    {
     StatusFlag sf = StatusFlag.Default;
     if (Visible) sf |= StatusFlag.Visible;
     if (Enabled) sf |= StatusFlag.Enabled;
     if (ReadOnly) sf |= StatusFlag.ReadOnly;
     return sf;
    }
   }

   public Element(string Text, ElementType Type, Rectangle Vertical, Rectangle Horizontal, Font Font, Color ForeColor, Color BackColor, string Format, StatusFlag Flag, string Key)
   {
    this.Key = Key;
    // Escape tokens in Text are turned back into tab, carriage-return and newline characters.
    this.Text = Text.Replace("&tab;","\t").Replace("&return;", "\r").Replace("&newline;","\n");
    this.Type = Type;
    this.Vertical = Vertical;
    this.Horizontal = Horizontal;
    this.Font = Font;
    this.ForeColor = ForeColor;
    this.BackColor = BackColor;
    this.Format = Format;

    if (Flag == StatusFlag.Default)
    {
     Visible = bVisible;
     Enabled = bEnabled;
     ReadOnly = bReadOnly;
    }
    else
    {
     Visible = ((Flag & StatusFlag.Visible) == StatusFlag.Visible);
     Enabled =  ((Flag & StatusFlag.Enabled) == StatusFlag.Enabled);
     ReadOnly = ((Flag & StatusFlag.ReadOnly) == StatusFlag.ReadOnly);
    }
   }

   /// <summary>
   /// The ten values in the same order as the index constants, with Text escaped. The setter
   /// rebuilds the element through the constructor, which unescapes Text.
   /// </summary>
   public object[] ItemArray
   {
    get 
    {
     return new object[] {
			Text.Replace("\t","&tab;" ).Replace("\r","&return;" ).Replace("\n","&newline;"), 
			Type,
			Vertical, Horizontal,
			Font, ForeColor, BackColor ,Format, Flag, Key};
    }
    set
    {
     this = FromArray(value);
    }
   }

   /// <summary>
   /// Each call builds a new Tahoma 9 font and uses the default flags.
   /// </summary>
   public static Element Empty
   {
    get
    {
     return new Element() 
     {Text = string.Empty, Type = ElementType.Unknow,
      Vertical =Rectangle.Empty, Horizontal =Rectangle.Empty,
      Font = new Font("Tahoma",9, FontStyle.Regular),
      ForeColor = Color.Empty, BackColor = Color.Empty, Format = string.Empty,
      Visible = bVisible, Enabled = bEnabled, ReadOnly = bReadOnly, Key = string.Empty};
    }
   }

   /// <summary>
   /// Parses the ten text fields. Missing parts fall back to empty values, and numbers are parsed
   /// with Convert.ToInt32, which throws on malformed text.
   /// </summary>
   public static Element FromArray(string[] Value)
   {
    // A record whose fields are all empty, such as a blank line between records, becomes
    // Element.Empty.
    if (String.Join("",Value) == "")
    {
     return Element.Empty;      
    }

    Element r = new Element();
    string[] p;
    StatusFlag f;

    r.Text = Value[iText].Replace("&tab;","\t" ).Replace("&return;","\r" ).Replace("&newline;","\n");
    r.Type = Value[iType] == string.Empty ? ElementType.Unknow : (ElementType) Convert.ToInt32(Value[iType]);
    // Older records with only nine fields get an empty key.
    r.Key = Value.Length > Element.iKey ? Value[Element.iKey] :  string.Empty;

    if (Value[iVertical] == string.Empty) 
    {
     r.Vertical = Rectangle.Empty;
    }
    else
    {
     // Rectangles are read as "x,y,width,height".
     p = Value[iVertical].Split(',');
     r.Vertical = new Rectangle(Convert.ToInt32(p[0]),Convert.ToInt32(p[1]),Convert.ToInt32(p[2]),Convert.ToInt32(p[3]));
    }

    if (Value[iHorizontal] == string.Empty) 
    {
     r.Horizontal = Rectangle.Empty;
    }
    else
    {
     p = Value[iHorizontal].Split(',');
     r.Horizontal = new Rectangle(Convert.ToInt32(p[0]),Convert.ToInt32(p[1]),Convert.ToInt32(p[2]),Convert.ToInt32(p[3]));
    }

    if (Value[iFont] == string.Empty)
    {
     r.Font = new Font("",9,FontStyle.Regular );
    }
    else
    {
     p = Value[iFont].Split(',');
     // Fonts are read as "name,size,style", with the size truncated to a whole number.
     r.Font = new Font(p[0], Convert.ToInt32(p[1]),(FontStyle)Convert.ToInt32(p[2]));     
    }

    // Colors are stored as ARGB integers. An empty field gives Color.Empty.
    r.ForeColor =  Value[iForeColor] == string.Empty ? Color.Empty : Color.FromArgb(Convert.ToInt32(Value[iForeColor]));
    r.BackColor =  Value[iBackColor] == string.Empty ? Color.Empty : Color.FromArgb(Convert.ToInt32(Value[iBackColor]));
    r.Format = Value[iFormat];
    // A flag of 0 is read as visible, enabled and not read-only.
    f = (StatusFlag) (Value[iFlag] == string.Empty ? 0 : Convert.ToInt32(Value[iFlag]));
    if (f == StatusFlag.Default)
    {
     r.Visible = bVisible;
     r.Enabled = bEnabled;
     r.ReadOnly = bReadOnly;
    }
    else
    {
     r.Visible = ((f & StatusFlag.Visible) == StatusFlag.Visible);
     r.Enabled =  ((f & StatusFlag.Enabled) == StatusFlag.Enabled);
     r.ReadOnly = ((f & StatusFlag.ReadOnly) == StatusFlag.ReadOnly);
    }

    return r;
   }

   public static Element FromArray(object[] Value)
   {
    return new Element((string)Value[iText], (ElementType)Value[iType], 
     (Rectangle)Value[iVertical], (Rectangle)Value[iHorizontal], 
     (Font)Value[iFont], (Color)Value[iForeColor], (Color)Value[iBackColor],
     (string)Value[iFormat], (StatusFlag)Value[iFlag], (string)Value[iKey]);
   }

   public override string ToString()
   {
    // Escapes Text in place so that tabs and newlines inside it do not break the field and record
    // separators used by SetDataToPages.
    Text = Text.Replace("\t","&tab;" ).Replace("\r","&return;" ).Replace("\n","&newline;");
    return 
     string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}",
      Text, (int) Type,
      Transfer.ToString(Vertical), Transfer.ToString(Horizontal),
      Transfer.ToString(Font), ForeColor.ToArgb(), BackColor.ToArgb() ,
      Format, (int)Flag, Key);
   }
  }
  #endregion
 }
}
