using System.Resources;

namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// The group pictures of a rule parameter set: the resource manager holding them and the key of
    /// the picture currently chosen.
    /// </summary>
    public class RuleParameterSetResourceManager
    {
        public string Value;
        public ResourceManager Resource;

        public RuleParameterSetResourceManager(string value, ResourceManager resource)
        {
            Value = value;
            Resource = resource;
        }

        /// <summary>
        /// The chosen picture, or null when the resources hold no image under that key.
        /// </summary>
        public System.Drawing.Image GetImageDefault()
        {
            try
            {
                return Resource?.GetObject(Value) as System.Drawing.Image;
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
