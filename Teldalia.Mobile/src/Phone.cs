/*
 * Call places a phone call through PhoneMakeCall in phone.dll by filling a PhoneInfo block,
 * setting only its size, its flags and the destination number.
 */
using System;
using System.Runtime.InteropServices;


namespace Teldalia.Mobile
{
	/// <summary>
	/// 打電話相關的程式
	/// </summary>
	public class Phone
	{
		
		/// <summary>
		/// 設定為預設值
		/// </summary>
		private static long PHONE_DEFAULT = 0x00000001;
		/// <summary>
		/// 撥號時提示
		/// </summary>
		private static long PHONE_PROMPTBEFORECALLING = 0x00000002;
		
		[StructLayout(LayoutKind.Sequential)]
		private struct PhoneInfo
		{
			/// <summary>
			/// Every field is IntPtr-sized. The application name, called party and comment pointers
			/// are never set and stay zero.
			/// </summary>
			public IntPtr cbSize;
			public IntPtr dwFlags;
			public IntPtr pszDestAddress;
			public IntPtr pszAppName;
			public IntPtr pszCalledParty;
			public IntPtr pszComment;
		}



		[DllImport("phone.dll")]
		static extern IntPtr PhoneMakeCall(ref PhoneInfo ppmci);

		/// <summary>
		/// 撥打指定的電話號碼
		/// </summary>
		/// <param name="PhoneNumber">電話號碼</param>
		public static bool Call(string PhoneNumber)
		{
			return Call(PhoneNumber, false);
		}

		/// <summary>
		/// 撥打指定的電話號碼
		/// </summary>
		/// <param name="PhoneNumber">電話號碼</param>
		/// <param name="PromptBeforeCall">是否提示撥出</param>
		/// <returns>撥號是否成功 (the native call returned 0)</returns>
		public unsafe static bool Call(string PhoneNumber, bool PromptBeforeCall)
		{
			try
			{
                // The number is copied into a char array with a trailing NUL, so the native side
                // reads a terminated UTF-16 string.
                char[] ac = (PhoneNumber + "\x0").ToCharArray();
                IntPtr pointer;
                // The fixed statement pins the array. The pointer stored in pszDestAddress is
                // valid only inside this block, so PhoneMakeCall has to be called here.
                fixed (char* ch = ac)
                {
                    PhoneInfo phoneinfo = new PhoneInfo();
                    phoneinfo.cbSize = (IntPtr)Marshal.SizeOf(phoneinfo);
                    phoneinfo.pszDestAddress = (IntPtr)ch;
                    if (PromptBeforeCall)
                        phoneinfo.dwFlags = (IntPtr)PHONE_PROMPTBEFORECALLING;
                    else
                        phoneinfo.dwFlags = (IntPtr)PHONE_DEFAULT;
                    pointer = PhoneMakeCall(ref phoneinfo);
                }
                // A zero return is reported as success. Any exception raised along the way is
                // caught and turned into false.
                return pointer == IntPtr.Zero;
            }
			catch
			{
				return false;
			}
		}
	}
}
