/*
 * Constructing a COWI runs the Dir.Alishan check and throws when it returns true, and Call throws
 * a server-not-found exception every time.
 */
using System;

namespace Teldalia.Mobile
{
	/// <summary>
	/// 自行開發之 Web Service
	/// </summary>
	public class COWI
	{
		public COWI(string Server)
		{
			 if (Dir.Alishan(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase))  throw new Exception();
		}

		public void Call(string Service)
		{
			throw new Exception("Server not found!!");
		}
	}
}
