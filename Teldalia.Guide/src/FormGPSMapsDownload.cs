/*
 * Fetches a city list from a web service, lets the user pick a city and a language package, then
 * downloads that package into the application folder and hands it to the device shell to install.
 * The Update handler fills the shared NetCityDataArray with response lines, three per city, and
 * every other handler finds a city's rows at its list index times three. It also rewrites
 * IniCityMapsGPS.ini with every zone and shows which zone holds the current GPS fix. Picking a
 * city fills the language and zone lists. Picking a language shows its version and enables
 * Download only when that entry has a URL.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using Microsoft.WindowsCE.Forms;
using System.IO;
using System.Reflection;
using System.Net;
using System.Text;

namespace Teldalia.Guide
{
	/// <summary>
	/// Summary description for FormGPSMapsDownload.
	/// </summary>
	public class FormGPSMapsDownload : System.Windows.Forms.Form
	{
		/// <summary>
		/// Empty means not yet computed; AppPath fills it on first read.
		/// </summary>
		private string _AppPath = "";
		/// <summary>
		/// Number of complete three-line city groups in NetCityDataArray; with 7 lines, 7/3 gives 2
		/// cities and the last line is ignored.
		/// </summary>
		private int intCityNumber=0;
		/// <summary>
		/// Only "en-US", "zh-TW" and "zh-CN" are matched; any other value leaves the designer text
		/// and shows none of the localized messages.
		/// </summary>
		public static string strLanCurrent;
		/// <summary>
		/// Row 3n is "name,languageCount,zoneCount". Row 3n+1 holds ';'-separated language entries
		/// whose field 2 is the package URL and field 3 the version. Row 3n+2 holds ';'-separated
		/// zone entries "name,f1,f2,f3,f4", where f1 and f3 bound longitude and f4 and f2 bound
		/// latitude.
		/// </summary>
		public static System.Collections.ArrayList NetCityDataArray;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ListBox listBox_CityName;
		private System.Windows.Forms.Label label_CityName;
		private System.Windows.Forms.Label label_ZoneName;
		private System.Windows.Forms.ListBox listBox_ZoneName;
		private System.Windows.Forms.Button button_Download;
		private System.Windows.Forms.Button button_CheckUpDate;
		private System.Windows.Forms.Label label_Language;
		private System.Windows.Forms.ListBox listBox_Language;
		private System.Windows.Forms.Label label_CabVerList;
		private System.Windows.Forms.Label label_GPSOrientationStatus;
		private System.ComponentModel.IContainer components = null;
        
		public FormGPSMapsDownload()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}
		/// <summary>
		/// Directory of the running assembly plus a trailing backslash, cached after the first read
		/// so file names can be appended directly.
		/// </summary>
		public string AppPath 
		{
			get
			{
				if( _AppPath == "" )
					_AppPath = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ) + "\\";
				return _AppPath;
			}
		}
		private void button_CheckUpDate_Click(object sender, System.EventArgs e)
		{
			// Both buttons stay off during the request; Download returns only through a later
			// language selection.
			button_CheckUpDate.Enabled = false;
			button_Download.Enabled = false;
			label_CabVerList.Text = "";
			listBox_CityName.Items.Clear();
			listBox_Language.Items.Clear();
			listBox_ZoneName.Items.Clear();
			
			string wsUrl = "http://www.maps.example/gps.php";
			try
			{
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(wsUrl);
				HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
				// Created only after a response arrives, so a failed request keeps the previous
				// array while the lists are already cleared.
				NetCityDataArray = new ArrayList();
				using (StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8)) 
				{
					// Peek returns -1 at end of stream; each text line becomes one array entry.
					while (sr.Peek() != -1)
					{
						NetCityDataArray.Add(sr.ReadLine());
					}
					sr.Close();
				}
			}
			catch
			{
				// After any failure only Update is re-enabled.
				switch(strLanCurrent) 
				{
					case "en-US":
						MessageBox.Show("Check internet connection and try again !");
						break;
					case "zh-TW":
						MessageBox.Show("請確定是否能夠使用網際網路！");
						break;
					case "zh-CN":
						MessageBox.Show("请确定是否能够使用因特网！");
						break;
				}
				button_CheckUpDate.Enabled = true;
				return;
			}
			
			intCityNumber = NetCityDataArray.Count/3;
			for(int i=0;i<intCityNumber;i++)
			{			
				// The list index equals the group index, which the selection handlers use to reach
				// rows index*3.
				listBox_CityName.Items.Add(NetCityDataArray[i*3].ToString().Split(new Char[] {','})[0]);
			}



			// Values 0, 1 and 2 pick the status text; any other value leaves the label as it was.
			if(FormGPSOrientation.intGPSTrackEnable == 0)
			{
				string strTemp = "GPS not start！";
				switch(strLanCurrent) 
				{
					case "en-US":
						strTemp = "GPS not start！";
						break;
					case "zh-TW":
						strTemp = "GPS 導航裝置尚未開啟！";
						break;
					case "zh-CN":
						strTemp = "GPS 导航装置尚未开启！";
						break;
				}
				label_GPSOrientationStatus.Text = strTemp;
			}
			if(FormGPSOrientation.intGPSTrackEnable == 1)
			{
				string strTemp = "GPS Data Searching ...";
				switch(strLanCurrent) 
				{
					case "en-US":
						strTemp = "GPS Data Searching ...";
						break;
					case "zh-TW":
						strTemp = "衛星定位資料搜尋中 ...";
						break;
					case "zh-CN":
						strTemp = "卫星定位数据搜寻中 ...";
						break;
				}
				label_GPSOrientationStatus.Text = strTemp;
			}
			if(FormGPSOrientation.intGPSTrackEnable == 2)
			{
				string strTemp = "";
				// Every zone of every city is tested and each match overwrites the label, so the
				// last matching zone in list order is shown; with no match the label keeps its
				// earlier text.
				for (int i=0;i<intCityNumber;i++)
				{
					if(Convert.ToInt32(NetCityDataArray[i*3].ToString().Split(new Char[] {','})[2]) > 0 )
					{
						for (int j=0;j<Convert.ToInt32(NetCityDataArray[i*3].ToString().Split(new Char[] {','})[2]);j++)
						{
							// The test is strict: a fix lying exactly on a zone border counts as
							// outside.
							if (
								Convert.ToDouble(NetCityDataArray[i*3+2].ToString().Split(new Char[] {';'})[j].Split(new Char[] {','})[2]) > FormGPSOrientation.floatLatitudeValue &&
								Convert.ToDouble(NetCityDataArray[i*3+2].ToString().Split(new Char[] {';'})[j].Split(new Char[] {','})[4]) < FormGPSOrientation.floatLatitudeValue &&
								Convert.ToDouble(NetCityDataArray[i*3+2].ToString().Split(new Char[] {';'})[j].Split(new Char[] {','})[1]) < FormGPSOrientation.floatLongitudeValue &&
								Convert.ToDouble(NetCityDataArray[i*3+2].ToString().Split(new Char[] {';'})[j].Split(new Char[] {','})[3]) > FormGPSOrientation.floatLongitudeValue 			
								) 
							{
								
								switch(strLanCurrent) 
								{
									case "en-US":
										strTemp = "目前您的位置在：";
										break;
									case "zh-TW":
										strTemp = "目前您的位置在：";
										break;
									case "zh-CN":
										strTemp = "目前您的位置在：";
										break;
								}
								// Remove(0,3) drops the first three characters of the zone name,
								// so "H_1North Pier" is shown as "North Pier".
								label_GPSOrientationStatus.Text = strTemp + NetCityDataArray[i*3].ToString().Split(new Char[] {','})[0] + " - " + NetCityDataArray[i*3+2].ToString().Split(new Char[] {';'})[j].Split(new Char[] {','})[0].Remove(0,3);
							}
							
						}
					}
				}
			}





			// The ini is rebuilt from the same array after every successful fetch.
			Sub_CreatMapsGPSZone();
			button_CheckUpDate.Enabled = true;
		}

		private void FormGPSMapsDownload_Load(object sender, System.EventArgs e)
		{
			label_CabVerList.Text = "";
			switch(strLanCurrent) 
			{
				case "en-US":
					label_CityName.Text = "City Name：";
					label_ZoneName.Text = "Zone：";
					label_Language.Text = "Language：";
					button_CheckUpDate.Text = "Update";
					button_Download.Text = "Download";
					this.Text = "Maps Download";
					break;
				case "zh-TW":
					label_CityName.Text = "城市名稱：";
					label_ZoneName.Text = "區域範圍：";
					label_Language.Text = "多國語系：";
					button_CheckUpDate.Text = "更新";
					button_Download.Text = "下載";
					this.Text = "圖資下載";
					break;
				case "zh-CN":
					label_CityName.Text = "城市名称：";
					label_ZoneName.Text = "区域范围：";
					label_Language.Text = "多国语系：";
					button_CheckUpDate.Text = "更新";
					button_Download.Text = "下载";
					this.Text = "图资下载";
					break;
			}
		}
		/// <summary>
		/// Rebuilds the language and zone lists for the selected city; the counts in row 3n set how
		/// many ';'-separated entries are read from rows 3n+1 and 3n+2.
		/// </summary>
		private void listBox_CityName_SelectedValueChanged(object sender, System.EventArgs e)
		{
			string strVarLanguage = "";
			string strVarZone = "";
			listBox_Language.Items.Clear();
			listBox_ZoneName.Items.Clear();
			// Clearing the language list leaves no language selected, so Download stays off until
			// one is picked again.
			button_Download.Enabled = false;
			label_CabVerList.Text = "";
			
			if(listBox_CityName.SelectedIndex != -1)
			{
				for (int i=0;i<Convert.ToInt32(NetCityDataArray[listBox_CityName.SelectedIndex*3].ToString().Split(new Char[] {','})[1]);i++)
				{
					strVarLanguage = NetCityDataArray[listBox_CityName.SelectedIndex*3+1].ToString().Split(new Char[] {';'})[i];
					listBox_Language.Items.Add(strVarLanguage.Split(new Char[] {','})[0] + " : " + strVarLanguage.Split(new Char[] {','})[1]);
				}
				// A city with zone count 0 gets an empty zone list.
				if(Convert.ToInt32(NetCityDataArray[listBox_CityName.SelectedIndex*3].ToString().Split(new Char[] {','})[2]) != 0)
				{	
					for (int i=0;i<Convert.ToInt32(NetCityDataArray[listBox_CityName.SelectedIndex*3].ToString().Split(new Char[] {','})[2]);i++)
					{
						strVarZone = NetCityDataArray[listBox_CityName.SelectedIndex*3+2].ToString().Split(new Char[] {';'})[i];
						listBox_ZoneName.Items.Add(strVarZone.Split(new Char[] {','})[0].Remove(0,3));
					}
				}
			}
		}

		/// <summary>
		/// Uses both list selections directly; the button is enabled only after
		/// listBox_Language_SelectedValueChanged has checked both indexes.
		/// </summary>
		private void button_Download_Click(object sender, System.EventArgs e)
		{
			string strVarLanguage = "";
			string strVarMessage = "";
			string strVarTitle = "";
			button_Download.Enabled = false;
			strVarLanguage = NetCityDataArray[listBox_CityName.SelectedIndex*3+1].ToString().Split(new Char[] {';'})[listBox_Language.SelectedIndex];
			// Field 2 of the chosen language entry is the package URL.
			strVarLanguage = strVarLanguage.Split(new Char[] {','})[2];
			Uri uri1 = new Uri(strVarLanguage);
			
			switch(strLanCurrent) 
			{
				case "en-US":
					strVarMessage = "Are you sure download City Data：";
					strVarTitle = "Download City Data inquire！";
					break;
				case "zh-TW":
					strVarMessage = "確定要下載：";
					strVarTitle = "下載城市資料詢問！";
					break;
				case "zh-CN":
					strVarMessage = "确定要下载：";
					strVarTitle = "下载城市数据询问！";
					break;
			}
			if(MessageBox.Show(strVarMessage + "\n" +strVarLanguage.Split(new Char[] {'/'})[4],strVarTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				
				this.Refresh();
				Cursor.Show();
				Cursor.Current = Cursors.WaitCursor;
				// The exception is held so the cursor is restored before any message box appears.
				Exception Failure = null;
				try
				{
					Sub_Download(uri1,AppPath);	
				}
				catch (Exception ex)
				{
					Failure = ex;
				}
				Cursor.Current = Cursors.Default;
				Cursor.Hide();
				
				// A failed download is reported and nothing is installed.
				if (Failure != null)
					MessageBox.Show(Failure.Message, strVarTitle);
				else
				{
					// The package is opened by the device's shell, which installs it (Mono cannot shell-open a document).
					Teldalia.Mobile.Shell.Execute(AppPath + strVarLanguage.Split(new Char[] {'/'})[4]);
					MessageBox.Show("安裝完畢");
				}
			}
			
			// Re-enabled whether the user declined, the download failed or the install was
			// started.
			button_Download.Enabled = true;
		}
		private void Sub_Download(System.Uri address, string localPath) 
		{
			// The local file takes the URL's last path segment, e.g. "file.cab" for
			// ".../dir/file.cab".
			string fileName = address.Segments[address.Segments.Length-1];
			WebRequest request = WebRequest.Create(address);
			// The response, its stream and the file are closed also when a read fails.
			using (WebResponse response = request.GetResponse())
			using (Stream stream = response.GetResponseStream())
			using (FileStream outputStream = new FileStream(System.IO.Path.Combine(localPath, fileName), System.IO.FileMode.Create, System.IO.FileAccess.Write))
			{
				// Copies in 1 KB chunks until Read returns 0; FileMode.Create replaces an existing
				// file of the same name.
				byte[] buffer = new byte[1024];
				int byteRead = stream.Read(buffer, 0, buffer.Length);
				
				while(byteRead > 0) 
				{
					outputStream.Write(buffer, 0, byteRead);
					byteRead = stream.Read(buffer, 0, buffer.Length);
				}
			}
		}

		private void listBox_Language_SelectedValueChanged(object sender, System.EventArgs e)
		{			
			// Clearing either list raises this with index -1; returning early avoids indexing the
			// array with it.
			if(listBox_CityName.SelectedIndex == -1 || listBox_Language.SelectedIndex == -1)
				return;
			// Field 3 is the version text; when empty the label is cleared.
			if(NetCityDataArray[listBox_CityName.SelectedIndex*3+1].ToString().Split(new Char[] {';'})[listBox_Language.SelectedIndex].Split(new Char[] {','})[3] != "")
			{
				label_CabVerList.Text = "Ver.：" + NetCityDataArray[listBox_CityName.SelectedIndex*3+1].ToString().Split(new Char[] {';'})[listBox_Language.SelectedIndex].Split(new Char[] {','})[3];
			}
			else
			{
				label_CabVerList.Text = "";
			}
			// Field 2 is the URL; an empty one keeps Download disabled, the guard
			// button_Download_Click depends on.
			if(NetCityDataArray[listBox_CityName.SelectedIndex*3+1].ToString().Split(new Char[] {';'})[listBox_Language.SelectedIndex].Split(new Char[] {','})[2] != "")
			{
				button_Download.Enabled = true;
			}
			else
			{
				button_Download.Enabled = false;
			}
		}
		/// <summary>
		/// Writes five lines per zone, the map key followed by the four bounds in server field
		/// order; cities with zone count 0 add nothing.
		/// </summary>
		private void Sub_CreatMapsGPSZone() 
		{
			string strVarDataTmep = "";
			// A missing file is created empty: GetBytes("") yields no bytes, so no byte-order mark
			// is written.
			if(!File.Exists(AppPath + "IniCityMapsGPS.ini"))
			{
				FileStream fs = File.Create(AppPath + "IniCityMapsGPS.ini", 1024);
				try 
				{
					UTF8Encoding utf = new UTF8Encoding(true);
					byte[] encodedText = utf.GetBytes("");
					fs.Write(encodedText, 0, encodedText.Length);
				}
				finally 
				{
					if (fs != null) 
						fs.Dispose();
				}
			}
			// Opening a StreamWriter on a path overwrites the file, so the ini holds only the
			// current list.
			StreamWriter sw = new StreamWriter(AppPath + "IniCityMapsGPS.ini");

			for (int i=0;i<intCityNumber;i++)
			{
				if(Convert.ToInt32(NetCityDataArray[i*3].ToString().Split(new Char[] {','})[2]) != 0)
				{
					for (int j=0;j<Convert.ToInt32(NetCityDataArray[i*3].ToString().Split(new Char[] {','})[2]);j++)
					{
						// Takes the name and the four bounds; any further fields of a zone entry
						// are ignored.
						for (int k=0;k<5;k++)
						{
							strVarDataTmep = NetCityDataArray[i*3+2].ToString().Split(new Char[] {';'})[j].Split(new Char[] {','})[k];
							// A zone ("H_1North Pier") is kept under its map's key ("H"), the name a map seeks.
							if (k == 0) strVarDataTmep = strVarDataTmep.Split('_')[0];
							sw.WriteLine(strVarDataTmep);
						}
					}
				}
			}
			sw.Close();
		}

		/// <summary>
		/// Releases the designer component container before the base form's resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; the zone list is disabled and not a tab stop, so it only displays zone
		/// names.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.listBox_CityName = new System.Windows.Forms.ListBox();
			this.label_CityName = new System.Windows.Forms.Label();
			this.label_ZoneName = new System.Windows.Forms.Label();
			this.listBox_ZoneName = new System.Windows.Forms.ListBox();
			this.button_Download = new System.Windows.Forms.Button();
			this.button_CheckUpDate = new System.Windows.Forms.Button();
			this.label_Language = new System.Windows.Forms.Label();
			this.listBox_Language = new System.Windows.Forms.ListBox();
			this.label_CabVerList = new System.Windows.Forms.Label();
			this.label_GPSOrientationStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// listBox_CityName
			// 
			this.listBox_CityName.Location = new System.Drawing.Point(3, 61);
			this.listBox_CityName.Name = "listBox_CityName";
			this.listBox_CityName.Size = new System.Drawing.Size(110, 142);
			this.listBox_CityName.TabIndex = 0;
			this.listBox_CityName.SelectedValueChanged += new System.EventHandler(this.listBox_CityName_SelectedValueChanged);
			// 
			// label_CityName
			// 
			this.label_CityName.Location = new System.Drawing.Point(3, 38);
			this.label_CityName.Name = "label_CityName";
			this.label_CityName.Size = new System.Drawing.Size(100, 20);
			this.label_CityName.Text = "City Name：";
			// 
			// label_ZoneName
			// 
			this.label_ZoneName.Location = new System.Drawing.Point(119, 128);
			this.label_ZoneName.Name = "label_ZoneName";
			this.label_ZoneName.Size = new System.Drawing.Size(118, 20);
			this.label_ZoneName.Text = "Zone：";
			// 
			// listBox_ZoneName
			// 
			this.listBox_ZoneName.Enabled = false;
			this.listBox_ZoneName.Location = new System.Drawing.Point(119, 151);
			this.listBox_ZoneName.Name = "listBox_ZoneName";
			this.listBox_ZoneName.Size = new System.Drawing.Size(118, 86);
			this.listBox_ZoneName.TabIndex = 3;
			this.listBox_ZoneName.TabStop = false;
			// 
			// button_Download
			// 
			this.button_Download.Enabled = false;
			this.button_Download.Location = new System.Drawing.Point(3, 209);
			this.button_Download.Name = "button_Download";
			this.button_Download.Size = new System.Drawing.Size(110, 28);
			this.button_Download.TabIndex = 4;
			this.button_Download.Text = "Download";
			this.button_Download.Click += new System.EventHandler(this.button_Download_Click);
			// 
			// button_CheckUpDate
			// 
			this.button_CheckUpDate.Location = new System.Drawing.Point(3, 7);
			this.button_CheckUpDate.Name = "button_CheckUpDate";
			this.button_CheckUpDate.Size = new System.Drawing.Size(110, 28);
			this.button_CheckUpDate.TabIndex = 7;
			this.button_CheckUpDate.Text = "Update";
			this.button_CheckUpDate.Click += new System.EventHandler(this.button_CheckUpDate_Click);
			// 
			// label_Language
			// 
			this.label_Language.Location = new System.Drawing.Point(119, 6);
			this.label_Language.Name = "label_Language";
			this.label_Language.Size = new System.Drawing.Size(100, 20);
			this.label_Language.Text = "Language：";
			// 
			// listBox_Language
			// 
			this.listBox_Language.Location = new System.Drawing.Point(119, 27);
			this.listBox_Language.Name = "listBox_Language";
			this.listBox_Language.Size = new System.Drawing.Size(118, 72);
			this.listBox_Language.TabIndex = 12;
			this.listBox_Language.SelectedValueChanged += new System.EventHandler(this.listBox_Language_SelectedValueChanged);
			// 
			// label_CabVerList
			// 
			this.label_CabVerList.Location = new System.Drawing.Point(119, 102);
			this.label_CabVerList.Name = "label_CabVerList";
			this.label_CabVerList.Size = new System.Drawing.Size(118, 20);
			this.label_CabVerList.Text = "Cab Ver. List";
			// 
			// label_GPSOrientationStatus
			// 
			this.label_GPSOrientationStatus.Location = new System.Drawing.Point(3, 243);
			this.label_GPSOrientationStatus.Name = "label_GPSOrientationStatus";
			this.label_GPSOrientationStatus.Size = new System.Drawing.Size(234, 20);
			// 
			// FormGPSMapsDownload
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.label_GPSOrientationStatus);
			this.Controls.Add(this.label_CabVerList);
			this.Controls.Add(this.listBox_Language);
			this.Controls.Add(this.label_Language);
			this.Controls.Add(this.button_CheckUpDate);
			this.Controls.Add(this.button_Download);
			this.Controls.Add(this.listBox_ZoneName);
			this.Controls.Add(this.label_ZoneName);
			this.Controls.Add(this.label_CityName);
			this.Controls.Add(this.listBox_CityName);
			this.Menu = this.mainMenu1;
			this.Name = "FormGPSMapsDownload";
			this.Text = "FormGPSMapsDownload";
			this.Load += new System.EventHandler(this.FormGPSMapsDownload_Load);
			this.ResumeLayout(false);
		}
	}
}
