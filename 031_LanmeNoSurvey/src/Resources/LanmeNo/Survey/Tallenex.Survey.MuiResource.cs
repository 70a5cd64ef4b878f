namespace LanmeNo.Survey.Resources.LanmeNo.Survey {
    /// <summary>Class to retrieve the localized text value for the specified identifier.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Ac_Survey_MuiResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Ac_Survey_MuiResource() {
        }
        
        /// <summary>Returns the cached ResourceManager instance used by this class.</summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanmeNo.Survey.Resources.LanmeNo.Survey.LanmeNo.Survey.MuiResource", typeof(Ac_Survey_MuiResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Take {SurveyDuration} to tell us how you use our {SurveyName} tools. Your direct feedback will help us:.
        /// </summary>
        internal static string labelFeedbackText {
            get {
                return ResourceManager.GetString("labelFeedbackText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to minute.
        /// </summary>
        internal static string labelMinute {
            get {
                return ResourceManager.GetString("labelMinute", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to minutes.
        /// </summary>
        internal static string labelMinutes {
            get {
                return ResourceManager.GetString("labelMinutes", resourceCulture);
            }
        }
    }
}
