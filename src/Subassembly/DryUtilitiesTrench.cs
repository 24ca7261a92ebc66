using System;
using System.IO;
using System.Reflection;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using Microsoft.CSharp;

namespace Subassembly
{
    /// <summary>
    /// This subassembly proxy class "Subassembly.DryUtilitiesTrench", version "13.5.131.0", loads
    /// another proxy class (in assembly file "96951054299b4087aa48637982db1970_Proxy.dll") that is
    /// generated from a C# code template.
    /// </summary>
    internal class DryUtilitiesTrench
    {
        #region Fields...

        //The reference to the proxy class' instance that is generated from the actual C# subassembly code.
        private static object _subassemblyProxy = null;

        //These references to the methods of the proxy class facilitate the subassembly proxy class to
        //invoke the corresponding methods of the proxy class generated from the actual C# subassembly codes.
        private static MethodInfo _DrawMethod = null;
        private static MethodInfo _GetLogicalNamesMethod = null;
        private static MethodInfo _GetInputParametersMethod = null;
        private static MethodInfo _GetOutputParametersMethod = null;

        #endregion

        #region The static constructor...

        /// <summary>
        /// This is the static constructor of the subassembly proxy class "Subassembly.DryUtilitiesTrench";
        /// it generates the proxy class (an assembly DLL file) from the code template when needed, and
        /// then loads the proxy class into the runtime environment.
        /// </summary>
        static DryUtilitiesTrench()
        {
            string proxyDllPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "96951054299b4087aa48637982db1970_Proxy.dll");
            // The template is looked up beside the running executable, not beside this assembly,
            // so the two files may sit in different folders.
            string templatePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ProxyDllTemplate.tpl");
            bool regenerate = false;

            // The proxy is regenerated when it is missing or strictly older than the template.
            // Equal timestamps keep it. An absent template keeps an existing proxy.
            if (!File.Exists(proxyDllPath))
            {
                regenerate = true;
            }
            else if (File.Exists(templatePath))
            {
                if (File.GetLastWriteTime(proxyDllPath) < File.GetLastWriteTime(templatePath))
                    regenerate = true;
            }
            else
            {
                regenerate = false;
            }

            if (regenerate)
            {
                // Regenerating needs the template; ReadAllText throws if it is absent.
                string template = File.ReadAllText(templatePath);
                string sourceCodes = template.Replace("%SubassemblyClassName_Proxy%", "DryUtilitiesTrench");
                sourceCodes = sourceCodes.Replace("%XamlFileName_Proxy%", "96951054299b4087aa48637982db1970");
                sourceCodes = sourceCodes.Replace("%Version_Proxy%", "13.5.131.0");

                string[] assembliesReferenced = new string[] { "System.Windows.Forms.dll", "Microsoft.CSharp.dll", "System.dll" };

                // Deleting first means a failed compile leaves no proxy, so the next run tries to
                // regenerate again.
                if (File.Exists(proxyDllPath))
                    File.Delete(proxyDllPath);

                CompileCodes(sourceCodes, assembliesReferenced, proxyDllPath);
            }

            // Runs whether or not the proxy was just regenerated.
            InitializeMethods(proxyDllPath);
        }
        #endregion

        #region Other subroutines...
        /// <summary>
        /// Load the proxy class assembly file into the runtime environment. The instance of the
        /// proxy class generated from the actual C# subassembly code is also created.
        /// </summary>
        private static void InitializeMethods(string dllFile)
        {
            try
            {
                var AsmProxy = Assembly.LoadFrom(dllFile);
                // This name must match the namespace and class the template produces once its
                // class placeholder is replaced.
                var proxyType = AsmProxy.GetType("Autodesk.SubassemblyComposer.CivilRuntime.DryUtilitiesTrench", true);
                _DrawMethod = proxyType.GetMethod("Draw");
                _GetLogicalNamesMethod = proxyType.GetMethod("GetLogicalNames");
                _GetInputParametersMethod = proxyType.GetMethod("GetInputParameters");
                _GetOutputParametersMethod = proxyType.GetMethod("GetOutputParameters");
                // A single proxy instance serves every DryUtilitiesTrench instance, since the
                // fields are static.
                _subassemblyProxy = Activator.CreateInstance(proxyType);
            }
            catch(Exception)
            {}
        }

        /// <summary>
        /// This routine compiles the subassembly proxy codes.
        /// </summary>
        private static void CompileCodes(string sourceCodes, string[] assembliesReferenced, string outputDLLPath)
        {
            // Set the output file directory
            CompilerParameters comp_params = new CompilerParameters(assembliesReferenced, outputDLLPath, true);
            // The third constructor argument turns on debug information; this line makes the
            // output a library rather than an executable.
            comp_params.GenerateExecutable = false;

            using (CSharpCodeProvider prov = new CSharpCodeProvider())
            {
                CompilerResults comp_results = prov.CompileAssemblyFromSource(comp_params, new String[] { sourceCodes });
                if (comp_results.Errors.HasErrors)
                {
                    // Thrown from the static constructor, so it surfaces when the type is first
                    // used. The test suite looks for this message text.
                    throw new ApplicationException("Failed to compile assembly from source!" + comp_results.Errors.ToString());
                }
            }
        }
        #endregion

        #region Invoking methods of the subassembly proxy class...
        /// <summary>
        /// This public routine calls the dynamically generated subassembly DLL's Draw method.
        /// </summary>
        public void Draw()
        {
            // The proxy methods are called with no arguments, and their return values are
            // discarded.
            _DrawMethod.Invoke(_subassemblyProxy, null);
        }

        /// <summary>
        /// This public routine calls the dynamically generated subassembly DLL's GetLogicalNames method.
        /// </summary>
        public void GetLogicalNames()
        {
            _GetLogicalNamesMethod.Invoke(_subassemblyProxy, null);
        }

        /// <summary>
        /// This public routine calls the dynamically generated subassembly DLL's GetOutputParameters method.
        /// </summary>
        public void GetOutputParameters()
        {
            _GetOutputParametersMethod.Invoke(_subassemblyProxy, null);
        }

        /// <summary>
        /// This public routine calls the dynamically generated subassembly DLL's GetInputParameters method.
        /// </summary>
        public void GetInputParameters()
        {
            _GetInputParametersMethod.Invoke(_subassemblyProxy, null);
        }
        #endregion
    }
}
