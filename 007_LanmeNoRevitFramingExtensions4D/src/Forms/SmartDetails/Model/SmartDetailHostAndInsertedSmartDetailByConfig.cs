/*
 * Holds a smart detail host together with the group of details inserted into it, letting both
 * travel as one value; neither field is checked for null.
 */
using LanmeNo.ElementExtentions.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class SmartDetailHostAndInsertedSmartDetailByConfig
    {
        public SmartDetailHost SmartDetailHost;
        public InsertedSmartDetailsByConfig InsertedSmartDetailsByConfig;

        public SmartDetailHostAndInsertedSmartDetailByConfig(SmartDetailHost smartDetailHost, InsertedSmartDetailsByConfig insertedSmartDetailsByConfig)
        {
            this.SmartDetailHost = smartDetailHost;
            this.InsertedSmartDetailsByConfig = insertedSmartDetailsByConfig;
        }
    }
}
