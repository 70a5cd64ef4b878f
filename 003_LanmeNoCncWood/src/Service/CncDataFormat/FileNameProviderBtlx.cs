/*
 * Creates a file name provider that names exported files by a parameter naming rule and gives them
 * the ".btlx" extension.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class FileNameProviderBtlx
{
    public static IFileNameProvider Create(DocumentContainer docH, NamingRuleByParameter nameProvider)
    {
        return new FileNameProviderByNamingRule(docH, ".btlx", nameProvider);
    }
}
