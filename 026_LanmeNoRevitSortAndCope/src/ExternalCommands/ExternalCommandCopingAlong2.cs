/*
 * Copes, along each selected structural framing beam, the framing that meets it at one of its
 * ends (ExternalCommandCopingAlong.MakeCopingEPP for every selected beam). The cope distance is
 * the remembered one; unless silent, it is first shown in GetCopingDistanceForm and the confirmed
 * value is remembered. All beams are coped in one transaction named by the title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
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
    public class ExternalCommandCopingAlong2
    {
        /// <summary>Succeeded on every path, as for the other coping commands; Cancelled when the dialog is not confirmed.</summary>
        public static Result CopingAlong2(bool silent, UIApplication uiApp, string title)
        {
            if (uiApp == null)
                return Result.Succeeded;
            Document doc = uiApp.ActiveUIDocument.Document;
            List<FamilyInstance> beams = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument).OfType<FamilyInstance>()
                .Where(x => x.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming).ToList();
            if (beams.Count == 0)
            {
                UtilitiesSortCope.ShowMessage("message005", Core.Core.FormProgressTitle);
                return Result.Succeeded;
            }

            double copingDistance = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0"));
            if (!silent)
            {
                Dictionary<string, object> m_params = new Dictionary<string, object> { ["CopingDistanceTo"] = copingDistance.Document_Length_DUT_FromApi(doc) };
                GetCopingDistanceForm form = new GetCopingDistanceForm(doc, ref m_params);
                form.ShowDialog();
                if (form.DialogResult != DialogResult.OK)
                    return Result.Cancelled;
                copingDistance = Convert.ToDouble(form.m_params["CopingDistanceTo"]).Document_Length_DUT_ToApi(doc);
                RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(copingDistance));
            }

            Transaction tr = new Transaction(doc, title);
            try
            {
                tr.Start();
                foreach (FamilyInstance beam in beams)
                {
                    ExternalCommandCopingAlong.MakeCopingEPP(doc, beam, copingDistance);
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

        /// <summary>
        /// Copes the given beams along the main beam (a brace, as a rule): without reverse the main beam
        /// cuts the beams, with reverse the beams cut the main beam. Steel members and useCut make a
        /// solid cut; otherwise a cope is added and given the coping distance. With onlyIntersecting only
        /// beams whose solids meet the main beam's are taken. Needs an open transaction.
        /// </summary>
        public static void MakeCoping2EPP3(Document doc, FamilyInstance mainBeam, List<FamilyInstance> beams, bool isSteel,
            double copingDistance, bool reverse, bool useCut, bool onlyIntersecting = false)
        {
            if (doc == null || mainBeam == null || beams == null)
                return;
            var intersectsMain = new ElementIntersectsElementFilter(mainBeam);
            foreach (FamilyInstance beam in beams)
            {
                try
                {
                    if (beam == null || beam.Id == mainBeam.Id)
                        continue;
                    if (onlyIntersecting && !intersectsMain.PassesFilter(beam))
                        continue;
                    FamilyInstance cutting = reverse ? beam : mainBeam;
                    FamilyInstance cut = reverse ? mainBeam : beam;
                    if (isSteel || useCut)
                    {
                        if (SolidSolidCutUtils.CanElementCutElement(cutting, cut, out CutFailureReason _))
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, cut, cutting);
                    }
                    else if (cut.AddCoping(cutting))
                    {
                        ParameterUtilsAc.GetParameter(cut, (BuiltInParameter)(-1001559L))?.Set(copingDistance);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
