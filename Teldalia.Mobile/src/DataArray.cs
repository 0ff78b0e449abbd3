using System;
using System.IO;
using System.Data;
using System.Security;
using System.Text;

namespace Teldalia.Mobile
{
	#region 類別說明
	/*
	 * 用途:將資料儲存為 Array 格式
	*/
	#endregion
	
	/// <summary>
	/// DataArray 的摘要說明。
	/// </summary>
	public class DataArray
	{
		private	string[] _ONE;
		private	string[] _TWO;
		private string[] _THREE;
		private string[] _Sort;
		private int[] _Index;
		private int[] _ImageIndexs;
		private Encoding _Encoding = Encoding.Default;
		private char _Separator = '\t';
		public string Name;

		public DataArray()
		{
			if (Dir.Alishan(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase))  throw new Exception();		
			InitializeArray(0);
		}

		public DataArray(string Name)
		{
			if (Dir.Alishan(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase))  throw new Exception();
			this.Name = Name;
			InitializeArray(0);
		}
		
		public DataArray(string[] One, string[] Two, string[] Three, int[] Images)
		{
			if (Dir.Alishan(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase))  throw new Exception();
			SetValue(One, Two, Three, Images);
		}

		#region 屬性
		/// <summary>
		/// 取得或設定資料檔的分隔符號
		/// </summary>
		public char Separator
		{
			get{return _Separator;}
			set{_Separator = value;}
		}
			
		/// <summary>
		/// 檔案編碼的方式
		/// </summary>
		public Encoding Encode
		{
			get{return _Encoding;}
			set{_Encoding = value;}
		}

		/// <summary>
		/// 取得或設定位圖陣列
		/// </summary>
		public int[] ImageIndex
		{
			get{return _ImageIndexs;}
			set{_ImageIndexs = value;}
		}

		/// <summary>
		/// 取得或設定ONE陣列
		/// </summary>
		public string[] ONE
		{
			get{return _ONE;}
			set{_ONE = value;}
		}

		/// <summary>
		/// 取得或設定 TWO 陣列
		/// </summary>
		public string[] TWO
		{
			get{return _TWO;}
			set{_TWO = value;}
		}

		/// <summary>
		/// 取得或設定 THREE 陣列
		/// </summary>
		public string[] THREE
		{
			get{return _THREE;}
			set{_THREE = value;}
		}

		/// <summary>
		/// 陣列的長度
		/// </summary>
		public int Count
		{
			get{return _Index.Length;}
		}
		#endregion 屬性

		#region 取值的方式
		/// <summary>
		/// 取得指定位置的資料
		/// </summary>
		/// <param name="Index">配置陣列的編號</param>
		/// <param name="One">ONE數值</param>
		/// <param name="Two">TWO數值</param>
		/// <param name="Three">THREE數值</param>
		/// <param name="ImageIndex">AND圖示編號</param>
		public void GetValue(int Index, ref string One, ref string Two, ref string Three, ref int ImageIndex)
		{
			// Index is a sorted position, not a raw slot. After Sort, position 0 is the smallest
			// entry.
			int x = _Index[Index];
			One = _ONE[x];
			Two = _TWO[x];
			Three = _THREE[x];
			ImageIndex = _ImageIndexs[x];
		}

		/// <summary>
		/// 以陣列目標與關鍵字進行搜尋(只要開頭相同即可)
		/// </summary>
		/// <param name="Target">1:ONE,2:TWO,3:THREE</param>
		/// <param name="SearchKey">搜尋值</param>
		/// <returns>配置陣列的編號(如果找不到, 則傳回-1)</returns>
		public int SearchLike(int Target, string SearchKey)
		{
			int Result = -1;
			string[] Array;
			switch (Target)
			{
				case 1 :
					Array = _ONE;
					break;
				case 2 :
					Array = _TWO;
					break;
				case 3 :
					Array = _THREE;
					break;
				default :
					Array = new string[0];
					break;
			}

			// The match ignores case and returns the raw slot, not the sorted position, so the
			// result cannot be passed directly to GetValue after Sort.
			SearchKey = SearchKey.ToLower();

			for (int i = 0; i < Array.Length; i ++)
			{
				// A null entry, left by a skipped field or line, matches nothing.
				if (Array[i] != null && Array[i].ToLower().StartsWith(SearchKey))
				{
					Result = i;
					break;
				}
			}

			return Result;
		}

		/// <summary>
		/// 以陣列目標與關鍵字進行搜尋
		/// </summary>
		/// <param name="Target">1:ONE,2:TWO,3:THREE</param>
		/// <param name="SearchKey">搜尋值</param>
		/// <returns>配置陣列的編號(如果找不到, 則傳回-1)</returns>
		public int Search(int Target, string SearchKey)
		{
			int Result = -1;
			string[] Array;
			switch (Target)
			{
				case 1 :
					Array = _ONE;
					break;
				case 2 :
					Array = _TWO;
					break;
				case 3 :
					Array = _THREE;
					break;
				default :
					Array = new string[0];
					break;
			}

			SearchKey = SearchKey.ToLower();

			// Returns the first exact match, ignoring case, or -1. An unknown Target searches
			// nothing.
			for (int i = 0; i < Array.Length; i ++)
			{
				if (Array[i] != null && Array[i].ToLower() == SearchKey)
				{
					Result = i;
					break;
				}
			}

			return Result;
		}
		#endregion 取值的方式


		#region 設定靜態之資料陣列
		private void InitializeArray(int Length)
		{
			_Sort = new string[Length];
			_ONE = new string[Length];
			_TWO = new string[Length];
			_THREE = new string[Length];
			_Index = new int[Length];
			_ImageIndexs = new int[Length];
			for(int i = 0; i < Length; i ++)
				_Index[i] = i;
		}

		/// <summary>
		/// 排序檔案, 並將結果存入 Index 之中.
		/// </summary>
		/// <param name="SortKey">排序通道 0: One, 1: Two, 2: Three</param>
		public void Sort(int SortKey)
		{
			// Resets the permutation, so each sort starts from the natural order and not from the
			// previous sort.
			for(int i = 0; i < _Index.Length; i ++)
				_Index[i] = i;

			switch (SortKey)
			{
				case 0 :
					// Copying keeps _ONE, _TWO and _THREE in their original order. Only the keys
					// in _Sort are reordered together with _Index. The copy needs _Sort to be at
					// least as long as the source.
					_ONE.CopyTo(_Sort, 0); 
					break;
				case 1 :
					_TWO.CopyTo(_Sort, 0); 
					break;
				case 2 :
					_THREE.CopyTo(_Sort, 0); 
					// Any other key leaves _Sort as it was, so the permutation follows the
					// previous sort keys.
					break;
			}

			// Sorts the keys and carries _Index with them. For example, keys "b", "a", "c" give
			// _Index 1, 0, 2.
			System.Array.Sort(_Sort, _Index);
		}


		/// <summary>
		/// 設定檔案陣列
		/// </summary>
		/// <param name="One">第一層陣列</param>
		/// <param name="Two">第二層陣列</param>
		/// <param name="Three">第三層陣列</param>
		/// <param name="Images">顯示的陣列</param>
		public void SetValue(string[] One, string[] Two, string[] Three, int[] Images)
		{
			// Stores the caller's arrays by reference; _Index and _Sort take their length, in the
			// natural order.
			_ONE = One;
			_TWO = Two;
			_THREE = Three;
			_ImageIndexs = Images;
			_Sort = new string[One.Length];
			_Index = new int[One.Length];
			for(int i = 0; i < One.Length; i ++)
				_Index[i] = i;
		}


		/// <summary>
		/// 直接將資料庫設定至陣列
		/// </summary>
		/// <param name="Data">來源資料陣列</param>
		public void SetValue(DataRow[] Data)
		{
			// The image column is skipped, so every image index stays 0.
			SetValue(Data, 0,1,2,-1);
		}

		/// <summary>
		/// 直接將資料庫設定至陣列
		/// </summary>
		/// <param name="IndexOne">存至ONE陣列的欄位位置(-1為不存)</param>
		/// <param name="IndexTwo">存至TWO陣列的欄位位置(-1為不存)</param>
		/// <param name="IndexThree">存至THREE陣列的欄位位置(-1為不存)</param>
		/// <param name="IndexImage">存至IMAGE陣列的欄位位置(-1為不存)</param>
		public void SetValue(DataRow[] Data, int IndexOne, int IndexTwo, int IndexThree, int IndexImage)
		{
			InitializeArray(Data.Length);
			if (Data.Length == 0) return;

			// The column count comes from the first row only, so every row is assumed to have the
			// same shape.
			int Len = Data[0].ItemArray.Length;
			for (int i = 0; i < Data.Length; i ++)
			{
				if (IndexOne >= 0 && IndexOne < Len)  _ONE[i] = Data[i][IndexOne].ToString();
				if (IndexTwo >= 0 && IndexTwo < Len)  _TWO[i] = Data[i][IndexTwo].ToString();
				if (IndexThree >= 0 && IndexThree < Len)  _THREE[i] = Data[i][IndexThree].ToString();
				// A direct cast that throws unless the cell is a boxed int.
				if (IndexImage >= 0 && IndexImage < Len)  _ImageIndexs[i] = (int)Data[i][IndexImage];
			}
		}

		/// <summary>
		/// 將已讀取至陣列中之資料拆分存入資料陣列
		/// </summary>
		/// <param name="Array">陣列值</param>
		/// <param name="Separator">拆分字元</param>
		public void SetValue(string[] Array, char Separator)
		{
			// By default the image index is field 3.
			SetValue(Array, Separator, 0,1,2,3);
		}

		/// <summary>
		/// 將已讀取至陣列中之資料拆分存入資料陣列
		/// </summary>
		/// <param name="Array">陣列值</param>
		/// <param name="Separator">拆分字元</param>
		/// <param name="IndexOne">存至ONE陣列的欄位位置(-1為不存)</param>
		/// <param name="IndexTwo">存至TWO陣列的欄位位置(-1為不存)</param>
		/// <param name="IndexThree">存至THREE陣列的欄位位置(-1為不存)</param>
		/// <param name="IndexImage">存至IMAGE陣列的欄位位置(-1為不存)</param>
		public void SetValue(string[] Array, char Separator, int IndexOne, int IndexTwo, int IndexThree, int IndexImage)
		{
			InitializeArray(Array.Length);
			for (int i = 0; i < Array.Length; i ++)
			{
				// Blank lines keep their slot with null strings, so positions stay aligned with
				// the line numbers.
				if (Array[i] == "") continue;
				string[] Lines = Array[i].Split(Separator);
				if (IndexOne >= 0 && IndexOne < Lines.Length) _ONE[i] = Lines[IndexOne];
				if (IndexTwo >= 0 && IndexTwo < Lines.Length) _TWO[i] = Lines[IndexTwo];
				if (IndexThree >= 0 && IndexThree < Lines.Length) _THREE[i] = Lines[IndexThree];
				// Throws on a non-numeric field, which stops the rest of the load.
				if (IndexImage >= 0 && IndexImage < Lines.Length) _ImageIndexs[i] = Convert.ToInt32(Lines[IndexImage]);
			}
		}

		/// <summary>
		/// 將已讀取至陣列中之資料不拆分存入 One 陣列內
		/// </summary>
		/// <param name="Files">陣列值</param>
		public void SetValue(string[] Files)
		{
			InitializeArray(Files.Length);
			for (int i = 0; i < Files.Length; i ++)
			{
				// InitializeArray has already filled the identity permutation, so this repeats it.
				_Index[i] = i;
				_THREE[i] = Files[i];
				_ONE[i] = Path.GetFileNameWithoutExtension(Files[i]);
				_TWO[i] = Path.GetExtension(Files[i]);
			}
		}



		/// <summary>
		/// 設定檔案之位置陣列值
		/// </summary>
		/// <param name="FileName">檔名</param>
		/// <param name="Separator">分隔符號</param>
		/// <param name="Encode">檔案編碼方式</param>
		/// <param name="IndexOne">存至 ONE 陣列的欄位位置(-1為不存)</param>
		/// <param name="IndexTwo">存至 TWO 陣列的欄位位置(-1為不存)</param>
		/// <param name="IndexThree">存至 THREE 陣列的欄位位置(-1為不存)</param>
		/// <param name="IndexImage">存至 IMAGE 陣列的欄位位置(-1為不存)</param>
		public void SetValue(string FileName, char Separator, Encoding Encode, int IndexOne, int IndexTwo, int IndexThree, int IndexImage)
		{
			StreamReader SR = new StreamReader(FileName, Encode);
			// Trims first, so a trailing newline does not add an empty last line. Carriage returns
			// are removed so that CRLF and LF files split the same way.
			string[] Array = SR.ReadToEnd().Trim().Replace("\r","").Split('\n');
			SR.Close();
			SetValue(Array , Separator, IndexOne, IndexTwo, IndexThree, IndexImage);
		}
		/// <summary>
		/// 設定檔案之完整陣列值
		/// </summary>
		/// <param name="FileName">檔案名稱</param>
		/// <param name="Separator">分隔字元</param>
		/// <param name="Encode">檔案編碼方式</param>
		public void SetValue(string FileName, char Separator, Encoding Encode)
		{
			if(File.Exists(FileName))
			{
				StreamReader SR = new StreamReader(FileName, Encode);
				// Unlike the overload above, this does not trim, so a trailing newline produces
				// one blank entry that is skipped but still counted.
				string[] Array = SR.ReadToEnd().Replace("\r","").Split('\n');
				SR.Close();
				SetValue(Array , Separator);
			}
			else
				InitializeArray(0);
		}

		/// <summary>
		/// 設定檔案之完整陣列值
		/// </summary>
		/// <param name="FileName">檔案名稱</param>
		/// <param name="Separator">分隔字元</param>
		public void SetValue(string FileName, char Separator)
		{
			SetValue(FileName, Separator, this._Encoding);
		}
		
		/// <summary>
		/// 設定檔案之完整陣列值
		/// </summary>
		/// <param name="FileName">檔案名稱</param>
		public void SetValue(string FileName)
		{
			SetValue(FileName, this.Separator, this._Encoding);
		}


		#endregion 設定靜態之資料陣列
	}
}
