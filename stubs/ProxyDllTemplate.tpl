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
            Console.WriteLine("%SubassemblyClassName_Proxy% %Version_Proxy% (%XamlFileName_Proxy%): Draw");
        }

        public void GetLogicalNames()
        {
            Console.WriteLine("%SubassemblyClassName_Proxy% %Version_Proxy% (%XamlFileName_Proxy%): GetLogicalNames");
        }

        public void GetInputParameters()
        {
            Console.WriteLine("%SubassemblyClassName_Proxy% %Version_Proxy% (%XamlFileName_Proxy%): GetInputParameters");
        }

        public void GetOutputParameters()
        {
            Console.WriteLine("%SubassemblyClassName_Proxy% %Version_Proxy% (%XamlFileName_Proxy%): GetOutputParameters");
        }
    }
}
