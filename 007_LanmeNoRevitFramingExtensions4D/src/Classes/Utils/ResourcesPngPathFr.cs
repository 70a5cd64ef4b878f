/*
 * The French names of the picture files: a file name is looked up as a key, and the value is the
 * name of the French picture to show instead. The table (ResourcesPngPathFr.resx) holds no names
 * yet, so every picture keeps its own name.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    internal class ResourcesPngPathFr
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager(
                        "LanmeNo.Revit.FramingExtensions4D.Classes.Utils.ResourcesPngPathFr", typeof(ResourcesPngPathFr).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
