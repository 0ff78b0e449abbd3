using System;
using System.Drawing;

namespace Teldalia.Mobile
{
	/// <summary>
	/// 檢查滑鼠按鍵的情形
	/// </summary>
	/// <remarks>
	/// 滑鼠移動軌跡為"圖形"形狀時, 會傳回:<br/>
	///	0: 滑鼠往左上角移動<br/>
	///	1: 滑鼠往上移動<br/>
	///	2: 滑鼠往右上角移動<br/>
	///	3: 滑鼠往右下角移動<br/>
	///	4: 滑鼠往下移動<br/>
	/// </remarks>
	public class Mouse
	{
		private Point _MouseDown;
		private Point _MouseUp;
		private Point _MouseStart;
		private int _MaxX, _MinX, _MaxY, _MinY;
		/// <summary>
		/// A vertical move shorter than this many pixels counts as neither up nor down.
		/// </summary>
		private int _MinDistance = 30;
		/// <summary>
		/// One flag per trace stage 0 to 4, set as the stroke reaches each stage.
		/// </summary>
		private bool[] _Touch = new bool[5];
		private int _MouseCurrent;

		public Mouse()
		{
			if (Dir.Alishan(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase))  throw new Exception();
		}

		/// <summary>
		/// 取得或設定軌跡的最小距離
		/// </summary>
		public int MinDistance
		{
			get{return _MinDistance;}
			set{_MinDistance = value;}
		}
		

		/// <summary>
		/// 取得向下捲的情形
		/// </summary>
		public bool IsDown
		{
			get
			{
				int Y = _MouseUp.Y - _MouseDown.Y;
				// Screen Y grows downward, so a positive difference means a downward stroke.
				if (Math.Abs(Y) >= this._MinDistance && Y > 0)
					return true;
				else
					return false;
			}
		}
		
		/// <summary>
		/// 取得向上捲的情形
		/// </summary>
		public bool IsUp
		{
			get
			{
				int Y = _MouseUp.Y - _MouseDown.Y;
				if (Math.Abs(Y) >= this._MinDistance && Y < 0)
					return true;
				else
					return false;
			}
		}
		
		/// <summary>
		/// 取得滑鼠移動為"圓形"的情形
		/// </summary>
		public bool IsCircle
		{
			get{return TraceMouse(this._MouseUp.X, this._MouseUp.Y, 2);}
		}

		/// <summary>
		/// 設定滑鼠的移動, 用來檢查滑鼠移動的情形
		/// </summary>
		public void SetMouseMove(int X, int Y)
		{
			this.TraceMouse(X,Y,1);
		}

		/// <summary>
		/// 設定滑鼠按下的位置, 並開始追蹤軌跡
		/// </summary>
		public void SetMouseDown(int X, int Y)
		{
			_MouseDown = new Point(X, Y);
			_MouseUp = _MouseDown;
			TraceMouse(X, Y, 0);
		}

		/// <summary>
		/// 設定滑鼠放開的位置
		/// </summary>
		public void SetMouseUp(int X, int Y)
		{
			_MouseUp = new Point(X, Y);
		}

		/// <summary>
		/// 追蹤滑鼠軌跡, State 0: 開始, 1: 移動, 2: 檢查是否為"圓形"
		/// </summary>
		private bool TraceMouse(int X, int Y, int State)
		{
			switch (State)
			{
				case 0 :
					_MouseStart = new Point(X, Y);
					_MouseCurrent = -1;
					_Touch = new bool[5];
					break;
				case 1 :
					Sub_TraceMouse(X, Y);
					break;
				case 2 :
					// A circle has passed every stage; the trace is then cleared.
					if (_Touch[0] && _Touch[1] && _Touch[2] && _Touch[3] && _Touch[4])
					{
						_Touch = new bool[5];
						return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// 檢查滑鼠的滑動情形
		/// </summary>
		private void Sub_TraceMouse(int X, int Y)
		{
			// Each stage advances at most one step per move event, and only on X relative to the
			// start point. Stages 0 to 2 need the pointer left of the start, and stages 3 to 4
			// need it right of the start.
			switch (_MouseCurrent)
			{
				case -1 : //初始設定, 檢查方向
					if (_MouseStart.X > X) _MouseCurrent = 0;
					break;
				case 0 : 
					if (_MouseStart.X > X)  _MouseCurrent = 1;
					break;
				case 1 : 
					if (_MouseStart.X > X) _MouseCurrent = 2;
					break;
				case 2 : 
					if (_MouseStart.X < X) _MouseCurrent = 3;
					break;
				case 3 : 
					if (_MouseStart.X < X) _MouseCurrent = 4;
					break;
			}

			// A value of -1 means no direction yet, so no flag is set.
			if (_MouseCurrent >= 0) _Touch[_MouseCurrent] = true;
		}
	}
}
