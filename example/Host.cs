// Does Civil 3D's part: loads a subassembly's assembly, creates the subassembly by its class name
// and calls the named methods on it, in the order given.
using System.Reflection;

namespace Host
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var assembly = Assembly.LoadFrom(args[0]);
            var subassembly = assembly.CreateInstance(args[1]);
            // Each remaining argument names a parameterless method, invoked on the same instance
            // in the order given.
            for (int i = 2; i < args.Length; i++)
                subassembly.GetType().GetMethod(args[i]).Invoke(subassembly, null);
        }
    }
}
