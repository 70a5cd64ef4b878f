/*
 * Lets the user pick one vertical stud or joist and saves the start point of its location curve as
 * the project's delta-Z reference point. Only a single selected element with a location curve
 * saves the point and returns Succeeded. Every other outcome returns Cancelled, with a message
 * when more than one element was chosen.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Serialization;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ.ProjectPoint
{
    public class SetDeltaZProjectPoint
    {
        public SetDeltaZProjectPoint()
        { }

        public Autodesk.Revit.UI.Result PromptToSetDeltaZProjectPoint(UIDocument uiDoc)
        {

            // Takes the current selection or prompts for one, limited by the vertical stud or
            // joist filter.
            List<Element> stud = uiDoc.GetSelectedElementsOrPrompt(new OnlyVerticalStudOrJoistSelectionFilter(),
                    FramingLocalizationUtils.GetString("messageSelectStud"));
            if (stud.Count == 1)
            {
                var curve = stud.First().GetLocationCurveCurve();
                if (curve is not null)
                {
                    // End point 0 is the curve's start, which need not be its lower end; the
                    // repository writes it to the document right away.
                    new ProjectDeltaZPointRepository(uiDoc.Document).Save(new Revit.Extentions.Serialization.XYZ(curve.GetEndPoint(0)));
                    return Autodesk.Revit.UI.Result.Succeeded;
                }
            }
            else if (stud.Count > 1)
            {
                // With several elements picked, the choice is ambiguous, so nothing is saved.
                MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("messageSelectSingleStud"),
                                      MessageBoxIcon.Information);
            }
            return Autodesk.Revit.UI.Result.Cancelled;
        }
    }
}
