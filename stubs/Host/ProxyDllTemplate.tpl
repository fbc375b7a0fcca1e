// Stand-in for the host program's proxy template: the plug-in fills in the three values and compiles it.
using System;

namespace Autodesk.SubassemblyComposer.CivilRuntime
{
	public class %SubassemblyClassName_Proxy%
	{
		public void Draw() { Console.WriteLine("Draw %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%"); }
		public void GetLogicalNames() { Console.WriteLine("GetLogicalNames %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%"); }
		public void GetInputParameters() { Console.WriteLine("GetInputParameters %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%"); }
		public void GetOutputParameters() { Console.WriteLine("GetOutputParameters %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%"); }
	}
}
