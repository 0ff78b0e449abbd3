namespace Teldalia.Document
{
	using System;
	using System.IO;
	using System.Drawing;

	#region public struct Chart
	/// <summary>
	/// A named image source. Data holds bytes, a path or an Image, as Type says.
	/// </summary>
	public struct Chart
	{
		public string		Name;
		public ChartType	Type;
		public object		Data;

		#region 初始化数据 public Chart(string Name) ; public Chart(string Name, byte[] BinaryData)
		public Chart(string Name)
		{
			this.Name	= Name;
			this.Type	= ChartType.None;
			this.Data	= null;
		}//public Chart(string Name)

		/// <summary>
		/// This constructor is not used by Reader.Open, which builds with a name and then calls
		/// SetValue.
		/// </summary>
		public Chart(string Name, byte[] BinaryData)
		{
			this.Name	= Name;
			this.Type	= ChartType.Binary;
			this.Data	= BinaryData;
		}//public Chart(string Name, byte[] BinaryData)
		#endregion

		public Chart(string Name, string FileName)
		{
			this.Name	= Name;
			this.Type	= ChartType.FileName;
			this.Data	= FileName;
		}//public Chart(string Name, string FileName)

		public Chart(string Name, Image image)
		{
			this.Name	= Name;
			this.Type	= ChartType.Image;
			this.Data	= image;
		}//public Chart(string Name, Image image)

		public void SetValue(ChartType type, object data)
		{
			Type	= type;
			Data	= data;
		}//public void SetValue(ChartType type, object data)

		#region 取得图象 public Image Drawing ; public static Image InvalidDrawing
		/// <summary>
		/// A new Image is created on every read, except for the Image type, and is owned by the
		/// caller.
		/// </summary>
		public Image Drawing
		{
			get
			{
				Image img;
				switch(Type)
				{
					case ChartType.Binary:
						// The bitmap reads its stream for as long as it lives, so the stream stays
						// open with it.
						MemoryStream MS = new MemoryStream( (byte[])Data);
						try
						{
							img = new Bitmap(MS);
						}
						catch 
						{
							// Bytes that cannot be decoded give a blank 240x268 bitmap instead
							// of throwing.
							img = new Bitmap(240, 268);
						}
						break;

					case ChartType.FileName:
						string FileName = ((string)Data);
						if(File.Exists(FileName))
						{
							img = new Bitmap(FileName);
						}
						else
						{
							img = InvalidDrawing;
						}
						break;

					case ChartType.Image:
						img = (Image)Data;
						break;

					default:
						img = InvalidDrawing;
						break;
				}
				return img;
			}//get
		}//public Image Drawing

		/// <summary>
		/// A 16x16 red box with a cross, returned for a missing file or for the None type.
		/// </summary>
		public static Image InvalidDrawing
		{
			get
			{
				Image Img = new Bitmap(16, 16);
				using(Graphics Graph = Graphics.FromImage(Img))
				using(Pen RedPen = new Pen(Color.Red))
				{
					Graph.DrawRectangle(RedPen, 0, 0, 16, 16);
					Graph.DrawLine(RedPen, 0, 0, 16, 16);
					Graph.DrawLine(RedPen, 16, 0, 0, 16);
				}
				return Img;
			}//get
		}//public static Image InvalidDrawing
		#endregion
	}//public struct Chart
	#endregion

	#region public class ChartCollection : System.Collections.CollectionBase
	public class ChartCollection : System.Collections.CollectionBase
	{
		#region public class ChartCollection
		public ChartCollection() {}
		#endregion

		public Chart this[int index]
		{
			get { return (Chart)List[index]; }
			set { List[index] = value; }
		}//public Chart this[int index]
		
		public Chart this[string Key]
		{
			get { return (Chart)List[IndexOf(Key)]; }
			set { List[IndexOf(Key)] = value; }
		}//public Chart this[string Key]
		
		public int Add(Chart chart)
		{
			return List.Add(chart);
		}//public int Add(Chart chart)

		public void Insert(int index, Chart chart)
		{
			List.Insert(index, chart);
		}//public void Insert(int index, Chart chart)

		public void Remove(Chart chart)
		{
			List.Remove(chart);
		}//public void Remove(Chart chart)

		public bool Contains(Chart chart)
		{
			return List.Contains( chart );
		}//public bool Contains(Chart chart)

		public int IndexOf(string Key)
		{
			return IndexOf(Key, 0);
		}//public int IndexOf(string Key)

		public int IndexOf(string Key, int index)
		{
			for(int i = index; i < List.Count; i ++)
			{
				if(Key == ((Chart)List[i]).Name)
				{
					return i;
				}
			}
			return -1;
		}//public int IndexOf(string Key, int index)

		public int IndexOf(Chart chart)
		{
			return List.IndexOf( chart );
		}//public int IndexOf(Chart chart)

		public void CopyTo(Chart[] array, int index)
		{
			List.CopyTo(array, index);
		}//public void CopyTo(Chart[] array, int index)

		/// <summary>
		/// Names must be unique, as with element keys.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			if(IndexOf(((Chart)value).Name) == -1)
			{
				base.OnInsert(index, value);
			}
			else
			{
				throw new Exception("DuplicateNameException: " + ((Chart)value).Name);
			}
		}//protected override void OnInsert(int index, object value)

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			string NewName = ((Chart)newValue).Name;
			int i = (((Chart)oldValue).Name == NewName) ? index : IndexOf(NewName);
			if(i == -1 || i == index)
			{
				base.OnSet(index, oldValue, newValue);
			}
			else
			{
				throw new Exception("DuplicateNameException: " + NewName);
			}
		}//protected override void OnSet(int index, object oldValue, object newValue)
	}//public class ChartCollection : System.Collections.CollectionBase
	#endregion
}//namespace Teldalia.Document
