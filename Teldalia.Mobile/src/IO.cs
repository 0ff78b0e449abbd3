/*
 * These are static helpers for a Windows CE device. CreateShortcut writes a .lnk file, through
 * coredll's SHCreateShortcut, into the first Start Menu Programs folder that exists, either the
 * English or the Chinese one.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace Teldalia.Mobile
{
	/// <summary>
	/// 檔案相關的函式
	/// </summary>
	public class IO
	{
		[DllImport("coredll.dll", EntryPoint="SHCreateShortcut")]
		private static extern bool SHCreateShortcut(string shortcut, string target) ;

		public static void CreateShortcut(string shortcut, string target)
		{
			string Path = "";
			string[] Dirs = new string[]{"\\Windows\\Start Menu\\Programs","\\Windows\\「開始」 功能表\\程式集"};
			
			foreach(string s in Dirs)
				if (Directory.Exists(s))
				{
					Path = string.Format("{0}\\{1}.lnk", s, shortcut);
					SHCreateShortcut(Path, target);
					break;
				}
		}


		/// <summary>
		/// 取得目前應用程式的目錄
		/// </summary>
		public static string AppPath()
		{
			// GetCallingAssembly makes this the directory of whichever assembly called AppPath,
			// which need not be this library's.
			return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().GetName().CodeBase);
		}

		/// <summary>
		/// 傳回目前執行檔的路徑
		/// </summary>
		public static string Path()
		{
			return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
		}

		public IO()
		{
		}

	}
}
