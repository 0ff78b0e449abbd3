/*
 * Tests the site detail screen, the .mff publicity reader and the map index form. Site turns a
 * tab-separated .M4F line into the object array that FormDetail.SetData takes, converting the
 * listed columns to Int32. Press sends a mouse-down and a mouse-up to the centre of a rectangle
 * through the non-public handlers. The detail test reads Device's log to see what the taps
 * launched and uses Modal.Run to answer the dialogs that open. The publicity test builds files
 * with Publicity.Write and Documents, then edits their bytes to check lookup by key and the
 * skipping of unknown records.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teldalia.Guide;
using Xunit;

namespace Teldalia.Tests
{
    public class GuideTests
    {
        public GuideTests() { Device.Init(); }

        /// <summary>A site line of the .M4F as the map's Detail values.</summary>
        static object[] Site(string line)
        {
            string[] f = line.Split('\t');
            // Columns 0 to 5 and 8 to 12 become Int32 and the others stay strings; a column in
            // that set holding text that is not a number makes Convert.ToInt32 throw.
            return f.Select((v, i) => "0,1,2,3,4,5,8,9,10,11,12".Split(',').Contains(i.ToString()) ? (object)Convert.ToInt32(v) : v).ToArray();
        }

        static void Press(Form form, Rectangle r)
        {
            // The click lands at the rectangle's centre: a rectangle at (10, 20), 30 by 40, is
            // pressed at (25, 40).
            var args = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            // Down before up, the order a real tap raises them in.
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                form.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { args });
        }

        [Fact]
        public void DetailCallsBrowsesMailsAndReturnsFavouriteAndRemove()
        {
            string folder = Device.NewFolder("detail");
            // As FormMap.Sub_ShowDetail uses one FormDetail for every site.
            FormDetail detail = new FormDetail("Guide", "Old Town");
            detail.MapPath = folder + "/";
            detail.SetData(Site(SampleMap.Tower), false, false, new Bitmap(240, 268));
            // Clearing the log first means Device.Lines holds only what the three taps below log.
            Device.ClearLog();
            Press(detail, detail.PhoneRectangle);
            Press(detail, detail.URLRectangle);
            Press(detail, detail.EmailRectangle);
            Assert.Equal(new string[] {
                "PhoneMakeCall 0223456789 (prompt before calling)",
                "CreateProcess iexplore.exe http://www.tower.example",
                "CreateProcess tmail.exe -to \"tower@example.com\" -subject \"消費者回函: \" -body \"敬啟者, 您好:\"" }, Device.Lines());

            // The three handlers answer, in order, the windows raised while the dialog runs: tap
            // Favorite, close the next window with OK, then close the detail with No.
            Modal.Run(() => detail.ShowDialog(), Modal.Tap("menuItemFavorite_Click"), Modal.Close(DialogResult.OK), Modal.Close(DialogResult.No));
            Assert.True(detail.IsFavorite);
            Modal.Run(() => detail.ShowDialog(), Modal.Tap("menuItemDelete_Click"), Modal.Close(DialogResult.Yes));
            Assert.True(detail.IsRemove);

            // The same FormDetail is reused for another site, so SetData must clear the Favorite
            // and Remove flags left over from Tower.
            detail.SetData(Site(SampleMap.Noodles), false, false, new Bitmap(240, 268));
            Modal.Run(() => detail.ShowDialog(), Modal.Close(DialogResult.No));
            Assert.False(detail.IsRemove);
            Assert.False(detail.IsFavorite);
        }

        [Fact]
        public void PublicityReadsTheFileItWrites()
        {
            string folder = Device.NewFolder("publicity");
            string[] pictures = { Path.Combine(folder, "a.png"), Path.Combine(folder, "b.png") };
            // Red and blue pictures let each page be identified by the colour of one pixel.
            SampleMap.Picture(pictures[0], 240, 268, Color.Red);
            SampleMap.Picture(pictures[1], 240, 268, Color.Blue);
            string file = Path.Combine(folder, "Card.mff");
            new Publicity().Write(file, pictures);

            // Opened after a document without pages and one whose page is keyed PG01.
            Publicity publicity = new Publicity();
            // If the PG01 page of Single.mff survived the later Open of Card.mff, Read("PG01")
            // below would return red instead of blue.
            publicity.Open(new Documents().Save(Path.Combine(folder, "Empty.mff")));
            string single = Path.Combine(folder, "Single.mff");
            new Publicity().Write(single, new[] { pictures[0] });
            // Code page 28591 (ISO-8859-1) maps each byte to one char and back, so the text
            // replace changes the key without altering any other byte.
            File.WriteAllText(single, File.ReadAllText(single, System.Text.Encoding.GetEncoding(28591)).Replace("PG00", "PG01"), System.Text.Encoding.GetEncoding(28591));
            publicity.Open(single);
            publicity.Open(file);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)publicity.Read(0)).GetPixel(10, 10).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)publicity.Read("PG01")).GetPixel(10, 10).ToArgb());
            // Read as symbols, the page records are passed over; no symbols give blank pictures.
            Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)Symbol.Open(file).GetImage("bpng")).GetPixel(10, 10).ToArgb());
            Assert.Equal(new Size(1, 1), Symbol.Empty.GetImage("up").Size);

            // A record of another kind is passed over.
            byte[] written = File.ReadAllBytes(file);
            // A record tagged XXX whose lengths 4 and 6 cover exactly the ten payload bytes, in
            // the layout Documents writes.
            byte[] other = System.Text.Encoding.Default.GetBytes("XXX").Concat(BitConverter.GetBytes(4)).Concat(BitConverter.GetBytes(6))
                .Concat(System.Text.Encoding.Default.GetBytes("notetwo   ")).ToArray();
            string mixed = Path.Combine(folder, "Mixed.mff");
            // Inserted right after the 38-byte header and before the first page, so the reader
            // must skip it by its lengths to reach the pages.
            File.WriteAllBytes(mixed, written.Take(38).Concat(other).Concat(written.Skip(38)).ToArray());
            publicity.Open(mixed);
            // Read(1) still gives the blue second page.
            Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)publicity.Read(1)).GetPixel(10, 10).ToArgb());
        }

        [Fact]
        public void MapIndexTapPicksTheRowOfItsSitesFile()
        {
            string folder = Device.NewFolder("index");
            SampleMap.Picture(Path.Combine(folder, "Index.png"), 240, 268, Color.White);
            // Two sites: North at (10, 10) and South at (10, 100), each 100 wide and 50 high;
            // field 22 holds the map line that a pick returns.
            File.WriteAllText(Path.Combine(folder, "Index.M4F"),
                "1\t10\t10\t100\t50\t0\tNorth\t\t0\t0\t9\t0\t0\t\t\t\t\t\t\t\t\t\tT_1.Map;Category.CTG;BG.png;6\t\r\n" +
                "2\t10\t100\t100\t50\t0\tSouth\t\t0\t0\t9\t0\t0\t\t\t\t\t\t\t\t\t\tT_2.Map;Category.CTG;BG.png;6\t\r\n");
            FormMapIndex index = new FormMapIndex();
            index.Open(Path.Combine(folder, "Index.png"), Path.Combine(folder, "Index.M4F"));
            index.Show();
            // The point (40, 120) falls inside South's rectangle, from (10, 100) to (110, 150),
            // and not inside North's, so row 2 is picked.
            Press(index, new Rectangle(40, 120, 1, 1));
            Assert.Equal(DialogResult.Yes, index.DialogResult);
            Assert.Equal("T_2.Map;Category.CTG;BG.png;6", index.Result[0][22]);

            // A map picture that cannot be loaded leaves no picture, and loads once it is there.
            string other = Path.Combine(folder, "Other.png");
            // Other.png does not exist yet, so Open throws.
            Assert.ThrowsAny<Exception>(() => index.Open(other, Path.Combine(folder, "Index.M4F")));
            // Refresh and DoEvents repaint with no picture loaded, which must not throw.
            index.Refresh();
            Application.DoEvents();
            SampleMap.Picture(other, 100, 80, Color.Blue);
            index.Open(other, Path.Combine(folder, "Index.M4F"));
            // The new 100 by 80 picture replaces the one from before.
            Assert.Equal(new Size(100, 80), FormsTests.Field<Image>(index, "_Map").Size);
            index.Dispose();
        }
    }
}
