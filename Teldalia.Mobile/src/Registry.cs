/*
 * Wraps the Windows CE registry functions in coredll.dll and builds typed get and set helpers on
 * them. SetValue opens a key, creating it if needed, turns a .NET value into raw bytes and a
 * registry type, writes it and closes the key. GetValue opens the key, queries once for the size
 * and once for the data, then turns the bytes back into a .NET value by their registry type. The
 * AppName overloads send both through the same HKLM\Software\Teldalia subtree, GetSubKeys lists a
 * key's child names, and Register writes the three HKCR entries that tie a file extension to a
 * program.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Teldalia.Mobile {
    // Win32系统调用
    public class Registry
    {
        /// <summary>
        /// Each import returns a Win32 status code, zero on success, which the helpers below
        /// compare against zero or pass back to their callers.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern Int32 RegCreateKeyEx(
            UIntPtr hKey,
            String lpSubKey,
            UInt32 Reserved,
            StringBuilder lpClass,
            UInt32 dwOptions,
            KeyAccess samDesired,
            IntPtr lpSecurityAttributes,
            ref UIntPtr phkResult,
            ref UInt32 lpdwDisposition);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern Int32 RegOpenKeyEx(
            UIntPtr hKey,
            String lpSubKey,
            uint ulOptions,  // Reserved; must be zero
            KeyAccess samDesired,
            ref UIntPtr phkResult);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern Int32 RegQueryValueEx(
            UIntPtr hKey,
            String lpValueName,
            IntPtr lpReserved,
            ref KeyType lpType,
            Byte[] lpData,
            ref UInt32 lpcbData);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern Int32 RegSetValueEx(
            UIntPtr hKey,
            String lpValueName,
            UInt32 Reserved,
            KeyType dwType,
            Byte[] lpData,
            UInt32 cbData);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern Int32 RegDeleteValue(UIntPtr hKey, String valueName);
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern Int32 RegDeleteKey(UIntPtr hKey ,String subkeyName);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern Int32 RegCloseKey(UIntPtr hKey);

        [DllImport("CoreDll.dll")]
        public static extern int RegEnumValue(UIntPtr hKey, int dwIndex, char[] lpValueName,
        ref int lpcbValueName, int lpReserved, ref int lpType, ref Byte[] byData, ref int lpcbData);

        /// <summary>
        /// CharSet.Unicode makes the char buffers UTF-16; lpcbName goes in as the buffer's capacity
        /// and comes back as the name's length in characters.
        /// </summary>
        [DllImport("CoreDll.dll", CharSet = CharSet.Unicode)]
        public static extern int RegEnumKeyEx(UIntPtr hKey, int dwIndex, [Out] char[] lpName,
           ref int lpcbName, int lpReserved, char[] lpClass, ref int lpcbClass,
           int lpftLastWriteTime);


        [StructLayout(LayoutKind.Sequential)]
        public struct FILETIME
        {
            public Int64 LowDateTime;
            public Int64 HighDateTime;
        }

        /// <summary>
        /// Returns RegDeleteKey's status unchanged, so zero means the subkey was removed.
        /// </summary>
        public static Int32 DelKey(UIntPtr hKey, String SubKey)
        {
            return RegDeleteKey(hKey, SubKey);
        }
        /// <summary>
        /// The numeric values are the registry's own type codes, written by SetValue and switched
        /// on by GetValue.
        /// </summary>
        public enum KeyType
        {
            None = 0,
            String = 1,
            ExpandString = 2,
            Binary = 3,
            DWord = 4,
            MultiString = 7
        };

        public enum KeyAccess : uint
        {
            None = 0,
            QueryValue = 0x1,
            SetValue = 0x2,
            CreateSubKey = 0x4,
            EnumerateSubKeys = 0x8,
            Notify = 0x10,
            CreateLink = 0x20
        }

        /// <summary>
        /// Predefined root handles used as hKey; the helpers open subkeys under them but close only
        /// the keys they opened, never these.
        /// </summary>
        public static nuint HKCR = unchecked((nuint)0x80000000u);
        public static nuint HKCU = unchecked((nuint)0x80000001u);
        public static nuint HKLM = unchecked((nuint)0x80000002u);
        public static nuint HKU = unchecked((nuint)0x80000003u);

        ///设置应用程序文本配置信息
        ///AppName为配置分类，表示配置所属应用程序。
        ///ValueName为配置的名称，表示具体的项目。
        ///Value支持字符串，整数和字符串数组 其实就是一个对象。
        public static Int32 SetValue(String AppName,String ValueName,Object Value)
        {
            // Every application's settings live under HKLM\Software\Teldalia\<AppName>, so AppName
            // must be a valid key name and two apps sharing it share one settings key.
            return SetValue(HKLM, "Software\\Teldalia\\" + AppName, ValueName, Value);
        }
        ///设置注册表中的值，
        ///hKey支持常用数 
        ///SubKey注册表中的键值
        ///ValueName值的名称
        ///Value 值
        public static Int32 SetValue(UIntPtr hKey, String SubKey, String ValueName, Object Value)
        {
            UIntPtr hOpenedKey = UIntPtr.Zero;
            UInt32 lpdwDisposition = 0;
            Byte[] lpData = new Byte[0];
            KeyType lpType = KeyType.None;
            // Tries to open an existing key first and creates it only if that fails; if both fail
            // the method returns -1, otherwise it returns RegSetValueEx's status.
            if (RegOpenKeyEx(hKey, SubKey, 0, KeyAccess.None, ref hOpenedKey) != 0)
            {
                if (RegCreateKeyEx(hKey, SubKey, 0, null, 0, KeyAccess.None, IntPtr.Zero, ref hOpenedKey, ref lpdwDisposition) != 0)
                    return -1;
            }
            // The type is chosen by the value's full type name, so a null Value throws here; a
            // type not listed leaves KeyType.None with an empty byte array, which is still written
            // as a zero-length value.
            switch (Value.GetType().ToString())
            {
                case "System.String":
                    lpType = KeyType.String;
                    // A string is stored as UTF-16 with one terminating null: "ab" becomes the six
                    // bytes of "ab\0".
                    lpData = Encoding.Unicode.GetBytes((String)Value + Convert.ToChar(0));
                    break;

                case "System.String[]":
                    StringBuilder strResult = new StringBuilder();
                    foreach (String str in (String[])Value)
                        strResult.Append(str + Convert.ToChar(0));
                    // Each element already ends in a null and a second null closes the list, so
                    // {"a","b"} becomes "a\0b\0\0", ten bytes; GetValue undoes this by trimming
                    // the nulls and splitting.
                    strResult.Append(Convert.ToChar(0));
                    lpType = KeyType.MultiString;
                    lpData = Encoding.Unicode.GetBytes(strResult.ToString());
                    break;

                case "System.Byte[]":
                    lpType = KeyType.Binary;
                    lpData = (Byte[])Value;
                    break;

                case "System.Int32":
                    lpType = KeyType.DWord;
                    // BitConverter writes the four bytes in the machine's byte order; Int32 and
                    // UInt32 both become a DWord, and GetValue always reads DWords back as Int32.
                    lpData = BitConverter.GetBytes((Int32)Value);
                    break;

                case "System.UInt32":
                    lpType = KeyType.DWord;
                    lpData = BitConverter.GetBytes((UInt32)Value);
                    break;
            }
            // The byte count is taken from the array itself, so the terminating nulls added above
            // are part of the written size.
            UInt32 lpcbData = (UInt32)lpData.Length;
            int reval = RegSetValueEx(hOpenedKey, ValueName, 0, lpType, lpData, lpcbData);
            RegCloseKey(hOpenedKey);
            return reval;
        }
        //获取
        public static Object GetValue(String AppName, String ValueName, Object DefaultValue)
        {
            // This reads the same HKLM\Software\Teldalia\<AppName> key that SetValue writes.
            return GetValue(HKLM, "Software\\Teldalia\\" + AppName, ValueName, DefaultValue);
        }
        public static Object GetValue(UIntPtr hKey, String SubKey, String ValueName, Object DefaultValue)
        {
            UIntPtr hOpenedKey = UIntPtr.Zero;
            KeyType lpType = KeyType.None;
            Byte[] lpData;
            UInt32 lpcbData = 0;
            // A missing key, or one that cannot be opened, yields DefaultValue without any further
            // call.
            if (RegOpenKeyEx(hKey, SubKey, 0, KeyAccess.None, ref hOpenedKey) != 0)
                return DefaultValue;
            // 修改获取方式，用首次查询为空来判断是否存在该值，主要原因是vista与7可以返回数据长度0x57
            int iRet = RegQueryValueEx(hOpenedKey, ValueName, IntPtr.Zero, ref lpType, null, ref lpcbData);
            // key不存，或值不存在，返回默认值
            if (iRet == 0x57)
            {
                RegCloseKey(hOpenedKey);
                return DefaultValue;
            }

            // The first query, made with no buffer, filled lpcbData with the value's size, so this
            // buffer fits the data exactly.
            lpData = new Byte[(int)lpcbData];
            iRet = RegQueryValueEx(hOpenedKey, ValueName, IntPtr.Zero, ref lpType, lpData, ref lpcbData);

            RegCloseKey(hOpenedKey);

            // Conversion follows the type stored in the registry, not the type of DefaultValue;
            // any type not handled here, such as KeyType.None, falls through to DefaultValue.
            switch (lpType)
            {
                case KeyType.Binary:
                    return lpData;

                case KeyType.DWord:
                    // A DWord written from UInt32 0xFFFFFFFF comes back as Int32 -1.
                    return BitConverter.ToInt32(lpData, 0);

                case KeyType.String:
                case KeyType.ExpandString:
                    // Only lpcbData bytes are decoded and trailing nulls are trimmed, so the six
                    // stored bytes of "ab\0" return "ab".
                    return Encoding.Unicode.GetString(lpData, 0, (int)lpcbData).TrimEnd(new char[] { '\0' });

                case KeyType.MultiString:
                    // Trimming first removes the list's closing nulls: "a\0b\0\0" becomes "a\0b",
                    // which splits into {"a","b"}; empty elements in the middle survive as empty
                    // strings.
                    return Encoding.Unicode.GetString(lpData, 0, (int)lpcbData).TrimEnd(new char[] { '\0' }).Split(new char[] { '\0' });
            }
            return DefaultValue;
        }

        /// <summary>
        /// Returns the names of the subkeys directly under SubKey, or an empty array if the key
        /// cannot be opened.
        /// </summary>
        public static String[] GetSubKeys(UIntPtr hKey, String SubKey)
        {
            UIntPtr hOpenedKey = UIntPtr.Zero;
            int i = 0;
            int nameLen = 64;
            int classLen = 1;
            char[] name = new char[nameLen];
            char[] myClass = new char[classLen];
            if (RegOpenKeyEx(hKey, SubKey, 0, KeyAccess.None, ref hOpenedKey) != 0)
                return new String[0];
            string s = "";
            // Enumeration walks index i upward and stops at the first nonzero status, which
            // includes running past the last subkey.
            while (RegEnumKeyEx(hOpenedKey, i, name, ref nameLen, 0, myClass, ref classLen, 0) == 0)
            {
                // nameLen now holds the name's length, so only that many characters are copied;
                // the tab separates names for the final Split.
                s += new String(name, 0, nameLen) + "\t";
                // The length and class size are in/out arguments, so they are reset before the
                // next call to give RegEnumKeyEx the full 64-character buffer again.
                nameLen = 64;
                name = new char[nameLen];
                classLen = 1;
                myClass = new char[classLen];
                i++;
            }
            RegCloseKey(hOpenedKey);
            // Since every name is followed by a tab, the array ends with one empty string after
            // the names, and a key with no subkeys gives a single empty string.
            return s.Split('\t');
        }

        //创建文件关联
        //ExecuteName是执行文件名称
        //Extension是文件的扩展名
        //FileTypeName是文件类型名称
        //例：
        //Registry.Register("Test.exe", "test", "TestFile");
        //双击.test文件时运行应用程序Test.exe 
        public static void Register(String ExecuteName,String Extension,String FileTypeName){
            // Accepts the extension with or without its dot: "test" becomes ".test".
            if (!Extension.StartsWith("."))
                Extension = "." + Extension;
            // The empty value name is the key's default value.
            SetValue(HKCR, Extension, "", FileTypeName);
            // The icon and command keys sit under the file type name that the extension's default
            // value points to.
            SetValue(HKCR, String.Format(@"\{0}\DefaultIcon", FileTypeName), "", ExecuteName);
            // The command quotes both the program and %1, which the shell replaces with the opened
            // file's path, so a path with spaces stays one argument.
            SetValue(HKCR, String.Format(@"\{0}\Shell\Open\Command", FileTypeName), "", String.Format("\"{0}\" \"%1\"", ExecuteName));

        }
    }
}
