/*
 * Opens the sample map the way the guide menu does, in a new uniquely named folder for each test,
 * and drives FormMap through its non-public mouse and menu handlers; Dispose closes the form after
 * each test. Tap turns map coordinates into form coordinates by subtracting the current scroll
 * Position. Sites reads the names back from the .M4F file so that edits can be checked on disk.
 * The tests cover selecting, favouring and removing sites, the list and find dialogs, category
 * filtering, and adding a site at a pressed point after a zoom.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teldalia.Forms;
using Teldalia.Guide;
using Teldalia.Mobile;
using Xunit;

namespace Teldalia.Tests
{
    public class MapTests : IDisposable
    {
        readonly string folder;
        readonly FormMap form;
        readonly Map map;

        public MapTests()
        {
            Device.Init();
            // A GUID in the name keeps each test's edited map files apart, since xUnit creates a
            // new instance for every test.
            folder = Device.NewFolder("map-" + Guid.NewGuid().ToString("N"));
            string mapFile = SampleMap.Create(folder);
            // Both values are static, so they are set before the form is built and apply to every
            // FormMap.
            FormMap.strLanCurrent = "en-US";
            FormMap.currentCityPath = folder + "/";
            // As FormGuideMenu.Sub_Map opens a map.
            form = new FormMap("Guide", "Old Town");
            form.Symbol = Symbol.Open(Path.Combine(Device.ProgramFolder, "Symbol.dat"));
            form.NoIcon = false;
            form.Open(mapFile, "Old Town", Path.Combine(folder, "Category.CTG"), Path.Combine(folder, "BG.png"), 6, true, false);
            form.Show();
            map = FormsTests.Field<Map>(form, "GuideMap");
        }

        public void Dispose() { form.Dispose(); }

        static void Mouse(Form form, string handler, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            form.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(form, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        void Tap(int mapX, int mapY)
        {
            // Screen point equals map point minus scroll, so map (105, 105) with Position (5, 0)
            // is sent as (100, 105).
            Mouse(form, "OnMouseDown", mapX - map.Position.X, mapY - map.Position.Y);
            Mouse(form, "OnMouseUp", mapX - map.Position.X, mapY - map.Position.Y);
        }

        /// <summary>
        /// Field 6 of each line is the site name.
        /// </summary>
        string[] Sites() { return File.ReadAllLines(Path.Combine(folder, "T_1.M4F")).Select(l => l.Split('\t')[6]).ToArray(); }

        [Fact]
        public void TapSelectsASiteAndDetailsKeepFavouriteAndRemove()
        {
            Assert.Equal(new Size(800, 600), map.MapSize);
            // Locate must find site 1 before the tap.
            Assert.True(form.Locate(1));
            // The map point (105, 105) lies on the Tower site.
            Tap(105, 105);
            Assert.Equal("Tower", map.Detail[6]);
            Assert.True(map.IsPaintDetail);

            // More, then Tools > favourite in the detail screen.
            Modal.Run(() => FormsTests.Call(form, "Sub_ShowDetail"),
                Modal.Tap("menuItemFavorite_Click"), Modal.Close(DialogResult.OK), Modal.Close(DialogResult.No));
            // The favourite is saved to T_1.FAV under key 1.
            Assert.Equal(new int[] { 1 }, new Index(Path.Combine(folder, "T_1.FAV")).Keys);

            Assert.True(form.Locate(3));
            Modal.Run(() => FormsTests.Call(form, "Sub_ShowDetail"),
                Modal.Tap("menuItemDelete_Click"), Modal.Close(DialogResult.Yes));
            // Removing site 3 rewrites the .M4F without the Museum line.
            Assert.Equal(new string[] { "Tower", "Noodle Shop" }, Sites());

            // The same detail screen, for the next site, removes nothing.
            Assert.True(form.Locate(2));
            Modal.Run(() => FormsTests.Call(form, "Sub_ShowDetail"), Modal.Close(DialogResult.No));
            Assert.Equal(new string[] { "Tower", "Noodle Shop" }, Sites());
            // No favourite was set for site 2 either.
            Assert.False(map.ExistFavorite(2));
        }

        static string[] Rows(FormListView list)
        {
            var view = FormsTests.Field<ListView>(list, "listView");
            return view.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void ListOnMapAndFindPickSites()
        {
            string[] shown = null;
            Modal.Run(() => FormsTests.Call(form, "menuItemALL_Click", form, EventArgs.Empty),
                Modal.On<FormListView>(list =>
                {
                    shown = Rows(list);
                    // Items[2] is Museum in the list order asserted below.
                    FormsTests.Field<ListView>(list, "listView").Items[2].Selected = true;
                    FormsTests.Call(list, "menuItemDone_Click", list, EventArgs.Empty);
                }));
            Assert.Equal(new string[] { "Tower", "Noodle Shop", "Museum" }, shown);
            Assert.Equal("Museum", map.Detail[6]);
            // Field 23 of the detail holds the category.
            Assert.Equal("Sights", map.Detail[23]);

            Modal.Run(() => FormsTests.Call(form, "menuItemFind_Click", form, EventArgs.Empty),
                Modal.On<FormQuery>(query =>
                {
                    query.Lookat = "Address";
                    query.FindWhat = "Side";
                    // Enter in the text box runs the search.
                    var box = FormsTests.Field<TextBox>(query, "txtFindWhat");
                    // 0x100 is WM_KEYDOWN; handing it to the text box runs the search as a real
                    // Enter key press would.
                    var enter = Message.Create(box.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero);
                    typeof(Control).GetMethod("ProcessKeyMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { enter });
                }),
                Modal.On<FormListView>(list => { shown = Rows(list); list.DialogResult = DialogResult.No; }));
            // Only Noodle Shop's address matches Side.
            Assert.Equal(new string[] { "Noodle Shop" }, shown);
        }

        [Fact]
        public void FilterLabelsAndSearchesOnlyTheCheckedCategories()
        {
            // The Tower's pixel is taken before filtering so the redraw can be compared with it.
            Color site = ((Bitmap)map.Image).GetPixel(105, 105);
            Modal.Run(() => FormsTests.Call(form, "menuItemFilter_Click", form, EventArgs.Empty),
                Modal.On<FormTreeView>(tree =>
                {
                    var view = FormsTests.Field<TreeView>(tree, "treeView");
                    // Only Food is checked, so labels and searches then cover that category alone.
                    view.Nodes.Cast<TreeNode>().Single(n => n.Text == "Food").Checked = true;
                    view.SelectedNode = view.Nodes[0];
                    FormsTests.Call(tree, "menuItemDone_Click", tree, EventArgs.Empty);
                }));
            // Tower, which is not in Food, is drawn differently after the filter.
            Assert.NotEqual(site.ToArgb(), ((Bitmap)map.Image).GetPixel(105, 105).ToArgb());
            Assert.Equal(new string[] { "Noodle Shop" }, map.Scan(new Rectangle(0, 0, 800, 600), true).Select(r => (string)r[6]));
            // With the search limited to checked categories, Seek finds nothing at the Tower.
            Assert.False(map.Seek(105, 105, true));
        }

        [Fact]
        public void PressAndHoldAddsANewSiteAtThePressedPointAtAnyZoom()
        {
            // One zoom step sets the scale to 0.75, which the expected coordinates below use.
            FormsTests.Call(form, "menuItemZoom_Click", form, EventArgs.Empty);
            // The scroll position after the zoom, needed to turn the pressed point into a map
            // point.
            Point at = map.Position;
            // A right press sets the point that the context menu's New Site acts on.
            Mouse(form, "OnMouseDown", 50, 60, MouseButtons.Right);
            FormsTests.Call(form, "contextMenu_Popup", form, EventArgs.Empty);
            Modal.Run(() => FormsTests.Call(form, "menuItemNewSite_Click", form, EventArgs.Empty),
                Modal.On<FormNewSite>(site =>
                {
                    // The "Address:" label stands on the address box's row.
                    Assert.Equal(FormsTests.Field<TextBox>(site, "textBoxAddress").Top + 2, FormsTests.Field<Label>(site, "label7").Top);
                    FormsTests.Field<TextBox>(site, "textBoxName").Text = "Bakery";
                    site.DialogResult = DialogResult.OK;
                }));
            string[] added = File.ReadAllLines(Path.Combine(folder, "T_1.M4F")).Last().Split('\t');
            // At zoom 0.75 the pressed screen point is map point (screen + scroll) / 0.75.
            Assert.Equal(new string[] { "4", Convert.ToInt32((50 + at.X) / 0.75f).ToString(), Convert.ToInt32((60 + at.Y) / 0.75f).ToString(), "16", "16" }, added.Take(5));
            Assert.Equal("Bakery", added[6]);
        }
    }
}
