/*
 * Cuts an image file into fixed-size tiles that serve as category icons. Read2 returns every tile
 * of the file, row by row and left to right within each row. Read keeps only the first tile row in
 * Images and the second in ImagesW, replacing both arrays. Both read the whole file into memory
 * before decoding and dispose the source bitmap afterward, while each tile is a separate new
 * bitmap. DrawEmpty builds a placeholder tile.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

namespace Teldalia.Guide
{
	/// <summary>
	/// 做為各分類的圖示
	/// </summary>
	public class Legend
	{
		public Legend()
		{
 
		}
		/// <summary>
		/// 傳回Images
		/// </summary>
		public Image[] Images
		{
			get {return _Images;}
			set {_Images=value;}
		}
		/// <summary>
		/// 傳回灰白的Images
		/// </summary>
		public Image[] ImagesW
		{
			get {return _ImagesW;}
			set {_ImagesW=value;}
		}
		private Image[] _Images=new Image[0];
		private Image[] _ImagesW=new Image[0];

		/// <summary>
		/// 將檔案依image尺寸切個,不希望灰階
		/// </summary>
		/// <param name="FileName">檔案的路徑＋名稱</param>
		/// <param name="Size">image尺寸</param>
		public static Image[] Read2(string FileName,Size Size)
		{
			// A missing file yields an empty array instead of an exception; Read has no such
			// check.
			if (File.Exists(FileName)==false)
			{
				return new Image[0];
			}
			ArrayList al = new ArrayList();
			Image LargeImg = new Bitmap(new MemoryStream(File.ReadAllBytes(FileName)));
			int LargeX = LargeImg.Width;  
			int LargeY = LargeImg.Height;
			int x=0;
			int y=0;
			// Partial tiles are kept, so counts round up: a 100x40 file with 32x32 tiles gives x
			// 0, 32, 64, 96 and y 0, 32, so 4 columns by 2 rows makes 8 tiles.
			while(y < LargeY)
			{
				while(LargeX - x>0)
				{
					Image img=new Bitmap(Size.Width,Size.Height);
					using(Graphics g=Graphics.FromImage(img))
					{
						g.Clear(Color.Blue);
						// Clearing to blue first means a tile that runs past the right or bottom
						// edge shows blue in the uncovered part.
						g.DrawImage(LargeImg,new Rectangle(0,0,img.Width,img.Height),new Rectangle(x,y,img.Width,img.Height),GraphicsUnit.Pixel);
					}
					al.Add(img);
					x+=img.Width;
				}
				x=0;
				y+=Size.Height;
				// Each row starts again from x 0 across the full width.
				LargeX = LargeImg.Width;  
			}
			LargeImg.Dispose();
			Image[] imgs=new Image[al.Count];
			al.CopyTo(imgs,0);
			al.Clear();
			return imgs;
		}
		/// <summary>
		/// 將檔案依image尺寸切個
		/// </summary>
		/// <param name="FileName">檔案的路徑＋名稱</param>
		/// <param name="Size">image尺寸</param>
		public void Read(string FileName,Size Size)
		{
			ArrayList al = new ArrayList();
			Image LargeImg = new Bitmap(new MemoryStream(File.ReadAllBytes(FileName)));
			int LargeX = LargeImg.Width;  
			int LargeY = LargeImg.Height;
			int x=0;
			int y=0;
			// Read takes exactly two tile rows whatever the file's height; any further rows are
			// ignored.
			while(LargeX - x>0)
			{
				Image img=new Bitmap(Size.Width,Size.Height);
				using(Graphics g=Graphics.FromImage(img))
				{
					g.Clear(Color.Blue);
					g.DrawImage(LargeImg,new Rectangle(0,0,img.Width,img.Height),new Rectangle(x,y,img.Width,img.Height),GraphicsUnit.Pixel);
				}
				al.Add(img);
				x+=img.Width;
			}
			// Resetting x makes the second row start at the left edge, and LargeX still holds the
			// full width.
			x=0;
			y+=Size.Height;
			// New arrays are assigned, so arrays handed out by an earlier call keep their old
			// tiles.
			this._Images=new Image[al.Count];
			al.CopyTo(_Images,0);
			al.Clear();
			while(LargeX - x>0)
			{
				Image img=new Bitmap(Size.Width,Size.Height);
				using(Graphics g=Graphics.FromImage(img))
				{
					g.Clear(Color.Blue);
					g.DrawImage(LargeImg,new Rectangle(0,0,img.Width,img.Height),new Rectangle(x,y,img.Width,img.Height),GraphicsUnit.Pixel);
				}
				al.Add(img);
				x+=img.Width;
			}

			_ImagesW=new Image[al.Count];
			al.CopyTo(_ImagesW,0);
			al.Clear();
			LargeImg.Dispose();
		}
		/// <summary>
		/// 以指定的尺寸回傳一個空白的image
		/// </summary>
		/// <param name="size">空白的image所需長寬</param>
		/// <returns></returns>
		public static Image DrawEmpty(Size size)
		{
			// Insets the frame by 2 pixels: for 16x16, the rectangle spans 2 to 14, and after
			// adding 2 the diagonals run between those same corners.
			int x=size.Width-4;
			int y=size.Height-4;
			Image img = new Bitmap(size.Width,size.Height);
            using (Graphics g = Graphics.FromImage(img))
            using (Pen pen = new Pen(Color.Red))
            {
                g.Clear(Color.White);
                g.DrawRectangle(pen, 2, 2, x, y);
                x += 2;
                y += 2;
                g.DrawLine(pen, 2, 2, x, y);
                g.DrawLine(pen, x, 2, 2, y);
            }
			return img;
		}
	}
}
