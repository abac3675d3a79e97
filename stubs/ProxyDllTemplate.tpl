// Stand-in for the host CAD program's proxy template: the class that the binding compiles and calls.
// Each call prints its name and the filled placeholders.
using System;

namespace Autodesk.SubassemblyComposer.CivilRuntime
{
	public class %SubassemblyClassName_Proxy%
	{
		public void Draw()
		{
			Print("Draw");
		}

		public void GetLogicalNames()
		{
			Print("GetLogicalNames");
		}

		public void GetInputParameters()
		{
			Print("GetInputParameters");
		}

		public void GetOutputParameters()
		{
			Print("GetOutputParameters");
		}

		private static void Print(string call)
		{
			Console.WriteLine(call + " %SubassemblyClassName_Proxy% %XamlFileName_Proxy%.xaml %Version_Proxy%");
		}
	}
}
