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
			string names = "";
			// Read whole, so a truncated or corrupt file leaves no handle open.
			MemoryStream stream = new MemoryStream(File.ReadAllBytes(FileName));
			BinaryReader reader = new BinaryReader(stream);
			// Skips a fixed 38-byte header made of three 10-byte blocks and two Int32 values.
			byte[] bytes = new byte[10];
			reader.Read(bytes, 0, 10);
			reader.Read(bytes, 0, 10);
			reader.Read(bytes, 0, 10);
			reader.ReadInt32();
			reader.ReadInt32();
			string tag = "";
			int read = 0;
			int nameLength = 0;
			int dataLength = 0;
			ArrayList icons = new ArrayList();
			bytes = new byte[3];
			// Each record is a 3-byte tag, then a name length and a data length. Only IMG records
			// are read; the name and data of any other record are skipped.
			while (reader.Read(bytes, 0, 3) > 0)
			{
				tag = Encoding.Default.GetString(bytes, 0, 3);
				nameLength = reader.ReadInt32();
				dataLength = reader.ReadInt32();
				if (tag == "IMG")
				{
					bytes = new byte[nameLength];
					read = reader.Read(bytes, 0, nameLength);
					names = names + Encoding.Default.GetString(bytes, 0, read).ToUpper() + "\t";
					bytes = new byte[dataLength];
					read = reader.Read(bytes, 0, dataLength);
					// The bitmap keeps reading its stream, so the stream stays open with it.
					MemoryStream memoryStream = new MemoryStream(bytes, true);
					icons.Add(new Bitmap(memoryStream));
				}
				else
				{
					reader.ReadBytes(nameLength);
					reader.ReadBytes(dataLength);
				}
			}
			reader.Close();
			stream.Close();
			Symbol result = new Symbol();
			// The tab-joined names split back in the order images were added, so Names[i] matches
			// Icons[i].
			result.Names = names.Trim().Split('\t');
			result.Icons = new Image[icons.Count];
			for (int i = 0; i < result.Icons.Length; i++)
			{
				result.Icons[i] = (Bitmap)icons[i];
			}
			return result;
		}
	}
}
