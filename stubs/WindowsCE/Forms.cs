// Stand-in for the Windows CE device's own library Microsoft.WindowsCE.Forms, which is not rebuilt:
// only the members the program uses. There is no soft keyboard here, and a notification is a small
// window of its own that closes itself after its duration.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>The soft keyboard: there is none on this machine, so it only keeps its state.</summary>
    public class InputPanel
    {
        public bool Enabled { get; set; }
    }

    /// <summary>A notification bubble: shows its caption and text without blocking.</summary>
    public class Notification
    {
        private Form _Window;
        private Timer _Timer;

        public string Text { get; set; } = "";
        public string Caption { get; set; } = "";
        /// <summary>Seconds the notification stays up.</summary>
        public int InitialDuration { get; set; }

        public bool Visible
        {
            get { return _Window != null && _Window.Visible; }
            set
            {
                if (value) Show();
                else Hide();
            }
        }

        private void Show()
        {
            Hide();
            _Window = new Form();
            _Window.Text = Caption;
            _Window.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            _Window.StartPosition = FormStartPosition.Manual;
            _Window.Location = new Point(0, 0);
            _Window.ClientSize = new Size(240, 60);
            _Window.TopMost = true;
            _Window.ShowInTaskbar = false;
            Label label = new Label();
            label.Text = Text;
            label.Dock = DockStyle.Fill;
            _Window.Controls.Add(label);
            _Window.Show();
            if (InitialDuration > 0)
            {
                _Timer = new Timer();
                _Timer.Interval = InitialDuration * 1000;
                _Timer.Tick += delegate { Hide(); };
                _Timer.Start();
            }
        }

        private void Hide()
        {
            if (_Timer != null) { _Timer.Stop(); _Timer.Dispose(); _Timer = null; }
            if (_Window != null) { _Window.Close(); _Window.Dispose(); _Window = null; }
        }
    }
}
