/*
 * Drives the list picker, the tree picker and the note forms without user input. Field and Call
 * use reflection to reach non-public members, so a test can select a row or node, invoke the Done
 * or Save click handler directly, and then read the result properties. Each test class calls
 * Device.Init in its constructor before it builds forms. The note test writes through one FormMemo
 * and then reads the catalog, the text and the deletion back through fresh instances opened on the
 * same store file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Teldalia.Forms;
using Teldalia.Mobile;
using Xunit;

namespace Teldalia.Tests
{
    public class FormsTests
    {
        public FormsTests() { Device.Init(); }

        /// <summary>
        /// Finds an instance field, public or not, on the runtime type; an unknown name makes
        /// GetField return null, and the GetValue call then fails.
        /// </summary>
        internal static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        internal static void Call(object form, string name, params object[] args)
        {
            // Invokes an instance method, public or not, by name; any exception from the handler
            // arrives wrapped in a TargetInvocationException.
            form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(form, args);
        }

        [Fact]
        public void ListViewReturnsThePickedRow()
        {
            FormListView form = new FormListView("Guide", "Sites");
            DataArray data = new DataArray();
            // Each string is split on tabs; the picked row's first and third fields come back as
            // SelectedONE and SelectedTHREE.
            data.SetValue(new string[] { "Museum\tCulture\t2\t1", "Tower\tSights\t1\t0" }, '\t');
            form.SetValue(data);
            form.SetColumn(new string[] { "Site", "Category" });
            form.Build();
            form.Show();
            ListView list = Field<ListView>(form, "listView");
            Assert.Equal(2, list.Items.Count);
            // Index 1 is Tower, whose third field is "1", the values asserted below.
            list.Items[1].Selected = true;
            Call(form, "menuItemDone_Click", form, EventArgs.Empty);
            Assert.Equal(DialogResult.Yes, form.DialogResult);
            Assert.Equal("Tower", form.SelectedONE);
            Assert.Equal("1", form.SelectedTHREE);
            Assert.Equal("Done", Field<MenuItem>(form, "menuItemDoneEng").Text);
        }

        [Fact]
        public void TreeViewReturnsThePickedLeafButNotARootWithChildren()
        {
            FormTreeView form = new FormTreeView("Guide", "Groups");
            DataArray data = new DataArray();
            // Outline numbers 1.1 and 1.2 place Noodles and Tea under Food, so Food becomes a root
            // with two children.
            data.SetValue(new string[] { "1\t1\tFood\t0", "2\t1.1\tNoodles\t1", "3\t1.2\tTea\t1" }, '\t');
            form.SetValue(data);
            form.Build();
            TreeView tree = Field<TreeView>(form, "treeView");
            tree.SelectedNode = tree.Nodes[0];
            Call(form, "menuItemDone_Click", form, EventArgs.Empty);
            // Done on a root that has children must not close with Yes.
            Assert.NotEqual(DialogResult.Yes, form.DialogResult);

            // The second child is Tea, whose first field, 3, is the key returned.
            tree.SelectedNode = tree.Nodes[0].Nodes[1];
            Call(form, "menuItemDone_Click", form, EventArgs.Empty);
            Assert.Equal(DialogResult.Yes, form.DialogResult);
            Assert.Equal("3", form.SelectedKey);
            Assert.Equal("Tea", form.SelectedText);
        }
    }
}

namespace Teldalia.Tests
{
    public class FormMemoTests
    {
        public FormMemoTests() { Device.Init(); }

        [Fact]
        public void NoteIsWrittenReadBackByTheListAndDeleted()
        {
            string store = Path.Combine(Device.NewFolder("memo"), "Guide.RCD");
            // As FormDetail.Sub_Note does for a site without a note.
            FormMemo memo = new FormMemo("Guide", "Old Town");
            memo.Open(store);
            memo.SetCategory(new string[] { "Old Town" });
            memo.SetEnable(true, false, true, true);
            // Read returns false when no note is stored under the key yet.
            Assert.False(memo.Read("T_1.7"));
            memo.Subject = "Tower";
            memo.ImageIndex = 3;
            // The CRLF and tab in this text are compared after the round trip, so the store must
            // keep them intact.
            FormsTests.Field<TextBox>(memo, "textBoxNote").Text = "Open at 9\r\nclosed\tMondays";
            FormsTests.Call(memo, "menuItemSave_Click", memo, EventArgs.Empty);
            Assert.True(memo.IsSaved);

            // As the note list (FormGuideMenu.Sub_Memo) reads it, from a new form.
            FormMemo list = new FormMemo("Guide", "Memo");
            list.Open(store);
            DataArray values = new DataArray();
            // The four column numbers choose which Catalog fields fill the DataArray; the GetValue
            // below shows that they come out as subject, category, key and icon.
            values.SetValue(list.Catalog, 6, 4, 3, 2);
            string subject = "", category = "", key = ""; int icon = 0;
            values.GetValue(0, ref subject, ref category, ref key, ref icon);
            Assert.Equal(new object[] { "Tower", "Old Town", "T_1.7", 3 }, new object[] { subject, category, key, icon });
            Assert.True(list.Read(key));
            Assert.Equal("Open at 9\r\nclosed\tMondays", FormsTests.Field<TextBox>(list, "textBoxNote").Text);

            // A third form opened on the store checks the deletion, so it has to reach the file,
            // not only this instance.
            list.Delete(key);
            FormMemo again = new FormMemo("Guide", "Memo");
            again.Open(store);
            Assert.Empty(again.Catalog);
        }
    }
}
