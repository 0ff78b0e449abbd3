/*
 * Tests the start menu against sample cities copied fresh into the program folder. xUnit builds a
 * new instance for each test, so each test gets its own freshly copied data and its own menu,
 * shown as at startup and then sent a mouse-up. Dispose ends the menu without its exit question.
 * Tap selects a catalog item by caption and activates it inside Modal.Run, which answers any
 * dialogs in order. Private controls and handlers are reached by name through FormsTests.
 */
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
            foreach (string folder in new[] { "City-Demo", "SWC" })
            {
                string target = Path.Combine(Device.ProgramFolder, folder);
                // Deleting the folder first means nothing a previous test changed or removed
                // carries over, such as Demo.img, which one test deletes.
                if (Directory.Exists(target)) Directory.Delete(target, true);
                Directory.CreateDirectory(target);
                // Only top-level files are copied, not subfolders, and File.Copy needs no
                // overwrite flag because the target folder is empty.
                foreach (string file in Directory.GetFiles(Path.Combine(Device.ProgramFolder, "sample", folder)))
                    File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
            // File.Delete does not throw when the file is absent, so this also works on a first
            // run.
            File.Delete(Path.Combine(Device.ProgramFolder, "IniCityName.ini"));
        }

        /// <summary>A tap on a catalog item (listView1_ItemActivate runs FormGuideMenu.Execute).</summary>
        internal void Tap(string caption, params Action<Form>[] answers)
        {
            // Every item is set, not just the match, so a selection left from a previous tap is
            // cleared; items with equal captions would all be selected.
            foreach (ListViewItem item in List.Items) item.Selected = item.Text == caption;
            // Modal.Run fails the test if an answer is left unused or a dialog stays open with no
            // answer.
            Modal.Run(() => FormsTests.Call(menu, "listView1_ItemActivate", List, EventArgs.Empty), answers);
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
            Quit(menu);
        }

        /// <summary>Ends the start menu without its exit question.</summary>
        internal static void Quit(FormGuideMenu menu)
        {
            // _Close has to be true before Close runs. If the field is renamed, GetField returns
            // null and this line throws.
            menu.GetType().GetField("_Close", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(menu, true);
            menu.Close();
            menu.Dispose();
        }

        /// <summary>
        /// The control is looked up on each read, so after SearchCityMnu refills the catalog it
        /// shows the current items.
        /// </summary>
        internal ListView List { get { return FormsTests.Field<ListView>(menu, "listView1"); } }

        [Fact]
        public void StartShowsTheSampleCatalog()
        {
            Assert.True(List.Visible);
            // Twelve captions are expected in this exact order, and the city menu must list only
            // the one sample city.
            Assert.Equal(new string[] { "Old Town Map", "Old Town at the Tower", "Favorites", "Directory", "Groups", "Business Cards",
                "Notes", "Article", "Page", "Guide Book", "Map Index", "More" }, List.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal(new[] { "Demo City" }, FormsTests.Field<MenuItem>(menu, "menuItemSelCityEng").MenuItems.Cast<MenuItem>().Select(i => i.Text));
        }

        [Fact]
        public void AKeyReleasedLaterKeepsTheChosenLanguage()
        {
            FormsTests.Call(menu, "menuItemCHTT_Click", menu, EventArgs.Empty);
            // A Return key-up that arrives after the language was chosen must not switch the menu
            // back.
            FormsTests.Call(menu, "OnKeyUp", new KeyEventArgs(Keys.Return));
            Assert.Same(FormsTests.Field<MainMenu>(menu, "mainMenuCht"), menu.Menu);
        }

        [Fact]
        public void CityWithoutALegendStripListsItsCatalog()
        {
            File.Delete(Path.Combine(City, "Demo.img"));
            List.Items.Clear();
            FormsTests.Call(menu, "SearchCityMnu");
            // Even without Demo.img, the rebuilt catalog has the same twelve items the start test
            // expects.
            Assert.Equal(12, List.Items.Count);
        }
    }
}
