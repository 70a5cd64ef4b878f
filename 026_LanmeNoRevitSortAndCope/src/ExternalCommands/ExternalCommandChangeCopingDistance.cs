/*
 * Sets a new cope distance on the selected coped structural framing beams: the remembered distance
 * is shown in GetCopingDistanceForm (its values kept in the dictionary given), and the confirmed
 * one is remembered and written to the cope distance parameter of each selected beam that has a
 * cope, in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.SortAndCope.Forms;
using LanmeNo.Revit.SortAndCope.Properties;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandChangeCopingDistance
    {
        /// <summary>Succeeded when the distance was set, Cancelled when the dialog is not confirmed.</summary>
        public Result ChangeCopingDistance(Dictionary<string, object> m_params, UIApplication uiApp)
        {
            if (uiApp == null)
                return Result.Succeeded;
            Document doc = uiApp.ActiveUIDocument.Document;
            List<FamilyInstance> beams = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument).OfType<FamilyInstance>()
                .Where(x => x.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming && x.GetCopingIds().Count > 0).ToList();
            if (beams.Count == 0)
            {
                UtilitiesSortCope.ShowMessage("message005", Core.Core.FormProgressTitle);
                return Result.Succeeded;
            }

            m_params["CopingDistanceTo"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")).Document_Length_DUT_FromApi(doc);
            GetCopingDistanceForm form = new GetCopingDistanceForm(doc, ref m_params);
            form.ShowDialog();
            if (form.DialogResult != DialogResult.OK)
                return Result.Cancelled;
            double copingDistance = Convert.ToDouble(form.m_params["CopingDistanceTo"]).Document_Length_DUT_ToApi(doc);
            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(copingDistance));

            Transaction tr = new Transaction(doc, Localization.GetString("commandChangeCopingDistance"));
            try
            {
                tr.Start();
                foreach (FamilyInstance beam in beams)
                {
                    ParameterUtilsAc.GetParameter(beam, (BuiltInParameter)(-1001559L))?.Set(copingDistance);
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
