/*
 * These are a start-up gate and recursive directory listings. Alishan takes an assembly code-base
 * path and returns true when the caller should refuse to start, and several constructors here
 * throw when it does. GetDirectories and GetFiles reset the shared AList field, let a recursive
 * helper fill it, and then copy it into a string array. Because of that shared field, one instance
 * must not run two listings at the same time.
 */
using System;
using System.IO;
using System.Collections;




namespace Teldalia.Mobile
{
	/// <summary>
	/// 檔案目錄相關函式
	/// </summary>
	public class  Dir
	{
		private ArrayList AList;

		public Dir()
		{
			if (Dir.Alishan(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase))  throw new Exception();
		}

		
		public static bool Alishan(string Path)
		{
			// A file named Alishan in the assembly's directory ends the check with false. The
			// file:\ prefix of a code base is stripped before that test.
			if (File.Exists(System.IO.Path.GetDirectoryName(Path).Replace("file:\\", "")+"\\Alishan")) return false;

			string[] Arr = Path.Split('\\');
			for (int i= 0;i<Arr.Length;i++)
			{
				Arr[i] = Arr[i].ToUpper();
				// Segments are compared in upper case. Only a segment containing MAP4FUN or
				// starting with "TELDALIA " leads to the dated check, and a path with neither
				// returns true.
				if (Arr[i].IndexOf("MAP4FUN") >= 0 || Arr[i].StartsWith("TELDALIA "))
				{
					string Date = (string)Registry.GetValue(Registry.HKCU,"software\\microsoft","","-1");
					// A read yielding "-1" is treated as the first run: today's ticks are stored
					// as the default value under HKCU\software\microsoft and the check passes.
					if (Date == "-1")
					{
						Registry.SetValue(Registry.HKCU, "software\\microsoft", "", DateTime.Today.Ticks.ToString());
						return false;
					}
					DateTime D0 = new DateTime(Convert.ToInt64(Date));
					TimeSpan TS = DateTime.Now.Subtract(D0);
					// Later runs return true once more than 100 whole days have passed since the
					// stored day. For example, 101 days later the result is true.
					return TS.Days > 100;
				}
			}
			return true;
		}

		/// <summary>
		/// 取得符合搜尋條件之目錄名稱陣列
		/// </summary>
		/// <param name="Path">搜尋目錄</param>
		/// <param name="SearchPattern">搜尋字串</param>
		/// <param name="Children">深入子目錄搜尋</param>
		/// <returns>檔名陣列</returns>
		public string[] GetDirectories(string Path, string SearchPattern, bool Children)
		{
			AList = new ArrayList();
			Sub_GetDirectories(Path, SearchPattern, Children);
			string[] Result = new string[AList.Count];
			for (int i = 0; i < Result.Length; i ++)
				Result[i] = (string)AList[i];
			return Result;
		}

		private void Sub_GetDirectories(string Path, string SearchPattern, bool Children)
		{
			string[] Lst = System.IO.Directory.GetDirectories(Path, SearchPattern);
			for (int i = 0; i < Lst.Length; i++)
				AList.Add(Lst[i]);

			if (Children)
			{
				for (int i = 0; i < Lst.Length; i++)
					Sub_GetDirectories(Lst[i], SearchPattern, Children);
			}
		}



		/// <summary>
		/// 取得符合搜尋條件之檔名陣列
		/// </summary>
		/// <param name="Path">搜尋目錄</param>
		/// <param name="SearchPattern">搜尋字串</param>
		/// <param name="Children">深入子目錄搜尋</param>
		/// <returns>檔名陣列</returns>
		public string[] GetFiles(string Path, string SearchPattern, bool Children)
		{
			AList = new ArrayList();
			Sub_GetFiles(Path, SearchPattern, Children);
			string[] Result = new string[AList.Count];
			for (int i = 0; i < Result.Length; i ++)
				Result[i] = (string)AList[i];
			return Result;
		}

		private void Sub_GetFiles(string Path, string SearchPattern, bool Children)
		{
			string[] Lst = System.IO.Directory.GetFiles(Path, SearchPattern);
			for (int i = 0; i < Lst.Length; i++)
				AList.Add(Lst[i]);

			if (Children)
			{
				// This recurses into every subdirectory whatever SearchPattern is, whereas
				// Sub_GetDirectories recurses only into the directories that matched.
				string[] Dir = System.IO.Directory.GetDirectories(Path);
				for (int i = 0; i < Dir.Length; i++)
					Sub_GetFiles(Dir[i], SearchPattern, Children);
			}
		}


	}
}
