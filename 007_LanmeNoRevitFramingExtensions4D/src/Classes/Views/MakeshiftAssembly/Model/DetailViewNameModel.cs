using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model
{
    /// <summary>How a free detail view is named: which parts go before the configured view name, and the separator.</summary>
    [Serializable]
    public class DetailViewNameModel
    {
        public bool IncludeHostMark { get; set; } = true;

        public bool IncludeHostTypeName { get; set; }

        public string Separator { get; set; } = " - ";
    }
}
