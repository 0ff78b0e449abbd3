/*
 * Shows business cards stored as .swc files in one directory, either as a list of the files or as
 * one drawn card. Sub_Dir scans the directory, takes a name and a company from each file name and
 * sorts an index array, which Sub_BuildLVW turns into list rows. Choosing a row, pressing keys or
 * toolbar buttons, or dragging vertically calls Sub_Read, which parses the file's tagged sections
 * into _Data, _Format, _File and AList. Sub_ShowData then paints the card from fmtStyle and
 * records each field's box in Rect and its type and text in SelectData, so that a tap can dial,
 * mail or browse. A timer rescans the directory and rebuilds the list when the file count changes,
 * and Sub_Write and Sub_MakeFile write files in the layout that Sub_Read parses.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Reflection;
using Teldalia.Mobile;



namespace Teldalia.DEMO
{
    public class FormSWC : System.Windows.Forms.Form
    {
        /// <summary>
        /// The form starts with no toolbar and no menu; Sub_ShowData adds both back when a card is
        /// drawn. ImgAttr makes white transparent for the arrow bitmaps that Sub_Up and Sub_Down
        /// draw at the list ends.
        /// </summary>
        public FormSWC()
        {
            InitializeComponent();
            listView.Activation=ItemActivation.OneClick;
            this.Controls.Remove(toolBar);
            this.Menu = null;
            ImgAttr	= new System.Drawing.Imaging.ImageAttributes();
			ImgAttr.SetColorKey(Color.White,Color.White);           
        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);           
        }
        /// <summary>
        /// OnWorking is assigned only here, and only to true, so after the first activation
        /// OnDeactivate no longer blanks the title. A blank title is refilled from caption, the
        /// last "n / total" text.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            OnWorking = true;    
            if (this.Text=="") this.Text=caption  ;
            base.OnActivated (e);
        }
        protected override void OnDeactivate(EventArgs e)
        {
            if (!OnWorking) 
                this.Text="";
            base.OnDeactivate (e);
        }


        /// <summary>
        /// Keeps the directory in _Dir so the list menu and the timer can rescan it later, then
        /// builds the list sorted by name.
        /// </summary>
        public void Dir(string Dir)
        {
            _Dir=Dir;
            Sub_Dir(Dir,true);
            listView.Focus();
        }

        /// <summary>
        /// Computed on first use from the executing assembly's folder, with a trailing backslash so
        /// that file names can be appended directly, and cached in _AppPath.
        /// </summary>
        public string AppPath
        {
            get
            {
                if (_AppPath=="") 
                _AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+"\\";
                return _AppPath;
            }
        }

        #region 檢查按下的範圍
        /// <summary>
        /// Returns the index of the first box in Rect that holds the point, or -1 if none does.
        /// Rect is indexed like the format rows, so the result indexes SelectData as well. Picture
        /// rows and skipped rows keep empty rectangles, which never contain a point.
        /// </summary>
        private int Sub_CheckRect(int X, int Y)
        {
            for (int i=0;i<Rect.Length;i++)
            {
                if (Rect[i].Contains(X,Y))
                {
                    return i ;
                }
            } 
            return -1;
        }
        #endregion
        /// <summary>
        /// Set to true once the list has been built; menuItemList_Click rescans the directory only
        /// while it is still false.
        /// </summary>
        private bool IsUpDown=false ;   
        /// <summary>
        /// Number of cells per format row: column 0 holds data indices, 1 the type, 2 to 5 the box,
        /// 10 to 13 the font and colour, and 15 a format string.
        /// </summary>
        private int _FieldCount=16;
        /// <summary>
        /// Page height used only when Sub_ShowData is called with IsSameStyle false.
        /// </summary>
        private int _MaxY=260;
        /// <summary>
        /// Position of the shown card among the list rows, as used by Sub_Up and Sub_Down.
        /// </summary>
        private int Current=0;
		
        private System.Windows.Forms.Timer timer1;

        #region 讀取、展開設定檔
        /// <summary>
        /// Splits the format text into rows at newlines and each row into cells at tabs. Trim
        /// removes the '\r' but also leading and trailing tabs, so a row ending in an empty cell,
        /// such as "...\t0\t", keeps 15 cells and leaves column 15 null. Cells that a row does not
        /// supply stay null, and a row with more than FieldCount cells throws.
        /// </summary>
        private void Sub_LoadStyle(string Style,int FieldCount)
        {
            string[] arrStr;
            string[] rowStrs = Style.Split('\n');
            fmtStyle = new string[rowStrs.Length, FieldCount];
            for (int c = 0; c < rowStrs.Length; c++)
            {
                string row=rowStrs[c].Trim();
                arrStr = row.Split('\t');
                for (int f = 0; f < arrStr.Length; f++)
                {
                    fmtStyle[c, f] = arrStr[f];
                }
                
            }
        }

        private System.Drawing.Rectangle[] Rect;
        private string[,] fmtStyle;
        private System.Drawing.Rectangle screen ;

        /// <summary>
        /// Page is a 1-based record number in _Data; every caller passes 1, so the first record of
        /// the file is shown. With IsSameStyle true every format row is drawn. With it false, only
        /// rows whose y lies in that page's band are drawn; for example, Page 2 with _MaxY 260
        /// keeps rows with y from 260 to 520.
        /// </summary>
        private void Sub_ShowData(int Page,bool IsSameStyle )
        {
            if (_Data==null ) return ;
            if (Page<0 || Page>_Data.Length) return;
            Graphics MyDC = this.CreateGraphics();
            this.Text = caption = string.Format("{0} / {1}", Current+1,Total );
            // Switches from list mode to card mode by restoring the toolbar and the detail menu.
            if (toolBar.Parent==null) this.Controls.Add (toolBar);
            if (this.Menu !=mainMenuDetail) this.Menu =mainMenuDetail ;
            int x=0;
            int y=0;
            int w=0,h=0;
            // Column offset of the box: x is column 2, y column 3, width column 4 and height
            // column 5.
            int z=2;

            string type="" ,cmd="", field ="";
            // Both arrays are rebuilt on every paint with one slot per format row, so their
            // indexes match the rows that Sub_CheckRect tests.
            Rect=new Rectangle[fmtStyle.GetLength(0)]  ;
            SelectData = new string[fmtStyle.GetLength(0),2];

                        
            string[] strData;
            for (int i = 0; i < fmtStyle.GetLength(0); i++)
            {
                // A row with an empty first cell, such as a blank line, draws nothing and keeps an
                // empty box.
                if(fmtStyle[i,0] =="") continue;
                string []arrData=_Data[Page-1].Split('\t') ;
                y=Convert.ToInt32(fmtStyle[i,z+1]);
                if (IsSameStyle)
                {
                }
                else
                {
                    if (y <_MaxY*(Page-1) ||  y >_MaxY*Page ) continue ;
                }
     
                 x=Convert.ToInt32(fmtStyle[i,z]);
                 w=Convert.ToInt32(fmtStyle[i,z+2]);
                 h=Convert.ToInt32(fmtStyle[i,z+3]);
                 Rect[i]=new Rectangle(x,y,w,h);
                 cmd=fmtStyle[i,0] ;
                 // Column 0 lists data column indices separated by ';'. Each index is replaced by
                 // the trimmed value from the record, so "14;15;16;17;18" yields five values for
                 // the format string.
                 strData=cmd.Split(';');
                 for(int j=0;j<strData.Length;j++)
                 {
                     strData[j]=arrData[Convert.ToInt32(strData[j])].Trim() ;
                 }

                 // Column 15 is a composite format filled with those values; for example, "Tel:
                 // {0}" with one value v gives "Tel: v". Without a format the values are simply
                 // joined, and the literal text \r\n or \t in a format becomes a real line break
                 // or tab.
                 field = fmtStyle[i,15] ;
                 if (field==null || field == "")
                 {
                     field=string.Join("",strData);
                 }
                 else
                 {
                     field = string.Format(field, strData);
                     field=field.Replace ("\\r\\n" ,"\r\n").Replace("\\t" ,"\t");
                 }

                 type = fmtStyle[i,1].ToUpper();
                
                
                 SelectData[i,0]= type ;
                 SelectData[i,1]= field ;
                
                 
                switch (type)
                {
                        
                    // The field text names a picture and is matched without regard to case against
                    // the FLN names. The same index j selects the bitmap because FLN names and GRP
                    // bitmaps are collected in file order. The picture is stretched into the box,
                    // and the field and box are then cleared so that no text is drawn and a tap
                    // ignores it.
                    case "P":
                    case "IMAGE" :
                       field=field.ToLower();
                       for(int j=0;j<_File.Length;j++)
                        {
                            if (field ==_File[j].ToLower())
                            {
                                MyDC.DrawImage((Bitmap)AList[j],Rect[i],new Rectangle(0, 0, ((Bitmap)AList[j]).Width, ((Bitmap)AList[j]).Height),GraphicsUnit.Pixel);
                                break;
                            }
                        }
                        field="";
                        Rect[i]=Rectangle.Empty;
                        break;
                
                    case "M":
                    case "MOBILE":
                        Sub_AddMenuItem("Dial",field);
                        break;

                    case "T":
                    case "PHONE":
                        Sub_AddMenuItem("Dial",field);
                        break;
                
                    case "E" :
                    case "EMAIL":
                        Sub_AddMenuItem("Mail",field);
                        break;
                    case "U" :
                    case "WWW":
                        Sub_AddMenuItem("Browse",field);
                        break;
                }
                // Every field but a picture is written in its box, in the font (columns 10 to 12)
                // and colour (column 13) of its format row.
                if (field != "")
                {
                    using (Font font = new Font(fmtStyle[i,10], Convert.ToSingle(fmtStyle[i,11]), (FontStyle)Convert.ToInt32(fmtStyle[i,12])))
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(fmtStyle[i,13])))))
                        MyDC.DrawString(field, font, brush, Rect[i]);
                }
            }            
            MyDC.Dispose();
        }
        /// <summary>
        /// Picture names from the FLN sections in file order. Because each name is followed by a
        /// tab, the array ends with one extra empty entry.
        /// </summary>
        string[] _File;
        string[] _Data;
        /// <summary>
        /// Bitmaps decoded from the GRP sections in file order, so AList[j] belongs to _File[j].
        /// </summary>
        private ArrayList AList=new ArrayList();
        public Image bmpUP ;
        public Image bmpDown ;
        private System.Drawing.Imaging.ImageAttributes ImgAttr;
        /// <summary>
        /// One flag for each of the five stages of the sideways gesture tracked by Sub_TraceMouse.
        /// </summary>
        private bool[] Touch=new bool[5];


        /// <summary>
        /// Header values from the file: _SWC is the 3-byte signature, _Ver 2 bytes and _Type 1
        /// byte.
        /// </summary>
        private string _SWC;
        private string _Ver;
        private string _Type;
        /// <summary>
        /// Text of the last FMT section read. Sub_Read never resets it, so a file with no FMT
        /// section reuses the previous file's format.
        /// </summary>
        private string _Format="";

		




		
        /// <summary>
        /// Paths, names and companies in directory order. Index and Sort hold the sorted order that
        /// Sub_BuildLVW follows.
        /// </summary>
        private string[] File;
        private string _AppPath="";
        private string[] Name;
        private string[] Company;
        private int[] Index ; 
        private string[] Sort;


        /// <summary>
        /// After a 6-byte header, the file is a sequence of sections, each with a 10-byte head made
        /// of a 3-character tag and a 7-digit decimal length, followed by that many bytes; for
        /// example, "DAT0000123" introduces 123 bytes of data. Tags other than DAT, FMT, FLN and
        /// GRP are read and skipped. The format is expanded only after every section has been read,
        /// so FMT may appear anywhere.
        /// </summary>
        private void Sub_Read(string filename)
        {
            if (filename =="") return;
            byte[] msg;
            string Cmd="";
            int Lgt=0;
            AList.Clear();

            // Clears the Tools submenu of entries other than Send before the new card's items are
            // added.
            for(int i=0;i<menuItemTools.MenuItems .Count;i++) 
            {
                if (menuItemTools.MenuItems[i].Text != "Send" ) 
                {
                    menuItemTools.MenuItems.Remove(menuItemTools.MenuItems[i]); 
                }
            }
            FileStream fs=new FileStream(filename,FileMode.Open,FileAccess.Read) ;
            BinaryReader reader=new BinaryReader(fs, Encoding.Default);
            msg=new byte[3];
            reader.Read(msg,0,msg.Length);
            _SWC =Encoding.Default.GetString(msg,0,msg.Length).ToUpper();
            

            // The signature comparison ignores case because the read text is upper-cased first.
            if (_SWC !="SWC") 
                throw(new Exception("Don't read this file"));

            msg=new byte[2];
            reader.Read(msg,0,msg.Length);
            _Ver=Encoding.Default.GetString(msg,0,msg.Length);

            msg=new byte[1];
            reader.Read(msg,0,msg.Length);
            _Type=Encoding.Default.GetString(msg,0,msg.Length);
            string fln="" ;   

            msg=new byte[10];
            while (reader.Read(msg,0,10)>0)
            {
                Cmd =Encoding.Default.GetString(msg,0,3).ToUpper();
                Lgt = Convert.ToInt32(Encoding.Default.GetString(msg,3,7));
                msg=new byte[Lgt];
                
                reader.Read(msg,0,Lgt);
                switch(Cmd)
                {
                    case "DAT":
                        // One card record per line, with '\r' removed so that CRLF and LF files
                        // split the same way.
                        _Data=Encoding.Default.GetString(msg,0,msg.Length).Replace ("\r","").Split('\n');
                        break;
                    case "FMT":
                        _Format=Encoding.Default.GetString(msg,0,msg.Length);
                        break;
                    case "FLN":
                        // Names are collected tab-separated and split into _File once the file has
                        // been read.
                        fln =fln+Encoding.Default.GetString(msg,0,msg.Length)+"\t";
                        break;
                    case "GRP":
                        MemoryStream stream=new MemoryStream(msg);
                        AList.Add(new Bitmap(stream));
                        stream.Close();                        
                        break;
                }
                msg=new byte[10];
            }             
            reader.Close();
            fs.Close();
            _File=fln.Split('\t');
            Sub_LoadStyle(_Format,_FieldCount);
        }

        private string _data="0\t王大明\t程式設計師\t範例科技\t工程部\t0900000000\tdemo@bizcard.example\tdemo@bizcard.example\tAlex\t範例科技股份有限公司\t\t00000000\t(886) 02-0000-0000\t(886) 02-0000-0001\t100\t臺北市\t中正區\t範例路1段1號\t臺灣\twww.bizcard.example\t\tstar_001.gif\tStyle11P.jpg\tstyle.dat\t王大明.範例科技\r\n0\tAlex Wang\tProgrammer\tExample Tech\tMobile Application\t0900000000\tdemo@bizcard.example\tdemo@bizcard.example\tAlex\tExample Technology Co., Ltd.\t\t00000000\t(886) 02-0000-0000\t(886) 02-0000-0000\t100\tTaiwan\tTaipei\tNo.1, Sec 1, Example Rd.\tROC\twww.bizcard.example\t\tstar_001.gif\tStyle11P.jpg\tstyle.dat\tAlexWang.ExampleTech";
        private string _logo="star_001.gif";
        private string _back="Style11P.jpg";
        private string _fmt1="22\tp\t0\t0\t240\t320\t0\t0\t320\t240\t\t\t\t\t0\t\r\n21\tp\t5\t0\t75\t60\t0\t0\t75\t60\t\t\t\t\t0\t\r\n9\ts\t80\t2\t162\t58\t\t\t\t\t新細明體\t17\t1\t657956\t0\t\r\n2\ts\t5\t80\t60\t25\t\t\t\t\t新細明體\t9\t1\t657956\t0\t\r\n1\ts\t65\t80\t236\t25\t\t\t\t\t新細明體\t15\t1\t657956\t0\t\r\n14;15;16;17;18\ts\t5\t105\t236\t25\t\t\t\t\t新細明體\t9\t0\t657956\t0\t{0} {1}{2}{3}  ({4})\r\n12\tt\t5\t130\t236\t25\t\t\t\t\tTahoma\t9\t0\t657956\t0\tTel: {0}\r\n13\tf\t5\t155\t236\t25\t\t\t\t\tTahoma\t9\t0\t657956\t0\tFax: {0}\r\n5\tm\t5\t180\t236\t25\t\t\t\t\tTahoma\t9\t0\t657956\t0\tMobile: {0}\r\n7\te\t5\t205\t236\t25\t\t\t\t\t新細明體\t9\t0\t657956\t0\tEmail: {0}\r\n19\tu\t5\t230\t236\t25\t\t\t\t\t新細明體\t9\t0\t657956\t0\tWeb: {0}";
        private string _fmt3="22\tp\t0\t0\t240\t320\t0\t0\t320\t240\t\t\t\t\t0\t\r\n21\tp\t5\t0\t75\t60\t0\t0\t75\t60\t\t\t\t\t0\t\r\n9\ts\t5\t65\t236\t80\t\t\t\t\t新細明體\t15\t1\t657956\t0\t\r\n2\ts\t80\t5\t70\t25\t\t\t\t\t新細明體\t9\t1\t657956\t0\t\r\n1\ts\t95\t25\t236\t25\t\t\t\t\t新細明體\t20\t1\t657956\t0\t\r\n14;15;16;17;18\ts\t5\t105\t236\t50\t\t\t\t\t新細明體\t9\t0\t657956\t0\t{1} {2}  {0}\\r\\n{3}  ({4})\r\n12\tt\t5\t150\t236\t25\t\t\t\t\tTahoma\t9\t0\t657956\t0\tTel: {0}\r\n13\tf\t5\t165\t236\t25\t\t\t\t\tTahoma\t9\t0\t657956\t0\tFax: {0}\r\n5\tm\t5\t180\t236\t25\t\t\t\t\tTahoma\t9\t0\t657956\t0\tMobile: {0}\r\n7\te\t5\t205\t236\t25\t\t\t\t\t新細明體\t9\t0\t657956\t0\tEmail: {0}\r\n19\tu\t5\t220\t236\t25\t\t\t\t\t新細明體\t9\t0\t657956\t0\tWeb: {0}";
        private string _fmt2="0\tText\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n1\tText\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n2\tText\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n3\tPhone\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n4\tPhone\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n5\tFax\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n6\tMobile\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n7\tEmail\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n8\tText\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n9\twww\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n10\twww\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n11\tImage\t0\t0\t240\t268\t\t\t\t\t\t\t\t\t\t";

        /// <summary>
        /// Reads a text file two lines at a time: a tab-separated record, then a line of 16
        /// coordinates that fill the {0} to {15} slots of _fmt. Each pair becomes "&lt;column
        /// 1&gt;_&lt;column 0&gt;.SWC", so Sub_Dir later lists column 1 as the name and column 0 as
        /// the company, and column 11 names the picture to embed. A failing pair is reported in a
        /// message box and the loop moves on; an odd last line makes the second ReadLine return
        /// null, which is reported the same way.
        /// </summary>
        void Sub_Make()
        {
            string Data="";
            string[] arrBase,arrDate;
            string Path=AppPath;
            StreamReader sr=new StreamReader(Path+"",Encoding.Default);          
            while ((Data =sr.ReadLine() )!=null)
            {
                try
                {

                    arrBase=Data.Split('\t');
                    arrDate=sr.ReadLine().Split('\t');
                    Sub_MakeFile(Path+arrBase[1]+"_"+arrBase[0]+".SWC",Data, Path+arrBase[11],arrDate);
               }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            sr.Close();
        }

        /// <summary>
        /// Format rows for Sub_MakeFile. The Phone, Mobile, Email and www rows take their x, y,
        /// width and height from four placeholders each, while the other rows sit at 0,0 with no
        /// size.
        /// </summary>
        private string _fmt="0\tText\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n1\tText\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n2\tText\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n3\tPhone\t{0}\t{1}\t{2}\t{3}\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n4\tPhone\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n5\tFax\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n6\tMobile\t{4}\t{5}\t{6}\t{7}\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n7\tEmail\t{8}\t{9}\t{10}\t{11}\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n8\tText\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n9\twww\t{12}\t{13}\t{14}\t{15}\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n10\twww\t0\t0\t0\t0\t\t\t\t\tTahoma\t9\t0\t0\t0\t\r\n11\tImage\t0\t0\t240\t268\t\t\t\t\t\t\t\t\t\t";
        /// <summary>
        /// Writes the header "SWC10B" (signature, version "10", type "B"), then DAT and FMT
        /// sections, then one FLN section with the picture's bare file name followed at once by a
        /// GRP section with its bytes. Each length is formatted to seven digits, so a payload must
        /// stay below 10,000,000 bytes to keep the 10-byte section head that Sub_Read expects.
        /// </summary>
        private void Sub_MakeFile(string filename, string text, string gif,string[] XYWH)
        {
            byte[] msg;
            FileStream fs=new FileStream(filename,FileMode.Create,FileAccess.Write) ;
            BinaryWriter writer=new BinaryWriter(fs, Encoding.Default);
            msg=Encoding.Default.GetBytes("SWC10B");
            writer.Write(msg);

            msg=Encoding.Default.GetBytes(text);
            writer.Write(Encoding.Default.GetBytes(string.Format("DAT{0:0000000}",msg.Length)));
            writer.Write(msg);

            msg=Encoding.Default.GetBytes(string.Format(_fmt,XYWH));
            writer.Write(Encoding.Default.GetBytes(string.Format("FMT{0:0000000}",msg.Length)));
            writer.Write(msg);

            FileStream fs1=new FileStream(gif,FileMode.Open,FileAccess.Read) ;
            msg=new byte[fs1.Length];
            fs1.Read(msg,0,msg.Length);
            gif=Path.GetFileName (gif);
            writer.Write(Encoding.Default.GetBytes(string.Format("FLN{0:0000000}{1}GRP{2:0000000}",gif.Length,gif,fs1.Length)));
            writer.Write(msg);
            fs1.Close();
            writer.Close();
            fs.Close();            
        }

        /// <summary>
        /// Writes the built-in sample card in the same layout as Sub_MakeFile, with two pictures
        /// read from a fixed folder. The logo's section comes first, so it is _File[0] and AList[0]
        /// when read back.
        /// </summary>
        private void Sub_Write(string filename)
        {
            byte[] msg;
            FileStream fs=new FileStream(filename,FileMode.Create,FileAccess.Write) ;
            BinaryWriter writer=new BinaryWriter(fs, Encoding.Default);
            msg=Encoding.Default.GetBytes("SWC10B");
            writer.Write(msg);

            msg=Encoding.Default.GetBytes(_data);
            writer.Write(Encoding.Default.GetBytes(string.Format("DAT{0:0000000}",msg.Length)));
            writer.Write(msg);

            msg=Encoding.Default.GetBytes(_fmt);
            writer.Write(Encoding.Default.GetBytes(string.Format("FMT{0:0000000}",msg.Length)));
            writer.Write(msg);

            FileStream fs1=new FileStream(@"\program files\swc\"+_logo,FileMode.Open,FileAccess.Read) ;
            msg=new byte[fs1.Length];
            fs1.Read(msg,0,msg.Length);
            writer.Write(Encoding.Default.GetBytes(string.Format("FLN{0:0000000}{1}GRP{2:0000000}",_logo.Length,_logo,fs1.Length)));
            writer.Write(msg);
            fs1.Close();
            fs1=new FileStream(@"\program files\swc\Style11P.jpg",FileMode.Open,FileAccess.Read) ;
            msg=new byte[fs1.Length];
            fs1.Read(msg,0,msg.Length);
            writer.Write(Encoding.Default.GetBytes(string.Format("FLN{0:0000000}{1}GRP{2:0000000}",_back.Length,_back,fs1.Length)));
            writer.Write(msg);
            fs1.Close();

            writer.Close();
            fs.Close();            
        }

        private void Sub_AddMenuItem(string Name,string SubName)
        {
        }

        /// <summary>
        /// The press point, kept to tell taps from drags on release.
        /// </summary>
        private int  MouseX,MouseY ;
        /// <summary>
        /// The last sorted list column and whether it is descending; the timer rebuilds the list
        /// with them.
        /// </summary>
        private int SortIndex=0;
        private bool SortDESC =false;
        #endregion

        private void Sub_MenuClick(object sender, System.EventArgs e)
        {
            string SubName=( (MenuItem) sender).Text;
            string Name = ( (MenuItem) ( (MenuItem) sender).Parent).Text;
            switch (Name.ToUpper ())
            {
                case "DIAL":
                    SubName=SubName.Replace ("(","").Replace (")","").Replace (" ","").Replace ("-","");
                    Phone.Call(SubName,true);
                    break;
                case "BROWSE":
                    Shell.Execute("http://" + SubName);
                    break;
                case "MAIL":
                    Shell.CreateProcess("tmail.exe", string.Format("-to \"{0}\"", SubName.Replace("\"", "")), null);
                    
                    break;
                    
            }
            
        }

        #region 下一筆
        /// <summary>
        /// Steps to the next list row and reads its file from the row's hidden third column. On the
        /// last row it instead plays Alarm.wav and draws the bmpUP arrow in the top-left 16x16
        /// corner, with white transparent.
        /// </summary>
        private void Sub_Down()
        {
            if (Current < Total -1 )
            {
                
                Sub_Read(listView.Items[++Current].SubItems[2].Text );
                Sub_ShowData(1,true);                
            }
            else
            {
                if (Current==Total -1)
                {
                  
                    Sound.Play(AppPath  + "Alarm.wav");
                    CreateGraphics().DrawImage (bmpUP,new Rectangle(0,0,16,16),0,0,bmpUP.Width,bmpUP.Height,GraphicsUnit.Pixel,ImgAttr);
                }   
            }
        }
        #endregion

        #region 上一筆
        /// <summary>
        /// The mirror of Sub_Down: steps to the previous row, or at the first row plays the alarm
        /// and draws bmpDown.
        /// </summary>
        private void Sub_Up()
        {
            if (Current > 0 )
            {
                
                Sub_Read(listView.Items[--Current].SubItems[2].Text );
                Sub_ShowData(1,true);                
            }
            else
            {
                if (Current==0)
                {
                    Sound.Play(AppPath + "Alarm.wav");

                    CreateGraphics().DrawImage (bmpDown,new Rectangle(0,0,16,16),0,0,bmpDown.Width,bmpDown.Height,GraphicsUnit.Pixel,ImgAttr);
                }   
            }
        }
        #endregion


        #region 展開目錄下 (*.swc) 檔案, 並裝入 Array 
        int Total=0;
        /// <summary>
        /// Splits each file name at '_' and '.', so "Alex_Example.swc" gives the name "Alex" and
        /// the company "Example", while "card.swc" gives the company "swc". Array.Sort on the Sort
        /// keys reorders Index with them, so Index[k] is the directory position of the k-th name.
        /// The count is returned so the timer can detect added or removed files.
        /// </summary>
        int Sub_Dir(string dir,bool BuildLVW)
        {
            File=System.IO.Directory.GetFiles (dir,"*.swc");
            Total=File.Length ;
            Name=new string[Total];
            Company=new string[Total];
            Index=new int[Total];
            
            string[] arr;
            for(int i=0;i<File.Length;i++)
            {
                arr=Path.GetFileName (File[i]).Split(new char[]{'_','.'});
                Name[i]=arr[0].Trim() ;
                Company[i]=arr[1].Trim() ;
                Index[i]=i ;
            }
            Sort=new string[File.Length] ;
            Name.CopyTo(Sort,0) ;
            Array.Sort(Sort,Index,0,Name.Length); //同時排序兩組陣列        
            if(BuildLVW) Sub_BuildLVW(0,false) ;  //先按名字排序
            return File.Length ;
        }
        #endregion
        #region 依 Array 的排序 Bulid List View
        /// <summary>
        /// Adds one row per Index entry in sorted order. When DESC is true, each row is inserted at
        /// the top, which reverses the list. The third column has width 0 and carries the full path
        /// that Sub_Read opens. Width -1 fits column 0 to its content, and column 1 takes the rest
        /// of the client width.
        /// </summary>
        void Sub_BuildLVW(int SortBy,bool DESC)
        {
            listView.Size=this.Size ;
            listView.Visible=true;
            listView.Items.Clear();
            IsUpDown=true;
            this.Menu=mainMenuList ;
            ListViewItem rowItem;
            for(int i=0;i<Index.Length;i++)
            {
                rowItem=new ListViewItem();
                rowItem.Text =Name[Index[i]]; //A list element 
                rowItem.SubItems.Add (Company[Index[i]]); //B list element 
                rowItem.SubItems.Add (File[Index[i]]);
                // 如果反向, 逆向新增
                if (DESC) 
                {
                    listView.Items.Insert(0,rowItem);       
                }
                else
                {
                    listView.Items.Add (rowItem);       
                }
            }
            listView.Columns[0].Width =-1 ;
            listView.Columns[1].Width =listView.ClientSize .Width -listView.Columns[0].Width  ;
        }
        #endregion


        #region 列表模式時, 選取項目後切回卡片模式
        /// <summary>
        /// Sets Current from the chosen row, so later up and down steps continue from that row.
        /// </summary>
        void Sub_SelectItem()
        {
            if (listView.SelectedIndices .Count ==0) return ;
            Current=listView.SelectedIndices[0] ;
            Sub_Read(listView.Items[Current].SubItems[2].Text );
            Sub_ShowData(1,true);
            listView.Visible=false;
        }
        #endregion

        #region 追踨下來的路徑, 判斷是不是 Up Down
        Point TraceStart;
        int TraceStage=0;
        /// <summary>
        /// State 0 is a press, 1 a move and 2 a release. Moves must first pass three times left of
        /// the start X and then twice right of it, marking Touch[0] to Touch[4]. For example, a
        /// press at x=100 followed by moves at 90, 80, 70, 110 and 120 marks all five stages. A
        /// release then returns true and clears the flags; moves that do not meet the current
        /// stage's test leave the stage unchanged.
        /// </summary>
        bool Sub_TraceMouse(int X,int Y,int State)
        {
            int i;
            switch (State)
            {
                case 0:
                    TraceStart =new Point(X,Y);
                    TraceStage=-1;
                    for(i=0;i<5;i++)
                    {
                        Touch[i]=false;
                    }
                    break;
                case 1:
                    switch (TraceStage)
                    {
                        case -1:
                            if (TraceStart.X >X) TraceStage=0;
                            break;
                        case 0:
                            if (TraceStart.X >X) TraceStage=1; 
                            break;
                        case 1:
                            if (TraceStart.X >X) TraceStage=2;
                            break;
                        case 2:
                            if (TraceStart.X <X) TraceStage=3; 
                            break;
                        case 3:
                            if (TraceStart.X <X) TraceStage=4;
                            break;

                    }
                    if (TraceStage >-1) Touch[TraceStage]=true ;
                    break;
                case 2:
                    if (Touch[0] &&Touch[1] &&Touch[2] &&Touch[3]  && Touch[4])
                    {
                        for(i=0;i<5;i++)
                        {
                            Touch[i]=false;
                        }
                        return true;
                    }
                    break;
            }
            return false;
        }
        #endregion

        #region 設計工具自動產生 InitialComponent() and Dispose( bool disposing )...
        private System.Windows.Forms.MainMenu mainMenuDetail;
        private System.Windows.Forms.MenuItem menuItemList;
        private System.Windows.Forms.MenuItem menuItemTools;
        private System.Windows.Forms.MenuItem menuItemSend;
        private System.Windows.Forms.MenuItem menuItemInfrared;
        private System.Windows.Forms.MenuItem menuItemBlueTooth;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton toolBarButton2;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.MainMenu mainMenuList;
        private System.Windows.Forms.MenuItem menuItemExit;
        private bool OnWorking;

        /// <summary>
        /// Toolbar button 2 is added first and so has index 0, which toolBar_ButtonClick maps to
        /// Up; button 1 has index 1, which maps to Down. The timer fires every 6000 ms and drives
        /// the directory rescan.
        /// </summary>
        void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormSWC));
            this.mainMenuDetail = new System.Windows.Forms.MainMenu();
            this.menuItemList = new System.Windows.Forms.MenuItem();
            this.menuItemTools = new System.Windows.Forms.MenuItem();
            this.menuItemSend = new System.Windows.Forms.MenuItem();
            this.menuItemInfrared = new System.Windows.Forms.MenuItem();
            this.menuItemBlueTooth = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.mainMenuList = new System.Windows.Forms.MainMenu();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.timer1 = new System.Windows.Forms.Timer();
            // 
            // mainMenuDetail
            // 
            this.mainMenuDetail.MenuItems.Add(this.menuItemList);
          
            // 
            // menuItemList
            // 
            this.menuItemList.Text = "List";
            this.menuItemList.Click += new System.EventHandler(this.menuItemList_Click);
            // 
            // menuItemTools
            // 
            this.menuItemTools.MenuItems.Add(this.menuItemSend);
            this.menuItemTools.MenuItems.Add(this.menuItem2);
            this.menuItemTools.Text = "Tools";
            // 
            // menuItemSend
            // 
            this.menuItemSend.MenuItems.Add(this.menuItemInfrared);
            this.menuItemSend.MenuItems.Add(this.menuItemBlueTooth);
            this.menuItemSend.Text = "Send";
            // 
            // menuItemInfrared
            // 
            this.menuItemInfrared.Text = "Infrared";
            this.menuItemInfrared.Click += new System.EventHandler(this.menuItemInfrared_Click);
            // 
            // menuItemBlueTooth
            // 
            this.menuItemBlueTooth.Enabled = false;
            this.menuItemBlueTooth.Text = "BlueTooth";
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // toolBar
            // 
            this.toolBar.Buttons.Add(this.toolBarButton2);
            this.toolBar.Buttons.Add(this.toolBarButton1);
            this.toolBar.ImageList = this.imageList;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ImageIndex = 0;
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.ImageIndex = 1;
            // 
            // imageList
            // 
            this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // listView
            // 
            this.listView.Columns.Add(this.columnHeader1);
            this.listView.Columns.Add(this.columnHeader2);
            this.listView.Columns.Add(this.columnHeader3);
            this.listView.FullRowSelect = true;
            this.listView.Size = new System.Drawing.Size(222, 154);
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.Visible = false;
            this.listView.ItemActivate += new System.EventHandler(this.listView_ItemActivate);
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 60;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Company / Office";
            this.columnHeader2.Width = 148;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "ColumnHeader";
            this.columnHeader3.Width = 0;
            // 
            // mainMenuList
            // 
            this.mainMenuList.MenuItems.Add(this.menuItemExit);
            // 
            // menuItemExit
            // 
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 6000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormSWC
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.toolBar);
            this.Menu = this.mainMenuList;
            this.MinimizeBox = false;
            this.Text = "Biz Card";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormSWC_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormSWC_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormSWC_Closing);
            this.Load += new System.EventHandler(this.FormSWC_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormSWC_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormSWC_MouseMove);

        }
        #endregion 設計工具自動產生 InitialComponent() and Dispose( bool disposing )...
        /// <summary>
        /// Last "n / total" title, restored by OnActivated when the title was blanked.
        /// </summary>
        private string caption ;
        /// <summary>
        /// For each format row, the upper-cased type in slot 0 and the final text in slot 1,
        /// indexed like Rect.
        /// </summary>
        private string[,] SelectData;


        /// <summary>
        /// Every repaint redraws the first record of the current file with all its format rows;
        /// before any file has been read, _Data is null and nothing is drawn.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            Sub_ShowData(1,true);
        }

        private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            switch (this.toolBar.Buttons.IndexOf(e.Button))
            {
                case 1 :
                    Sub_Down();
                    break;
                case 0 :
                    Sub_Up();
                    break;
            }        
        }

        /// <summary>
        /// The client rectangle is captured once and later used to check for portrait orientation
        /// on taps.
        /// </summary>
        private void FormSWC_Load(object sender, System.EventArgs e)
        {
            screen=this.ClientRectangle ;
            if (System.IO.File.Exists(_file))
            {
                Sub_Read(_file) ;
            }
        }

        #region ..
        private void FormSWC_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Sub_TraceMouse(e.X,e.Y,1) ;
        }

        private void FormSWC_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            MouseX=e.X ;MouseY=e.Y ;
            Sub_TraceMouse(e.X,e.Y,0) ;
        }

        private bool IsFirst=true;
        /// <summary>
        /// The first release after the form opens is ignored. In portrait only, a release within 20
        /// pixels of the press on both axes is a tap, and the field under it is acted on by type. A
        /// vertical move of more than 40 pixels pages instead; for example, a press at y=50 and a
        /// release at y=120 gives dy 70 and shows the next card. Otherwise a completed
        /// left-then-right gesture opens the list.
        /// </summary>
        private void FormSWC_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (IsFirst)
            {
                IsFirst=false ;
                return;
            }
            int dx = Math.Abs (e.X -MouseX) ,dy = Math.Abs(e.Y -MouseY);
            if (screen.Height > screen.Width )
            {
                if (dx < 20 && dy <20)
                {
                    int Index=Sub_CheckRect(e.X,e.Y);
                    if (Index==-1) return;
                    string field=SelectData[Index,1];
                    switch(SelectData[Index,0])
                    {
                        case "MOBILE" :
                            field=field.Replace ("(","").Replace (")","").Replace (" ","").Replace ("-","");
                            Phone.Call(field,true);

                            break;
                        case "PHONE" :
                            field=field.Replace ("(","").Replace (")","").Replace (" ","").Replace ("-","");
                            Phone.Call(field,true);

                            break;
                        case "EMAIL" :
                            Shell.CreateProcess("tmail.exe", string.Format("-to \"{0}\"", field.Replace("\"", "")), null);

                            break;
                        case "WWW" :
                            field = field.Trim().Replace ("http:", "").Replace("http:\\", "").Replace("http://", "");
                            
                            Shell.Execute("http://" + field);
                            
                            break;
                    }
                }
            }
            if (dy >40)
            {
                if ( e.Y > MouseY ) //下
                {
                    Sub_Down();
                }
                else
                {
                    Sub_Up();
                }
            }
            else
            {
                if (Sub_TraceMouse(e.X,e.Y,2))
                    this.menuItemList_Click(sender,new System.EventArgs());
            
            }        
        }

        /// <summary>
        /// Right and Down show the next card; Left and Up show the previous one.
        /// </summary>
        private void FormSWC_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Right :
                case Keys.Down :
                    Sub_Down();
                    break;
                case Keys.Left :
                case Keys.Up :
                    Sub_Up();
                    break;
                case Keys.Return :
                    break;
            }        
        }
        #endregion

        /// <summary>
        /// While a card is shown, closing is cancelled and the list is shown instead, so the form
        /// closes only from list mode.
        /// </summary>
        private void FormSWC_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (listView.Visible)
            {
            }
            else
            {
                e.Cancel =true;
                menuItemList_Click(this,new System.EventArgs());
            }
        }

        /// <summary>
        /// Column 1 sorts by company, and any other column sorts by name. Clicking the same column
        /// again toggles descending order, while a new column starts ascending. SortIndex is
        /// updated only after the build, so the comparison uses the previous column.
        /// </summary>
        private void listView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            switch (e.Column )
            {
                case 1:
                    Company.CopyTo(Sort,0) ;
                    break;
                case 0:
                default:
                    Name.CopyTo(Sort,0) ;
                    break;
            }
            // The keys are in file order, so the index starts from file order too.
            for (int i = 0; i < Index.Length; i++) Index[i] = i;
            Array.Sort(Sort,Index,0,Sort.Length) ;
            if (SortIndex == e.Column) 
            {
                SortDESC =!SortDESC;
            }
            else
            {
                SortDESC = false;
            }
            Sub_BuildLVW(e.Column,SortDESC);
            SortIndex =e.Column;
        }

        private void listView_ItemActivate(object sender, System.EventArgs e)
        {
            Sub_SelectItem();
        }

        private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listView.SelectedIndices .Count >0)
            {
             this.Text = caption = string.Format("{0} / {1}", listView.SelectedIndices [0]+1,Total );                
            }
        }

        /// <summary>
        /// Rescans only if the list has never been built, then returns to list mode by hiding the
        /// toolbar and setting the list menu.
        /// </summary>
        private void menuItemList_Click(object sender, System.EventArgs e)
        {
            if (!IsUpDown)
            {
                Sub_Dir(this._Dir,true);
            }
            listView.Visible=true;
            listView.Focus();
            this.Controls.Remove (toolBar);
            this.Menu = mainMenuList ;
        }

        private void menuItemExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {        
        }

        private void menuItemInfrared_Click(object sender, System.EventArgs e)
        {        
        }

		private static string _file="";

        
        private string _Dir;

        /// <summary>
        /// Sub_Dir replaces the path, name and index arrays on every tick, but the list rows, which
        /// hold their own paths, are rebuilt only when the number of .swc files changes.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
             int count = File.Length ;
             if (Sub_Dir(this._Dir,false) != count)
             {
                 Sub_BuildLVW(this.SortIndex,this.SortDESC) ;
                 this.Invalidate() ;
             }        
        }
    }
}
