// Stands in for TestStack.White.UIItems.WindowItems.Window: a top-level window with its title, its modal windows and
// the elements found in it by automation id (none are found here: there is no desktop to search).
using System.Collections.Generic;
using TestStack.White.UIItems.Finders;

namespace TestStack.White.UIItems.WindowItems
{
    public class Window : UIItem
    {
        private readonly List<Window> _modalWindows = new List<Window>();

        public string Title { get; }

        public List<Window> ModalWindows() => new List<Window>(_modalWindows);

        public T Get<T>(SearchCriteria searchCriteria) where T : UIItem => null;
    }
}
