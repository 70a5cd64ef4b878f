/*
 * Removes every cope of the selected structural framing beams, in one transaction.
 */
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandRemoveCopings
    {
        /// <summary>Succeeded on every path; without a selected beam message005 is shown.</summary>
        public static Result RemoveCopings(UIApplication uiApp)
        {
            if (uiApp == null)
                return Result.Succeeded;
            Document doc = uiApp.ActiveUIDocument.Document;
            var beams = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument).OfType<FamilyInstance>()
                .Where(x => x.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming).ToList();
            if (beams.Count == 0)
            {
                UtilitiesSortCope.ShowMessage("message005", Core.Core.FormProgressTitle);
                return Result.Succeeded;
            }

            Transaction tr = new Transaction(doc, Localization.GetString("commandRemoveCopings"));
            try
            {
                tr.Start();
                foreach (FamilyInstance beam in beams)
                {
                    ElementSet copings = ElementInfoUtils.GetCopings(beam);
                    if (copings == null)
                        continue;
                    foreach (FamilyInstance coping in copings)
                    {
                        beam.RemoveCoping(coping);
                    }
                }
                tr.Commit();
            }
            catch
            {
                if (tr.GetStatus() == TransactionStatus.Started)
                    tr.RollBack();
            }
            return Result.Succeeded;
        }
    }
}
