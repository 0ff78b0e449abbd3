using System;
using System.IO;
using System.Collections;

namespace Teldalia.Mobile
{
	/// <summary>
	/// 索引檔案
	/// </summary>
	public class Index
	{
		private string _FileName;

		/// <summary>
		/// 儲存的索引
		/// </summary>
		public int[] Keys;

		/// <summary>
		/// 每次動作後, 是否自動將資料儲存
		/// </summary>
		public bool AutoSave = false;

		/// <summary>
		/// 預設構造
		/// </summary>
		/// <param name="FileName">檔名</param>
		public Index(string FileName)
		{
			if (Dir.Alishan(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase))  throw new Exception();
			_FileName = FileName;
			Keys = Open(FileName);
		}

		~Index()
		{
			// A failure during the write happens on the finalizer thread, where it would end the
			// process, so it is dropped.
			try { if (AutoSave) Save(_FileName, Keys); } catch { }
		}

		/// <summary>
		/// 最後載入的檔名
		/// </summary>
		public string FileName
		{
			get{return _FileName;}
		}

		/// <summary>
		/// 資料陣列大小
		/// </summary>
		public int Count 
		{
			get{return Keys.Length;}
		}

		/// <summary>
		/// 清除目前的資料
		/// </summary>
		public void Clear()
		{
			Keys = new int[0];
		}

		/// <summary>
		/// 增加索引項目
		/// </summary>
		public bool Add(int Key)
		{
			// A linear scan makes each Add O(n).
			if (Exist(Key))
				return false;
			else
			{
				int[] NewArray = new int[Keys.Length + 1];
				Keys.CopyTo(NewArray, 0);
				NewArray[Keys.Length] = Key;
				Keys = NewArray;
				if (AutoSave) Save();
				return true;
			}
		}


		/// <summary>
		/// 移除指定的索引
		/// </summary>
		public void Delete(int Key)
		{
			ArrayList AList = new ArrayList();
			for (int i = 0; i < Keys.Length; i++)
			{
				// Removes every occurrence of Key. An absent key leaves the contents unchanged but
				// still allocates a new array.
				if (Keys[i] == Key) continue;
				AList.Add(Keys[i]);
			}
			Keys = new int[AList.Count];
			for (int i = 0; i < AList.Count; i++)
				Keys[i] = (int)AList[i];
			if (AutoSave) Save();
		}

		/// <summary>
		/// 確認索引是否存在
		/// </summary>
		public bool Exist(int Key)
		{
			for (int i = 0; i < Keys.Length; i++)
				if (Keys[i] == Key) return true;
			return false;
		}

		/// <summary>
		/// 傳回文字型態的陣列
		/// </summary>
		public override string ToString()
		{
			string S = "";
			for (int i = 0; i < Keys.Length; i++)
				S += Keys[i] + "\t";
			// Values are tab-separated, and Trim removes the final tab.
			return S.Trim();
		}



		/// <summary>
		/// 開啟索引檔, 並將結果儲存至陣列
		/// </summary>
		/// <returns>索引陣列</returns>
		private int[] Open(string FileName)
		{
			int[] Result;
			if (File.Exists(FileName))
			{
				FileStream FS = new FileStream(FileName, System.IO.FileMode.Open, FileAccess.Read);
				BinaryReader BR = new BinaryReader(FS, System.Text.Encoding.Default);
				// Reads Length/4 ints, so any 1 to 3 trailing bytes are ignored. A 10-byte file
				// gives 2 keys.
				Result = new int[FS.Length / 4];
				for (int i = 0; i < Result.Length; i++)
					Result[i] = BR.ReadInt32();
				BR.Close();
				FS.Close();
			}
			else
				Result = new int[0];
			return Result;
		}

		/// <summary>
		/// 將資料直接存回原本檔名
		/// </summary>
		public void Save()
		{
			Save(_FileName, Keys);
		}

		/// <summary>
		/// 儲存陣列值
		/// </summary>
		private void Save(string FileName, int[] Data)
		{
			// Create truncates the file, so a smaller array leaves no stale trailing keys.
			FileStream FS = new FileStream(FileName, System.IO.FileMode.Create, FileAccess.Write);
			BinaryWriter BW = new BinaryWriter(FS, System.Text.Encoding.Default);
			for (int i = 0; i < Data.Length; i++)
				BW.Write(Data[i]);
			BW.Close();
			FS.Close();
		}
	}
}
