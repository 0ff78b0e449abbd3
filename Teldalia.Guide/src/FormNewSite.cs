/*
 * A Windows CE form edits one site record held as an object array. The caller passes the array to
 * SetData, which shows six of its slots in text boxes. After the OK or Cancel menu item sets
 * DialogResult, GetData writes the text back into that same array. The activation handlers share
 * the OnWorking flag to decide when the title is blanked, and they switch the on-screen keyboard
 * on and off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Microsoft.WindowsCE.Forms;
using Teldalia.Mobile;


namespace Teldalia.Guide
{
    public class FormNewSite : System.Windows.Forms.Form
    {
        public bool IsPocketPC = true;
        /// <summary>
        /// Holds the joined title built in the constructor, so OnActivated can put it back after
        /// OnDeactivate has blanked Text.
        /// </summary>
        private string caption = "Teldalia";
        private string _Caption = "Teldalia";
        private string _SubCaption = "";
        private bool OnWorking = false;

        /// <summary>
        /// The caller's array, shared by reference. It is null until SetData or the Site setter
        /// assigns it, and GetData needs it to be set.
        /// </summary>
        private object[] _Site;

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.MenuItem menuItemOK;
        private System.Windows.Forms.MenuItem menuItemCancel;

        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxCode;
        private System.Windows.Forms.TextBox textBoxPhone;
        private System.Windows.Forms.TextBox textBoxURL;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxEmail;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
        private System.Windows.Forms.MenuItem menuItem1;




        public FormNewSite(string Caption, string SubCaption)
        {
            _Caption = Caption;
            _SubCaption = SubCaption;

            InitializeComponent();

            // Only a Platform value of exactly "SmartPhone" clears IsPocketPC.
            IsPocketPC = (string)Registry.GetValue("Platform", "", "") != "SmartPhone";

            // For example, Caption "Guide" and SubCaption "Sites" give the title "Guide: Sites",
            // stored both in Text and in caption.
            this.Text = caption = Caption + ": " + SubCaption;

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }


        protected override void OnLoad(EventArgs e)
        {
            this.Capture = true;
            this.Capture = false;

            base.OnLoad(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            // OnWorking stays true from activation until closing. OnDeactivate therefore blanks
            // the title only once closing has begun, and OnActivated restores it.
            OnWorking = true;
            if (this.Text == "") this.Text = caption;
            inputPanel.Enabled = true;
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            if (!OnWorking) this.Text = "";
            // The on-screen keyboard is enabled only while this form is active.
            inputPanel.Enabled = false;
            base.OnDeactivate(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            OnWorking = false;
            base.OnClosing(e);
        }





		/// <summary>
		/// Exposes the same reference as _Site. Assigning a new array here redirects GetData but
		/// leaves the text boxes showing the old values.
		/// </summary>
		public object[] Site
		{
			get { return _Site; }
			set { _Site = value; }
		}






        /// <summary>
        /// Writes into the array given to SetData, so SetData must run first. The same array is
        /// changed in place and returned. Name fills slots 6 and 14, and Name2 fills slots 7 and
        /// 15.
        /// </summary>
        public object[] GetData()
        {
			_Site[16] = textBoxAddress.Text;
			_Site[7] = _Site[15] = textBoxCode.Text;
			_Site[20] = textBoxEmail.Text;
			_Site[6] = _Site[14] = textBoxName.Text;
			_Site[17] = textBoxPhone.Text;
			_Site[19] = textBoxURL.Text;
    		// Slots 3 and 4 are set to 16 on every call, whatever they held before.
    		_Site[3] = 16;
    		_Site[4] = 16;
            return _Site;
        }

		/// <summary>
		/// Keeps a reference to DR, not a copy. Slots 6, 7, 16, 17, 19 and 20 must be non-null,
		/// because ToString is called on each.
		/// </summary>
		public void SetData(object[] DR)
		{
			_Site = DR;

			textBoxAddress.Text = _Site[16].ToString();
			textBoxCode.Text = _Site[7].ToString();
			textBoxEmail.Text = _Site[20].ToString();
			textBoxName.Text = _Site[6].ToString();
			textBoxPhone.Text = _Site[17].ToString();
			textBoxURL.Text = _Site[19].ToString();
		}



        /// <summary>
        /// Each text box sits at x 50 with width 182, on rows 24 pixels apart at y 4, 28, 52, 76,
        /// 100 and 124, so Address at 100 comes before E-Mail at 124. All of them sit inside
        /// panel1.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemOK = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.textBoxPhone = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxURL = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemOK);
            this.mainMenu.MenuItems.Add(this.menuItemCancel);
            this.mainMenu.MenuItems.Add(this.menuItem1);
            // 
            // menuItemOK
            // 
            this.menuItemOK.Text = "OK";
            this.menuItemOK.Click += new System.EventHandler(this.menuItemOK_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 6);
            this.label1.Size = new System.Drawing.Size(44, 20);
            this.label1.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(50, 4);
            this.textBoxName.Size = new System.Drawing.Size(182, 21);
            this.textBoxName.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 30);
            this.label2.Size = new System.Drawing.Size(44, 20);
            this.label2.Text = "Name2:";
            // 
            // textBoxCode
            // 
            this.textBoxCode.Location = new System.Drawing.Point(50, 28);
            this.textBoxCode.Size = new System.Drawing.Size(182, 21);
            this.textBoxCode.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // textBoxPhone
            // 
            this.textBoxPhone.Location = new System.Drawing.Point(50, 52);
            this.textBoxPhone.Size = new System.Drawing.Size(182, 21);
            this.textBoxPhone.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 54);
            this.label3.Size = new System.Drawing.Size(44, 20);
            this.label3.Text = "Phone:";
            // 
            // textBoxURL
            // 
            this.textBoxURL.Location = new System.Drawing.Point(50, 76);
            this.textBoxURL.Size = new System.Drawing.Size(182, 21);
            this.textBoxURL.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 78);
            this.label4.Size = new System.Drawing.Size(44, 20);
            this.label4.Text = "http:\\\\";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxEmail);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.textBoxAddress);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.textBoxName);
            this.panel1.Controls.Add(this.textBoxCode);
            this.panel1.Controls.Add(this.textBoxPhone);
            this.panel1.Controls.Add(this.textBoxURL);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Size = new System.Drawing.Size(240, 270);
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.Location = new System.Drawing.Point(50, 124);
            this.textBoxEmail.Size = new System.Drawing.Size(182, 21);
            this.textBoxEmail.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 126);
            this.label5.Size = new System.Drawing.Size(44, 20);
            this.label5.Text = "E-Mail:";
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Location = new System.Drawing.Point(50, 100);
            this.textBoxAddress.Size = new System.Drawing.Size(182, 21);
            this.textBoxAddress.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(0, 102);
            this.label7.Size = new System.Drawing.Size(48, 20);
            this.label7.Text = "Address:";
            // 
            // FormNewSite
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Text = "FormNewSite";

        }

        private void menuItemOK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown with ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        private void menuItemCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel leaves the array as SetData left it, because only GetData writes to it.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Shared by all six text boxes, so any field gaining focus brings up the keyboard.
        /// </summary>
        private void textBox_GotFocus(object sender, System.EventArgs e)
        {
            inputPanel.Enabled = true;
        }

    }
}
