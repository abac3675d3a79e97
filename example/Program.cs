using System;

namespace Host
{
	/// <summary>
	/// Does the host's part: creates the subassembly's class by its name and makes its calls.
	/// </summary>
	class Program
	{
		static void Main()
		{
			var type = Type.GetType("Subassembly.Acostamento_Escalonado, Acostamento_Escalonado", true);
			var subassembly = Activator.CreateInstance(type);
			foreach (var call in new[] { "GetLogicalNames", "GetInputParameters", "GetOutputParameters", "Draw" })
				type.GetMethod(call).Invoke(subassembly, null);
		}
	}
}
