// Stands in for Revit's Autodesk.Revit.DB.Segment: a pipe segment with the sizes it comes in.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Segment : Element
    {
        private readonly List<MEPSize> _sizes = new List<MEPSize>();

        public void AddSize(MEPSize size) => _sizes.Add(size);

        public ICollection<MEPSize> GetSizes() => new List<MEPSize>(_sizes);
    }
}
