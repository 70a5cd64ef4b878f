/*
 * Copes the selected structural framing beams against one another only (not against the rest of
 * the model, as CopingSelected does), with the remembered cope distance, in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.SortAndCope.Properties;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCope
    {
        /// <summary>Succeeded on every path; fewer than two selected beams give message005 and change nothing.</summary>
        public static Result CopeSelected(UIApplication uiApp)
        {
            if (uiApp == null)
                return Result.Succeeded;
            Document doc = uiApp.ActiveUIDocument.Document;
            List<FamilyInstance> beams = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument).OfType<FamilyInstance>()
                .Where(x => x.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming).ToList();
            if (beams.Count < 2)
            {
                UtilitiesSortCope.ShowMessage("message005", Core.Core.FormProgressTitle);
                return Result.Succeeded;
            }

            double copingDistance = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0"));
            Transaction tr = new Transaction(doc, Localization.GetString("commandCope"));
            try
            {
                tr.Start();
                foreach (FamilyInstance beam in beams)
                {
                    ExternalCommandCopingSelected.MakeCoping4SelectedAutomatic(beam, copingDistance, ref beams);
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
