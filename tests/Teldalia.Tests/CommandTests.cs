/*
 * Opens catalog commands of the sample city from the start menu and checks what comes up: map
 * sites, favourites, directory, groups, business cards, notes, article sound, web page, guide
 * book, map index and sub-list. Each test passes Tap the command's text and a queue of handlers,
 * one for each dialog in the order the dialogs appear. Pick wraps a selection with the dialog's
 * Done action. Results are caught in locals inside the handlers and asserted after Tap returns,
 * once every dialog has been answered.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teldalia.DEMO;
using Teldalia.Document;
using Teldalia.Forms;
using Teldalia.Guide;
using Teldalia.Mobile;
using Xunit;

namespace Teldalia.Tests
{
    /// <summary>Each catalog command of the sample city, tapped in the start menu.</summary>
    public class CommandTests : StartMenuTests
    {
        /// <summary>
        /// Reads entry 6 of the form's map Detail as text; the tests compare it with a site name
        /// such as Tower.
        /// </summary>
        static string SiteOf(FormMap map) { return FormsTests.Field<Map>(map, "GuideMap").Detail[6].ToString(); }

        static Action<Form> Pick<T>(Action<T> select) where T : Form
        {
            // The returned handler acts on a form of type T: it runs the selection first, then the
            // form's Done handler, as a user would tap Done after choosing.
            return Modal.On<T>(form => { select(form); FormsTests.Call(form, "menuItemDone_Click", form, EventArgs.Empty); });
        }

        static void Select(FormTreeView tree, params string[] path)
        {
            var nodes = FormsTests.Field<TreeView>(tree, "treeView").Nodes;
            TreeNode node = null;
            // Walks the tree one level per text; Single throws when a level lacks the text or
            // holds it twice, so a wrong path fails the test at once.
            foreach (string text in path) { node = nodes.Cast<TreeNode>().Single(n => n.Text == text); nodes = node.Nodes; }
            FormsTests.Field<TreeView>(tree, "treeView").SelectedNode = node;
        }

        static void Select(FormListView list, string text)
        {
            // Every item is set, so only the item with the matching text stays selected.
            foreach (ListViewItem item in FormsTests.Field<ListView>(list, "listView").Items) item.Selected = item.Text == text;
        }

        [Fact]
        public void MapOpensAtTheLocationOfItsMapInfo()
        {
            string site = null;
            Tap("Old Town at the Tower", Modal.On<FormMap>(map => { site = SiteOf(map); map.DialogResult = DialogResult.OK; }));
            Assert.Equal("Tower", site);
        }

        [Fact]
        public void FavouritePickOpensTheMapAtTheSiteAndDeleteRemovesIt()
        {
            string site = null;
            // Two favourites, keys 1 and 2, are saved before the list opens.
            new Index(Path.Combine(City, "T_1.FAV")) { Keys = new[] { 1, 2 } }.Save();
            // Picking the tower opens the map at Tower; each favourite is then deleted and
            // confirmed with Yes, and No finally closes the list, which leaves the file with no
            // keys.
            Tap("Favorites",
                Pick<FormTreeView>(tree => Select(tree, "Old Town Map", "塔")),
                Modal.On<FormMap>(map => { site = SiteOf(map); map.DialogResult = DialogResult.OK; }),
                Modal.On<FormTreeView>(tree => { Select(tree, "Old Town Map", "塔"); Modal.Tap("menuItemDelete_Click")(tree); }),
                Modal.Close(DialogResult.Yes),
                Modal.On<FormTreeView>(tree => { Select(tree, "Old Town Map", "麵店"); Modal.Tap("menuItemDelete_Click")(tree); }),
                Modal.Close(DialogResult.Yes),
                Modal.Close(DialogResult.No));
            Assert.Equal("Tower", site);
            Assert.Empty(new Index(Path.Combine(City, "T_1.FAV")).Keys);
        }

        [Fact]
        public void DirectoryPickOpensTheArticleWithAStamp()
        {
            object stamp = null;
            Tap("Directory",
                Pick<FormListView>(list => Select(list, "Tower")),
                Modal.On<FormDetail>(detail => { stamp = detail.Stamp; detail.DialogResult = DialogResult.No; }),
                Modal.Close(DialogResult.No));
            Assert.NotNull(stamp);
        }

        [Fact]
        public void GroupLeafOpensItsArticleAndGotoOpensTheMapAtTheSite()
        {
            string site = null;
            // A second site related to the Tower makes it a group with leaves.
            File.AppendAllText(Path.Combine(City, "T_1.M4F"), "4\t120\t120\t16\t16\t1\tAnnex\tA04\t0\t0\t9\t-16777216\t0\tTower\t塔樓\tAnnex\t\t\t\t\t\t\t\t\r\n");
            // The group index holds sites 1 and 4, tying the new Annex row to the Tower.
            new Index(Path.Combine(City, "T_1.SDM")) { Keys = new[] { 1, 4 } }.Save();
            // The leaf opens its article, and Retry on the article goes on to the map at the site.
            Tap("Groups",
                Pick<FormTreeView>(tree => Select(tree, "Old Town Map", "Tower", "塔")),
                Modal.On<FormDetail>(detail => detail.DialogResult = DialogResult.Retry),
                Modal.On<FormMap>(map => { site = SiteOf(map); map.DialogResult = DialogResult.OK; }),
                // Picking the group itself opens nothing.
                Pick<FormTreeView>(tree => Select(tree, "Old Town Map", "Tower")),
                Modal.Close(DialogResult.No));
            Assert.Equal("Tower", site);
        }

        [Fact]
        public void BusinessCardsListOpenAndCall()
        {
            string[] cards = null;
            // Copying Betty's card under Carl's name gives three cards to sort.
            File.Copy(Path.Combine(Device.ProgramFolder, "SWC", "Betty_Noodles.swc"), Path.Combine(Device.ProgramFolder, "SWC", "Carl_Acme.swc"));
            Device.ClearLog();
            Tap("Business Cards", Modal.On<FormSWC>(swc =>
            {
                var list = FormsTests.Field<ListView>(swc, "listView");
                // Sorted by company, then by name again.
                FormsTests.Call(swc, "listView_ColumnClick", list, new ColumnClickEventArgs(1));
                FormsTests.Call(swc, "listView_ColumnClick", list, new ColumnClickEventArgs(0));
                cards = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                list.Items[0].Selected = true;
                FormsTests.Call(swc, "listView_ItemActivate", list, EventArgs.Empty);
                // The card's phone line is written on it.
                using (var shot = new System.Drawing.Bitmap(110, 20))
                {
                    // Ten rounds of message handling, 20 ms apart, let the opened card paint
                    // before the screen is read.
                    for (int k = 0; k < 10; k++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                    using (var g = System.Drawing.Graphics.FromImage(shot)) g.CopyFromScreen(swc.PointToScreen(new System.Drawing.Point(5, 130)), System.Drawing.Point.Empty, shot.Size);
                    // Passes if any of the 110 by 20 pixels has brightness under 0.3, meaning
                    // something dark was drawn in that strip.
                    Assert.Contains(Enumerable.Range(0, 110 * 20).Select(p => shot.GetPixel(p % 110, p / 110)), c => c.GetBrightness() < 0.3);
                }
                // Three press and lift pairs: the first lift is ignored, the second at y 140
                // places the call and the one at y 215 starts the mail, which gives the two log
                // lines checked below.
                foreach (int y in new[] { 140, 140, 215 })
                {
                    var e = new MouseEventArgs(MouseButtons.Left, 1, 50, y, 0);
                    FormsTests.Call(swc, "FormSWC_MouseDown", swc, e);
                    FormsTests.Call(swc, "FormSWC_MouseUp", swc, e);
                }
                // The first lift after opening a card is ignored; closing a card goes back to the list, whose Exit ends the screen.
                swc.DialogResult = DialogResult.OK;
            }), Modal.On<FormSWC>(swc =>
            {
                FormsTests.Field<MenuItem>(swc, "menuItemExit").PerformClick();
            }));
            Assert.Equal(new[] { "Alex", "Betty", "Carl" }, cards);
            Assert.Equal(new[] { "PhoneMakeCall 0223456789 (prompt before calling)", "CreateProcess tmail.exe -to \"alex@demo.example\"" }, Device.Lines());
        }

        [Fact]
        public void NotesListShowsASavedNoteAndDeletesIt()
        {
            string[] before = null, after = null;
            // The note is saved directly through FormMemo, so the Notes list opens with one row.
            FormMemo memo = new FormMemo("Teldalia", "Old Town Map");
            memo.Open(Path.Combine(City, "Teldalia.RCD"));
            memo.SetCategory(new[] { "Old Town Map" });
            memo.Read("T_1.T01");
            memo.Subject = "Tower";
            FormsTests.Call(memo, "menuItemSave_Click", memo, EventArgs.Empty);

            Func<FormListView, string[]> rows = list => FormsTests.Field<ListView>(list, "listView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
            Tap("Notes",
                Pick<FormListView>(list => { before = rows(list); Select(list, "Tower"); }),
                Modal.On<FormMemo>(note => { note.Subject = "Tower top"; FormsTests.Call(note, "menuItemSave_Click", note, EventArgs.Empty); }),
                Modal.On<FormListView>(list => { after = rows(list); list.DialogResult = DialogResult.No; }));
            Assert.Equal(new[] { "Tower" }, before);
            Assert.Equal(new[] { "Tower top" }, after);
        }

        [Fact]
        public void ArticlePlaysItsSound()
        {
            Device.ClearLog();
            Tap("Article", Modal.On<FormDetail>(detail => detail.DialogResult = DialogResult.No));
            Assert.Contains(Device.Lines(), l => l.StartsWith("PlaySound") && l.EndsWith("Article.WAV"));
        }

        [Fact]
        public void PageOpensInThePageForm()
        {
            string url = null;
            Tap("Page", Modal.On<FormMapWebBroeser>(page => { url = FormMapWebBroeser.strUrlTemp; page.DialogResult = DialogResult.OK; }));
            // Separators are turned into slashes before the URL is compared with the path built by
            // Path.Combine.
            Assert.Equal(Path.Combine(City, "Page.htm"), url.Replace('\\', '/'));
        }

        [Fact]
        public void DocumentOpensAtItsPage()
        {
            int page = -1;
            Tap("Guide Book", Modal.On<FormBrowser>(browser => { page = FormsTests.Field<Reader>(browser, "_Reader").CurrentPageIndex; browser.DialogResult = DialogResult.OK; }));
            Assert.Equal(0, page);
        }

        [Fact]
        public void MapIndexHotSpotOpensItsMapAndTheIndexComesBack()
        {
            string site = null;
            Tap("Map Index",
                Modal.On<FormMapIndex>(index =>
                {
                    // A press and a release at 50,50 on the index open map T_1; the index then
                    // comes back and is closed with OK.
                    foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                        FormsTests.Call(index, handler, new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
                }),
                Modal.On<FormMap>(map => { site = FormsTests.Field<Map>(map, "GuideMap").Title; map.DialogResult = DialogResult.OK; }),
                Modal.On<FormMapIndex>(index => index.DialogResult = DialogResult.OK));
            Assert.Equal("T_1", site);
        }

        [Fact]
        public void SubListOpensAndBackReturns()
        {
            // More swaps in the sub-list; Museum Guide opens the guide at page 1, and Back
            // restores the main list.
            Tap("More");
            Assert.Equal(new[] { "Back", "Museum Guide" }, List.Items.Cast<ListViewItem>().Select(i => i.Text));
            int page = -1;
            Tap("Museum Guide", Modal.On<FormBrowser>(browser => { page = FormsTests.Field<Reader>(browser, "_Reader").CurrentPageIndex; browser.DialogResult = DialogResult.OK; }));
            Assert.Equal(1, page);
            Tap("Back");
            Assert.Equal("Old Town Map", List.Items[0].Text);
        }
    }
}
