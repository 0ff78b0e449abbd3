/*
 * Builds a small map folder on disk for tests: three tab-separated site records written one per
 * line to T_1.M4F, three pictures, and a two-line category file. Create makes the folder, writes
 * every file in it and returns the path of the map picture.
 */
using System.Drawing;
using System.IO;
using System.Text;

namespace Teldalia.Tests
{
    /// <summary>A small map made for the tests: picture, sites, categories and legend.</summary>
    public static class SampleMap
    {
        public const string Tower = "1\t100\t100\t16\t16\t1\tTower\tT01\t0\t0\t9\t-16777216\t0\t\t塔\tTower\t1 Main St\t0223456789\t\twww.tower.example\ttower@example.com\t\tA tall tower\t";
        public const string Noodles = "2\t300\t200\t16\t16\t2\tNoodle Shop\tN02\t1\t0\t9\t-16777216\t0\t\t麵店\tNoodle Shop\t2 Side St\t\t\t\t\t\t\t";
        public const string Museum = "3\t600\t500\t16\t16\t1\tMuseum\tM03\t0\t0\t9\t-16777216\t0\t\t博物館\tMuseum\t3 Hill Rd\t0229876543\t\t\t\t\t\t";

        /// <summary>
        /// Writes the bytes that Documents.Picture builds for the given size and color, overwriting
        /// any file already at the path.
        /// </summary>
        public static void Picture(string path, int w, int h, Color color)
        {
            File.WriteAllBytes(path, Documents.Picture(w, h, color));
        }

        /// <summary>Writes T_1.Map, T_1.M4F, Category.CTG, Category.img and BG.png into the folder; returns the map file.</summary>
        public static string Create(string folder)
        {
            Directory.CreateDirectory(folder);
            // The map file holds a picture, not text, even though its extension is not an image
            // one.
            Picture(Path.Combine(folder, "T_1.Map"), 800, 600, Color.LightGreen);
            Picture(Path.Combine(folder, "BG.png"), 240, 268, Color.Beige);
            Picture(Path.Combine(folder, "Category.img"), 32, 32, Color.Red);
            // Each record ends with CRLF, including the last one, so the file has three complete
            // lines.
            File.WriteAllText(Path.Combine(folder, "T_1.M4F"), Tower + "\r\n" + Noodles + "\r\n" + Museum + "\r\n", Encoding.Default);
            // The category file is written with the same Encoding.Default as the site file, and
            // its second line has no trailing CRLF.
            File.WriteAllText(Path.Combine(folder, "Category.CTG"), "1\t1\tSights\t0\r\n2\t2\tFood\t1", Encoding.Default);
            return Path.Combine(folder, "T_1.Map");
        }
    }
}
