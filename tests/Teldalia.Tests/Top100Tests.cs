/*
 * Tests the Top100 form on demo data copied from top100/Top100-Demo into Top100-Demo under the
 * program folder. The test reads the four listed sites, then activates each one inside Modal.Run.
 * It captures what the opened dialog received, or what Device logged, and then checks it. Finally
 * it rewrites the category file with a single category and reopens the form, to show that a site
 * with an unknown category still opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teldalia.Document;
using Teldalia.Guide;
using Xunit;

namespace Teldalia.Tests
{
    public class Top100Tests
    {
        public Top100Tests() { Device.Init(); }

        static void CopyData()
        {
            string source = Path.Combine(Device.ProgramFolder, "top100", "Top100-Demo");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // The source prefix and its separator are cut off. For example, source
                // …/top100/Top100-Demo and file …/top100/Top100-Demo/DataHTM/walk.htm give
                // DataHTM/walk.htm under the target.
                string target = Path.Combine(Device.ProgramFolder, "Top100-Demo", file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // Overwriting restores files changed by an earlier run, such as top.cls, which
                // this test rewrites.
                File.Copy(file, target, true);
            }
        }

        [Fact]
        public void ListsTheSitesOfItsMenuAndActivatesThem()
        {
            CopyData();
            // As Program.Main runs it with one argument.
            var form = new Top100.Top100("Top100-Demo");
            form.Show();
            var list = FormsTests.Field<ListView>(form, "listView1");
            // Each row is checked as caption|subitem 1|subitem 2, in list order.
            Assert.Equal(new[] { "Harbour Walk|Old Town|Sights", "Tea House|Old Town|Food", "City Film|Old Town|Sights", "Hello|Old Town|Sights" },
                list.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text + "|" + i.SubItems[2].Text));

            Action<string, Action<Form>[]> activate = (site, answers) =>
            {
                foreach (ListViewItem item in list.Items) item.Selected = item.Text == site;
                Modal.Run(() => FormsTests.Call(form, "listView1_ItemActivate", list, EventArgs.Empty), answers);
            };
            string url = null, document = null;
            // The URL is read from a static field while the page is still open, then the page is
            // closed with OK so activation returns.
            activate("Harbour Walk", new[] { Modal.On<FormMapWebBroeser>(page => { url = FormMapWebBroeser.strUrlTemp; page.DialogResult = DialogResult.OK; }) });
            // Backslashes are turned into slashes before the captured path is compared.
            Assert.Equal(Path.Combine(Device.ProgramFolder, "Top100-Demo", "DataHTM", "walk.htm"), url.Replace('\\', '/'));
            activate("Tea House", new[] { Modal.On<FormBrowser>(browser => { document = browser.FileName; browser.DialogResult = DialogResult.OK; }) });
            Assert.Equal(Path.Combine(Device.ProgramFolder, "Top100-Demo", "DataMFF", "tea.mff"), document.Replace('\\', '/'));
            // Clearing the log first means Device.Lines holds only what the City Film activation
            // writes.
            Device.ClearLog();
            // No answers are given because no dialog is expected; Modal.Run fails the test if one
            // stays open.
            activate("City Film", new Action<Form>[0]);
            Assert.Equal(new[] { "CreateProcess wmplayer.exe mms://media.zalrolin.example/wap/cityfilm_m.wmv" }, Device.Lines());
            // A program that is not there is reported.
            File.Delete(Path.Combine(Device.ProgramFolder, "hello.sh"));
            // With hello.sh deleted, activation shows exactly one dialog, which is closed with OK.
            activate("Hello", new[] { Modal.Close(DialogResult.OK) });
            form.Dispose();

            // A site whose category is not in the category file still opens.
            File.WriteAllText(Path.Combine(Device.ProgramFolder, "Top100-Demo", "top.cls"), "1\t1\tSights");
            // A new form is built so the one-line top.cls is read; Tea House's category is not in
            // it.
            form = new Top100.Top100("Top100-Demo");
            form.Show();
            list = FormsTests.Field<ListView>(form, "listView1");
            activate("Tea House", new[] { Modal.On<FormBrowser>(browser => browser.DialogResult = DialogResult.OK) });
            form.Dispose();
        }
    }
}
