/*
 * Checks the document reader, element collection and page, then the FormBrowser viewer, against
 * small documents built and saved by Documents. The reader test opens a two-page file and follows
 * paging, alerts and a bad page number. The element tests check update indices, status flags and
 * hit testing. FormBrowserTests call the viewer's non-public handlers through reflection to tap,
 * drag and press keys. They read the device log for calls and sounds and read screen pixels to
 * confirm that a page was drawn. Later checks in each test depend on the page the earlier steps
 * left open.
 */
using System;
using System.Drawing;
using System.IO;
using Teldalia.Document;
using Xunit;

namespace Teldalia.Tests
{
    public class DocumentTests
    {
        public DocumentTests() { Device.Init(); }

        [Fact]
        public void ReaderReadsATwoPageDocumentWithItsPicture()
        {
            // The picture element covers x 0 to 20 and y 100 to 120, so pixel 5,105 checked below
            // falls inside it and must be red.
            string file = new Documents()
                .Page("first", Documents.Element("Hello", 1, 10, 10, 100, 20), Documents.Element("0223456789", 5, 10, 40, 100, 20),
                      Documents.Element("pic", 2, 0, 100, 20, 20))
                .Image("pic", Documents.Picture(20, 20, Color.Red))
                .Page("second", Documents.Element("info@example.com", 4, 10, 10, 150, 20))
                .Save(Path.Combine(Device.NewFolder("reader"), "Two.mff"));

            Reader reader = new Reader();
            int drawn = 0;
            // The handler counts draws and still draws the page; Open alone must draw exactly
            // once.
            reader.Draw += page => { drawn++; page.Draw(); };
            reader.Open(file);
            Assert.Equal(2, reader.PageCount);
            Assert.Equal(1, drawn);
            Assert.Equal("first", reader.CurrentPage.Key);
            Assert.Equal(new string[] { "0223456789" }, reader.CurrentPage.PhoneNumber);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)reader.CurrentPage.Drawing).GetPixel(5, 105).ToArgb());

            // The first PageDown moves to the second page while returning false; one more at the
            // last page raises the EOF alert instead of moving.
            Assert.False(reader.PageDown());
            Assert.Equal("second", reader.CurrentPage.Key);
            Assert.Equal(new string[] { "info@example.com" }, reader.CurrentPage.EMail);

            AlertType alert = AlertType.Null;
            reader.Alert += type => alert = type;
            reader.PageDown();
            Assert.Equal(AlertType.EOF, alert);
            // An out-of-range page number throws and leaves the current page where it was.
            Assert.Throws<IndexOutOfRangeException>(() => reader.Page(5));
            Assert.Equal("second", reader.CurrentPage.Key);
        }

        [Fact]
        public void ElementsReportARangeOnceAndEachStatusFlagIsItsOwnBit()
        {
            // Counting temp files before and after allows fewer than three new ones across the
            // three AddRange calls.
            int temps = Directory.GetFiles(Path.GetTempPath()).Length;
            var elements = new ElementCollection();
            int[] updated = null;
            elements.Update += index => updated = index;
            elements.AddRange(Documents.Element("a", 1, 0, 0, 10, 10) + "\n" + Documents.Element("b", 1, 0, 20, 10, 10));
            Assert.Equal(new[] { 0, 1 }, updated);
            elements.AddRange("");
            elements.AddRange(new Element[] { new Element("c"), new Element("d") });
            // Update reports the positions the new elements take in the whole collection, so this
            // pair is reported as 3 and 4 rather than 0 and 1.
            Assert.Equal(new[] { 3, 4 }, updated);
            Assert.True(Directory.GetFiles(Path.GetTempPath()).Length < temps + 3);

            Element element = new Element("e");
            element.SetStatus(StatusFlag.IsSelected);
            Assert.Equal(new[] { true, false, false, false }, new[] { element.IsSelected, element.IsVisible, element.IsReadOnly, element.IsLocked });
            // Setting IsLocked replaces the earlier status, so IsSelected reads false, and a
            // locked element also reads as read-only.
            element.SetStatus(StatusFlag.IsLocked);
            Assert.Equal(new[] { false, false, true }, new[] { element.IsSelected, element.IsReadOnly, element.IsLocked });
        }

        [Fact]
        public void LoadedPageRedrawsOnChangesAndATapHitsTheTopElement()
        {
            Page page = new Page("p");
            // The elements are added while Invalidate is true, and it is cleared before the first
            // draw.
            page.Invalidate = true;
            page.Elements.AddRange(Documents.Element("back", 1, 0, 0, 100, 40) + "\n" + Documents.Element("front", 1, 10, 10, 50, 20));
            page.Invalidate = false;
            page.Draw();
            // At 20,15 both elements overlap; the hit is index 1, the front element added last.
            Assert.Equal(1, page.Click(20, 15));
            int updates = 0;
            page.Update += index => updates++;
            page.Elements.Add(new Element("more"));
            // Once the page is drawn, adding one element raises Update once.
            Assert.Equal(1, updates);
        }
    }
}

namespace Teldalia.Tests
{
    public class FormBrowserTests
    {
        public FormBrowserTests() { Device.Init(); }

        static void Invoke(object form, string name, object arg)
        {
            // GetMethod looks for a non-public instance method taking one argument of the given
            // object's type; if none is found it returns null and the Invoke call throws
            // NullReferenceException.
            form.GetType().GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { arg.GetType() }, null).Invoke(form, new object[] { arg });
        }

        static void Tap(FormBrowser form, int x, int y, int dy = 0)
        {
            // A press at x,y and a release dy lower: dy 0 is a tap, a positive dy drags downward
            // and a negative one upward.
            Invoke(form, "OnMouseDown", new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, x, y, 0));
            Invoke(form, "OnMouseUp", new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, x, y + dy, 0));
        }

        /// <summary>The colour on screen at a point of the form's client area.</summary>
        static Color Screen(System.Windows.Forms.Form form, int x, int y)
        {
            // Pending paint messages are handled first so the capture sees the current drawing.
            System.Windows.Forms.Application.DoEvents();
            using (var shot = new Bitmap(1, 1))
            {
                // The client point is turned into screen coordinates, and one pixel is copied into
                // a 1 by 1 bitmap.
                using (var g = Graphics.FromImage(shot)) g.CopyFromScreen(form.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return shot.GetPixel(0, 0);
            }
        }

        [Fact]
        public void ViewerOpensTheDocumentItIsGivenOrReceivesAndTakesTapsOnASmartPhone()
        {
            string folder = Device.NewFolder("given");
            string file = new Documents().Page("one", Documents.Element("0223456789", 5, 10, 10, 100, 20)).Save(Path.Combine(folder, "Given.mff"));
            string received = new Documents().Page("a", Documents.Element("1", 1, 0, 0, 10, 10)).Page("b", Documents.Element("2", 1, 0, 0, 10, 10)).Save(Path.Combine(folder, "Received.mff"));
            // Sets the platform to SmartPhone; the finally block deletes the key so later tests
            // run without it.
            Teldalia.Mobile.Registry.SetValue("Platform", "", "SmartPhone");
            try
            {
                FormBrowser form = new FormBrowser("Guide", file);
                Reader reader = FormsTests.Field<Reader>(form, "_Reader");
                Assert.Equal(1, reader.PageCount);
                Device.ClearLog();
                // The tap at 20,15 lands on the phone number element at 10,10, sized 100 by 20.
                Tap(form, 20, 15);
                Assert.Equal(new[] { "PhoneMakeCall 0223456789 (prompt before calling)" }, Device.Lines());

                // The received file, accepted with Yes, replaces the open document, so the page
                // count becomes the received file's two.
                Modal.Run(() => FormsTests.Call(form, "IrDA_ReceiveFileComplete", "Phone", received), Modal.Close(System.Windows.Forms.DialogResult.Yes));
                Assert.Equal(2, reader.PageCount);
                form.Dispose();
            }
            finally
            {
                Teldalia.Mobile.Registry.DelKey(Teldalia.Mobile.Registry.HKLM, "Software\\Teldalia\\Platform");
            }
        }

        [Fact]
        public void ViewerShownAgainDrawsItsPage()
        {
            string file = new Documents().Page("one", Documents.Element("pic", 2, 0, 0, 200, 200))
                .Image("pic", Documents.Picture(200, 200, Color.Red)).Save(Path.Combine(Device.NewFolder("shown"), "Red.mff"));
            FormBrowser form = new FormBrowser("Guide", "");
            var seen = new System.Collections.Generic.List<int>();
            // The same form is opened and shown twice, and the second showing must draw its page
            // again; pixel 50,80 lies on the red picture.
            for (int i = 0; i < 2; i++)
            {
                form.Open(file, 0);
                Modal.Run(() => form.ShowDialog(), shown => { seen.Add(Screen(shown, 50, 80).ToArgb()); shown.DialogResult = System.Windows.Forms.DialogResult.OK; });
            }
            Assert.Equal(new[] { Color.Red.ToArgb(), Color.Red.ToArgb() }, seen);
            form.Dispose();
        }

        [Fact]
        public void ViewerOpenedAtALaterPageSetsItsButtonsAndALoneReleaseTurnsNoPage()
        {
            string file = new Documents().Page("one", Documents.Element("1", 1, 0, 0, 10, 10)).Page("two", Documents.Element("2", 1, 0, 0, 10, 10))
                .Page("three", Documents.Element("3", 1, 0, 0, 10, 10)).Save(Path.Combine(Device.NewFolder("later"), "Three.mff"));
            FormBrowser form = new FormBrowser("Guide", "");
            var toolBar = FormsTests.Field<System.Windows.Forms.ToolBar>(form, "toolBar");
            // Opened at page 2, the last of three, the first toolbar button is hidden and the
            // second shown, the reverse of the page 0 state checked in the next test.
            form.Open(file, 2);
            Assert.False(toolBar.Buttons[0].Visible);
            Assert.True(toolBar.Buttons[1].Visible);

            // The release of the tap that opened the viewer (a map callout's document button).
            form.Open(file, 0);
            Invoke(form, "OnMouseUp", new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 100, 120, 0));
            Assert.Equal(0, FormsTests.Field<Reader>(form, "_Reader").CurrentPageIndex);
            form.Dispose();
        }

        [Fact]
        public void ViewerPagesActsOnElementsAndGoesBackBeforeClosing()
        {
            string folder = Device.NewFolder("browser");
            string file = new Documents()
                .Page("one", Documents.Element("0223456789", 5, 10, 10, 100, 20), Documents.Element("three", 8, 10, 40, 100, 20),
                      Documents.Element("#wav:ding.wav", 11, 10, 70, 100, 20), Documents.Element("info@example.com", 4, 10, 100, 150, 20))
                .Page("two", Documents.Element("Second", 1, 10, 10, 100, 20))
                .Page("three", Documents.Element("Third", 1, 10, 10, 100, 20))
                .Save(Path.Combine(folder, "Guide.mff"));

            // The static language is set before the viewer is built; the phone numbers are then
            // read from the menu item ending in Cht.
            FormBrowser.strLanCurrent = "zh-TW";
            FormBrowser form = new FormBrowser("Guide", "");
            form.Caption = "Guide";
            form.Open(file, 0);
            Reader reader = FormsTests.Field<Reader>(form, "_Reader");
            var toolBar = FormsTests.Field<System.Windows.Forms.ToolBar>(form, "toolBar");
            Assert.True(toolBar.Buttons[0].Visible);
            Assert.False(toolBar.Buttons[1].Visible);
            var phones = FormsTests.Field<System.Windows.Forms.MenuItem>(form, "menuItemPhoneCallCht");
            Assert.Equal("0223456789", phones.MenuItems[0].Text);

            Device.ClearLog();
            Invoke(form, "OnKeyUp", new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Down));
            Assert.Equal(1, reader.CurrentPageIndex);
            // Press at y 50 and release at y 110: a 60-pixel downward drag turns to the next page,
            // from 1 to 2.
            Tap(form, 100, 50, 60);
            Assert.Equal(2, reader.CurrentPageIndex);
            Assert.False(toolBar.Buttons[0].Visible);
            // The same drag on the last page stays on page 2 and plays Alarm.wav from the program
            // folder.
            Tap(form, 100, 50, 60);
            Assert.Equal(2, reader.CurrentPageIndex);
            Assert.Equal("PlaySound " + Path.Combine(Device.ProgramFolder, "Alarm.wav"), Device.Lines()[0]);
            // An upward drag and the Up key each go back one page, from 2 to 0.
            Tap(form, 100, 150, -60);
            Invoke(form, "OnKeyUp", new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Up));
            Assert.Equal(0, reader.CurrentPageIndex);

            Device.ClearLog();
            Tap(form, 20, 15);
            // The sound element at 10,70 plays ding.wav from the document's folder, not from the
            // program folder.
            Tap(form, 20, 75);
            Assert.Equal(new string[] { "PhoneMakeCall 0223456789 (prompt before calling)", "PlaySound " + Path.Combine(folder, "ding.wav") }, Device.Lines());

            // Tapping the element at 10,40, whose text names the third page, opens page index 2.
            Tap(form, 20, 45);
            Assert.Equal(2, reader.CurrentPageIndex);
            var closing = new System.ComponentModel.CancelEventArgs();
            // Closing after following a link is cancelled and returns to the page the link was
            // followed from, here 0.
            Invoke(form, "OnClosing", closing);
            Assert.True(closing.Cancel);
            Assert.Equal(0, reader.CurrentPageIndex);

            // The viewer is reused for the next document: no history of the old one is left.
            Tap(form, 20, 45);
            // After a link is followed, opening another document must clear the history, so the
            // next close is allowed.
            form.Open(new Documents().Page("only", Documents.Element("x", 1, 0, 0, 10, 10)).Save(Path.Combine(folder, "Other.mff")), 0);
            closing = new System.ComponentModel.CancelEventArgs();
            Invoke(form, "OnClosing", closing);
            Assert.False(closing.Cancel);
            form.Dispose();
        }
    }
}
