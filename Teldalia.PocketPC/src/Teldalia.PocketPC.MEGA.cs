using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Teldalia.Mobile;
using Teldalia.StartMenu;

namespace Teldalia.PocketPC
{
	public class MEGA
	{
		static public void Main()
		{
			// Location gives the assembly's full path, so both the settings value name and stored
			// folder come from it.
			String exe = Assembly.GetExecutingAssembly().Location;
			String name = Path.GetFileNameWithoutExtension(exe);

			// Remember path
			Registry.SetValue(name, "", Path.GetDirectoryName(exe));

			// An empty array gives the menu no extra entries; the name serves as both title and
			// key.
			Application.Run(new FormGuideMenu(name, name, new String[] {  }, false));
		}
	}
}
