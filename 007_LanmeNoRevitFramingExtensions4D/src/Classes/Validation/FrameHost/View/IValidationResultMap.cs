/*
 * Maps validation results to CSV columns. The base map uses fixed English headers, while the
 * compound structure layer map takes its headers from localized strings.
 */
using CsvHelper.Configuration;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public sealed class IValidationResultBaseMap:ClassMap<IValidationResultBase>
    {
        public IValidationResultBaseMap()
        {
            Map(m=>m.ElementName).Name("Wall Mark");
            Map(m => m.ElementId).Name("Wall Id");
            Map(m => m.Message).Name("Message");
        }
    }

    public sealed class CompoundStructureLayerValidationResultBaseMap : ClassMap<CompoundStructureLayerValidationResult>
    {
        public CompoundStructureLayerValidationResultBaseMap()
        {
            // Headers are looked up once, when the map is built, so later language changes do not
            // affect an existing map.
            Map(m => m.ElementName).Name(Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionFrameHostType"));
            Map(m => m.ElementId).Name(Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionId"));
            Map(m => m.Message).Name(Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionMessage"));
        }
    }
}
