/*
 * Builds .mff test documents in memory. The constructor writes the header. Each Page or Image call
 * appends one tagged record and returns the same builder, so calls chain. Save flushes the writer
 * and copies every byte written so far to a file. Element formats one tab-separated page line, and
 * Picture gives PNG bytes for image records.
 */
using System;
using System.IO;
using System.Text;

namespace Teldalia.Tests
{
    /// <summary>Writes .mff documents the way Reader reads them: a 38-byte header, PAG and IMG records.</summary>
    public class Documents
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;

        public Documents()
        {
            writer = new BinaryWriter(stream);
            // Three 10-character strings (30 bytes when each character encodes as one byte) plus
            // the two Int32 zeros below make up the 38-byte header.
            writer.Write(Encoding.Default.GetBytes("1.0       "));
            writer.Write(Encoding.Default.GetBytes("TEST      "));
            writer.Write(Encoding.Default.GetBytes("0000000001"));
            writer.Write(0);
            writer.Write(0);
        }

        /// <summary>One element line: text, type, rectangle; the other fields take their defaults.</summary>
        public static string Element(string text, int type, int x, int y, int w, int h)
        {
            // Ten tab-separated fields: the empty strings and Color(0) fill the slots between the
            // rectangle and the key, and the key comes from the position, so x 5, y 6 ends the
            // line in k5_6.
            return string.Join("\t", new string[] { text, type.ToString(), x + "," + y + "," + w + "," + h, "", "", Color(0), "", "", "", "k" + x + "_" + y });
        }

        /// <summary>
        /// ORing in 0xFF000000 sets the alpha byte, so Color(0) yields -16777216, opaque black as a
        /// signed ARGB int.
        /// </summary>
        static string Color(int argb) { return unchecked((int)0xFF000000 | argb).ToString(); }

        public Documents Page(string key, params string[] elements)
        {
            return Record("PAG", Encoding.Default.GetBytes(key), Encoding.Default.GetBytes(string.Join("\n", elements)));
        }

        public Documents Image(string name, byte[] picture)
        {
            return Record("IMG", Encoding.Default.GetBytes(name), picture);
        }

        /// <summary>
        /// Layout of each record: a three-byte tag, then both Int32 lengths, then both byte blocks,
        /// so a reader can skip a record it does not know by its two lengths.
        /// </summary>
        Documents Record(string tag, byte[] first, byte[] second)
        {
            writer.Write(Encoding.Default.GetBytes(tag));
            writer.Write(first.Length);
            writer.Write(second.Length);
            writer.Write(first);
            writer.Write(second);
            return this;
        }

        public string Save(string path)
        {
            // Flush before ToArray so that nothing still buffered in the writer is left out of the
            // file.
            writer.Flush();
            File.WriteAllBytes(path, stream.ToArray());
            // Returning the path lets a header-only document be written and opened in one
            // expression.
            return path;
        }

        /// <summary>A small picture file (PNG) of one colour.</summary>
        public static byte[] Picture(int w, int h, System.Drawing.Color color)
        {
            using (var bmp = new System.Drawing.Bitmap(w, h))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(color);
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
