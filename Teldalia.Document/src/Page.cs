/*
 * A page of elements that renders itself to a bitmap and tracks selection and hit areas for those
 * elements. Elements are painted in index order, so higher indices lie on top. Draw also records
 * one click rectangle per element and the tab-joined texts of Phone, URL, EMail, HyperLink and
 * COWI elements, which Click and the link getters read later, so Draw must run before them.
 * Changes reported by Elements reach OnUpdate, which redraws unless Invalidate is set and then
 * raises Update. Selection is an array of element indices plus a current index that is kept inside
 * it or set to -1.
 */
namespace Teldalia.Document
    {
        using System;
        using System.Drawing;
        using Teldalia.Mobile;
        using System.Reflection;
        using System.Drawing.Imaging;
        
        
        /// <summary>
        /// The rendered image is cached in _Drawing. Size, OnUpdate and Drawing (when the cache is
        /// empty) call Draw, and Refresh clears the cache so the next Drawing read repaints.
        /// </summary>
        public class Page
        {
            
            private string _Key;
            
            /// <summary>
            /// These five fields hold the tab-joined element texts gathered by the last Draw. Each
            /// stays null until Draw first runs, so the string-array getters below need a prior
            /// Draw.
            /// </summary>
            private string _PhoneNumber;
            
            private string _Email;
            
            private string _URL;
            
            private string _HyperLink;
            
            private string _COWI;
             
            /// <summary>
            /// Last value given to TransparencyColor; _ImgAttr holds the same colour as its colour
            /// key.
            /// </summary>
            private Color _ColorKey;
             
            /// <summary>
            /// Cached result of the last synchronized Draw; null means the next Drawing read
            /// renders afresh.
            /// </summary>
            private Image _Drawing;
             
            /// <summary>
            /// Passed to every DrawImage call in Draw, so the colour key applies only to pictures,
            /// not to text or backgrounds.
            /// </summary>
            private ImageAttributes _ImgAttr;
             
            /// <summary>
            /// One rectangle per element, aligned with Elements by index as of the last Draw.
            /// Rectangle.Empty marks disabled and Image elements, which Click can never hit because
            /// an empty rectangle contains no point. Null until Draw first runs.
            /// </summary>
            private Rectangle[] _ClickRectangles;
             
            /// <summary>
            /// Pictures looked up by an Image element's Text when that text is not an existing file
            /// path.
            /// </summary>
            public ChartCollection Charts;
             
            /// <summary>
            /// Ordered elements; index 0 is painted first and so lies at the back.
            /// </summary>
            public ElementCollection Elements;
            
            /// <summary>
            /// Signature for Update; Index carries whatever indices ElementCollection reported.
            /// </summary>
            public delegate void UpdateHandler(int[] Index);
            
            /// <summary>
            /// Uses the default size of 240 by 268 pixels.
            /// </summary>
            public Page(string Key) : 
                    this(Key, new Size(240, 268))
            {
            }
            /// <summary>
            /// Results of the last CheckEnd, CheckHead and CheckWave scans: the index of the first
            /// matching element, or -1 when none matches. Read them through EndIndex, HeadIndex and
            /// WaveIndex, which rescan first.
            /// </summary>
            private int _End = 0;
             
            private int _Head = 0;
             
            private int _Wave = 0;
             
            /// <summary>
            /// Bit set of StatusFlag values behind IsVisible, IsEnabled and IsReadOnly; a new page
            /// has none of them set.
            /// </summary>
            private StatusFlag _Status = StatusFlag.Default;
             
            /// <summary>
            /// Bit set of PageFlag values; only Marked is used here.
            /// </summary>
            private PageFlag _Flag = PageFlag.None;
             
            private Size _Size = new Size(240, 268);
            
            /// <summary>
            /// Raised by OnUpdate after any redraw, so handlers that read Drawing see the new
            /// image.
            /// </summary>
            public event UpdateHandler Update;
             
            /// <summary>
            /// Index of the current element. The Select methods and RemoveFromSelections keep it
            /// inside the selection, or set it to -1 when nothing is selected. SelectNone,
            /// SelectAll and AddToSelections leave it as it is.
            /// </summary>
            private int _CurrentElementIndex = 0;
             
            /// <summary>
            /// Selected element indices in selection order. Methods replace this array instead of
            /// resizing it, and SelectedIndices hands out this same array.
            /// </summary>
            private int[] _SelectedIndices = new int[0];
            
            /// <summary>
            /// Public twin of Invalidate; writing this field directly skips the Elements.Ignore
            /// update that the property makes.
            /// </summary>
            public bool _Invalidate = false;
            
            public Page(string Key, Size Size)
            {
                // Construction fails with a plain Exception when Dir.Alishan returns true for the
                // code base of the executing assembly, before any field is set.
                if (Dir.Alishan(Assembly.GetExecutingAssembly().GetName().CodeBase))
                {
                    throw new Exception();
                }
                _Key = Key;
                _Size = Size;
                // Created before any TransparencyColor assignment, which writes its colour key.
                _ImgAttr = new ImageAttributes();
                Elements = new ElementCollection();
                Charts = new ChartCollection();
                // Routes every Elements.Update through OnUpdate, which keeps the page image in
                // step with element changes.
                Elements.Update += new Teldalia.Document.ElementCollection.UpdateHandler(Elements_Update);
            }
            
            /// <summary>
            /// OnUpdate also reads this property and skips Draw while it is true.
            /// </summary>
            public bool Invalidate
            {
                get
                {
                    return _Invalidate;
                }
                set
                {
                    _Invalidate = value;
                    // While Invalidate is set, element updates are held back; once it is cleared
                    // they redraw the page again.
                    Elements.Ignore = value;
                }
            }
            
            /// <summary>
            /// Each status property tests, sets or clears a single StatusFlag bit and leaves the
            /// others untouched; for example, IsVisible = false on IsEnabled|IsVisible (5) leaves
            /// IsEnabled (1).
            /// </summary>
            public bool IsVisible
            {
                get
                {
                    return (_Status & StatusFlag.IsVisible) == StatusFlag.IsVisible;
                }
                set
                {
                    if (value)
                    {
                        _Status |= StatusFlag.IsVisible;
                    }
                    else
                    {
                        _Status &= ~StatusFlag.IsVisible;
                    }
                }
            }
            
            public bool IsEnabled
            {
                get
                {
                    return (_Status & StatusFlag.IsEnabled) == StatusFlag.IsEnabled;
                }
                set
                {
                    if (value)
                    {
                        _Status |= StatusFlag.IsEnabled;
                    }
                    else
                    {
                        _Status &= ~StatusFlag.IsEnabled;
                    }
                }
            }
            
            /// <summary>
            /// Read-only blocks Key changes here and blocks removal from a PageCollection.
            /// </summary>
            public bool IsReadOnly
            {
                get
                {
                    return (_Status & StatusFlag.IsReadOnly) == StatusFlag.IsReadOnly;
                }
                set
                {
                    if (value)
                    {
                        _Status |= StatusFlag.IsReadOnly;
                    }
                    else
                    {
                        _Status &= ~StatusFlag.IsReadOnly;
                    }
                }
            }
            
            public bool Marked
            {
                get
                {
                    return (_Flag & PageFlag.Marked) == PageFlag.Marked;
                }
                set
                {
                    if (value)
                    {
                        _Flag |= PageFlag.Marked;
                    }
                    else
                    {
                        _Flag &= ~PageFlag.Marked;
                    }
                }
            }
            
            /// <summary>
            /// Returns the live array, not a copy. Select(int[]) stores its argument the same way,
            /// so changing either array changes the selection.
            /// </summary>
            public int[] SelectedIndices
            {
                get
                {
                    return _SelectedIndices;
                }
            }
            
            /// <summary>
            /// The setter takes any value without checking it against Elements.Count or the
            /// selection.
            /// </summary>
            public int CurrentElementIndex
            {
                get
                {
                    return _CurrentElementIndex;
                }
                set
                {
                    _CurrentElementIndex = value;
                }
            }
            
            /// <summary>
            /// The getter returns a new Element, not stored in Elements, whenever indexing Elements
            /// throws; the setter does not catch.
            /// </summary>
            public Element CurrentElement
            {
                get
                {
                    try
                    {
                        return Elements[_CurrentElementIndex];
                    }
                    catch
                    {
                        return new Element();
                    }
                }
                set
                {
                    Elements[_CurrentElementIndex] = value;
                }
            }
            
            /// <summary>
            /// IsEnd, IsHead and IsWave rescan Elements on every read and also refresh the cached
            /// index.
            /// </summary>
            public bool IsEnd
            {
                get
                {
                    return CheckEnd();
                }
            }
            
            public bool IsHead
            {
                get
                {
                    return CheckHead();
                }
            }
            
            public bool IsWave
            {
                get
                {
                    return CheckWave();
                }
            }
            
            /// <summary>
            /// Index of the first Head element, or -1 if there is none; rescans each time.
            /// </summary>
            public int HeadIndex
            {
                get
                {
                    CheckHead();
                    return _Head;
                }
            }
            
            public int EndIndex
            {
                get
                {
                    CheckEnd();
                    return _End;
                }
            }
            
            public int WaveIndex
            {
                get
                {
                    CheckWave();
                    return _Wave;
                }
            }
            
            /// <summary>
            /// Linear scan for the first Head; for types [Text, Head, Head] it stores 1 and returns
            /// true. CheckEnd and CheckWave do the same for End and Wave.
            /// </summary>
            private bool CheckHead()
            {
                for (int i = 0; i < Elements.Count; i++)
                {
                    if (Elements[i].Type == ElementType.Head)
                    {
                        _Head = i;
                        return true;
                    }
                }
                _Head = -1;
                return false;
            }
            
            private bool CheckEnd()
            {
                for (int i = 0; i < Elements.Count; i++)
                {
                    if (Elements[i].Type == ElementType.End)
                    {
                        _End = i;
                        return true;
                    }
                }
                _End = -1;
                return false;
            }
            
            private bool CheckWave()
            {
                for (int i = 0; i < Elements.Count; i++)
                {
                    if (Elements[i].Type == ElementType.Wave)
                    {
                        _Wave = i;
                        return true;
                    }
                }
                _Wave = -1;
                return false;
            }
            
            /// <summary>
            /// Used only by pictures of Image elements drawn after it is set; the page is not
            /// redrawn here.
            /// </summary>
            public Color TransparencyColor
            {
                get
                {
                    return _ColorKey;
                }
                set
                {
                    _ColorKey = value;
                    // Equal low and high values make exactly this one colour transparent.
                    _ImgAttr.SetColorKey(value, value);
                }
            }
            
            public Size Size
            {
                get
                {
                    return _Size;
                }
                set
                {
                    // Assigning an equal size does nothing; a different size redraws at once and
                    // replaces the cached image.
                    if (_Size.Equals(value))
                    {
                        return;
                    }
                    _Size = value;
                    Draw();
                }
            }
            
            public int Width
            {
                get
                {
                    return _Size.Width;
                }
            }
            
            public int Height
            {
                get
                {
                    return _Size.Height;
                }
            }
            
            public string Key
            {
                get
                {
                    return _Key;
                }
                set
                {
                    // Read-only pages reject key changes with an Exception whose message is
                    // IsReadOnly.
                    if (IsReadOnly)
                    {
                        throw new Exception("IsReadOnly");
                    }
                    _Key = value;
                }
            }
            
            /// <summary>
            /// Splits the texts that Draw joined with tabs, so a text that itself holds a tab
            /// yields extra entries. URL, EMail, HyperLink and COWI work the same way.
            /// </summary>
            public string[] PhoneNumber
            {
                get
                {
                    // Draw trims the joined string, so no matching elements gives an empty string
                    // and an empty array. Example: texts 123 and 456 become 123\t456\t, are
                    // trimmed to 123\t456 and split into two items.
                    if (_PhoneNumber == "")
                    {
                        return new string[0];
                    }
                    else
                    {
                        return _PhoneNumber.Split('\t');
                    }
                }
            }
            
            public string[] URL
            {
                get
                {
                    if (_URL == "")
                    {
                        return new string[0];
                    }
                    else
                    {
                        return _URL.Split('\t');
                    }
                }
            }
            
            public string[] EMail
            {
                get
                {
                    if (_Email == "")
                    {
                        return new string[0];
                    }
                    else
                    {
                        return _Email.Split('\t');
                    }
                }
            }
            
            public string[] HyperLink
            {
                get
                {
                    if (_HyperLink == "")
                    {
                        return new string[0];
                    }
                    else
                    {
                        return _HyperLink.Split('\t');
                    }
                }
            }
            
            public string[] COWI
            {
                get
                {
                    if (_COWI == "")
                    {
                        return new string[0];
                    }
                    else
                    {
                        return _COWI.Split('\t');
                    }
                }
            }
            
            /// <summary>
            /// Draws only when no image is cached, so after element changes made while Invalidate
            /// was set it returns the earlier image until Refresh or Draw runs.
            /// </summary>
            public Image Drawing
            {
                get
                {
                    return _Drawing == null ? Draw() : _Drawing;
                }
            }
            
            /// <summary>
            /// Snapshot: a new array of the current element references, unaffected by later Add or
            /// Remove on Elements.
            /// </summary>
            public Element[] ItemArray
            {
                get
                {
                    Element[] _Elements = new Element[Elements.Count];
                    Elements.CopyTo(_Elements, 0);
                    return _Elements;
                }
            }
            
            /// <summary>
            /// Moves the element to index 0, which is painted first and so lies at the back.
            /// </summary>
            public void SendToBack(Element element)
            {
                int i = Elements.IndexOf(element);
                // Returns when the element is absent (-1) or already at index 0.
                if (i < 1)
                {
                    return;
                }
                // Ignore is true only around RemoveAt, so the Insert is the only step that runs
                // with it cleared.
                Elements.Ignore = true;
                Elements.RemoveAt(i);
                Elements.Ignore = false;
                Elements.Insert(0, element);
                // The move shifts indices (moving index 3 to the back turns 0..2 into 1..3), so
                // the selection is replaced by the moved element alone.
                _CurrentElementIndex = 0;
                Select(_CurrentElementIndex);
            }
            
            /// <summary>
            /// Moves the element to the last index, which is painted last and found first by Click
            /// and Touch.
            /// </summary>
            public void BringToFront(Element element)
            {
                int i = Elements.IndexOf(element);
                if (i < 0 || i == Elements.Count - 1)
                {
                    return;
                }
                Elements.Ignore = true;
                Elements.RemoveAt(i);
                Elements.Ignore = false;
                // Add returns the new last index, which becomes both the current element and the
                // only selection.
                _CurrentElementIndex = Elements.Add(element);
                Select(_CurrentElementIndex);
            }
            
            /// <summary>
            /// Appends Index unless it is already present; neither the current element nor
            /// Elements.Count is checked.
            /// </summary>
            public void AddToSelections(int Index)
            {
                if (IsSelectedIndice(Index))
                {
                    return;
                }
                // A new array one element longer replaces the old one, so arrays handed out
                // earlier keep the old selection.
                int[] _Selections = new int[_SelectedIndices.Length + 1];
                _SelectedIndices.CopyTo(_Selections, 0);
                _Selections[_SelectedIndices.Length] = Index;
                _SelectedIndices = _Selections;
            }
            
            /// <summary>
            /// ArrayList.Remove compares boxed ints by value and removes only the first match.
            /// </summary>
            public void RemoveFromSelections(int Index)
            {
                System.Collections.ArrayList _Selections = new System.Collections.ArrayList();
                _Selections.AddRange(_SelectedIndices);
                _Selections.Remove(Index);
                _SelectedIndices = new int[_Selections.Count];
                _Selections.CopyTo(_SelectedIndices, 0);
                // If the current element was the one removed, it moves to the first remaining
                // index or to -1; with selection [2, 5] and current 2, removing 2 leaves [5] with
                // current 5.
                if (IsSelectedIndice(_CurrentElementIndex) == false)
                {
                    if (_SelectedIndices.Length > 0)
                    {
                        _CurrentElementIndex = _SelectedIndices[0];
                    }
                    else
                    {
                        _CurrentElementIndex = -1;
                    }
                }
            }
            
            /// <summary>
            /// Selects every index from 0 to Count - 1 in order; the current element index is not
            /// changed.
            /// </summary>
            public void SelectAll()
            {
                _SelectedIndices = new int[Elements.Count];
                for (int i = 0; i < _SelectedIndices.Length; i++)
                {
                    _SelectedIndices[i] = i;
                }
            }
            
            /// <summary>
            /// Clears the selection but leaves the current element index as it was.
            /// </summary>
            public void SelectNone()
            {
                _SelectedIndices = new int[0];
            }
            
            /// <summary>
            /// Selects every element whose Rectangle overlaps Range, then sets the current element
            /// as Select(int[]) does.
            /// </summary>
            public void Select(Rectangle Range)
            {
                System.Collections.ArrayList _Selections = new System.Collections.ArrayList();
                for (int i = 0; i < Elements.Count; i++)
                {
                    Rectangle _Rectangle = Elements[i].Rectangle;
                    // IntersectsWith uses strict comparisons, so rectangles that only share an
                    // edge do not count.
                    if (_Rectangle.IntersectsWith(Range))
                    {
                        _Selections.Add(i);
                    }
                }
                int[] Indices = new int[_Selections.Count];
                _Selections.CopyTo(Indices, 0);
                Select(Indices);
            }
            
            /// <summary>
            /// Makes Selection the only selected index.
            /// </summary>
            public void Select(int Selection)
            {
                int[] Selections = new int[1];
                Selections[0] = Selection;
                Select(Selections);
            }
            
            /// <summary>
            /// Keeps the current element if it is still selected; otherwise moves it to the first
            /// selected index, or to -1 for an empty array.
            /// </summary>
            public void Select(int[] Selections)
            {
                _SelectedIndices = Selections;
                if (IsSelectedIndice(_CurrentElementIndex) == false)
                {
                    _CurrentElementIndex = SelectedIndices.Length > 0 ? SelectedIndices[0] : -1;
                }
            }
            
            /// <summary>
            /// Linear search through the selection.
            /// </summary>
            public bool IsSelectedIndice(int Index)
            {
                for (int i = 0; i < _SelectedIndices.Length; i++)
                {
                    if (Index == _SelectedIndices[i])
                    {
                        return true;
                    }
                }
                return false;
            }
            
            /// <summary>
            /// Only drops the cached image, and the next Drawing read renders a new one. Click
            /// areas and link texts stay as the last Draw left them.
            /// </summary>
            public void Refresh()
            {
                _Drawing = null;
            }
            
            /// <summary>
            /// Returns the index, as of the last Draw, of the element whose click rectangle holds
            /// the point, or -1. Needs a prior Draw because _ClickRectangles is null until then.
            /// </summary>
            public int Click(int X, int Y)
            {
                // Front to back, so the topmost (last drawn) element under the point wins.
                for (int i = _ClickRectangles.Length - 1; i > -1; i--)
                {
                    if (_ClickRectangles[i].Contains(X, Y))
                    {
                        return i;
                    }
                }
                return -1;
            }
            
            /// <summary>
            /// Same hit test as the three-argument overload, with the element index discarded.
            /// </summary>
            public CursorPosition Touch(int X, int Y)
            {
                int dummy = 0;
                return Touch(X, Y, out dummy);
            }
            
            /// <summary>
            /// Tests live element geometry rather than the last Draw, from the topmost element
            /// down, and reports the first hit. Selected elements are tested on their corner
            /// handles and Frame, unselected ones on their Rectangle. A point inside a selected
            /// element's Rectangle but outside its Frame and corners therefore passes on to
            /// elements below. Index names the hit element, or is -1 with Outer.
            /// </summary>
            public CursorPosition Touch(int X, int Y, out int Index)
            {
                for (int i = Elements.Count - 1; i > -1; i--)
                {
                    // Assigned before each test, so it already names the element when a return
                    // happens.
                    Index = i;
                    if (IsSelectedIndice(i))
                    {
                        Rectangle[] Corners = Elements[i].Corners;
                        for (int j = 0; (j < Corners.Length); j++)
                        {
                            if (Corners[j].Contains(X, Y))
                            {
                                // Corner j maps to the CursorPosition with value j, so Corners
                                // must list the handles in the enum's order, starting with
                                // TopLeft.
                                return (CursorPosition)j;
                            }
                        }
                        if (Elements[i].Frame.Contains(X, Y))
                        {
                            return CursorPosition.Inner;
                        }
                    }
                    else
                    {
                        if (Elements[i].Rectangle.Contains(X, Y))
                        {
                            return CursorPosition.Inner;
                        }
                    }
                }
                Index = -1;
                return CursorPosition.Outer;
            }
            
            /// <summary>
            /// Renders at the page's own size and caches the result.
            /// </summary>
            public Image Draw()
            {
                return Draw(_Size, true);
            }
            
            /// <summary>
            /// Renders at the given size and still caches the result, so Drawing may then differ
            /// from Size.
            /// </summary>
            public Image Draw(Size Size)
            {
                return Draw(Size, true);
            }
            
            /// <summary>
            /// Paints every element in index order onto a new bitmap of the given size, filled
            /// first with SystemColors.Control. Along the way it rebuilds _ClickRectangles and the
            /// tab-joined link texts, which reflect this call whatever synchronize is. synchronize
            /// decides only whether the image also becomes the cached Drawing.
            /// </summary>
            public Image Draw(Size Size, bool synchronize)
            {
                // Reset before the loop so texts from an earlier Draw do not carry over.
                _PhoneNumber = "";
                _URL = "";
                _Email = "";
                _HyperLink = "";
                _COWI = "";
                // Sized to the current element count, so Click indices match this draw.
                _ClickRectangles = new Rectangle[Elements.Count];
                // Holds an Image element's box from the first switch for use by the second.
                Rectangle TempRectangle = Rectangle.Empty;
                Image _Image = new Bitmap(Size.Width, Size.Height);
                // One brush is reused for every fill and text, with its colour set before each
                // use.
                SolidBrush _Brush = new SolidBrush(Color.Empty);
                Graphics _Graphics = Graphics.FromImage(_Image);
                try
                {
                    _Graphics.Clear(SystemColors.Control);
                    for (int i = 0; i < Elements.Count; i++)
                    {
                        switch (Elements[i].Type)
                        {
                            // Link types get a click area only when enabled, taken from Vertical
                            // or Horizontal according to IsVertical. Their text is collected
                            // whether or not they are enabled or visible.
                            case ElementType.Phone:
                                _ClickRectangles[i] = Elements[i].IsEnabled ? (Elements[i].IsVertical ? Elements[i].Vertical : Elements[i].Horizontal) : Rectangle.Empty;
                                _PhoneNumber += Elements[i].Text + "\t";
                                break;
                            case ElementType.URL:
                                _ClickRectangles[i] = Elements[i].IsEnabled ? (Elements[i].IsVertical ? Elements[i].Vertical : Elements[i].Horizontal) : Rectangle.Empty;
                                _URL += Elements[i].Text + "\t";
                                break;
                            case ElementType.EMail:
                                _ClickRectangles[i] = Elements[i].IsEnabled ? (Elements[i].IsVertical ? Elements[i].Vertical : Elements[i].Horizontal) : Rectangle.Empty;
                                _Email += Elements[i].Text + "\t";
                                break;
                            case ElementType.HyperLink:
                                _ClickRectangles[i] = Elements[i].IsEnabled ? (Elements[i].IsVertical ? Elements[i].Vertical : Elements[i].Horizontal) : Rectangle.Empty;
                                _HyperLink += Elements[i].Text + "\t";
                                break;
                            case ElementType.COWI:
                                _ClickRectangles[i] = Elements[i].IsEnabled ? (Elements[i].IsVertical ? Elements[i].Vertical : Elements[i].Horizontal) : Rectangle.Empty;
                                _COWI += Elements[i].Text + "\t";
                                break;
                            // Image elements are never clickable; only their box is kept for
                            // painting.
                            case ElementType.Image:
                                _ClickRectangles[i] = Rectangle.Empty;
                                TempRectangle = Elements[i].IsVertical ? Elements[i].Vertical : Elements[i].Horizontal;
                                break;
                            default:
                                // Any other type, Text included, is clickable when enabled but
                                // adds no link text.
                                _ClickRectangles[i] = Elements[i].IsEnabled ? (Elements[i].IsVertical ? Elements[i].Vertical : Elements[i].Horizontal) : Rectangle.Empty;
                                break;
                        }
                        // Visibility affects painting only; the click areas and texts above are
                        // recorded for hidden elements too.
                        if (Elements[i].IsVisible)
                        {
                            switch (Elements[i].Type)
                            {
                                case ElementType.Image:
                                    System.Drawing.Image _drawing;
                                    // Text names either an existing file, read fully into memory,
                                    // or a key into Charts.
                                    if (System.IO.File.Exists(Elements[i].Text))
                                    {
                                        _drawing = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(Elements[i].Text)));
                                    }
                                    else
                                    {
                                        _drawing = Charts[Elements[i].Text].Drawing;
                                    }
                                    // Format holds the mode as a number: blank gives Normal (0)
                                    // and 1 gives StretchImage. Text that is not a number makes
                                    // Convert.ToInt32 throw.
                                    switch ((ImageSizeMode)(Elements[i].Format.Trim() == "" ? 0 : System.Convert.ToInt32(Elements[i].Format)))
                                    {
                                        // Scales the whole picture to fill the box.
                                        case ImageSizeMode.StretchImage:
                                            _Graphics.DrawImage(_drawing, TempRectangle, 0, 0, _drawing.Width, _drawing.Height, System.Drawing.GraphicsUnit.Pixel, _ImgAttr);
                                            break;
                                        case ImageSizeMode.CenterImage:
                                            // Cuts a box-sized part from the centre of the picture
                                            // without scaling. A 100 by 80 picture in a 60 by 40
                                            // box starts at (20, 20); a box larger than the
                                            // picture gives a negative start.
                                            _Graphics.DrawImage(_drawing, TempRectangle, (_drawing.Width - TempRectangle.Width) / 2, (_drawing.Height - TempRectangle.Height) / 2, TempRectangle.Width, TempRectangle.Height, System.Drawing.GraphicsUnit.Pixel, _ImgAttr);
                                            break;
                                        case ImageSizeMode.AutoSize:
                                            // Resizes the element itself to the picture's size at
                                            // the same position, so drawing changes the element's
                                            // Rectangle.
                                            TempRectangle = Elements[i].Rectangle = new Rectangle(TempRectangle.X, TempRectangle.Y, _drawing.Width, _drawing.Height);
                                            _Graphics.DrawImage(_drawing, TempRectangle, 0, 0, _drawing.Width, _drawing.Height, System.Drawing.GraphicsUnit.Pixel, _ImgAttr);
                                            break;
                                        default:
                                            // Normal and any unlisted value copy the top-left part
                                            // of the picture at 1:1 size into the box.
                                            _Graphics.DrawImage(_drawing, TempRectangle, 0, 0, TempRectangle.Width, TempRectangle.Height, System.Drawing.GraphicsUnit.Pixel, _ImgAttr);
                                            break;
                                    }
                                    // A picture read from its file belongs to this draw alone.
                                    if (System.IO.File.Exists(Elements[i].Text)) _drawing.Dispose();
                                    break;
                                default:
                                    // Non-image elements are painted only when they have a click
                                    // area, so disabled ones are not drawn.
                                    if (_ClickRectangles[i].IsEmpty == false)
                                    {
                                        // Color.Empty means no background fill.
                                        if (Elements[i].BackColor != Color.Empty)
                                        {
                                            _Brush.Color = Elements[i].BackColor;
                                            _Graphics.FillRectangle(_Brush, _ClickRectangles[i]);
                                        }
                                        _Brush.Color = Elements[i].ForeColor;
                                        // The text wraps inside the click rectangle using the
                                        // element's font and fore colour.
                                        _Graphics.DrawString(Elements[i].Text, Elements[i].Font, _Brush, _ClickRectangles[i]);
                                    }
                                    break;
                            }
                        }
                    }
                }
                finally
                {
                    // Graphics is released even when painting throws; the exception then leaves
                    // the method without caching or returning an image.
                    if (_Graphics != null)
                    {
                        _Graphics.Dispose();
                    }
                }
                // Trim removes the final tab each text left behind, along with any leading or
                // trailing whitespace of the first and last texts.
                _PhoneNumber = _PhoneNumber.Trim();
                _URL = _URL.Trim();
                _Email = _Email.Trim();
                _COWI = _COWI.Trim();
                _HyperLink = _HyperLink.Trim();
                // Only a synchronized draw replaces the cached image that Drawing returns.
                if (synchronize)
                {
                    _Drawing = _Image;
                }
                return _Image;
            }
            
            /// <summary>
            /// Delegates to Elements, whose ToString is defined there.
            /// </summary>
            public override string ToString()
            {
                return Elements.ToString();
            }
            
            /// <summary>
            /// Redraws first unless Invalidate is set, then raises Update with the indices
            /// received, so subscribers see a current Drawing.
            /// </summary>
            protected virtual void OnUpdate(int[] Index)
            {
                if (Invalidate == false)
                {
                    Draw();
                }
                if (Update != null)
                {
                    Update(Index);
                }
            }
            
            /// <summary>
            /// Forwards Elements.Update to OnUpdate, so subclasses that override OnUpdate see
            /// element changes.
            /// </summary>
            private void Elements_Update(int[] Index)
            {
                OnUpdate(Index);
            }
        }
    }
