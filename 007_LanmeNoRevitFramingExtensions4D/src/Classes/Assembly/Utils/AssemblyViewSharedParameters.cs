/*
 * Adds four text shared parameters ("Assembly View Type", "AssemblyDimensions", "AssemblyTags",
 * "AssemblyViewInfo") to views and sheets in the Identity Data group. They are written through a
 * shared parameter file in the metric or imperial component library, and the application's shared
 * parameter file setting is put back afterwards.
 */
using System.Collections.Generic;
using System.IO;
using LanmeNo.Revit.Extentions.Utilities;
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain;
using Definition = LanmeNo.Revit.Extentions.Utilities.SharedParameters.Definition;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    public class AssemblyViewSharedParameters
    {
        /// <summary>
        /// Any exception from building the category set, the definitions or the creation call is
        /// caught by the outer handler. The method then simply returns, so callers cannot tell
        /// whether the parameters exist.
        /// </summary>
        public static void Create(Document doc)
        {
            try
            {
                var assemblyViewType = "Assembly View Type";
                var categorySet = new CategorySet();
                // Both categories go into one set, so every parameter below is bound to views and
                // to sheets alike.
                categorySet.Insert(doc.Settings.Categories.get_Item(BuiltInCategory.OST_Views));
                categorySet.Insert(doc.Settings.Categories.get_Item(BuiltInCategory.OST_Sheets));
                
                // Keyed by parameter name, and each key equals the name given to its Definition;
                // all four share the text spec, the category set and the group.
                var params2 = new Dictionary<string, Definition>
                {
                    [assemblyViewType] = new Definition(assemblyViewType, SpecTypeId.String.Text, 
                        categorySet, 
                        GroupTypeId.IdentityData, false, false),
                    ["AssemblyDimensions"] = new Definition("AssemblyDimensions", SpecTypeId.String.Text, 
                        categorySet, 
                        GroupTypeId.IdentityData, false, false),
                    ["AssemblyTags"] = new Definition("AssemblyTags", SpecTypeId.String.Text, 
                        categorySet, 
                        GroupTypeId.IdentityData, false, false),
                    ["AssemblyViewInfo"] = new Definition("AssemblyViewInfo", SpecTypeId.String.Text, 
                        categorySet, 
                        GroupTypeId.IdentityData, false, false)
                };

                // The parameters file lives in the component library folder for the current unit
                // system, not in the user's configured file.
                var path = Path.Combine(AppDomainUtils.GetComponentLibaryPathToMetricOrImperial(),
                    "WallFrameSharedParameters.txt");
                // The user's current shared parameter file is captured before the creation call so
                // the finally block can restore it.
                var defaultSharedParameterFileValue = doc.Application.SharedParametersFilename;

                try
                {
                    SharedParameters.CreateSharedParametersNew(doc, path,
                        "Assembly Views", params2, false,
                        false, true, false,false, false);
                }
                finally
                {
                    // Runs even when creation throws, so the user's setting is restored before the
                    // outer catch swallows the error.
                    doc.Application.SharedParametersFilename = defaultSharedParameterFileValue;
                }
            }
            catch
            {
            }
        }
    }
}
