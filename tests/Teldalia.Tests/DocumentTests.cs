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
            string file = new Documents()
                .Page("first", Documents.Element("Hello", 1, 10, 10, 100, 20), Documents.Element("0223456789", 5, 10, 40, 100, 20),
                      Documents.Element("pic", 2, 0, 100, 20, 20))
                .Image("pic", Documents.Picture(20, 20, Color.Red))
                .Page("second", Documents.Element("info@example.com", 4, 10, 10, 150, 20))
                .Save(Path.Combine(Device.NewFolder("reader"), "Two.mff"));

            Reader reader = new Reader();
            int drawn = 0;
            reader.Draw += page => { drawn++; page.Draw(); };
            reader.Open(file);
            Assert.Equal(2, reader.PageCount);
            Assert.Equal(1, drawn);
            Assert.Equal("first", reader.CurrentPage.Key);
            Assert.Equal(new string[] { "0223456789" }, reader.CurrentPage.PhoneNumber);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)reader.CurrentPage.Drawing).GetPixel(5, 105).ToArgb());

            Assert.False(reader.PageDown());
            Assert.Equal("second", reader.CurrentPage.Key);
            Assert.Equal(new string[] { "info@example.com" }, reader.CurrentPage.EMail);

            AlertType alert = AlertType.Null;
            reader.Alert += type => alert = type;
            reader.PageDown();
            Assert.Equal(AlertType.EOF, alert);
        }
    }
}
