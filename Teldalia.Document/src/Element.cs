/*
 * Models one positioned element of a page and a keyed collection of such elements. An Element
 * holds its text, type, one rectangle per orientation, font, colours, format string, key and six
 * status booleans. The i* constants fix a ten-slot field order shared by the string[] and object[]
 * constructors, ItemArray, GetFieldName and ToString, so one element makes a round trip as one
 * tab-separated line. The geometry properties read and write whichever rectangle IsVertical
 * selects. ElementCollection keeps keys unique, refuses to remove read-only elements and raises
 * Update with the changed indices, and Ignore holds Update back during bulk loads.
 */
namespace Teldalia.Document
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Windows.Forms;
	using Teldalia.Mobile;

	#region 结构 public class Element & public class ElementCollection
	public class Element
	{
		/// <summary>
		/// Default status values; Default() and SetStatus(StatusFlag.Default) copy them into the
		/// Is* fields.
		/// </summary>
		public const bool bVisible = true;
		public const bool bEnabled = true;
		public const bool bReadOnly = false;
		public const bool bVertical = true;
		public const bool bSelected = false;
		public const bool bLocked = false;

		/// <summary>
		/// Slot positions of the ten stored fields. ItemArray, both array constructors,
		/// GetFieldName and ToString all use this order, so changing an index changes the text that
		/// AddRange(string) parses.
		/// </summary>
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

		#region 声明 public struct Element
		public string Key;

		public string		Text;
		public ElementType	Type;

		/// <summary>
		/// The geometry properties further down use one of these two rectangles, chosen by
		/// IsVertical.
		/// </summary>
		public Rectangle Vertical;
		public Rectangle Horizontal;

		public Font		Font;
		public Color	ForeColor;
		public Color	BackColor;

		public string	Format;

		public bool IsVisible;
		public bool IsEnabled;
		public bool IsReadOnly;
		public bool IsVertical;
		public bool IsSelected;
		public bool IsLocked;
		#endregion

		#region 初始化数据 public Element() ; public Element(ElementType Type) ; public Element(string Text, ElementType Type, Rectangle Vertical, Rectangle Horizontal , Font Font, Color ForeColor, Color BackColor, string Format) ;  
		/// <summary>
		/// Every field keeps its type default, so Text is null and IsEmpty is true; the
		/// collection's int indexer returns one of these when a lookup fails.
		/// </summary>
		public Element()
		{
		}//public Element()

		public Element(ElementType Type)
		{
			Default();
			this.Type	= Type;
		}//public Element(ElementType Type)

		public Element(string Text, ElementType Type, Rectangle Vertical, Rectangle Horizontal , Font Font, Color ForeColor, Color BackColor, string Format, StatusFlag Flag, string Key)
		{
			Sub_Element(Text, Type, Vertical, Horizontal , Font, ForeColor, BackColor, Format, Flag, Key);
		}//public Element(string Text, ElementType Type, Rectangle Vertical, Rectangle Horizontal , Font Font, Color ForeColor, Color BackColor, string Format)

		public Element(string Text, ElementType Type, Font font)
		{
			Default();

			this.Text = Text;
			this.Type = Type;

			this.Font = font;
			// Size writes into Vertical here because Default() left IsVertical true; Horizontal
			// stays Rectangle.Empty.
			this.Size = Transfer.GetTextSize(this.Text, this.Font);

		}//public Element(string Text, ElementType Type)

		public Element(string Text, ElementType Type)
		{
			Default();

			this.Text = Text;
			this.Type = Type;

			this.Size = Transfer.GetTextSize(this.Text, this.Font);
		}//public Element(string Text, ElementType Type)

		public Element(string Text)
		{
			Default();

			this.Text = Text;
			this.Type = ElementType.Text;

			this.Size = Transfer.GetTextSize(this.Text, this.Font);

		}//public Element(string Text)

		/// <summary>
		/// Parses one tab-split line in slot order. If every field is empty (a blank line, for
		/// example), the result is a default element with a fresh key. Otherwise at least ten
		/// entries are needed because Value[iKey] is read directly, and Default() is not run, so
		/// every field comes from the line.
		/// </summary>
		public Element(string[] Value)
		{
			if(string.Join("", Value) == "")	Default();
			else
			{
				// Turns the &tab;, &return; and &newline; escapes written by ToString back into
				// the raw characters.
				Text	= (Value[iText] == "")	? "" : Value[iText].Replace("&tab;", "\t").Replace("&return;", "\r").Replace("&newline;", "\n") ;
				// An empty type slot maps to the enum's zero value.
				Type	= (ElementType)((Value[iType] == "") ? 0 : Convert.ToInt32(Value[iType]));
				Key		= Value[iKey];


				if(Value[iVertical] != "")
				{
					// A rectangle slot is x,y,width,height; for example "10,20,150,23" gives a 150
					// by 23 box at (10,20). A non-numeric part makes Convert throw.
					string[] xy = Value[iVertical].Split(',');
					Vertical = new Rectangle(Convert.ToInt32(xy[0]), Convert.ToInt32(xy[1]), Convert.ToInt32(xy[2]), Convert.ToInt32(xy[3]));
				}
				else	Vertical			= Rectangle.Empty;


				if(Value[iHorizontal] != "")
				{
					string[] xy = Value[iHorizontal].Split(',');
					Horizontal = new Rectangle(Convert.ToInt32(xy[0]), Convert.ToInt32(xy[1]), Convert.ToInt32(xy[2]), Convert.ToInt32(xy[3]));
				}
				else	Horizontal			= Rectangle.Empty;


				if(Value[iFont] != "")
				{
					// A font slot is family,size,style, with the style as the integer FontStyle
					// value; for example "Tahoma,9,1" gives 9-point bold Tahoma.
					string[] vv = Value[iFont].Split(',');
					Font = new Font(vv[0], Convert.ToSingle(vv[1]), (FontStyle)Convert.ToInt32(vv[2]));
				}
				else	Font				= new Font("", 9, FontStyle.Regular); 


				// Colours are stored as the signed integers produced by Color.ToArgb; an empty
				// slot becomes Color.Empty.
				ForeColor	= (Value[iForeColor] == "") ? Color.Empty : Color.FromArgb( Convert.ToInt32(Value[iForeColor]) );
				BackColor	= (Value[iBackColor] == "") ? Color.Empty : Color.FromArgb( Convert.ToInt32(Value[iBackColor]) );
				Format		= Value[iFormat];
				// An empty flag slot converts to 0, and SetStatus then sets all six Is* fields
				// from that value, IsLocked included.
				StatusFlag	Flag = (StatusFlag)((Value[iFlag]  == "") ? 0 : Convert.ToInt32(Value[iFlag])); 
				SetStatus(Flag);
			}
		}//public Element(string[] Value)

		/// <summary>
		/// Expects the ItemArray layout. Each slot is cast or unboxed to its exact type, so a slot
		/// of another type throws InvalidCastException, and a null text throws inside Sub_Element
		/// when Replace is called on it.
		/// </summary>
		public Element(object[] Value)
		{
			Sub_Element((string)		Value[iText], (ElementType)		Value[iType], (Rectangle)		Value[iVertical], (Rectangle)		Value[iHorizontal], 
				(Font)			Value[iFont], (Color)			Value[iForeColor], (Color)			Value[iBackColor], (string)			Value[iFormat],  
				(StatusFlag)	Value[iFlag], (string)			Value[iKey]);
		}

		/// <summary>
		/// Used by the full constructors and by the ItemArray setter. It copies every field as
		/// given, with Font kept as the same reference, and decodes the text escapes, so text taken
		/// from ItemArray comes back raw.
		/// </summary>
		private void Sub_Element(string Text, ElementType Type, Rectangle Vertical, Rectangle Horizontal , Font Font, Color ForeColor, Color BackColor, string Format, StatusFlag Flag, string Key)
		{
			this.Key			= Key;

			this.Text			= Text.Replace("&tab;", "\t").Replace("&return;", "\r").Replace("&newline;", "\n") ;
			this.Type			= Type;
			
			this.Vertical		= Vertical;
			this.Horizontal		= Horizontal;

			this.Font			= Font;
			this.ForeColor		= ForeColor;
			this.BackColor		= BackColor;
			
			this.Format			= Format;

			SetStatus(Flag);
		}//private void Sub_Element(string Text, ElementType Type, Rectangle Vertical, Rectangle Horizontal , Font Font, Color ForeColor, Color BackColor, string Format)
		#endregion

		/// <summary>
		/// Borrows a random file name as a key; no file is created.
		/// </summary>
		public string NewKey()
		{
			// Path.GetRandomFileName yields an 8.3 name, so dropping the extension leaves eight
			// characters, and any "tmp" run in them is cut out. Nothing here checks for
			// uniqueness; ElementCollection rejects a duplicate key when the element is inserted.
			return Path.GetFileNameWithoutExtension( Path.GetRandomFileName() ).Replace("tmp", "");
		}//public string ElementKey()

		/// <summary>
		/// Resets every field except IsLocked, which keeps its current value (false on a new
		/// instance). The default box is 150 by 23 at the origin, in the vertical layout only.
		/// </summary>
		public void Default()
		{
			Key		= NewKey();

			Text	= "";
			Type	= ElementType.Unknow;

			Vertical			= new Rectangle(0, 0, 150, 23);
			Horizontal			= Rectangle.Empty;

			Font				= new Font("Tahoma", 9, FontStyle.Regular); 
			ForeColor			= Color.Black;
			BackColor			= Color.Empty;
			
			Format				= "";
			
			IsVisible			= bVisible;
			IsEnabled			= bEnabled;
			IsReadOnly			= bReadOnly;
			IsVertical			= bVertical;
			IsSelected			= bSelected;
		}//public string ElementKey()

		public object[] ItemArray
		{
			get 
			{ 
				object[] arr = new object[10];
				// Text is escaped as in ToString, so it holds no tab or line break; a null Text
				// stays null.
				arr[iText]			= Text == null ? null : Text.Replace("\t", "&tab;").Replace("\r", "&return;").Replace("\n", "&newline;");
				arr[iType]			= Type;
				arr[iVertical]		= Vertical;
				arr[iHorizontal]	= Horizontal;
				arr[iFont]			= Font;
				arr[iForeColor]		= ForeColor;
				arr[iBackColor]		= BackColor;
				arr[iFormat]		= Format;
				arr[iFlag]			= Flag;
				arr[iKey]			= Key;

				return arr;
			}//get
			set
			{
				// Assigning an array runs Sub_Element, which decodes the escapes again; the same
				// exact-type casts as in the object[] constructor apply.
				Sub_Element((string)		value[iText], (ElementType)		value[iType], (Rectangle)		value[iVertical], (Rectangle)		value[iHorizontal], 
				(Font)			value[iFont], (Color)			value[iForeColor], (Color)			value[iBackColor], (string)			value[iFormat],  
				(StatusFlag)	value[iFlag], (string)			value[iKey]);
			}//set
		}//public object[] ItemArray

		public bool IsEmpty
		{
			// Text is null after the parameterless constructor or when null is passed as the text;
			// Default() and the string[] parser set at least an empty string.
			get { return (Text == null);	}
		}//public bool IsEmpty

		public static string[] GetFieldName()
		{
			// The names are in slot order, matching the i* constants.
			return "Text,Type,Vertical,Horizontal,Font,ForeColor,BackColor,Format,Flag,Key".Split(',');
		}//public static string[] GetFieldName()

		#region 状态设置 public StatusFlag Flag ; public void Element.SetStatus(StatusFlag Flag) 
		public StatusFlag Flag
		{
			get
			{
				// If all six fields are false the result is exactly Default, and SetStatus reads
				// that value as a request for the default state.
				StatusFlag Flag = StatusFlag.Default;
				if(IsVisible)	Flag |= StatusFlag.IsVisible;
				if(IsEnabled)	Flag |= StatusFlag.IsEnabled;
				if(IsReadOnly)	Flag |= StatusFlag.IsReadOnly;
				if(IsVertical)	Flag |= StatusFlag.IsVertical;
				if(IsSelected)	Flag |= StatusFlag.IsSelected;
				if(IsLocked)	Flag |= StatusFlag.IsLocked;
				return Flag;
			}//get
		}//public StatusFlag Flag

		public void SetStatus(StatusFlag Flag)
		{
			// Default works as a reset: it restores the b* constants instead of clearing each
			// field. Any other value sets each field from its own bit.
			if(Flag == StatusFlag.Default)
			{
				IsVisible			= bVisible;
				IsEnabled			= bEnabled;
				IsReadOnly			= bReadOnly;
				IsVertical			= bVertical;
				IsSelected			= bSelected;
				IsLocked			= bLocked;
			}
			else
			{
				IsVisible	= ((Flag & StatusFlag.IsVisible)	== StatusFlag.IsVisible		);
				IsEnabled	= ((Flag & StatusFlag.IsEnabled)	== StatusFlag.IsEnabled		);
				IsReadOnly	= ((Flag & StatusFlag.IsReadOnly)	== StatusFlag.IsReadOnly	);
				IsVertical	= ((Flag & StatusFlag.IsVertical)	== StatusFlag.IsVertical	);
				IsSelected	= ((Flag & StatusFlag.IsSelected)	== StatusFlag.IsSelected	);
				IsLocked	= ((Flag & StatusFlag.IsLocked)		== StatusFlag.IsLocked		);
			}
		}//public void SetStatus(StatusFlag Flag)
		#endregion

		#region X ; Y ; Rectangle Rectangle ; Point Location ; Size Size ; int Width ; int Height ; int Right ; int Left ; int Top ; int Bottom
		/// <summary>
		/// From here to Bottom, each property works on the rectangle chosen by IsVertical. The
		/// setters assign into that field in place, so toggling IsVertical switches to the other
		/// rectangle's values without copying anything.
		/// </summary>
		public int X
		{
			get { return IsVertical	? Vertical.X : Horizontal.X;	}
			set {	if(IsVertical)	Vertical.X = value;
					else			Horizontal.X = value;
			}
		}//public int X

		public int Y
		{
			get { return IsVertical	? Vertical.Y : Horizontal.Y;	}
			set {	if(IsVertical)	Vertical.Y = value;
					else			Horizontal.Y = value;
			}
		}//public int Y

		public Rectangle Rectangle
		{
			get { return IsVertical	? Vertical : Horizontal;	}
			set {	if(IsVertical)	Vertical = value;
					else			Horizontal = value;
			}
		}//public Rectangle Rectangle

		public Point Location
		{
			get { return IsVertical	? Vertical.Location : Horizontal.Location;	}
			set {	if(IsVertical)	Vertical.Location = value;
					else			Horizontal.Location = value;
			}
		}//public Point Location

		public Size Size
		{
			get { return IsVertical	? Vertical.Size : Horizontal.Size;	}
			set {	if(IsVertical)	Vertical.Size = value;
					else			Horizontal.Size = value;
			}
		}//public Size Size

		public int Width
		{
			get { return IsVertical	? Vertical.Width : Horizontal.Width;	}
			set {	if(IsVertical)	Vertical.Width = value;
					else			Horizontal.Width = value;
			}
		}//public int Width

		public int Height
		{
			get { return IsVertical	? Vertical.Height : Horizontal.Height;	}
			set {	if(IsVertical)	Vertical.Height = value;
					else			Horizontal.Height = value;
			}
		}//public int Height

		public int Right
		{
			get { return IsVertical	? Vertical.Right	: Horizontal.Right;	}
		}//public int Right

		public int Left
		{
			get { return IsVertical	? Vertical.Left	: Horizontal.Left;	}
		}//public int Left

		public int Top
		{
			get { return IsVertical	? Vertical.Top	: Horizontal.Top;	}
		}//public int Top

		public int Bottom
		{
			get { return IsVertical	? Vertical.Bottom	: Horizontal.Bottom;	}
		}//public int Bottom
		#endregion

		public Rectangle Frame
		{
			// Adds 5 pixels on every side of the current rectangle; a 150 by 23 box at (10,20)
			// gives a 160 by 33 frame at (5,15).
			get { return new Rectangle(X - 5, Y - 5, Width + 10, Height + 10);	}
		}//public Rectangle Frame

		/// <summary>
		/// Eight 5 by 5 handles around the frame. Slots 0, 1 and 2 run along the top as left, right
		/// and middle, slots 3, 4 and 5 run along the bottom in the same order, and slots 6 and 7
		/// sit at mid-height on the left and the right.
		/// </summary>
		public Rectangle[] Corners
		{
			get 
			{ 
				Rectangle[] Corners = new Rectangle[8];

				Rectangle fm = Frame;
				// Grows the frame by 3 pixels at each side and 2 pixels at top and bottom; the
				// frame above becomes left 2, right 168, top 13 and bottom 50.
				fm.Inflate(3, 2);

				// Taking off 6 keeps a 5-pixel handle inside the far edge. In the example the
				// columns are 2, 82 and 162 and the rows are 13, 28 and 44.
				int[] rl = new int[3] { fm.Left, (fm.Left + fm.Right - 6) / 2, fm.Right - 6};
				int[] rt = new int[3] { fm.Top, (fm.Top + fm.Bottom - 6) / 2, fm.Bottom - 6};

				Corners[0] = new Rectangle(rl[0], rt[0], 5, 5);
				Corners[1] = new Rectangle(rl[2], rt[0], 5, 5);
				Corners[2] = new Rectangle(rl[1], rt[0], 5, 5);

				Corners[3] = new Rectangle(rl[0], rt[2], 5, 5);
				Corners[4] = new Rectangle(rl[2], rt[2], 5, 5);
				Corners[5] = new Rectangle(rl[1], rt[2], 5, 5);

				Corners[6] = new Rectangle(rl[0], rt[1], 5, 5);
				Corners[7] = new Rectangle(rl[2], rt[1], 5, 5);

				return Corners;
			}//get
		}//public Rectangle[] Corners

		#region 取得档案资料 public override string ToString()
		public override string ToString()
		{
			// A null text yields an empty line, which the string[] constructor turns back into a
			// default element.
			if(Text == null) return "";

			string text = Text.Replace("\t", "&tab;").Replace("\r", "&return;").Replace("\n", "&newline;");

			// Writes the ten slots separated by tabs, in the order the string[] constructor reads
			// them. Type and flag go out as integers, the colours as ARGB integers, and the
			// rectangles and font through Transfer.ToString.
			return string.Format(
				"{0}\t{1}\t{2}\t{3}\t{4}" 
				+ "\t{5}\t{6}\t{7}\t{8}\t{9}",
				text, (int)Type, Transfer.ToString(Vertical), Transfer.ToString(Horizontal), Transfer.ToString(Font), 
				ForeColor.ToArgb(), BackColor.ToArgb(), Format, (int)Flag, Key
				);
		}//public override string ToString()
		#endregion
	}//public struct Element

	public class ElementCollection : System.Collections.CollectionBase
	{
		#region public class ElementCollesction
		public ElementCollection() {}
		#endregion

		/// <summary>
		/// While this is true, OnUpdate raises nothing. AddRange sets it around its loop and then
		/// raises a single Update, and callers can also set it to group their own changes.
		/// </summary>
		private bool _Ignore = false;
		public bool Ignore
		{
			get { return _Ignore; }
			set { _Ignore = value; }
		}

		public Element this[int index]
		{
			get 
			{
				// Any failed lookup, such as an index outside the list, returns an empty Element
				// (IsEmpty true) instead of throwing.
				try { return (Element)List[index]; }
				catch { return new Element(); }
			}
			set { List[index] = value; }
		}//public ElementStruct this[int index]
		
		public Element this[string Key]
		{
			// For an unknown key IndexOf returns -1, and the list then throws
			// ArgumentOutOfRangeException.
			get { return (Element)List[IndexOf(Key)]; }
			set { List[IndexOf(Key)] = value; }
		}//public ElementStruct this[string Key]
		
		public int Add(Element element)
		{
			// Passes through OnInsert and OnInsertComplete, so a duplicate key throws and a
			// successful add raises Update.
			return List.Add(element);
		}//public int Add(Element element)

		public int Add(string[] array)
		{
			return List.Add( new Element(array) );
		}//public int Add(string[] array)

		public void AddRange(Element[] Values)
		{
			// Each List.Add still calls OnInsertComplete, but OnUpdate stays silent until the loop
			// ends. One Update then carries every new index, in input order.
			_Ignore = true;
			int[] Index = new int[Values.Length];
			for(int i = 0; i < Values.Length; i++)
			{
				Index[i] = List.Add(Values[i]);
			}
			_Ignore = false;
			OnUpdate( Index );
		}//public void AddRange(Element[] Values)

		public void AddRange(string Values)
		{
			_Ignore = true;

			// The text is split into lines on '\n'. TrimEnd with an empty character array strips
			// trailing whitespace, which removes the '\r' left over from the "\r\n" separators
			// that ToString writes; each line is then split on tabs.
			string[] arr =  Values.Split('\n');
			int[] Index = new int[arr.Length];
			for(int i = 0; i < arr.Length; i++)
			{
				Index[i] = Add( arr[i].TrimEnd(new char[] {}).Split('\t') ); 
			}

			_Ignore = false;
			OnUpdate( Index );
		}//public void AddRange(Element[] Values)

		public void Insert(int index, Element element)
		{
			List.Insert(index, element);
		}//public void Insert(int index, Element element)

		public void Remove(Element element)
		{
			List.Remove(element);
		}//public void Remove(Element element)

		public bool Contains(Element element)
		{
			return List.Contains( element );
		}//public bool Contains(Element element)

		public int IndexOf(string Key)
		{
			return IndexOf(Key, 0);
		}//public int IndexOf(string Key)

		public int IndexOf(string Key, int index)
		{
			for(int i = index; i < List.Count; i ++)
			{
				if(((Element)List[i]).Key == Key)
				{
					return i;
				}
			}
			return -1;
		}//public int IndexOf(string Key, int index)

		public int IndexOf(Element element)
		{
			return List.IndexOf( element );
		}//public int IndexOf(Element element)

		public void CopyTo(Element[] array, int index)
		{
			List.CopyTo(array, index);
		}//public void CopyTo(Element[] array, int index)

		protected override void OnRemove(int index, object value)
		{
			// A read-only element cannot be removed; the exception is thrown before the list
			// changes.
			if(((Element)value).IsReadOnly)
			{
				throw new Exception("IsReadOnly");
			}
			base.OnRemove(index, value);
		}//protected override void OnRemove(int index, object value)

		/// <summary>
		/// Only single removals report through this method; Clear goes through OnClear, which this
		/// class does not override, so clearing raises no Update.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value); 
			// Update reports the index the element held before it was removed.
			OnUpdate(new int[] {index});
		}//protected override void OnRemoveComplete(int index, object value)


		protected override void OnInsert(int index, object value)
		{
			// Keys must be unique. Add, both AddRange methods and Insert all pass through here, so
			// a duplicate throws before anything is stored.
			if(IndexOf(((Element)value).Key) == -1)
			{
				base.OnInsert(index, value);
			}
			else
			{
				throw new Exception("DuplicateNameException: " + ((Element)value).Key);
			}
		}//protected override void OnInsert(int index, object value)

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			OnUpdate(new int[] {index});
		}//protected override void OnInsertComplete(int index, object value)

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			string NewName = ((Element)newValue).Key;
			// Keeping the same key is always allowed; a new key is allowed only if no element
			// already has it. Example: replacing index 2 (key "a") with an element keyed "b" while
			// "b" sits at index 5 finds 5 and throws.
			int i = (((Element)oldValue).Key == NewName) ? index : IndexOf(NewName);
			if(i == -1 || i == index)
			{
				base.OnSet(index, oldValue, newValue);
			}
			else
			{
				throw new Exception("DuplicateNameException: " + NewName);
			}
		}//protected override void OnSet(int index, object oldValue, object newValue)

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			OnUpdate(new int[] {index});
		}//protected override void OnSetComplete(int index, object oldValue, object newValue)

		#region 取得档案资料 public override string ToString()
		public override string ToString()
		{
			string Value = "";
			for(int i = 0; i < List.Count; i ++)
			{
				// Each element's line ends in "\r\n", and Trim removes the final one; the result
				// is the text that AddRange(string) reads back.
				Value += ((Element)List[i]).ToString() + "\r\n";
			}
			return Value.Trim();
		}//public override string ToString()
		#endregion

		#region 数据刷新的事件 ElementUpdateHandler ; public event ElementUpdateHandler Update
		public delegate void UpdateHandler(int[] Index);
		public event UpdateHandler Update;
		
		protected virtual void OnUpdate(int[] Index)
		{
			// Nothing is queued while _Ignore is set, so a bulk caller must report its changes
			// itself, as AddRange does.
			if(_Ignore) return;
			if(Update != null) Update(Index);
		}//protected virtual void OnUpdate(int[] Index)
		#endregion
	}//public class ElementCollection : System.Collections.CollectionBase
	#endregion

}//namespace Teldalia.Document
