// Stands in for TestStack.White.Application: attaching to a process gives an application whose window list is empty (no desktop UI automation here).
using System.Collections.Generic;
using System.Diagnostics;
using TestStack.White.UIItems.WindowItems;

namespace TestStack.White
{
    public class Application
    {
        private readonly List<Window> _windows = new List<Window>();

        public static Application Attach(Process process) => new Application();

        public List<Window> GetWindows() => new List<Window>(_windows);
    }
}
