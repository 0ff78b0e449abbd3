using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teldalia.StartMenu;
using Xunit;

namespace Teldalia.Tests
{
    /// <summary>The start menu, on the sample city copied into the program folder as the README says.</summary>
    public class StartMenuTests : IDisposable
    {
        internal static readonly string City = Path.Combine(Device.ProgramFolder, "City-Demo");
        internal readonly FormGuideMenu menu;

        internal static void CopySample()
        {
            if (Directory.Exists(City)) Directory.Delete(City, true);
            string sample = Path.Combine(Device.ProgramFolder, "sample", "City-Demo");
            Directory.CreateDirectory(City);
            foreach (string file in Directory.GetFiles(sample)) File.Copy(file, Path.Combine(City, Path.GetFileName(file)));
            File.Delete(Path.Combine(Device.ProgramFolder, "IniCityName.ini"));
        }

        public StartMenuTests()
        {
            Device.Init();
            CopySample();
            // As MEGA.Main starts it.
            menu = new FormGuideMenu("Teldalia", "Teldalia", new string[] { }, false);
            menu.Show();
            FormsTests.Call(menu, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
        }

        public void Dispose()
        {
            menu.GetType().GetField("_Close", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(menu, true);
            menu.Close();
            menu.Dispose();
        }

        internal ListView List { get { return FormsTests.Field<ListView>(menu, "listView1"); } }

        [Fact]
        public void StartShowsTheSampleCatalog()
        {
            Assert.True(List.Visible);
            Assert.Equal(new string[] { "Old Town Map", "Old Town at the Tower", "Favorites", "Directory", "Groups", "Business Cards",
                "Notes", "Article", "Page", "Guide Book", "Map Index" }, List.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal("Demo City", FormsTests.Field<MenuItem>(menu, "menuItemSelCityEng").MenuItems[0].Text);
        }
    }
}
