using System;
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

        internal static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        internal static void Call(object form, string name, params object[] args)
        {
            form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(form, args);
        }

        [Fact]
        public void ListViewReturnsThePickedRow()
        {
            FormListView form = new FormListView("Guide", "Sites");
            DataArray data = new DataArray();
            data.SetValue(new string[] { "Museum\tCulture\t2\t1", "Tower\tSights\t1\t0" }, '\t');
            form.SetValue(data);
            form.SetColumn(new string[] { "Site", "Category" });
            form.Build();
            form.Show();
            ListView list = Field<ListView>(form, "listView");
            Assert.Equal(2, list.Items.Count);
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
            data.SetValue(new string[] { "1\t1\tFood\t0", "2\t1.1\tNoodles\t1", "3\t1.2\tTea\t1" }, '\t');
            form.SetValue(data);
            form.Build();
            TreeView tree = Field<TreeView>(form, "treeView");
            tree.SelectedNode = tree.Nodes[0];
            Call(form, "menuItemDone_Click", form, EventArgs.Empty);
            Assert.NotEqual(DialogResult.Yes, form.DialogResult);

            tree.SelectedNode = tree.Nodes[0].Nodes[1];
            Call(form, "menuItemDone_Click", form, EventArgs.Empty);
            Assert.Equal(DialogResult.Yes, form.DialogResult);
            Assert.Equal("3", form.SelectedKey);
            Assert.Equal("Tea", form.SelectedText);
        }
    }
}
