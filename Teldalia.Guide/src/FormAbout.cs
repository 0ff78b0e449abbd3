/*
 * Shows an about screen. On load it swaps the embedded image for About.img read from the
 * executable's folder. Each paint then stretches that image over the client area and writes a
 * version label on top. Releasing any key or tap sets DialogResult to OK, which closes the form
 * when it is shown modally.
 */
namespace Teldalia.Guide
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// About screen. Any key or tap closes it with OK.
    /// </summary>
    public class FormAbout : Form
    {
        /// <summary>
        /// OnPaint draws this control's Image directly. It starts with the resource image and is
        /// replaced in FormAbout_Load.
        /// </summary>
        private PictureBox pictureBox;

        public FormAbout()
        {
            InitializeComponent();
        }

        /// <summary> 清除任何使用中的資源。</summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Stretches the 240×320 top-left region of the image over the client area. The picture
            // box is hidden and only holds the image.
            e.Graphics.DrawImage(pictureBox.Image, ClientRectangle, new Rectangle(0, 0, 240, 320), GraphicsUnit.Pixel);
            // Text positions are fixed client pixels: "Ver." at x 90 and the bold number at x 115,
            // both at y 250. They do not scale with the form size.
            Font _font = new Font("Tahoma", 10, FontStyle.Regular);
            SolidBrush brush = new SolidBrush(Color.YellowGreen);
            e.Graphics.DrawString("Ver.", _font, brush, 90, 250);
            _font.Dispose();
            // The regular font is disposed before the bold one is created. The brush is shared by
            // both strings and freed after them.
            _font = new Font("Tahoma", 10, FontStyle.Bold);
            e.Graphics.DrawString("1.3.59", _font, brush, 115, 250);
            brush.Dispose();
            _font.Dispose();
            base.OnPaint(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            DialogResult = DialogResult.OK;
            base.OnKeyUp(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Acts on release rather than press, matching OnKeyUp.
            DialogResult = DialogResult.OK;
            base.OnMouseUp(e);
        }

        /// <summary> 設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAbout));
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
            this.pictureBox.Location = new System.Drawing.Point(0, 2);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(238, 342);
            this.pictureBox.Visible = false;
            // 
            // FormAbout
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(222, 270);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormAbout";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormAbout_Load);
            this.ResumeLayout(false);
        }

        private void FormAbout_Load(object sender, EventArgs e)
        {
            // Replaces the resource image with About.img from the executable's folder. The Bitmap
            // constructor throws if that file is absent.
            pictureBox.Image = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\About.img")));
        }
    }
}
