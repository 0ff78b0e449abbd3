/*
 * Tests GPS orientation and map tracking against recorded receiver output. The first test maps
 * COM2 to an NMEA file through an environment variable, starts and stops the orientation form, and
 * checks the position, the status text and the static tracking flag
 * FormGPSOrientation.intGPSTrackEnable. The second test sets that flag and the static latitude and
 * longitude directly. It then calls the map's timer tick to check that the centre follows the
 * position, and that leaving the zone shows a notification and stops the timer. Both tests reset
 * the flag in finally, because it is shared static state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teldalia.Guide;
using Teldalia.StartMenu;
using Xunit;

namespace Teldalia.Tests
{
    public class GpsTests
    {
        /// <summary>
        /// Resolved two folders above the program folder; the recorded .nmea files are read from
        /// there.
        /// </summary>
        static readonly string Receiver = Path.GetFullPath(Path.Combine(Device.ProgramFolder, "..", "..", "stubs", "GpsReceiver"));

        public GpsTests() { Device.Init(); }

        static void WaitFor(Func<bool> done)
        {
            // Polls for up to ten seconds, pumping messages with DoEvents between 20 ms sleeps;
            // the final Assert turns a timeout into a test failure instead of a silent return.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Assert.True(done());
        }

        [Fact]
        public void OrientationReadsTheReceiverThroughItsPort()
        {
            // COM2 is mapped to a recorded receiver output (on a run, the receiver stand-in's pseudo-terminal).
            Environment.SetEnvironmentVariable("GPS_COM2", Path.Combine(Receiver, "old-town.nmea"));
            try
            {
                FormGPSOrientation.strLanCurrent = "en-US";
                var form = new FormGPSOrientation();
                form.Show();
                // Index 2 picks COM2, the port mapped above, as the expected status text confirms.
                FormsTests.Field<ComboBox>(form, "ddPort").SelectedIndex = 2;
                FormsTests.Call(form, "bStart_Click", form, EventArgs.Empty);
                // Waits for both the latitude and the GPS OK status, because both only appear some
                // time after the port opens.
                WaitFor(() => form.txtLatitude.Text != "" && FormsTests.Field<Label>(form, "lComStatus").Text.StartsWith("GPS OK"));
                // The two values are compared to four decimal places.
                Assert.Equal(25.033, double.Parse(form.txtLatitude.Text), 4);
                Assert.Equal(121.5654, double.Parse(FormsTests.Field<TextBox>(form, "txtLongitude").Text), 4);
                Assert.Equal("GPS OK ! COM2, Baud : 4800", FormsTests.Field<Label>(form, "lComStatus").Text);
                // With a fix the flag is 2; Stop returns it to 0, and just after Start, before any
                // fix, it is 1.
                Assert.Equal(2, FormGPSOrientation.intGPSTrackEnable);
                FormsTests.Call(form, "bStop_Click", form, EventArgs.Empty);
                Assert.Equal(0, FormGPSOrientation.intGPSTrackEnable);

                // Closed for good while the port is open: the port closes with it.
                FormsTests.Call(form, "bStart_Click", form, EventArgs.Empty);
                Assert.Equal(1, FormGPSOrientation.intGPSTrackEnable);
                // Disposing with the port open must close the port and clear the flag.
                form.Dispose();
                Assert.False(FormGPSOrientation.objParser.PortEnabled);
                Assert.Equal(0, FormGPSOrientation.intGPSTrackEnable);
            }
            finally
            {
                // The flag is static, so resetting it here stops a failed assertion from carrying
                // tracking state into other tests.
                FormGPSOrientation.intGPSTrackEnable = 0;
            }
        }

        [Fact]
        public void MenuMarksTheZonesMapAndTheMapFollowsThePosition()
        {
            StartMenuTests.CopySample();
            var menu = new FormGuideMenu("Teldalia", "Teldalia", new string[] { }, false);
            menu.Show();
            FormsTests.Call(menu, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            try
            {
                // Tools > GPS Orientation reads the city's zones; the receiver, started there, is inside zone T.
                Modal.Run(() => FormsTests.Call(menu, "menuItemGPSOrientationEng_Click", menu, EventArgs.Empty), form =>
                {
                    // Inside the modal handler, state 2 and these coordinates stand for a live fix
                    // inside zone T; OK then closes the form.
                    FormGPSOrientation.intGPSTrackEnable = 2;
                    FormGPSOrientation.floatLatitudeValue = 25.033;
                    FormGPSOrientation.floatLongitudeValue = 121.5654;
                    form.DialogResult = DialogResult.OK;
                });
                var list = FormsTests.Field<ListView>(menu, "listView1");
                // A red first row marks the zones map as the one that holds the position.
                Assert.Equal(Color.Red, list.Items[0].ForeColor);

                // The map, opened as the catalog does, with tracking on.
                FormMap.strCityZoneNameCurrent = "T";
                var map = new FormMap("Teldalia", "Old Town Map");
                map.Symbol = Symbol.Open(Path.Combine(Device.ProgramFolder, "Symbol.dat"));
                map.Open(Path.Combine(StartMenuTests.City, "T_1.Map"), "Old Town Map", Path.Combine(StartMenuTests.City, "Category.CTG"), Path.Combine(StartMenuTests.City, "BG.png"), 6, true, false);
                // The private in-map GPS check is switched off through reflection before the form
                // is shown.
                map.GetType().GetField("boolEnableCheckGPSInMap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(map, false);
                map.Show();
                FormsTests.Call(map, "menuItemGPSTrackONEng_Click", map, EventArgs.Empty);
                // Tracking on starts the timer; the test then calls its Tick handler directly
                // instead of waiting for it.
                Assert.True(FormsTests.Field<Timer>(map, "GPSPickValueTimer").Enabled);
                Map guide = FormsTests.Field<Map>(map, "GuideMap");
                FormsTests.Call(map, "GPSPickValueTimer_Tick", map, EventArgs.Empty);
                // The ranges allow one pixel either side of the expected centre, about (662, 201).
                Assert.InRange(guide.Center.X, 661, 663);
                Assert.InRange(guide.Center.Y, 200, 202);

                // A second position inside the zone moves the centre to about (280, 180).
                FormGPSOrientation.floatLatitudeValue = 25.04;
                FormGPSOrientation.floatLongitudeValue = 121.47;
                FormsTests.Call(map, "GPSPickValueTimer_Tick", map, EventArgs.Empty);
                Assert.InRange(guide.Center.X, 279, 281);
                Assert.InRange(guide.Center.Y, 179, 181);

                // Leaving the zone: a notification, and tracking stops.
                FormGPSOrientation.floatLatitudeValue = 24.0;
                FormGPSOrientation.floatLongitudeValue = 120.0;
                FormsTests.Call(map, "GPSPickValueTimer_Tick", map, EventArgs.Empty);
                var notification = FormsTests.Field<Microsoft.WindowsCE.Forms.Notification>(map, "notification_FormMap");
                Assert.True(notification.Visible);
                Assert.Equal("The location is out of range !", notification.Text);
                // The timer is stopped, so tracking ends after the out-of-range tick.
                Assert.False(FormsTests.Field<Timer>(map, "GPSPickValueTimer").Enabled);
                map.Dispose();
            }
            finally
            {
                // Runs even if an assertion fails, so the flag is cleared and the menu quits.
                FormGPSOrientation.intGPSTrackEnable = 0;
                StartMenuTests.Quit(menu);
            }
        }
    }
}
