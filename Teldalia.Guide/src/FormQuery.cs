/*
 * A Windows CE search dialog that asks for a column and a text, turns them into a LIKE row-filter
 * string, and closes with DialogResult.Yes, or with No on Cancel. Callers fill the column list
 * with SetLookat, may preset values with SetDefault, then read Filter after Yes. Menu and label
 * language come from the static strLanCurrent at load. OnWorking and caption together manage the
 * title bar across activation changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
namespace Teldalia.Guide
{
	/// <summary>
	/// Summary description for FormQuery.
	/// </summary>
	public class FormQuery : System.Windows.Forms.Form
	{
		// global language
		public static string strLanCurrent;
		private string _Caption="Teldalia";
		/// <summary>
		/// Becomes true on the first activation and false on closing; while it is false, losing
		/// activation blanks the title.
		/// </summary>
		private bool OnWorking=false;
		/// <summary>
		/// Full title "Caption: SubCaption", kept so OnActivated can restore Text after
		/// OnDeactivate blanked it.
		/// </summary>
		private string caption="Teldalia";
		/// <summary>
		/// Stays null until Sub_Filter succeeds, so Filter is meaningful only after a Yes result.
		/// </summary>
		private string _Filter;

		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
		private System.Windows.Forms.MainMenu mainMenuEng;
		private System.Windows.Forms.MenuItem menuItemCancelEng;
		private System.Windows.Forms.MenuItem menuItemFindEng;
		private System.Windows.Forms.ComboBox cboLookat;
		private System.Windows.Forms.TextBox txtFindWhat;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBox;
		private System.Windows.Forms.MainMenu mainMenuChtT;
		private System.Windows.Forms.MenuItem menuItemCancelChtT;
		private System.Windows.Forms.MenuItem menuItemFindChtT;
		private System.Windows.Forms.MainMenu mainMenuChtS;
		private System.Windows.Forms.MenuItem menuItemCancelChtS;
		private System.Windows.Forms.MenuItem menuItemFindChtS;
		private System.Windows.Forms.Label label1;
		public FormQuery(string Caption,string SubCaption)
		{
			//
			// Required for Windows Form Designer support
			//
			_Caption=Caption;
			InitializeComponent();

			// For example, Caption "Teldalia" and SubCaption "Booths" give the title "Teldalia:
			// Booths".
			this.Text=caption=Caption+": "+SubCaption;
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#region Override Event
		protected override void OnLoad(EventArgs e)
		{
			// A null or unlisted culture falls through to the English default.
			switch(strLanCurrent)
			{
				case "en-US":        // 英文
					Menu=this.mainMenuEng;
					label1.Text="Look at :";
					label2.Text="Find what :";
					checkBox.Text="Neglect the condition of filtering ";
					break;
				case "zh-TW":        // 繁體中文
					Menu=this.mainMenuChtT;
					label1.Text="尋找方式 :";
					label2.Text="尋找項目 :";
					checkBox.Text="忽視篩選的狀態";
					break;
				case "zh-CN":        // 簡體中文
					Menu=this.mainMenuChtS;
					label1.Text="寻找方式 :";
					label2.Text="寻找项目 :";
					checkBox.Text="忽视筛选的状态";
					break;
				default:             // 英文
					Menu=this.mainMenuEng;
					label1.Text="Look at :";
					label2.Text="Find what :";
					checkBox.Text="Neglect the condition of filtering ";
					break;
			}
			base.OnLoad (e);
		}
		protected override void OnActivated(EventArgs e)
		{
			OnWorking=true;
			// Restores the title that OnDeactivate may have cleared.
			if(this.Text=="")this.Text=caption;
			base.OnActivated (e);
		}
		protected override void OnDeactivate(EventArgs e)
		{
			if(!OnWorking)
				this.Text="";
			base.OnDeactivate (e);
		}
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			OnWorking=false;
			// Turns off the soft input panel that txtFindWhat_GotFocus turned on.
			this.inputPanel.Enabled = false;
			base.OnClosing (e);
		}
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyData)
			{
				// KeyData is compared whole, so Return with a modifier key does not start the
				// search.
				case Keys.Return:
					e.Handled=true;
					Sub_Filter();
					break;
			}
			base.OnKeyDown (e);
		}
		protected override void OnResize(EventArgs e)
		{
			// Stretches both controls from their shared left edge to the form's right edge; at
			// width 240 with Left 2 each becomes 238 wide.
			txtFindWhat.Width=cboLookat.Width=this.Width-cboLookat.Left;
			base.OnResize(e);
		}
		#endregion
		#region Public Property And Function
		public string Filter
		{
			get {return _Filter;}
		}
		public string Lookat
		{
			get {return cboLookat.Text;}
			set {cboLookat.Text=value;}
		}
		public string FindWhat
		{
			get {return txtFindWhat.Text;}
			set {txtFindWhat.Text=value;}
		}
		public bool CheckValue
		{
			get {return checkBox.Checked;}
			set {checkBox.Enabled=value;checkBox.Checked=true;}
		}
		/// <summary>
		/// 設定查詢項目
		/// </summary>
		/// <param name="Items"></param>
		public void SetLookat(string[] Items)
		{
			cboLookat.Items.Clear();
			for(int i=0;i<Items.Length;i++)
			{
				// Changes the caller's array in place; Sub_Filter maps the label back to "Code".
				if(Items[i]=="Code")Items[i]="Booth Number";
				cboLookat.Items.Add(Items[i]);
			}
			// With an empty array nothing is selected, so Sub_Filter returns early unless the user
			// types a column name.
			if(Items.Length>0)
				cboLookat.SelectedIndex=0;
		}
		/// <summary>
		/// 設定預設值
		/// </summary>
		/// <param name="Item"></param>
		/// <param name="Value"></param>
		public void SetDefault(string Item,string Value)
		{
			cboLookat.Text=Item;
			txtFindWhat.Text=Value;
		}
		#endregion
		#region User Functions
		/// <summary>
		/// 尋找解析式
		/// </summary>
		private void Sub_Filter()
		{
			string Item;
			// Either field being empty leaves the dialog open and _Filter unchanged.
			if(this.txtFindWhat.Text=="")return;
			if(this.cboLookat.Text=="")return;
			Item=cboLookat.Text;
			// Undoes the SetLookat relabelling so the filter names the real column.
			if(Item=="Booth Number")Item="Code";
			// Builds a substring match for a DataView-style row filter, e.g. field Code and text
			// 12'A give "Code LIKE '%12''A%'". Doubling each quote keeps the typed text inside the
			// literal, and a bracketed * % [ ] stands for itself.
			this._Filter=string.Format("{0} LIKE '%{1}%'",Item,System.Text.RegularExpressions.Regex.Replace(this.txtFindWhat.Text.Replace("'","''"), @"[\[\]*%]", "[$0]"));
			// Setting DialogResult closes the modal dialog and hands Yes to the caller.
			this.DialogResult=DialogResult.Yes;
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenuEng = new System.Windows.Forms.MainMenu();
			this.menuItemCancelEng = new System.Windows.Forms.MenuItem();
			this.menuItemFindEng = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.txtFindWhat = new System.Windows.Forms.TextBox();
			this.cboLookat = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.mainMenuChtT = new System.Windows.Forms.MainMenu();
			this.menuItemCancelChtT = new System.Windows.Forms.MenuItem();
			this.menuItemFindChtT = new System.Windows.Forms.MenuItem();
			this.mainMenuChtS = new System.Windows.Forms.MainMenu();
			this.menuItemCancelChtS = new System.Windows.Forms.MenuItem();
			this.menuItemFindChtS = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenuEng
			// 
			this.mainMenuEng.MenuItems.Add(this.menuItemCancelEng);
			this.mainMenuEng.MenuItems.Add(this.menuItemFindEng);
			// 
			// menuItemCancelEng
			// 
			this.menuItemCancelEng.Text = " Cancel ";
			this.menuItemCancelEng.Click += new System.EventHandler(this.menuItemCancel_Click);
			// 
			// menuItemFindEng
			// 
			this.menuItemFindEng.Text = " Find ";
			this.menuItemFindEng.Click += new System.EventHandler(this.menuItemFind_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(4, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 20);
			this.label1.Text = "Look at :";
			// 
			// txtFindWhat
			// 
			this.txtFindWhat.Location = new System.Drawing.Point(2, 86);
			this.txtFindWhat.Name = "txtFindWhat";
			this.txtFindWhat.Size = new System.Drawing.Size(234, 21);
			this.txtFindWhat.TabIndex = 3;
			this.txtFindWhat.GotFocus += new System.EventHandler(this.txtFindWhat_GotFocus);
			// 
			// cboLookat
			// 
			this.cboLookat.Location = new System.Drawing.Point(2, 34);
			this.cboLookat.Name = "cboLookat";
			this.cboLookat.Size = new System.Drawing.Size(234, 22);
			this.cboLookat.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(4, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.Text = "Find what :";
			// 
			// checkBox
			// 
			this.checkBox.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Bold);
			this.checkBox.Location = new System.Drawing.Point(4, 124);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(232, 20);
			this.checkBox.TabIndex = 0;
			this.checkBox.Text = "Neglect the condition of filtering ";
			// 
			// mainMenuChtT
			// 
			this.mainMenuChtT.MenuItems.Add(this.menuItemCancelChtT);
			this.mainMenuChtT.MenuItems.Add(this.menuItemFindChtT);
			// 
			// menuItemCancelChtT
			// 
			this.menuItemCancelChtT.Text = "  取消  ";
			this.menuItemCancelChtT.Click += new System.EventHandler(this.menuItemCancel_Click);
			// 
			// menuItemFindChtT
			// 
			this.menuItemFindChtT.Text = "  尋找  ";
			this.menuItemFindChtT.Click += new System.EventHandler(this.menuItemFind_Click);
			// 
			// mainMenuChtS
			// 
			this.mainMenuChtS.MenuItems.Add(this.menuItemCancelChtS);
			this.mainMenuChtS.MenuItems.Add(this.menuItemFindChtS);
			// 
			// menuItemCancelChtS
			// 
			this.menuItemCancelChtS.Text = "  取消  ";
			this.menuItemCancelChtS.Click += new System.EventHandler(this.menuItemCancel_Click);
			// 
			// menuItemFindChtS
			// 
			this.menuItemFindChtS.Text = "  寻找  ";
			this.menuItemFindChtS.Click += new System.EventHandler(this.menuItemFind_Click);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add( this.checkBox );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.cboLookat );
			this.Controls.Add( this.txtFindWhat );
			this.Controls.Add( this.label1 );
			// Enter in the text box reaches OnKeyDown, which runs the search.
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Menu = this.mainMenuEng;
			this.MinimizeBox = false;
			this.Name = "FormQuery";
			this.Text = "FormQuery";
			this.ResumeLayout(false);
		}
		#endregion

		private void menuItemCancel_Click(object sender, System.EventArgs e)
		{
			// Closes with No and leaves Filter as it was.
			DialogResult=DialogResult.No;
		}

		private void menuItemFind_Click(object sender, System.EventArgs e)
		{
			Sub_Filter();
		}

		private void txtFindWhat_GotFocus(object sender, System.EventArgs e)
		{
			// Selecting everything lets new typing replace the preset search text.
			this.txtFindWhat.SelectAll();
			this.inputPanel.Enabled = true;
		}
	}
}
