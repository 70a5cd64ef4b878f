/*
 * Runs one coping command, chosen by the action string, once the licence check in Start lets
 * StartProtected run. It also offers static helpers that classify members and work out cut
 * offsets. Callers set uiApp and action before calling Start. StartProtected prepares culture,
 * language and app-domain data, dispatches on action and stores the command's outcome in Result.
 * Errors are shown rather than thrown, and the survey is initialised after every run.
 * FormProgressTitle is static, so all instances share the last value set.
 */
using System;
using System.Collections.Generic;
using Ac.Gui.Forms;
using Ac.Mui;
using Ac.Mui.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Licensing;
using LanmeNo.Licensing.Product;
using LanmeNo.Revit.SortAndCope.Commands;
using LanmeNo.Revit.SortAndCope.ExternalCommands;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Survey.BusinessLogic;
using Autodesk.Revit.UI;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.SortAndCope.Core
{
    public class Core
    {
        public static string FormProgressTitle;
        public Result Result;
        public string message;
		public UIApplication uiApp;
		public ElementSet elements;

		public string action;
		public string actionParam;

		public void Start()
        {
			// StartProtected is passed as a delegate together with the sort-and-cope licence
			// check, so the commands below run only behind it.
			LicencingValidation.StartIfValid(StartProtected, Licensing.Licenses.CheckForSortCopeLicense);
        }

        public void StartProtected()
        {
            try
            {
                // The culture is reset before the English decimal format is applied, so number
                // handling does not follow the user's settings. The language falls back to "en".
                Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
                Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
                Ac.Mui.Utils.Culture.SetEnglishDecimalNumberFormat();
                Localization.DebugMode = false;
                FormProgressTitle = CurrentComponent.Component.DisplayName;
                // Uses the language chosen above, so this call must stay after the
                // Localization.Language assignment.
                ConfigAppDomain.InitAppDomain(Localization.Language, LanmeNo.Revit.SortAndCope.Properties.Resources.ApplicationData_ProductG15, LanmeNo.Revit.SortAndCope.Properties.Resources.ApplicationData_SubProductG15, EHelpWeb.GetHelpURL());
                // Preset so that an action that matches no case leaves the result as Succeeded.
                Result = Result.Succeeded;

                // Matching is exact and case-sensitive. CopingAlong1 and CopingAlong2 run the same
                // command and differ only in the silent flag and the title key.
                switch (action)
                {
					case "CopingAlong":
						Result = ExternalCommandCopingAlong.CopingAlong(uiApp);
						break;
					case "CopingAlong1":
						Result = ExternalCommandCopingAlong2.CopingAlong2(silent: false, uiApp, Localization.GetString("commandCopeAlong2"));
						break;
					case "CopingAlong2":
						Result = ExternalCommandCopingAlong2.CopingAlong2(silent: true, uiApp, Localization.GetString("commandCopeAlong3"));
                        break;
                    case "CopingBetween":
                        Result = ExternalCommandCopingBetween.CopingBetween(uiApp);
                        break;
                    case "CopingSelected":
                        Result = ExternalCommandCopingSelected.CopingSelected(uiApp);
                        break;
                    case "Cope":
                        Result = ExternalCommandCope.CopeSelected(uiApp);
                        break;
                    case "ChangeCopingDistance":
                        // This local dictionary hides the message field, and whatever the command
                        // writes into it is dropped after the call.
                        var message = new Dictionary<string, object>();
                        var externalCommand = new ExternalCommandChangeCopingDistance();
                        Result = externalCommand.ChangeCopingDistance(message, uiApp);
                        break;
                    case "RemoveCopings":
                        Result = ExternalCommandRemoveCopings.RemoveCopings(uiApp);
                        break;
					case "CopingTruss":
						var ecet = new ExternalCommandCopingTruss(uiApp);
						Result = ecet.CopingAlong();
						break;
					case "CopingColumns":
						var eccc = new ExternalCommandCopingColumns(uiApp);
						Result = eccc.MakeCoping();
						break;
					case "Coping2Columns":
						var eccc2Columns = new ExternalCommandCopingColumns(uiApp);
						Result = eccc2Columns.MakeCoping2Columns(useCut: false);
						break;
					case "CopingColumns2Beams":
						var eccc2Beams = new ExternalCommandCopingColumns(uiApp);
						// Same call as Coping2Columns, except that CutType is set to Column first.
						eccc2Beams.CutType = ExternalCommandCopingColumns.CutTypeEnum.Column;
						Result = eccc2Beams.MakeCoping2Columns(useCut: false);
						break;
				}
            }
            catch (Exception exception)
            {
                // Errors are shown, not rethrown, so Result keeps the value it had before the
                // failure.
                ExceptionHandler.Show(exception);
            }

            SurveyHelper.InitializeSurvey();
        }

		/// <summary>
		/// True only when the category exists and its id equals -2001330.
		/// </summary>
		public static bool isStructuralColumn(FamilyInstance column)
		{
			if (column.Category == null)
			{
				return false;
			}
			if (column.Category.Id.IntOrLong() != -2001330)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A member qualifies only if it has a curve location, category id -2001320 and a
		/// structural type of Beam, Brace or Column.
		/// </summary>
		public static bool isBeam(FamilyInstance beam)
		{
			Location location = beam.Location;
			if (location == null)
			{
				return false;
			}
			if (!(location is LocationCurve))
			{
				return false;
			}
			if (beam.Category == null)
			{
				return false;
			}
			if (beam.Category.Id.IntOrLong() != -2001320)
			{
				return false;
			}
			if (beam.StructuralType != StructuralType.Beam && beam.StructuralType != StructuralType.Brace && beam.StructuralType != StructuralType.Column)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the cut distance along line for a clearance deltaMain from mainLine. The angle θ
		/// between the lines is folded into 0..π/2. For θ = π/6, deltaMain = 0.1 and width B = 0.3,
		/// this gives 0.1/0.5 + 0.15/0.577 ≈ 0.46. Within 0.001 rad of a right angle, deltaMain is
		/// used unchanged.
		/// </summary>
		public static double CalculateDelta(Line mainLine, Line line, double deltaMain, Element oBeam)
		{
			double beamBTransformed = BeamUtils.GetBeamBTransformed(oBeam);
			double beamHTransformed = BeamUtils.GetBeamHTransformed(oBeam);
			double delta = 0.0;
			double angle = mainLine.CurveAngle(line);
			if (Math.Abs(angle - 1.5707963267948966) > 0.001)
			{
				if (angle > 1.5707963267948966)
				{
					// An obtuse angle such as 2π/3 becomes π/3, so both sides of the crossing give
					// the same result.
					angle = Math.PI - angle;
				}
				delta = deltaMain / Math.Sin(angle) + beamBTransformed / 2.0 / Tangent(angle);
			}
			else
			{
				delta = deltaMain;
			}
			// A sloped line adds height × tan(slope): a slope of 0.1 rad with H = 0.5 adds about
			// 0.05. Slopes up to 0.001 rad add nothing.
			double slope = Math.Abs(line.GetAngleWithHorizontalPlain(returnMinusValuesAlso: false));
			if (slope > 0.001)
			{
				delta += beamHTransformed * Tangent(slope);
			}
			return delta;
		}

		/// <summary>
		/// Returns Math.Tan, except that ±π/2 and ±3π/2, matched with IsDoublesEqual, return 1.0
		/// instead of a huge value.
		/// </summary>
		public static double Tangent(double angleRadians)
		{
			double tangent = Math.Tan(angleRadians);
			if (angleRadians.IsDoublesEqual(1.57079633) || angleRadians.IsDoublesEqual(-1.57079633) || angleRadians.IsDoublesEqual(4.71238899) || angleRadians.IsDoublesEqual(-4.71238899))
			{
				tangent = 1.0;
			}
			return tangent;
		}
    }
}
