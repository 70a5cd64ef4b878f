/*
 * Three static factories build file-name providers for CNC export, each fixing one file extension.
 * The ".ezx" and ".ezf" providers wrap a parameter naming rule together with the document
 * container, while the ".bvx" provider wraps a general element name provider. Callers only get
 * back the IFileNameProvider interface.
 */
using LanmeNo.CncUtils.Model.FileNamimg.Providers;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class FileNameProviderEzx
    {
        public static IFileNameProvider Create(DocumentContainer docH, NamingRuleByParameter nameProvider)
        {
            return new FileNameProviderByNamingRule(docH, ".ezx", nameProvider);
        }
    }

    public class FileNameProviderEasyFrame
    {
        public static IFileNameProvider Create(DocumentContainer docH, NamingRuleByParameter nameProvider)
        {
            return new FileNameProviderByNamingRule(docH, ".ezf", nameProvider);
        }
    }

    public class FileNameProviderHundeger
    {
        /// <summary>
        /// Unlike the other two factories, this one takes no document container.
        /// </summary>
        public static IFileNameProvider Create(INameProvider<Element> nameProvider)
        {
            return new FileNameProviderByNameProvider(".bvx", nameProvider);
        }
    }
}
