/*
 * Holds the user's frame area calculation choices and reads and writes them as an XML file under
 * the application data location. Get returns the stored instance, or a new one with default values
 * when reading fails or yields nothing. Persist drops any write error silently.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class FrameAreaCalculationSettings
    {
        const string _fileName = "FrameAreaCalculationSettings.xml";

        public bool IsFilteringExpanded { get; set; }
        /// <summary>
        /// This is the value used whenever no settings file can be read.
        /// </summary>
        public FrameAreaCalculationType DefaultCalculationType { get; set; } = FrameAreaCalculationType.AreaByLengthAndHeight;

        public FilteringRules Filter { get; set; } = new FilteringRules();

        public static FrameAreaCalculationSettings Get()
        {
            try
            {
                // The cast with "as" gives null for content of another type, and that null then
                // leads to the fresh default instance.
                var result = AppDomainUtils.ApplicationData
                    .DeserializeXml(typeof(FrameAreaCalculationSettings), _fileName) as FrameAreaCalculationSettings;
                if (result != null)
                {
                    return result;
                }
            }
            catch
            {
            }

            return new FrameAreaCalculationSettings();
        }

        public void Persist()
        {
            try
            {
                AppDomainUtils.ApplicationData.SerializeXml(this, _fileName);
            }
            catch
            {

            }
        }
    }
}
