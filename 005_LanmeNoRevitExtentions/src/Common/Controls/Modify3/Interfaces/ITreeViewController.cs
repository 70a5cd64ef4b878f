using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify3.Interfaces
{
    /// <summary>
    /// Builds the browser's tree in place of its own grouping, from the fields it groups by.
    /// </summary>
    public interface ITreeViewController
    {
        void UpdateTree(List<string> groupFields);
    }
}
