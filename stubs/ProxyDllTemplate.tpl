// Stand-in for Civil 3D's ProxyDllTemplate.tpl: in Civil 3D the class made from that template runs
// the subassembly's definition; this one only writes which of its methods was called.
using System;

namespace Autodesk.SubassemblyComposer.CivilRuntime
{
    public class %SubassemblyClassName_Proxy%
    {
        public %SubassemblyClassName_Proxy%()
        {
        }

        public void Draw()
        {
            Write("Draw");
        }

        public void GetLogicalNames()
        {
            Write("GetLogicalNames");
        }

        public void GetInputParameters()
        {
            Write("GetInputParameters");
        }

        public void GetOutputParameters()
        {
            Write("GetOutputParameters");
        }

        private static void Write(string method)
        {
            Console.WriteLine("%SubassemblyClassName_Proxy% %Version_Proxy% (%XamlFileName_Proxy%): " + method);
        }
    }
}
