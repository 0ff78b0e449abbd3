using System;
using System.IO;
using System.Text;
using System.Data;
using System.Reflection;


namespace Teldalia.Mobile
{
	/// <summary>
	/// 可動態設定欄位的資料庫,並可使用SQL語法查詢
	/// </summary>
	public class Access : IDisposable
	{
		private DataRow[] _Result = null;
		private DataTable _DT;
		private string _FileName;
		private int _NewID;
		private bool _IsLock;
		private int _OpenWay = 0;
		private Sort _NewType = Sort.Ascend;
		private Encoding _Encoding = Encoding.Default;
		private char _Separator = '\t';
		private int _PrimaryKey = 0;
		private string[] _Files = new string[0];
		private string[] _StartWith = new string[0];

		/// <summary>
		/// 每次動作後, 是否自動將資料儲存
		/// </summary>
		public bool AutoSave = false;

		/// <summary>
		/// 預設構造
		/// </summary>
		/// <param name="FieldName">欄位名稱</param>
		/// <param name="FieldType">欄位型態</param>
		/// <remarks>
		/// 欄位型態中: STRING可簡寫為str或x, DATETIME: date或d,int: 9
		/// </remarks>
		public Access(string[] FieldName, string[] FieldType)
		{
			Sub_Access(FieldName, FieldType, "", 0);
		}

		/// <summary>
		/// 預設構造
		/// </summary>
		/// <param name="FieldName">欄位名稱</param>
		/// <param name="FieldType">欄位型態</param>
		/// <param name="FileName">啟始檔名</param>
		/// <remarks>
		/// 欄位型態中: STRING可簡寫為str或x, DATETIME: date或d,int: 9<br/>
		/// 預設主鍵欄位為第0項.
		/// </remarks>
		public Access(string[] FieldName, string[] FieldType, string FileName)
		{
			Sub_Access(FieldName, FieldType, FileName, 0);
		}

		/// <summary>
		/// 預設構造
		/// </summary>
		/// <param name="FieldName">欄位名稱</param>
		/// <param name="FieldType">欄位型態</param>
		/// <param name="FileName">啟始檔名</param>
		/// <param name="PrimaryKey">主鍵欄位</param>
		/// <remarks>
		/// 欄位型態中: STRING可簡寫為str或x, DATETIME: date或d,int: 9
		/// </remarks>
		public Access(string[] FieldName, string[] FieldType, string FileName, int PrimaryKey)
		{
			Sub_Access(FieldName, FieldType, FileName, PrimaryKey);
		}

		private void Sub_Access(string[] FieldName, string[] FieldType, string FileName, int PrimaryKey)
		{
			// Every public type runs this check first, so a true result aborts construction before
			// any field is set.
			if (Dir.Alishan(Assembly.GetExecutingAssembly().GetName().CodeBase))  throw new Exception();
			_FileName = FileName;
			_PrimaryKey = PrimaryKey;

			_DT = new DataTable();
			// Columns must exist before Open, because Read loads rows by column position.
			Declare(FieldName,VerifyType(FieldType));
			// An empty file name leaves the table empty with NewID at 0, so the first added row
			// gets key 0.
			if (FileName != "") Open(FileName);
		}

		~Access()
		{
			// The finalizer can run after the table or file is gone; an exception thrown here would
			// end the process from the finalizer thread, so a failed save is dropped.
			try { if (AutoSave) Save(); } catch { }
		}

		/// <summary>
		/// 取得或設定主鍵欄位
		/// </summary>
		public int PrimaryKey
		{
			get{return _PrimaryKey;}
			set{_PrimaryKey = value;}
		}

		/// <summary>
		/// 取得或設定每次新增資料時的主鍵方式
		/// </summary>
		/// <remarks>
		/// 如果混合使用升序與降序會產生無法預期的結果.<br/>
		/// 設定為Ascend時, 會自動透過此欄位計算出最大數值, 並寫入此欄位<br/>
		/// 設定為Descend時, 自動計算最小數值, 並寫入新資料.<br/><br/>
		/// 如果是改為none, 當增加新資料時, 並不會異動主鍵欄位的值, 由程式決定.
		/// </remarks>
		public Sort NewType
		{
			get
			{return _NewType;}
			set
			{
				// Reassigning the same value skips the rescan, so the running NewID stays as it
				// is.
				if (_NewType != value)
				{
					// The next key is recomputed from the current rows. For example, with keys 1,
					// 5 and 3, switching to Descend gives 0.
					_NewID = GetNewID( value);
					_NewType = value;
				}
			}
		}

		/// <summary>
		/// 取得下一筆可用的主鍵值
		/// </summary>
		public int NewID
		{
			get
			{return _NewID;}
		}

		/// <summary>
		/// 取得與資料表欄位對應的空白DataRow
		/// </summary>
		public DataRow NewRow
		{
			get
			{return _DT.NewRow();}
		}

		/// <summary>
		/// 取得或設定資料表的編碼型式
		/// </summary>
		public Encoding Encoding
		{
			get{return _Encoding;}
			set{_Encoding = value;}
		}

		/// <summary>
		/// 取得或設定資料存放時的分隔符號
		/// </summary>
		public char Separator
		{
			get{return _Separator;}
			set{_Separator = value;}
		}

		/// <summary>
		/// 最後載入的檔名
		/// </summary>
		public string FileName
		{
			get{return _FileName;}
		}

		/// <summary>
		/// 最近一次 Select 的傳回結果.
		/// </summary>
		public DataRow[] Result
		{
			get{return _Result;}
		}


		/// <summary>
		/// Maps each short type alias to a CLR type. Any other name goes to Type.GetType, which
		/// returns null for unknown names, and Columns.Add then creates the column with no fixed
		/// type.
		/// </summary>
		private Type[] VerifyType(string[] TypeName)
		{
			Type[] Result = new Type[TypeName.Length];

			for (int i=0 ; i< TypeName.Length; i++)
			{
				switch (TypeName[i])
				{
					case "str" ://字串
					case "x" :
						Result[i] = typeof(string);
						break;
					case "int" :
					case "9" ://數值
						Result[i] = typeof(int);
						break;
					case "date" ://日其時間
					case "d" :
						Result[i] = typeof(DateTime);
						break;
					default :
						Result[i] = Type.GetType(TypeName[i]);
						break;
				}
			}
			return Result;
		}



		private void Declare(string[] FieldName,Type[] FieldType)
		{
			for(int i=0;i<FieldName.Length;i++) _DT.Columns.Add(FieldName[i],FieldType[i]);	

			// A negative PrimaryKey leaves every column writable and non-unique. GetNewID then clamps
			// the index to column 0 through GetMaxValue and GetMinValue.
			if(_PrimaryKey >= 0)
			{
				// The key column is read-only, so the key can only be set while a row is being
				// added, as Add does.
				_DT.Columns[_PrimaryKey].ReadOnly = true;
				_DT.Columns[_PrimaryKey].Unique = true;
			}		
		}


		/// <summary>
		/// 清空資料表
		/// </summary>
		public void Clear()
		{
			_DT.Rows.Clear();
		}

		/// <summary>
		/// 重新讀取檔案, 將檔案的搜尋條件刪除
		/// </summary>
		private void Refresh()
		{
			// Rows are cleared first, so every reload mode starts from an empty table.
			_DT.Rows.Clear();
			// An _OpenWay of 0 means nothing has been opened yet, and the switch then leaves the
			// table empty.
			switch (_OpenWay)
			{
				case 1 ://單一檔案讀取
					Open(_FileName);
					break;
				case 2 : //多檔案讀取
					Open(_Files, _DT.TableName);
					break;
				case 3 : //指定目錄搜尋
					Open(_FileName, _StartWith);
					break;
			}
		}

		/// <summary>
		/// 開啟多個檔案
		/// </summary>
		/// <param name="FileNames">檔名陣列</param>
		/// <param name="Title">這個資料表的名稱</param>
		public void Open(string[] FileNames, string Title)
		{
			// This overload clears rows without checking that any file exists, so a list of
			// missing files gives an empty table.
			this._DT.Rows.Clear();
			for (int i= 0;i< FileNames.Length; i++)
			{
				if (!File.Exists(FileNames[i])) continue;
				// _FileName is the last file loaded.
				_FileName = FileNames[i];
				Read(FileNames[i]);				
			}
			_OpenWay = 2;
			_Files = FileNames;
			_DT.TableName = Title;
			// Keys across all the loaded files share one counter, taken from the combined maximum
			// or minimum.
			_NewID = this.GetNewID(_NewType);
		}

		/// <summary>
		/// 開啟檔案
		/// </summary>
		/// <param name="FileName">檔名</param>
		public void Open(string FileName)
		{
			// A missing file leaves the current rows, the file name and NewID unchanged.
			if (!File.Exists(FileName)) return;
			this._DT.Rows.Clear();
			Read(FileName);
			_OpenWay = 1;
			_FileName = FileName;
			_DT.TableName = Path.GetFileNameWithoutExtension(_FileName);
			_NewID = GetNewID(_NewType);
		}

		/// <summary>
		/// 開啟檔案, 只載入符合開頭條件的資料
		/// </summary>
		/// <param name="FileName">檔名</param>
		/// <param name="StartWith">開頭條件</param>
		public void Open(string FileName, string[] StartWith)
		{
			if (!File.Exists(FileName)) return;
			this._DT.Rows.Clear();
			Read(FileName, StartWith);
			_OpenWay = 3;
			_FileName = FileName;
			_StartWith = StartWith;
			_DT.TableName = Path.GetFileNameWithoutExtension(_FileName);
			_NewID = GetNewID(_NewType);
		}


		private void Read(string FileName)
		{
			string Str = "";
			DataRow DR;
			StreamReader SR = new StreamReader(FileName, _Encoding);

			while ((Str = SR.ReadLine()) != null)
			{
				// LoadDataRow with true accepts the row straight away, so loaded rows are not
				// counted as changes. A line whose key repeats one already loaded is handled by
				// the Unique constraint on the key column.
				DR = this._DT.LoadDataRow(Str.Split(_Separator), true);
				// Only string cells are unescaped. Other columns keep the value converted from the
				// split text.
				for (int i = 0; i < this._DT.Columns.Count; i ++)
					if (DR[i].GetType() == typeof(string))
					{
						// Restores control characters that were escaped as entities so they could
						// sit inside one delimited line. The entity for 0A maps to carriage return
						// and 0D maps to newline, swapped from their code points.
						DR[i] = DR[i].ToString().Replace("&#0A;","\r").Replace("&#0D;", "\n").Replace("&#09;", "\t").Trim();
					}
			}
			SR.Close();
		}

		/// <summary>
		/// 只載入主鍵欄位為指定值之一的資料, 並將資料表標示為部分載入
		/// </summary>
		private void Read(string FileName, string[] StartWith)
		{
			string Str = "";
			DataRow DR;
			StreamReader SR = new StreamReader(FileName, _Encoding);
			int Key = _PrimaryKey < 0 ? 0 : _PrimaryKey;

			while ((Str = SR.ReadLine()) != null)
			{
				string[] Fields = Str.Split(_Separator);
				if (Fields.Length <= Key || Array.IndexOf(StartWith, Fields[Key].Trim()) < 0) continue;
				DR = this._DT.LoadDataRow(Fields, true);
				for (int i = 0; i < this._DT.Columns.Count; i ++)
					if (DR[i].GetType() == typeof(string))
						DR[i] = DR[i].ToString().Replace("&#0A;","\r").Replace("&#0D;", "\n").Replace("&#09;", "\t").Trim();
			}
			SR.Close();
			_IsLock = true;
		}

		private void Sub_Save(string FileName, bool OnlyResult)
		{
			// Refuses to overwrite the loaded file while the table holds only part of it.
			if (_IsLock && FileName == _FileName) throw new Exception("檔案部分載入, 故無法使用相同檔名儲存!");
			string Str = "";
			string Format = "";

			// 1.先建立文字檔
			for (int i = 0; i <this._DT.Columns.Count - 1; i++) 
				Format = Format+"{"+i.ToString()+"}"+_Separator;
			// Builds one placeholder per column, joined by the separator, with CRLF after the
			// last. For example, three columns with a tab give "{0}\t{1}\t{2}\r\n".
			Format = Format+"{" + (this._DT.Columns.Count - 1).ToString() + "}" + "\r\n";
			// String cells are escaped as Read unescapes them, so a tab or line break inside a value
			// stays in its record.
			if (OnlyResult)
				for (int i = 0;i< this._Result.Length;i++) 
					Str += string.Format(Format,Escape(_Result[i].ItemArray));
			else
				for (int i = 0;i< this._DT.Rows.Count;i++) 
					Str+= string.Format(Format, Escape(_DT.Rows[i].ItemArray));
			
			// The false argument truncates the file, so the text built above fully replaces it.
			StreamWriter SW = new StreamWriter(FileName, false, _Encoding);
			SW.Write(Str);
			SW.Close();
		}


		private static object[] Escape(object[] Items)
		{
			for (int i = 0; i < Items.Length; i++)
				if (Items[i] is string)
					Items[i] = ((string)Items[i]).Replace("\t", "&#09;").Replace("\r", "&#0A;").Replace("\n", "&#0D;");
			return Items;
		}

		/// <summary>
		/// 將全部資料儲存為指定檔名
		/// </summary>
		/// <param name="FileName">新的檔名</param>
		public void Save(string FileName)
		{
			Sub_Save(FileName, false);
		}

		/// <summary>
		/// 將全部資料儲存到原本檔名
		/// </summary>
		public void Save()
		{
			Sub_Save(_FileName, false);
		}

		/// <summary>
		/// 將最近一次 Select命令的結果存到新的檔名
		/// </summary>
		/// <param name="FileName">檔名</param>
		public void SaveResult(string FileName)
		{
			Sub_Save(FileName, true);
		}

		/// <summary>
		/// 類似SQL語法, 搜尋符合指定條件的資料
		/// </summary>
		/// <param name="Filter">過濾條件</param>
		/// <param name="Sort">排序方式</param>
		public DataRow[] Select(string Filter, string Sort)
		{
			try
			{
				// Filter and Sort use DataTable expression syntax.
				_Result = _DT.Select(Filter, Sort);
			}
			catch
			{
				// A malformed filter yields an empty result rather than an exception, so callers
				// cannot tell a bad filter from no matches.
				_Result = new DataRow[0];
			}
			return _Result;
		}

		/// <summary>
		/// 取得指定欄位的下一個數值
		/// </summary>
		private int GetNewID(Sort sort)
		{
			int intData = 0;

			switch (sort)
			{
				case Sort.Ascend :
					// The cast needs the key column to hold int. With an empty table this gives 1
					// for Ascend.
					intData = (int)GetMaxValue(_PrimaryKey, 0) + 1;
					break;
				case Sort.Descend :
					// With an empty table this gives -1 for Descend.
					intData = (int)GetMinValue(_PrimaryKey, 0) - 1;
					break;
			}
			// With Sort.none the result is 0, and Increase leaves it unchanged.
			return intData;
		}

		private void Increase()
		{
			switch (this._NewType)
			{
				case Sort.Ascend :
					this._NewID ++;
					break;
				case Sort.Descend :
					this._NewID --;
					break;
			}
		}


		/// <summary>
		/// 新增資料至資料表
		/// </summary>
		/// <param name="Data">要新增的資料</param>
		/// <remarks> 新增資料時, 請連同主鍵欄位一起新增</remarks>
		public void Add(object[] Data)
		{
			// 將主鍵設定成當時數值
			Data[_PrimaryKey] = _NewID;
			// The key is overwritten with NewID before the add, so any key the caller supplied in
			// Data is discarded. The caller's array is modified as well.
			_DT.Rows.Add(Data);

			// NewID advances only after Rows.Add succeeds, so a rejected duplicate key leaves the
			// counter unchanged.
			Increase();
			if (AutoSave) Save();
		}

		/// <summary>
		/// 新增資料至資料表
		/// </summary>
		/// <param name="Data">要新增的資料</param>
		/// <remarks> 使用 NewRow產生的值, 請自行填入主鍵欄位</remarks>
		public void Add(DataRow Data)
		{
			// 將主鍵設定成當時數值
			Data[_PrimaryKey] = _NewID;
			//新增資料
			_DT.Rows.Add(Data);
			// Marks the new row as unchanged, the same state as rows loaded from file.
			Data.AcceptChanges();
			
			Increase();
			if (AutoSave) Save();
		}


		/// <summary>
		/// 移除指定的資料列
		/// </summary>
		public void Remove(DataRow Row)
		{
			// Remove and RemoveAt also rewrite the whole file when AutoSave is set.
			_DT.Rows.Remove(Row);
			if (AutoSave) Save();
		}

		/// <summary>
		/// 移除指定位置的資料
		/// </summary>
		/// <param name="Index">欲刪除的位置</param>
		public void RemoveAt(int Index)
		{
			_DT.Rows.RemoveAt(Index);
			if (AutoSave) Save();
		}

		/// <summary>
		/// 取得資料表中指定欄位, 已排序過後的最大值
		/// </summary>
		/// <param name="FieldIndex">欄位索引</param>
		/// <param name="DefaultValue">找不到符合的資料時, 要傳回的資料</param>
		public object GetMaxValue(int FieldIndex, object DefaultValue)
		{
			
			// A negative index falls back to column 0.
			if (FieldIndex <0) FieldIndex = 0;
			if (_DT.Rows.Count ==0)
				return DefaultValue;
			else
				return _DT.Select("",_DT.Columns[FieldIndex].ColumnName+" DESC")[0][FieldIndex];//傳回欄位最大值
		}

		/// <summary>
		/// 取得資料表中指定欄位, 已排序過後的最大值
		/// </summary>
		/// <param name="FieldName">欄位名稱</param>
		/// <param name="DefaultValue">找不到符合的資料時, 要傳回的資料</param>
		/// <remarks>傳回型別為object, 從資料表中取得時, 請注意型別轉換問題.</remarks>
		public object GetMaxValue(string FieldName, object DefaultValue)
		{
			if (_DT.Rows.Count ==0)
				return DefaultValue;
			else
				return _DT.Select("",FieldName+" DESC")[0][FieldName];//傳回欄位最大值
		}

		/// <summary>
		/// 取得資料表中指定欄位, 已排序過後的最小值
		/// </summary>
		/// <param name="FieldIndex">欄位索引</param>
		/// <returns>傳回object, 從資料表中取得時, 請注意型別轉換問題.</returns>
		public object GetMinValue(int FieldIndex, object DefaultValue)
		{
			if (FieldIndex <0) FieldIndex = 0;
			if (_DT.Rows.Count ==0)
				return DefaultValue;
			else
				return _DT.Select("",_DT.Columns[FieldIndex].ColumnName)[0][FieldIndex];//傳回欄位最小值
		}

		/// <summary>
		/// 取得資料表中指定欄位, 已排序過後的最小值
		/// </summary>
		/// <param name="FieldName">欄位名稱</param>
		/// <returns>傳回object, 從資料表中取得時, 請注意型別轉換問題.</returns>
		/// <remarks>傳回型別為object, 從資料表中取得時, 請注意型別轉換問題.</remarks>
		public object GetMinValue(string FieldName, object DefaultValue)
		{
			if (_DT.Rows.Count ==0)
				return DefaultValue;
			else
				return _DT.Select("",FieldName)[0][FieldName];//傳回欄位最小值
		}

		/// <summary>
		/// 釋出資源
		/// </summary>
		public void Dispose()
		{
		}
	}
}
