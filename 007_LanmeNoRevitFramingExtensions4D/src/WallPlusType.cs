using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public enum WallPlusType
    {
        /// <summary>
        /// For all normal wood constructions
        /// </summary>
        Wood = 0,
        /// <summary>
        /// All walls that do contain a steel stud
        /// </summary>
        Steel = 1,
        WoodAndSteel = 2,
        Concrete = 3,
        /// <summary>
        /// Set by the CNC export while it runs
        /// </summary>
        Export = 4
    }
}
