using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Event data carrying a list of objects (for a row-filter request, the selected tree node).
    /// </summary>
    public class ListOfObjectsEventArgs : EventArgs
    {
        public List<object> Objects { get; }

        public ListOfObjectsEventArgs(List<object> objects)
        {
            Objects = objects ?? new List<object>();
        }
    }
}
