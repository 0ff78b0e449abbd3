/*
 * Covers the Mobile helpers inside the Device test environment: the trial check kept in the
 * registry, typed registry values and subkeys, the Access table with partial loads, autosave and
 * text escaping, and DataArray loading, sorting and searching. It also checks file association,
 * font round trips and Mouse stroke classes. The last test checks the strings that Shell, Phone
 * and Sound write to the device log. Device.Init runs before each test, and tests that read the
 * trial start or the log clear that state first.
 */
using System;
using System.IO;
using System.Text;
using Teldalia.Mobile;
using Xunit;

namespace Teldalia.Tests
{
    public class MobileTests
    {
        public MobileTests() { Device.Init(); }

        /// <summary>
        /// The installed library's location; the same file name in another folder makes Alishan
        /// return true.
        /// </summary>
        const string Installed = "file:///opt/Map4Fun/Teldalia.Mobile.dll";

        [Fact]
        public void TrialCheckStartsTheTrialBlocksAfterHundredDaysAndBlocksUnknownPaths()
        {
            // With the key deleted, the next check starts a new trial.
            Registry.DelKey(Registry.HKCU, "software\\microsoft");
            Assert.False(Dir.Alishan(Installed));
            // The start is stored as today's tick count in the key's default value; "-1" is only
            // the fallback for a missing value.
            string started = (string)Registry.GetValue(Registry.HKCU, "software\\microsoft", "", "-1");
            Assert.Equal(DateTime.Today.Ticks.ToString(), started);
            // A second check on the same day still passes.
            Assert.False(Dir.Alishan(Installed));

            // A start 102 days back is past the hundred-day limit, so Alishan returns true.
            Registry.SetValue(Registry.HKCU, "software\\microsoft", "", DateTime.Today.AddDays(-102).Ticks.ToString());
            Assert.True(Dir.Alishan(Installed));
            // Resetting to today keeps later tests from seeing an expired trial.
            Registry.SetValue(Registry.HKCU, "software\\microsoft", "", DateTime.Today.Ticks.ToString());

            Assert.True(Dir.Alishan("file:///opt/elsewhere/Teldalia.Mobile.dll"));
        }

        [Fact]
        public void RegistryValuesOfEachTypeComeBackAndSubKeysAreListed()
        {
            Registry.SetValue("TestApp", "Text", "城市 guide");
            Registry.SetValue("TestApp", "Lines", new string[] { "a", "b" });
            Registry.SetValue("TestApp", "Bytes", new byte[] { 1, 2, 250 });
            Registry.SetValue("TestApp", "Number", -7);
            Registry.SetValue("TestApp", "Unsigned", 7u);

            Assert.Equal("城市 guide", Registry.GetValue("TestApp", "Text", ""));
            Assert.Equal(new string[] { "a", "b" }, (string[])Registry.GetValue("TestApp", "Lines", null));
            Assert.Equal(new byte[] { 1, 2, 250 }, (byte[])Registry.GetValue("TestApp", "Bytes", null));
            Assert.Equal(-7, Registry.GetValue("TestApp", "Number", 0));
            // The unsigned 7u reads back as the int 7.
            Assert.Equal(7, Registry.GetValue("TestApp", "Unsigned", 0));
            // A missing value or an unknown key returns the default passed in.
            Assert.Equal("none", Registry.GetValue("TestApp", "Missing", "none"));
            Assert.Equal("none", Registry.GetValue("NoSuchApp", "Text", "none"));

            // The HKLM subkey is created and then deleted, each time checked through GetSubKeys on
            // its parent.
            Registry.SetValue(Registry.HKLM, "SOFTWARE\\Apps\\Teldalia Mobile Map X", "InstallDir", "/tmp/x");
            Assert.Contains("Teldalia Mobile Map X", Registry.GetSubKeys(Registry.HKLM, "SOFTWARE\\Apps"));
            Registry.DelKey(Registry.HKLM, "SOFTWARE\\Apps\\Teldalia Mobile Map X");
            Assert.DoesNotContain("Teldalia Mobile Map X", Registry.GetSubKeys(Registry.HKLM, "SOFTWARE\\Apps"));
        }

        static Access SiteTable()
        {
            // Three columns: No as int, Name and Phone as strings.
            return new Access("No,Name,Phone".Split(','), "int,str,str".Split(','));
        }

        [Fact]
        public void PartialLoadKeepsOnlyTheGivenKeysAndRefusesToSaveOverTheFile()
        {
            string file = Path.Combine(Device.NewFolder("access"), "T.M4F");
            File.WriteAllText(file, "1\tOne\t111\r\n2\tTwo\t222\r\n3\tThree\t333\r\n", Encoding.Default);

            Access access = SiteTable();
            // Only the rows keyed 1 and 3 are loaded.
            access.Open(file, new string[] { "1", "3" });
            DataRowNames(access, "One", "Three");
            // Saving over the source would drop row 2, so Save throws and the file keeps its three
            // lines.
            Assert.ThrowsAny<Exception>(() => access.Save());
            Assert.Equal(3, File.ReadAllLines(file).Length);

            string copy = Path.ChangeExtension(file, ".bak");
            // Saving to another file writes just the two loaded rows.
            access.Save(copy);
            Assert.Equal(2, File.ReadAllLines(copy).Length);

            Access none = SiteTable();
            // A key list holding one empty string loads no rows.
            none.Open(file, new string[] { "" });
            Assert.Empty(none.Select("", ""));
        }

        [Fact]
        public void TableSavesOnlyWithAutoSaveAndKeepsTabsAndLineBreaksOfItsText()
        {
            Access scratch = SiteTable();
            // A table with no file still takes rows in memory.
            scratch.Add(new object[] { 0, "Tower", "1" });
            Assert.Single(scratch.Select("", ""));

            string folder = Device.NewFolder("autosave");
            string file = Path.Combine(folder, "T.M4F"), other = Path.Combine(folder, "U.M4F");
            File.WriteAllText(file, "1\tOne\t111\r\n");
            File.WriteAllText(other, "5\tFive\t555\r\n");
            Access access = SiteTable();
            // Opened from both files under the name Both; FileName is the second path, and the
            // readback below shows that the autosave writes the rows of both files into it.
            access.Open(new string[] { other, file }, "Both");
            Assert.Equal(file, access.FileName);
            access.AutoSave = true;
            // The tab and CRLF in the name must survive a file that separates fields with tabs and
            // rows with line breaks.
            access.Add(new object[] { 0, "Two\tlines\r\nhere", "222" });
            Access back = SiteTable();
            back.Open(file);
            DataRowNames(back, "One", "Five", "Two\tlines\r\nhere");

            Index index = new Index(Path.Combine(folder, "T.FAV"));
            index.AutoSave = true;
            // With AutoSave on, Add writes the file at once, so a new Index on it sees key 7.
            index.Add(7);
            Assert.Equal(new int[] { 7 }, new Index(index.FileName).Keys);
        }

        static void DataRowNames(Access access, params string[] names)
        {
            // Rows sorted on No; the names are compared in that order.
            var rows = access.Select("", "No");
            Assert.Equal(names, Array.ConvertAll(rows, r => (string)r["Name"]));
        }

        [Fact]
        public void DataArrayReadsACatalog()
        {
            string file = Path.Combine(Device.NewFolder("catalog"), "X.mnu");
            // The second line has an empty second field and image 5.
            File.WriteAllText(file, "Map,T_1.Map;Category.CTG;BG.jpg;6,1,2\r\nNotes,,7,5", Encoding.Default);
            DataArray catalog = new DataArray();
            catalog.SetValue(file, ',', Encoding.Default);
            Assert.Equal(2, catalog.Count);
            string one = "", two = "", three = ""; int image = 0;
            catalog.GetValue(1, ref one, ref two, ref three, ref image);
            // The third field comes back as a string and the last as an int.
            Assert.Equal(new object[] { "Notes", "", "7", 5 }, new object[] { one, two, three, image });
        }

        [Fact]
        public void DataArrayGivenItsArraysCountsSortsAndSkipsBlankEntriesInSearches()
        {
            // Four parallel arrays, one entry per row.
            DataArray data = new DataArray(new string[] { "b", "a" }, new string[] { "2", "1" }, new string[] { "", "" }, new int[] { 0, 1 });
            // Sorting on column 0 moves "a" to row 0.
            data.Sort(0);
            string one = "", two = "", three = ""; int image = 0;
            data.GetValue(0, ref one, ref two, ref three, ref image);
            Assert.Equal("a", one);
            // A null first entry still counts as a row, so the count is 3.
            data.SetValue(new string[] { null, "c", "d" }, new string[3], new string[3], new int[3]);
            Assert.Equal(3, data.Count);
            // Search matches "d" at row 2 whatever the case of the query; SearchLike finds "c" at
            // row 1 and passes over the null row 0.
            Assert.Equal(2, data.Search(1, "D"));
            Assert.Equal(1, data.SearchLike(1, "c"));
        }

        [Fact]
        public void FileAssociationIsTheKeysDefaultValueAndFontsWithFractionalSizesReadBack()
        {
            // Registering sets the default value of .mff under HKCR to the file type name.
            Registry.Register("Viewer.exe", "mff", "MffFile");
            Assert.Equal("MffFile", Registry.GetValue(Registry.HKCR, ".mff", "", null));
            // 8.25 survives the string round trip, so the size is not rounded to a whole number.
            Assert.Equal(8.25f, Transfer.ToFont(Transfer.ToString(new System.Drawing.Font("Tahoma", 8.25f))).Size);
        }

        [Fact]
        public void MouseStrokesAreDownUpOrCircle()
        {
            Mouse mouse = new Mouse();
            // Down at y 50 and up at y 120, a 70-pixel move downward, counts as IsDown.
            mouse.SetMouseDown(100, 50);
            mouse.SetMouseUp(100, 120);
            Assert.True(mouse.IsDown);
            Assert.False(mouse.IsUp);

            mouse.SetMouseDown(100, 200);
            // A 50-pixel move upward with 5 pixels of sideways drift counts as IsUp.
            mouse.SetMouseUp(105, 150);
            Assert.True(mouse.IsUp);

            mouse.SetMouseDown(100, 100);
            // A 10-pixel move is classed as none of the strokes.
            mouse.SetMouseUp(102, 110);
            Assert.False(mouse.IsDown || mouse.IsUp || mouse.IsCircle);

            // Three moves left of the start, then two right of it, trace a circle.
            mouse.SetMouseDown(100, 100);
            // The moves to 90, 80 and 70 lie left of the start at x 100, and those to 110 and 120
            // lie right of it.
            foreach (int x in new int[] { 90, 80, 70, 110, 120 }) mouse.SetMouseMove(x, 100);
            mouse.SetMouseUp(100, 100);
            Assert.True(mouse.IsCircle);
            // Reading IsCircle a second time gives false, so the flag is cleared once it has been
            // read.
            Assert.False(mouse.IsCircle);
        }

        [Fact]
        public void ShellAndPhoneReachTheDeviceWithTheirStrings()
        {
            Device.ClearLog();
            // The logged line for this call ends with a space after the URL, and the expected text
            // includes it.
            Shell.Execute("http://www.example.com/");
            Shell.CreateProcess("tmail.exe", "-to \"a@b.c\"", null);
            Phone.Call("0223456789", true);
            Sound.Play("/tmp/Alarm.wav");
            Assert.Equal(new string[] {
                "ShellExecuteEx Open http://www.example.com/ ",
                "CreateProcess tmail.exe -to \"a@b.c\"",
                "PhoneMakeCall 0223456789 (prompt before calling)",
                "PlaySound /tmp/Alarm.wav" }, Device.Lines());
        }
    }
}
