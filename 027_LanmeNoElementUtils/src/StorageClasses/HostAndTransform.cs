using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.StorageClasses
{
    /// <summary>
    /// Трансформ и хост-элемент.
    /// </summary>
    public class HostAndTransform
    {

        public Autodesk.Revit.DB.HostObject Host { get; set; }

        /// <summary>
        /// Gets or sets the t. Трансформ в начальную точку для элементов фундамента.
        /// </summary>
        /// <value>The t.</value>
        public Autodesk.Revit.DB.Transform T { get; set; }

        public HostAndTransform(HostObject host, Transform t)
        {
            Host = host;
            T = t;
        }
    }
}
