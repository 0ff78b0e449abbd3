/*
 * Runs the city-setup form against the local map server and checks how the start menu names cities
 * and moves installed map packages. The first test starts the server on a free port, sends the
 * program's fixed URL to it through http_proxy, lists cities and zones, and downloads a package.
 * It then stops the server and expects a second download to install nothing. The other two tests
 * lay out city folders and registry entries under the program folder and remove them in finally
 * blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teldalia.Guide;
using Teldalia.Mobile;
using Teldalia.StartMenu;
using Xunit;

namespace Teldalia.Tests
{
    public class CityDataTests
    {
        /// <summary>
        /// Calling the empty Init touches Device, whose static constructor points the registry and
        /// log variables at the test folder before any program code reads them.
        /// </summary>
        public CityDataTests() { Device.Init(); }

        [Fact]
        public void SetupCityListsTheServersCitiesAndDownloadsAPackage()
        {
            // The build output sits two folders below the repository root, which holds the
            // server's data folder.
            string repo = Path.GetFullPath(Path.Combine(Device.ProgramFolder, "..", ".."));
            // Port 0 lets the system pick a free port; Port is read only after Start, when the
            // listener has its real endpoint.
            var server = new MapServer.Server(Path.Combine(repo, "stubs", "MapServer", "data"), 0);
            server.Start();
            // The program's fixed URL reaches the stand-in through the proxy setting.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
            string package = Path.Combine(Device.ProgramFolder, "DemoCity_en.cab");
            string zones = Path.Combine(Device.ProgramFolder, "IniCityMapsGPS.ini");
            // Removing any earlier package means the content check below can only pass on a fresh
            // download.
            File.Delete(package);
            try
            {
                FormGPSMapsDownload.strLanCurrent = "en-US";
                var form = new FormGPSMapsDownload();
                form.Show();
                FormsTests.Call(form, "button_CheckUpDate_Click", form, EventArgs.Empty);
                var cities = FormsTests.Field<ListBox>(form, "listBox_CityName");
                Assert.Equal(new[] { "Demo City", "Harbour Town" }, cities.Items.Cast<string>());
                // Each zone is written under its map's key ("T" for T_1.Map), the name a map seeks.
                Assert.Equal(new[] { "T", "121.40", "25.10", "121.60", "24.90", "N" }, File.ReadAllLines(zones).Take(6));

                // Selecting Harbour Town fills the zone list with its two piers; selecting Demo
                // City then offers two languages, and choosing one enables Download.
                cities.SelectedIndex = 1;
                Assert.Equal(new[] { "North Pier", "South Pier" }, FormsTests.Field<ListBox>(form, "listBox_ZoneName").Items.Cast<string>());
                cities.SelectedIndex = 0;
                Assert.Equal(new[] { "en : English", "tw : 繁體中文" }, FormsTests.Field<ListBox>(form, "listBox_Language").Items.Cast<string>());
                FormsTests.Field<ListBox>(form, "listBox_Language").SelectedIndex = 0;
                Assert.True(FormsTests.Field<Button>(form, "button_Download").Enabled);

                Device.ClearLog();
                // The download raises two dialogs, answered Yes and then OK in that order.
                Modal.Run(() => FormsTests.Call(form, "button_Download_Click", form, EventArgs.Empty),
                    Modal.Close(DialogResult.Yes), Modal.Close(DialogResult.OK));
                Assert.Equal("MSCF stand-in package of Demo City (English)\n", File.ReadAllText(package));
                // The device log must hold exactly one line; its backslashes are turned into
                // slashes before it is compared with the package path built by Path.Combine.
                Assert.StartsWith("Installer " + package, Device.Lines().Single().Replace('\\', '/'));

                // Without a connection the download is reported and nothing is installed.
                server.Stop();
                // With the listener stopped, the next request cannot connect; clearing the log
                // first lets the empty check below show the installer was not run.
                Device.ClearLog();
                FormsTests.Field<ListBox>(form, "listBox_Language").SelectedIndex = 1;
                Modal.Run(() => FormsTests.Call(form, "button_Download_Click", form, EventArgs.Empty),
                    Modal.Close(DialogResult.Yes), Modal.Close(DialogResult.OK));
                Assert.Empty(Device.Lines());
                Assert.True(FormsTests.Field<Button>(form, "button_Download").Enabled);
                form.Dispose();
            }
            finally
            {
                // Stopping again here covers a failure before the first Stop; File.Delete does
                // nothing when a file is already gone.
                server.Stop();
                File.Delete(package);
                File.Delete(zones);
            }
        }

        [Fact]
        public void ACityWithoutItsNameFileIsNamedAfterItsFolderAndEachCityGetsItsOwnSubListIcons()
        {
            StartMenuTests.CopySample();
            string two = Path.Combine(Device.ProgramFolder, "City-Two");
            Directory.CreateDirectory(two);
            try
            {
                // Two's menu has one entry leading to Sub.mnu, whose only entry is Back, so its
                // sub-list needs one icon; both icons are copies of the sample's Back icon.
                File.WriteAllText(Path.Combine(two, "Two.mnu"), "Sub,Sub.mnu;0,12,0");
                File.WriteAllText(Path.Combine(two, "Sub.mnu"), "Back,Back,13,0");
                foreach (string icon in new[] { "Back.smi", "Sub.smi" })
                    File.Copy(Path.Combine(StartMenuTests.City, "Back.smi"), Path.Combine(two, icon));
                FormGuideMenu menu = null;
                // The missing name file is reported.
                Modal.Run(() => menu = new FormGuideMenu("Teldalia", "Teldalia", new string[] { }, false), Modal.Close(DialogResult.OK));
                menu.Show();
                FormsTests.Call(menu, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                var cities = FormsTests.Field<MenuItem>(menu, "menuItemSelCityEng").MenuItems.Cast<MenuItem>().ToArray();
                Assert.Equal(new[] { "Demo City", "Two" }, cities.Select(c => c.Text).OrderBy(t => t));
                // Going Two, Demo City, Two shows that the icon count follows the selected city:
                // 1, then 2, then 1 again, so no icons are left over from the city chosen before.
                foreach (string city in new[] { "Two", "Demo City", "Two" })
                {
                    FormsTests.Call(menu, "MenuItemCitySelClick", cities.Single(c => c.Text == city), EventArgs.Empty);
                    Assert.Equal(city == "Two" ? 1 : 2, FormsTests.Field<ImageList[]>(menu, "imageSecondList")[0].Images.Count);
                }
                StartMenuTests.Quit(menu);
            }
            finally
            {
                Directory.Delete(two, true);
            }
        }

        [Fact]
        public void AnInstalledMapPackageIsMovedIntoTheProgramFolderAtStartAndOneWithoutItsFolderIsSkipped()
        {
            StartMenuTests.CopySample();
            string installed = Device.NewFolder("installed-" + Guid.NewGuid().ToString("N"));
            string city = Path.Combine(installed, "City-Harbour");
            Directory.CreateDirectory(city);
            foreach (string file in Directory.GetFiles(StartMenuTests.City))
                File.Copy(file, Path.Combine(city, Path.GetFileName(file).Replace("Demo", "Harbour")));
            File.WriteAllText(Path.Combine(city, "HarbourName"), "Harbour Town;港城;港城");
            Registry.SetValue(Registry.HKLM, "SOFTWARE\\Apps\\Teldalia Mobile Map Harbour", "InstallDir", installed);
            // A package registered earlier whose folder is gone is skipped.
            Registry.SetValue(Registry.HKLM, "SOFTWARE\\Apps\\Teldalia Mobile Map Gone", "InstallDir", Path.Combine(installed, "gone"));
            string target = Path.Combine(Device.ProgramFolder, "City-Harbour");
            // A target left by an earlier run would let the existence check pass without any move.
            if (Directory.Exists(target)) Directory.Delete(target, true);
            try
            {
                // Building the menu does the move by itself: the city shows in the menu, its files
                // land in the program folder, the install folder is gone and the package's
                // registry key is removed.
                var menu = new FormGuideMenu("Teldalia", "Teldalia", new string[] { }, false);
                var cities = FormsTests.Field<MenuItem>(menu, "menuItemSelCityEng").MenuItems.Cast<MenuItem>().Select(m => m.Text);
                Assert.Contains("Harbour Town", cities);
                Assert.True(File.Exists(Path.Combine(target, "Harbour.mnu")));
                Assert.False(Directory.Exists(installed));
                Assert.DoesNotContain("Teldalia Mobile Map Harbour", Registry.GetSubKeys(Registry.HKLM, "SOFTWARE\\Apps"));
                StartMenuTests.Quit(menu);
            }
            finally
            {
                if (Directory.Exists(target)) Directory.Delete(target, true);
            }
        }
    }
}
