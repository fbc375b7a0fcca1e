/*
 * Forwards four parameterless calls to one object built from a generated helper assembly. The
 * static constructor decides whether to regenerate that assembly by filling placeholders in a
 * template text file and compiling it in-process. It then loads the assembly, looks up four
 * methods by name and creates one shared instance. All instances of this class share those static
 * fields, so every call reaches the same proxy object. Any failure during static construction
 * leaves the type unusable for the rest of the AppDomain.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.CSharp;

namespace Subassembly
{
	internal class CH_DE_Randstein_mit_Schalenstein_ueberfahrbar_V2020
	{
		private static object _subassemblyProxy;
		private static MethodInfo _DrawMethod;
		private static MethodInfo _GetLogicalNamesMethod;
		private static MethodInfo _GetInputParametersMethod;
		private static MethodInfo _GetOutputParametersMethod;

		/// <summary>
		/// Runs once per AppDomain. The helper DLL is rebuilt when it is missing, or when the
		/// template next to the host executable is newer. If the DLL exists but the template does
		/// not, the existing DLL is loaded as it is.
		/// </summary>
		static CH_DE_Randstein_mit_Schalenstein_ueberfahrbar_V2020()
		{
			_subassemblyProxy = null;
			_DrawMethod = null;
			_GetLogicalNamesMethod = null;
			_GetInputParametersMethod = null;
			_GetOutputParametersMethod = null;
			string assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string proxyDllPath = Path.Combine(assemblyDirectory, "5aeb487ee67e453cbfe036d05813b64b_Proxy.dll");
			string applicationDirectory = Path.GetDirectoryName(Application.ExecutablePath);
			string templatePath = Path.Combine(applicationDirectory, "ProxyDllTemplate.tpl");
			bool recompile = false;
			// When the DLL is missing, the template must exist, because it is read without a
			// further check and a missing file throws.
			if (!File.Exists(proxyDllPath))
			{
				recompile = true;
			}
			else if (File.Exists(templatePath))
			{
				// For example, a DLL written before the template was last saved counts as stale
				// and is rebuilt.
				if (File.GetLastWriteTime(proxyDllPath) < File.GetLastWriteTime(templatePath))
					recompile = true;
			}
			if (recompile)
			{
				string template = File.ReadAllText(templatePath);
				// Replace substitutes every occurrence of each placeholder, and does nothing if a
				// placeholder is absent.
				string sourceCode = template.Replace("%SubassemblyClassName_Proxy%", "CH_DE_Randstein_mit_Schalenstein_ueberfahrbar_V2020");
				sourceCode = sourceCode.Replace("%XamlFileName_Proxy%", "5aeb487ee67e453cbfe036d05813b64b");
				sourceCode = sourceCode.Replace("%Version_Proxy%", "13.0.613.0");
				string[] referencedAssemblies = new string[] { "System.Windows.Forms.dll", "Microsoft.CSharp.dll", "System.dll" };
				// The stale DLL is deleted before the compiler writes its output to the same path.
				if (File.Exists(proxyDllPath))
					File.Delete(proxyDllPath);
				CompileCodes(sourceCode, referencedAssemblies, proxyDllPath);
			}
			InitializeMethods(proxyDllPath);
		}

		/// <summary>
		/// A failure to load the proxy is thrown on with its cause, like a compile error, and
		/// reaches callers as a TypeInitializationException.
		/// </summary>
		private static void InitializeMethods(string dllFile)
		{
			try
			{
				Assembly proxyAssembly = Assembly.LoadFrom(dllFile);
				// Passing true makes a missing type throw inside the try, so it is wrapped like
				// any other load error.
				Type proxyType = proxyAssembly.GetType("Autodesk.SubassemblyComposer.CivilRuntime.CH_DE_Randstein_mit_Schalenstein_ueberfahrbar_V2020", true);
				_DrawMethod = proxyType.GetMethod("Draw");
				_GetLogicalNamesMethod = proxyType.GetMethod("GetLogicalNames");
				_GetInputParametersMethod = proxyType.GetMethod("GetInputParameters");
				_GetOutputParametersMethod = proxyType.GetMethod("GetOutputParameters");
				// The instance is created only after the type has loaded, so a failed load leaves
				// _subassemblyProxy null.
				_subassemblyProxy = Activator.CreateInstance(proxyType);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("Failed to load the proxy from " + dllFile + "!", ex);
			}
		}

		private static void CompileCodes(string sourceCodes, string[] assembliesReferenced, string outputDLLPath)
		{
			// The third argument asks the compiler to include debug information.
			CompilerParameters parameters = new CompilerParameters(assembliesReferenced, outputDLLPath, true);
			parameters.GenerateExecutable = false;
			using (CSharpCodeProvider provider = new CSharpCodeProvider())
			{
				CompilerResults results = provider.CompileAssemblyFromSource(parameters, new string[] { sourceCodes });
				if (results.Errors.HasErrors)
				{
					StringBuilder errors = new StringBuilder();
					foreach (CompilerError error in results.Errors)
						errors.AppendLine(error.ToString());
					// Each compiler error goes on its own line, and the list follows the message
					// directly with no separator.
					throw new ApplicationException("Failed to compile assembly from source!" + errors.ToString());
				}
			}
		}

		public void Draw()
		{
			// The null argument list means the target method must take no parameters, and its
			// return value is discarded.
			_DrawMethod.Invoke(_subassemblyProxy, null);
		}

		public void GetLogicalNames()
		{
			_GetLogicalNamesMethod.Invoke(_subassemblyProxy, null);
		}

		public void GetOutputParameters()
		{
			_GetOutputParametersMethod.Invoke(_subassemblyProxy, null);
		}

		public void GetInputParameters()
		{
			_GetInputParametersMethod.Invoke(_subassemblyProxy, null);
		}

		public CH_DE_Randstein_mit_Schalenstein_ueberfahrbar_V2020()
		{
		}
	}
}
