// Stand-in for the host program: loads the plug-in class that its catalog names and calls it.
// Usage: Host.exe <plug-in assembly path> <class full name>
using System;
using System.Reflection;

class Host
{
	static void Main(string[] args)
	{
		Type type = Assembly.LoadFrom(args[0]).GetType(args[1], true);
		object subassembly = Activator.CreateInstance(type, true);
		foreach (string call in new[] { "GetLogicalNames", "GetInputParameters", "GetOutputParameters", "Draw" })
			type.GetMethod(call).Invoke(subassembly, null);
	}
}
