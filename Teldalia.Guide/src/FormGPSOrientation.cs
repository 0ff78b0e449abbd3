/*
 * Shows a serial GPS receiver's position on a small device form and publishes it through static
 * fields. Start copies the chosen port, baud rate and trackbar value into the NmeaParser and opens
 * the port. From then on the parser's events update the form: status text, a moving star on each
 * sentence, and latitude/longitude in degrees. intGPSTrackEnable, floatLatitudeValue,
 * floatLongitudeValue and intGPSTrackingPickTime are public statics, so they can be read without a
 * form instance. Labels and status messages follow the static strLanCurrent ("en-US", "zh-TW",
 * "zh-CN"), falling back to English.
 */
namespace Teldalia.Guide
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using GpsToolsNET;
    using License = GpsToolsNET.License;
    using Microsoft.WindowsCE.Forms;


    public class FormGPSOrientation : Form
    {
       ///////////////////////////////////////////////////////////////////////////
        // GPSNMEA
        ///////////////////////////////////////////////////////////////////////////
        
       private IContainer components = null;
        private MainMenu mainMenu1;
        private Label lComStatus;
        private Label labBaud;
        private Label labPort;
        private Label labLongitude;
        private TextBox txtLongitude;
        private Label labLatitude;
        private ComboBox ddBaudRate;
        private ComboBox ddPort;
        private Button bStop;
        private Button bStart;
        /// <summary>
        /// Position of the star in label_ProgressBarStatus; objParser_Generic cycles it through 0
        /// to 6.
        /// </summary>
        private int m_cnt = 0;
        /// <summary>
        /// Static, so each new form replaces the parser held by any earlier form; Dispose checks
        /// Parent to tell whether the parser is still its own.
        /// </summary>
        public static NmeaParser objParser;
        public TextBox txtLatitude;
        public static string strLanCurrent;
        private Label label_ProgressBarStatus;
        /// <summary>
        /// Tracking state: 0 means the port is closed, 1 means Start opened it, and 2 means a fix
        /// arrived while Stop was enabled.
        /// </summary>
        public static int intGPSTrackEnable;
        /// <summary>
        /// Set only in objParser_OnGpsFix, from the degree text shown in the form.
        /// </summary>
        public static double floatLatitudeValue;
        public static double floatLongitudeValue;
        private TrackBar trackBar_GPSPickTime;
        /// <summary>
        /// Copied from the trackbar on Start and whenever the trackbar moves, so it stays in the
        /// trackbar's range of 200 to 1500 (default 800).
        /// </summary>
        public static int intGPSTrackingPickTime = 0;
        private Label label_GPSTracking;
        private Label label_Slow;
        private Label label_Fast;
        private Label label_GPSStatus;
       

        /// <summary>
        /// Controls must exist before the buttons are toggled and the dropdowns filled. The parser
        /// is given this form as Parent, and its four event handlers are attached last.
        /// </summary>
        public FormGPSOrientation()
        {
            InitializeComponent();

            License objLic = new License();
            objLic.LicenseKey = "YOUR-GPSTOOLS-LICENSE-KEY";
            objParser = new NmeaParser();
            objParser.Parent = this;
            bStop.Enabled = false;
            bStart.Enabled = true;

            // A new form starts with tracking off, whatever an earlier form left in the static
            // field.
            intGPSTrackEnable = 0;


            // Fills the dropdowns and selects "Auto" in both, so bStart_Click always finds a
            // selected index.
            init_port_baudrate_dd();

            // add handlers for all supported events
            objParser.Generic += new Generic(objParser_Generic);
            objParser.OnComStatus += new OnComStatus(objParser_OnComStatus);
            objParser.OnGpsFix += new OnGpsFix(objParser_OnGpsFix);
            objParser.OnSatellites += new OnSatellites(objParser_OnSatellites);

        }

        /// <summary>
        /// Disposing closes the port and detaches the handlers only if the shared parser still
        /// names this form as Parent. If a newer form has taken over, its connection is left
        /// running.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The port and the parser's handlers belong to this form: they end with it.
            if (disposing && objParser != null && objParser.Parent == this)
            {
                objParser.PortEnabled = false;
                intGPSTrackEnable = 0;
                // Removing with a new delegate works because delegates compare equal when their
                // target and method match.
                objParser.Generic -= new Generic(objParser_Generic);
                objParser.OnComStatus -= new OnComStatus(objParser_OnComStatus);
                objParser.OnGpsFix -= new OnGpsFix(objParser_OnGpsFix);
                objParser.OnSatellites -= new OnSatellites(objParser_OnSatellites);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lComStatus = new System.Windows.Forms.Label();
            this.labBaud = new System.Windows.Forms.Label();
            this.labPort = new System.Windows.Forms.Label();
            this.labLongitude = new System.Windows.Forms.Label();
            this.txtLongitude = new System.Windows.Forms.TextBox();
            this.labLatitude = new System.Windows.Forms.Label();
            this.txtLatitude = new System.Windows.Forms.TextBox();
            this.ddBaudRate = new System.Windows.Forms.ComboBox();
            this.ddPort = new System.Windows.Forms.ComboBox();
            this.bStop = new System.Windows.Forms.Button();
            this.bStart = new System.Windows.Forms.Button();
            this.label_ProgressBarStatus = new System.Windows.Forms.Label();
            this.trackBar_GPSPickTime = new System.Windows.Forms.TrackBar();
            this.label_GPSTracking = new System.Windows.Forms.Label();
            this.label_Slow = new System.Windows.Forms.Label();
            this.label_Fast = new System.Windows.Forms.Label();
            this.label_GPSStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // lComStatus
            this.lComStatus.Location = new System.Drawing.Point(3, 252);
            this.lComStatus.Name = "lComStatus";
            this.lComStatus.Size = new System.Drawing.Size(234, 16);
            this.lComStatus.Text = "Port not opened";
            // 
            // labBaud
            // 
            this.labBaud.Location = new System.Drawing.Point(3, 208);
            this.labBaud.Name = "labBaud";
            this.labBaud.Size = new System.Drawing.Size(116, 16);
            this.labBaud.Text = "Baud :";
            // 
            // labPort
            // 
            this.labPort.Location = new System.Drawing.Point(3, 164);
            this.labPort.Name = "labPort";
            this.labPort.Size = new System.Drawing.Size(112, 16);
            this.labPort.Text = "Port :";
            // 
            // labLongitude
            // 
            this.labLongitude.Location = new System.Drawing.Point(3, 37);
            this.labLongitude.Name = "labLongitude";
            this.labLongitude.Size = new System.Drawing.Size(58, 16);
            this.labLongitude.Text = "Longitude";
            // 
            // txtLongitude
            // 
            this.txtLongitude.Enabled = false;
            this.txtLongitude.Location = new System.Drawing.Point(67, 32);
            this.txtLongitude.Name = "txtLongitude";
            this.txtLongitude.Size = new System.Drawing.Size(170, 21);
            this.txtLongitude.TabIndex = 77;
            // 
            // labLatitude
            // 
            this.labLatitude.Location = new System.Drawing.Point(3, 10);
            this.labLatitude.Name = "labLatitude";
            this.labLatitude.Size = new System.Drawing.Size(58, 16);
            this.labLatitude.Text = "Latitude";
            // 
            // txtLatitude
            // 
            this.txtLatitude.Enabled = false;
            this.txtLatitude.Location = new System.Drawing.Point(67, 5);
            this.txtLatitude.Name = "txtLatitude";
            this.txtLatitude.Size = new System.Drawing.Size(170, 21);
            this.txtLatitude.TabIndex = 79;
            // 
            // ddBaudRate
            // 
            this.ddBaudRate.Location = new System.Drawing.Point(3, 227);
            this.ddBaudRate.Name = "ddBaudRate";
            this.ddBaudRate.Size = new System.Drawing.Size(150, 22);
            this.ddBaudRate.TabIndex = 80;
            // 
            // ddPort
            // 
            this.ddPort.Location = new System.Drawing.Point(3, 183);
            this.ddPort.Name = "ddPort";
            this.ddPort.Size = new System.Drawing.Size(150, 22);
            this.ddPort.TabIndex = 81;
            // 
            // bStop
            // 
            this.bStop.Location = new System.Drawing.Point(159, 208);
            this.bStop.Name = "bStop";
            this.bStop.Size = new System.Drawing.Size(78, 41);
            this.bStop.TabIndex = 82;
            this.bStop.Text = "Stop";
            this.bStop.Click += new System.EventHandler(this.bStop_Click);
            // 
            // bStart
            // 
            this.bStart.Location = new System.Drawing.Point(159, 164);
            this.bStart.Name = "bStart";
            this.bStart.Size = new System.Drawing.Size(78, 41);
            this.bStart.TabIndex = 83;
            this.bStart.Text = "Start";
            this.bStart.Click += new System.EventHandler(this.bStart_Click);
            
            // label_ProgressBarStatus
            // 
            
            this.label_ProgressBarStatus.Location = new System.Drawing.Point(142, 65);
            this.label_ProgressBarStatus.Name = "label_ProgressBarStatus";
            this.label_ProgressBarStatus.Size = new System.Drawing.Size(95, 20);
            
            // trackBar_GPSPickTime
            //
            this.trackBar_GPSPickTime.Location = new System.Drawing.Point(45, 126);
            this.trackBar_GPSPickTime.Maximum = 1500;
            this.trackBar_GPSPickTime.Minimum = 200;
            this.trackBar_GPSPickTime.Name = "trackBar_GPSPickTime";
            this.trackBar_GPSPickTime.Size = new System.Drawing.Size(145, 20);
            this.trackBar_GPSPickTime.TabIndex = 85;
            this.trackBar_GPSPickTime.TickFrequency = 100;
            this.trackBar_GPSPickTime.Value = 800;
            this.trackBar_GPSPickTime.ValueChanged += new EventHandler(trackBar_GPSPickTime_ValueChanged);
            
            
            // label_GPSTracking
            //
            this.label_GPSTracking.Location = new System.Drawing.Point(3, 96);
            this.label_GPSTracking.Name = "label_GPSTracking";
            this.label_GPSTracking.Size = new System.Drawing.Size(234, 20);
            this.label_GPSTracking.Text = "GPS Tracking Pick Time：";

            // label_Slow
            //
            this.label_Slow.Location = new System.Drawing.Point(197, 126);
            this.label_Slow.Name = "label_Slow";
            this.label_Slow.Size = new System.Drawing.Size(40, 20);
            this.label_Slow.Text = "Slow";

            // label_Fast
            //
            this.label_Fast.Location = new System.Drawing.Point(3, 126);
            this.label_Fast.Name = "label_Fast";
            this.label_Fast.Size = new System.Drawing.Size(40, 20);
            this.label_Fast.Text = "Fast";

            // label_GPSStatus
            //
            this.label_GPSStatus.Location = new System.Drawing.Point(3, 65);
            this.label_GPSStatus.Name = "label_GPSStatus";
            this.label_GPSStatus.Size = new System.Drawing.Size(133, 20);
            

            // 
            // FormGPSOrientation
            // 

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            
            this.Controls.Add(this.label_GPSStatus);
            this.Controls.Add(this.label_Fast);
            this.Controls.Add(this.label_Slow);
            this.Controls.Add(this.label_GPSTracking);
            this.Controls.Add(this.trackBar_GPSPickTime);
            this.Controls.Add(this.label_ProgressBarStatus);
            this.Controls.Add(this.lComStatus);
            this.Controls.Add(this.labBaud);
            this.Controls.Add(this.labPort);
            this.Controls.Add(this.labLongitude);
            this.Controls.Add(this.txtLongitude);
            this.Controls.Add(this.labLatitude);
            this.Controls.Add(this.txtLatitude);
            this.Controls.Add(this.ddBaudRate);
            this.Controls.Add(this.ddPort);
            this.Controls.Add(this.bStop);
            this.Controls.Add(this.bStart);
            this.Menu = this.mainMenu1;
            this.Name = "FormGPSOrientation";
            this.Text = "FormGPSOrientation";
            this.Load += new System.EventHandler(this.FormGPSOrientation_Load);
            this.ResumeLayout(false);
        }



        /// <summary>
        /// Picks the captions from strLanCurrent each time the form loads. Any unlisted culture,
        /// including null, gets the English texts.
        /// </summary>
        private void FormGPSOrientation_Load(object sender, EventArgs e)
        {
            switch (strLanCurrent)
            {
                case "en-US":
                    this.labLatitude.Text = "Latitude";
                    this.labLongitude.Text = "Longitude";
                    this.labPort.Text = "Port：";
                    this.labBaud.Text = "Baud：";
                    this.bStop.Text = "Stop";
                    this.bStart.Text = "Start";
                    this.Text = "GPS Orientation";
                    this.label_GPSTracking.Text = "GPS Tracking Pick Time：";
                    this.label_Fast.Text = "Fast";
                    this.label_Slow.Text = "Slow";
                    
                    break;

                case "zh-TW":
                    this.labLatitude.Text = "緯度值：";
                    this.labLongitude.Text = "經度值：";
                    this.labPort.Text = "通訊端：";
                    this.labBaud.Text = "鮑率：";
                    this.bStop.Text = "停止";
                    this.bStart.Text = "啟動";
                    this.Text = "衛星定位";
                    this.label_GPSTracking.Text = "定位追蹤取樣時間：";
                    this.label_Fast.Text = "快速";
                    this.label_Slow.Text = "慢速";
                    break;

                case "zh-CN":
                    this.labLatitude.Text = "纬度值：";
                    this.labLongitude.Text = "经度值：";
                    this.labPort.Text = "串口：";
                    this.labBaud.Text = "鮑率：";
                    this.bStop.Text = "停止";
                    this.bStart.Text = "启动";
                    this.Text = "卫星定位";
                    this.label_GPSTracking.Text = "定位追踪取样时间：";
                    this.label_Fast.Text = "快速";
                    this.label_Slow.Text = "慢速";
                    break;

                default:
                    this.labLatitude.Text = "Latitude";
                    this.labLongitude.Text = "Longitude";
                    this.labPort.Text = "Port：";
                    this.labBaud.Text = "Baud：";
                    this.bStop.Text = "Stop";
                    this.bStart.Text = "Start";
                    this.Text = "GPS Orientation";
                    this.label_GPSTracking.Text = "GPS Tracking Pick Time：";
                    this.label_Fast.Text = "Fast";
                    this.label_Slow.Text = "Slow";
                    break;
            }



            //---------While the port is closed, the status text follows the current language.
            if (this.bStart.Enabled == true)
            {
                switch (strLanCurrent)
                {
                    case "en-US":
                        this.lComStatus.Text = "Port not opened";
                        break;

                    case "zh-TW":
                        this.lComStatus.Text = "通訊端未被開啟";
                        break;

                    case "zh-CN":
                        this.lComStatus.Text = "通讯端未被开启";
                        break;
                    default:
                        this.lComStatus.Text = "Port not opened";
                        break;
                }
            }
            
        }



        /// <summary>
        /// Start is disabled at once so it can't be pressed twice while connecting; the catch block
        /// restores both buttons if opening fails.
        /// </summary>
        private void bStart_Click(object sender, EventArgs e)
        {
            bStop.Enabled = true;
            bStart.Enabled = false;

            string strBaud;

            switch (strLanCurrent)
            {
                
                case "en-US":
                    this.lComStatus.Text = "Trying to connect ...";
                    break;

                case "zh-TW":
                    this.lComStatus.Text = "正在嘗試著連接 GPS ...";
                    break;

                case "zh-CN":
                    this.lComStatus.Text = "正在尝试着连接 GPS ...";
                    break;
                default:
                    this.lComStatus.Text = "Trying to connect...";
                    break;
            }


            try
            {
                // The dropdown index is the port number: "Auto" at index 0 gives 0, and "COM3:" at
                // index 3 gives 3.
                objParser.ComPort = (short)ddPort.SelectedIndex;
                // Index 0 is "Auto" and is sent as baud rate 0. Any other item is parsed from its
                // text, e.g. "9600" gives 9600.
                if (ddBaudRate.SelectedIndex == 0)
                {
                    objParser.BaudRate = 0;
                }
                else
                {
                    strBaud = ddBaudRate.SelectedItem.ToString();
                    objParser.BaudRate = Convert.ToInt32(strBaud);
                }
                intGPSTrackingPickTime = this.trackBar_GPSPickTime.Value;
                // Port and baud are set before PortEnabled, so the port opens with the user's
                // choices. If it throws, intGPSTrackEnable is not set to 1.
                objParser.PortEnabled = true;

                intGPSTrackEnable = 1;

            }
            catch (Exception ex)
            {
                switch (strLanCurrent)
                {
                    case "en-US":
                        this.lComStatus.Text = "Port not opened";
                        break;

                    case "zh-TW":
                        this.lComStatus.Text = "通訊端未被開啟";
                        break;

                    case "zh-CN":
                        this.lComStatus.Text = "通讯端未被开启";
                        break;
                    default:
                        this.lComStatus.Text = "Port not opened";
                        break;
                }


                // Puts the buttons back as if Start had never been pressed, so the user can retry.
                bStop.Enabled = false;
                bStart.Enabled = true;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clears the star and signal labels, closes the port and sets tracking to 0. An exception
        /// is shown in a message box and skips the steps after the line that threw.
        /// </summary>
        private void bStop_Click(object sender, EventArgs e)
        {
            try
            {
                label_ProgressBarStatus.Text = "";
                label_GPSStatus.Text = "";

                // Closing the port comes before the buttons and tracking state change. If closing
                // throws, the form stays in its running state.
                objParser.PortEnabled = false;

                bStop.Enabled = false;
                bStart.Enabled = true;

                intGPSTrackEnable = 0;

                switch (strLanCurrent)
                {
                    case "en-US":
                        this.lComStatus.Text = "Port not opened";
                        break;

                    case "zh-TW":
                        this.lComStatus.Text = "通訊端未被開啟";
                        break;

                    case "zh-CN":
                        this.lComStatus.Text = "通讯端未被开启";
                        break;
                    default:
                        this.lComStatus.Text = "Port not opened";
                        break;
                }
            }
            catch (Exception ex)
            {
                 MessageBox.Show(ex.Message);
            }
        }

        private void init_port_baudrate_dd()
        {
            ddPort.Items.Add("Auto");
            // Adds "COM1:" to "COM9:" at indices 1 to 9, keeping index equal to port number for
            // bStart_Click.
            for (short i = 1; i < 10; i++)
            {
                ddPort.Items.Add("COM" + i + ":");
            }
            ddPort.SelectedIndex = 0;
            ddBaudRate.Items.Add("Auto");
            ddBaudRate.Items.Add("4800");
            ddBaudRate.Items.Add("9600");
            ddBaudRate.Items.Add("19200");
            ddBaudRate.Items.Add("14400");
            ddBaudRate.Items.Add("38400");
            ddBaudRate.Items.Add("57600");
            ddBaudRate.SelectedIndex = 0;
        }

        /// <summary>
        /// Called by the parser with connection status. Valid NMEA means a receiver answered, and
        /// the status shows the detected port and baud. Otherwise the form keeps showing that it is
        /// still trying to connect.
        /// </summary>
        private void objParser_OnComStatus(ComStatus objComStatus)
        {
            if (objComStatus.ValidNmea)
            {
                int intBaudRate = objComStatus.BaudRate;
                short intPort = objComStatus.ComPort;

                // A port of -1 is reported as a GpsGate direct connection instead of a COM port,
                // and the signal label is left unchanged.
                if (intPort == -1)
                {
                    switch (strLanCurrent)
                    {
                        case "en-US":
                            this.lComStatus.Text = "GpsGate Direct !";
                            break;

                        case "zh-TW":
                            this.lComStatus.Text = "GpsGate 已被使用！";
                            break;

                        case "zh-CN":
                            this.lComStatus.Text = "GpsGate 已被使用！";
                            break;
                        default:
                            this.lComStatus.Text = "GpsGate Direct !";
                            break;
                    }

                }
                else
                {
                    switch (strLanCurrent)
                    {
                        case "en-US":
                            this.lComStatus.Text = "GPS OK ! COM" + intPort.ToString() + ", Baud : " + intBaudRate.ToString();
                            this.label_GPSStatus.Text = "Satellite signal received";
                            break;

                        case "zh-TW":
                            this.lComStatus.Text = "GPS 連接成功！COM" + intPort.ToString() + ", 鮑率：" + intBaudRate.ToString();
                            this.label_GPSStatus.Text = "衛星訊號接收中";
                            break;

                        case "zh-CN":
                            this.lComStatus.Text = "GPS 连接成功！COM" + intPort.ToString() + ", 鮑率：" + intBaudRate.ToString();
                            this.label_GPSStatus.Text = "卫星讯号接收中";
                            break;
                        default:
                            this.lComStatus.Text = "GPS OK! COM" + intPort.ToString() + ", Baud : " + intBaudRate.ToString();
                            this.label_GPSStatus.Text = "Satellite signal received";
                            break;
                    }
                }
            }
            else
            {
                switch (strLanCurrent)
                {
                    case "en-US":
                        this.lComStatus.Text = "Trying to connect ...";
                        break;

                    case "zh-TW":
                        this.lComStatus.Text = "正在嘗試著連接 GPS ...";
                        break;

                    case "zh-CN":
                        this.lComStatus.Text = "正在尝试着连接 GPS ...";
                        break;
                    default:
                        this.lComStatus.Text = "Trying to connect...";
                        break;
                }

               
            }
        }

        /// <summary>
        /// Converts the fix's position from radians to degrees, shows it, and parses the shown text
        /// back into the static doubles. The stored values therefore match the text boxes exactly.
        /// Example: 0.4363 rad × 180 / π ≈ 25.0°.
        /// </summary>
        private void objParser_OnGpsFix(GpsFix objFix)
        {
            Double dblDegrees;
            Position objPostn;

            DateTime dtPositionFix = objFix.UTC;

            objPostn = objFix.Position;
            dblDegrees = (objPostn.LatitudeRads * 180) / Math.PI;    

            this.txtLatitude.Text = dblDegrees.ToString();
            floatLatitudeValue = Convert.ToDouble(this.txtLatitude.Text);

            dblDegrees = (objPostn.LongitudeRads * 180) / Math.PI;
            this.txtLongitude.Text = dblDegrees.ToString();
            floatLongitudeValue = Convert.ToDouble(this.txtLongitude.Text);


            objPostn.Grid = Grid.TWD97;

            // Marks a fix received only while the port is open, i.e. while Stop is enabled.
            if (this.txtLatitude.Text != null && this.bStop.Enabled == true)
            {
                intGPSTrackEnable = 2;
            }
        }

        private void objParser_OnSatellites(Satellites objSats)
        {
            short intLoop;

            short intCount = objSats.Count;

            for (intLoop = 1; intLoop < intCount; intLoop++)
            {
                Satellite objSat = objSats.Item(intLoop);
            }

        }

        /// <summary>
        /// Moves one filled star along seven places for each NMEA sentence received, giving a
        /// visible heartbeat.
        /// </summary>
        private void objParser_Generic(NmeaSentence sentence)
        {
            switch (m_cnt)
            {
                case 0:
                    label_ProgressBarStatus.Text = "★☆☆☆☆☆☆";
                    break;
                case 1:
                    label_ProgressBarStatus.Text = "☆★☆☆☆☆☆";
                    break;
                case 2:
                    label_ProgressBarStatus.Text = "☆☆★☆☆☆☆";
                    break;
                case 3:
                    label_ProgressBarStatus.Text = "☆☆☆★☆☆☆";
                    break;
                case 4:
                    label_ProgressBarStatus.Text = "☆☆☆☆★☆☆";
                    break;
                case 5:
                    label_ProgressBarStatus.Text = "☆☆☆☆☆★☆";
                    break;
                case 6:
                    label_ProgressBarStatus.Text = "☆☆☆☆☆☆★";
                    break;
                default:
                    label_ProgressBarStatus.Text = "";
                    break;
            }

            m_cnt++;

            // After showing the last star (6), m_cnt reaches 7 and is reset to 0, so the default
            // case is not reached from this method.
            if (m_cnt > 6)
                m_cnt = 0;


        }

        /// <summary>
        /// Keeps the shared pick time in step with the trackbar while tracking is running, not just
        /// at Start.
        /// </summary>
        private void trackBar_GPSPickTime_ValueChanged(object sender, System.EventArgs e)
        {
            //GPS追蹤接收時間
            
               intGPSTrackingPickTime = this.trackBar_GPSPickTime.Value;
             
                             
        }

    }
}
