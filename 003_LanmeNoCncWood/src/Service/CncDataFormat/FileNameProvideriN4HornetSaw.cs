/*
 * Builds a FileNameProviderByNamingRule from the document container, the ".ehx" string and a
 * parameter-based naming rule, so names come from the rule rather than a name provider.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class FileNameProvideriN4HornetSaw
    {
        public static IFileNameProvider Create(DocumentContainer docH, NamingRuleByParameter nameProvider)
        {
            return new FileNameProviderByNamingRule(docH, ".ehx", nameProvider);
        }

    }
}
