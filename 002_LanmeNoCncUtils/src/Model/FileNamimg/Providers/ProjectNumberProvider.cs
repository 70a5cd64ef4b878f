/*
 * Supplies a file-name part taken from the document's project number. The constructor sets a
 * display name, an identifier and a string reader bound to the built-in project number parameter,
 * and Provide reads that parameter from the element's project information.
 */
using LanmeNo.BimCore.Services.Parameters.ParameterValues.String;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.CncUtils.Model.FileNamimg.Providers
{
    public class ProjectNumberProvider : NameByParameterValueProvider
    {
        public ProjectNumberProvider()
        {
            Name = "Project Number"; 
            Guid="0DD12E00-8F67-465E-84F4-B04B283E48B7";
            ValueProvider = new StringByParamValueProvider(
                new BimCore.Services.Parameters.ParameterByBuiltInProvider(BuiltInParameter.PROJECT_NUMBER));
        }

        public override string Provide(Element item)
        {
            // A null element, document or value yields an empty string rather than null.
            return ValueProvider.Provide(item?.Document?.ProjectInformation)?.ToString()??"";
        }
    }
}
