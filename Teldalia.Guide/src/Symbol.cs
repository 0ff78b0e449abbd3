using System;
using System.Text;
using System.Data;
using System.Drawing;
using System.IO;
using System.Collections;


namespace Teldalia.Guide
{
	public struct Symbol
	{
		public Image[] Icons;

		public string[] Names;

		/// <summary>
		/// Names are stored upper-cased, so the lookup is case-insensitive. An unknown name returns
		/// a blank 1x1 bitmap, never null.
		/// </summary>
		public Image GetImage(string Name)
		{
			Name = Name.ToUpper();
			for (int i = 0; this.Icons != null && i < this.Icons.Length; i++)
			{
				if (this.Names[i] == Name)
				{
					return this.Icons[i];
				}
			}
			return new Bitmap(1, 1);
		}

		public static Symbol Empty
		{
			get
			{
				return new Symbol();
			}
		}

		public static Symbol Open(string FileName)
		{
			string text = "";
			// Read whole, so a truncated or corrupt file leaves no handle open.
			MemoryStream fileStream = new MemoryStream(File.ReadAllBytes(FileName));
			BinaryReader binaryReader = new BinaryReader(fileStream);
			// Skips a fixed 38-byte header made of three 10-byte blocks and two Int32 values.
			byte[] bytes = new byte[10];
			binaryReader.Read(bytes, 0, 10);
			binaryReader.Read(bytes, 0, 10);
			binaryReader.Read(bytes, 0, 10);
			binaryReader.ReadInt32();
			binaryReader.ReadInt32();
			string s = "";
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			ArrayList arrayList = new ArrayList();
			bytes = new byte[3];
			// Each record is a 3-byte tag, then a name length and a data length. Only IMG records
			// are read; the name and data of any other record are skipped.
			while (binaryReader.Read(bytes, 0, 3) > 0)
			{
				s = Encoding.Default.GetString(bytes, 0, 3);
				num2 = binaryReader.ReadInt32();
				num3 = binaryReader.ReadInt32();
				if (s == "IMG")
				{
					bytes = new byte[num2];
					num = binaryReader.Read(bytes, 0, num2);
					text = text + Encoding.Default.GetString(bytes, 0, num).ToUpper() + "\t";
					bytes = new byte[num3];
					num = binaryReader.Read(bytes, 0, num3);
					// The bitmap keeps reading its stream, so the stream stays open with it.
					MemoryStream memoryStream = new MemoryStream(bytes, true);
					arrayList.Add(new Bitmap(memoryStream));
				}
				else
				{
					binaryReader.ReadBytes(num2);
					binaryReader.ReadBytes(num3);
				}
			}
			binaryReader.Close();
			fileStream.Close();
			Symbol result = default(Symbol);
			// The tab-joined names split back in the order images were added, so Names[i] matches
			// Icons[i].
			result.Names = text.Trim().Split(new char[]
			{
				'\t'
			});
			result.Icons = new Image[arrayList.Count];
			for (int i = 0; i < result.Icons.Length; i++)
			{
				result.Icons[i] = (Bitmap)arrayList[i];
			}
			return result;
		}
	}
}
