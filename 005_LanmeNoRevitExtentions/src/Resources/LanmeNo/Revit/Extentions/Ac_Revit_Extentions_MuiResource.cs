/*
 * Holds the lazily created resource manager and the culture override through which the strings of
 * this resource set are looked up.
 */
namespace LanmeNo.Revit.Extentions.Resources.LanmeNo.Revit.Extentions {
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   The resource manager and culture the generated Ac_Revit_Extentions_MuiResource.*.Designer.cs
    ///   properties read their strings through.
    /// </summary>
    internal partial class Ac_Revit_Extentions_MuiResource {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager {
            get {
                // Created on first use; the base name must match the embedded resource's manifest
                // name in this assembly, or lookups fail.
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("LanmeNo.Revit.Extentions.Resources.LanmeNo.Revit.Extentions.Ac_Revit_Extentions_MuiResource", typeof(Ac_Revit_Extentions_MuiResource).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Stays null unless set; a null culture given to the ResourceManager means the current UI
        /// culture.
        /// </summary>
        internal static CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
    }
}
