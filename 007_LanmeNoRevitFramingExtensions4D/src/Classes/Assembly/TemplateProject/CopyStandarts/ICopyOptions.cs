/*
 * Takes template and project elements of one Revit element type and returns the elements selected
 * by copy options.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    public interface ICopyOptions
    {
        List<Element> ApplyCopyOptions<T>(List<T> templateElements, List<T> projectElements) where T : Element;
    }
}
