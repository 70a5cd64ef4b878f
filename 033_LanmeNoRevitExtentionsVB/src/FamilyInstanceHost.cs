/*
 * Works out how a component family attaches to the model and supplies localized names for those
 * attachment kinds. GetFamilyHostType decides from the loaded FamilySymbol and its family's
 * hosting behavior without opening anything. GetFamilyHostType_120323 instead opens the family for
 * editing, inspects what it contains and closes it again on each return path. GetHostTypes builds
 * a two-column table of host types whose Name column comes from TranslateHostTypesBased, ready for
 * binding to a list. All members are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Microsoft.VisualBasic;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB.Electrical;
using RvtElectricalSystem = Autodesk.Revit.DB.Electrical.ElectricalSystem;
using static LanmeNo.Utilities.Extensions.ElementIdExtensions;
using static LanmeNo.Utilities.StringUtils;
using static LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain;

namespace LanmeNo.Revit.Extentions.VB
{
    public class FamilyInstanceHost
    {
        /// <summary>
        /// Builds a table named HostTypes with an integer Id column and a text Name column, one row
        /// per listed host type; Id stores the HostType's numeric value and Name its localized
        /// label.
        /// </summary>
        internal static DataTable GetHostTypes()
        {
            DataTable functionValue;


            functionValue = new DataTable("HostTypes");


            {
                var withBlock = functionValue;
                var withBlock1 = withBlock.Columns;
                withBlock1.Add("Id", typeof(int));
                withBlock1.Add("Name");

                var withBlock2 = withBlock.Rows;

                // Rows are added in the order Point, Line, Face, Ceiling, Wall, which is the order
                // a bound list shows them in.
                withBlock2.Add(HostType.Point, TranslateHostTypesBased(HostType.Point));
                withBlock2.Add(HostType.Line, TranslateHostTypesBased(HostType.Line));
                withBlock2.Add(HostType.Face, TranslateHostTypesBased(HostType.Face));
                withBlock2.Add(HostType.Ceiling, TranslateHostTypesBased(HostType.Ceiling));
                withBlock2.Add(HostType.Wall, TranslateHostTypesBased(HostType.Wall));
                return functionValue;
            }
        }

        /// <summary>
        /// Looks up the localized label for each handled host type; any value without a case, for
        /// example HostType.Floor, yields an empty string.
        /// </summary>
        internal static string TranslateHostTypesBased(HostType oFamilyInstanceHost)
        {
            string functionReturnValue;
            var argExpression = oFamilyInstanceHost;
            switch (argExpression)
            {
                case HostType.Point:
                    {
                        functionReturnValue = Ac.Mui.Localization.GetString("labelPointBased");
                        break;
                    }

                case HostType.Ceiling:
                    {
                        functionReturnValue = Ac.Mui.Localization.GetString("labelCeilingBased");
                        break;
                    }

                case HostType.Face:
                    {
                        functionReturnValue = Ac.Mui.Localization.GetString("labelFaceBased");
                        break;
                    }

                case HostType.Line:
                    {
                        functionReturnValue = Ac.Mui.Localization.GetString("labelLineBased");
                        break;
                    }

                case HostType.Wall:
                    {
                        functionReturnValue = Ac.Mui.Localization.GetString("labelWallBased");
                        break;
                    }

                default:
                    {
                        functionReturnValue = "";
                        break;
                    }
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Decides the host type from the loaded FamilySymbol alone and falls back to Point
        /// whenever the decision fails or the hosting behavior has no case below.
        /// </summary>
        public static HostType GetFamilyHostType(Document oDocument, FamilySymbol oFamilySymbol)
        {
            HostType functionReturnValue = default(HostType);
            try
            {
                // Any exception in this probe, for instance from a type whose Category is null, is
                // swallowed so that the hosting-behavior check below still runs.
                try
                {
                    // Structural framing and generic model types that carry either of two specific
                    // built-in parameters are treated as line-based before the family's hosting
                    // behavior is consulted; other categories go straight to that check.
                    if (oFamilySymbol.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralFraming || oFamilySymbol.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_GenericModel)
                    {
                        if (oFamilySymbol.GetParameter((BuiltInParameter)(-1001306)) != null)
                        {
                            functionReturnValue = HostType.Line;
                            return functionReturnValue;
                        }
                        else if (oFamilySymbol.GetParameter((BuiltInParameter)(-1001375)) != null)
                        {
                            functionReturnValue = HostType.Line;
                            return functionReturnValue;
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                // Maps the family's hosting behavior onto HostType; Roof becomes Multiple and None
                // becomes Point, so a roof-hosted family reports Multiple.
                switch (HostUtils.GetFamilyHostingBehavior(oFamilySymbol.Family))
                {
                    case FamilyHostingBehavior.Ceiling:
                        {
                            functionReturnValue = HostType.Ceiling;
                            return functionReturnValue;
                        }

                    case FamilyHostingBehavior.Face:
                        {
                            functionReturnValue = HostType.Face;
                            return functionReturnValue;
                        }

                    case FamilyHostingBehavior.Floor:
                        {
                            functionReturnValue = HostType.Floor;
                            return functionReturnValue;
                        }

                    case FamilyHostingBehavior.Roof:
                        {
                            functionReturnValue = HostType.Multiple;
                            return functionReturnValue;
                        }

                    case FamilyHostingBehavior.Wall:
                        {
                            functionReturnValue = HostType.Wall;
                            return functionReturnValue;
                        }

                    case FamilyHostingBehavior.None:
                        {
                            functionReturnValue = HostType.Point;
                            return functionReturnValue;
                        }
                }
            }
            catch (Exception ex)
            {
            }

            // Reached when the hosting behavior has no case above or an exception was caught, so
            // an unrecognized family is treated as point-based.
            functionReturnValue = HostType.Point;
            return functionReturnValue;
        }

        /// <summary>
        /// Decides the host type by opening the family document and looking at its contents. The
        /// checks run in a fixed order and the first match wins: a specific family parameter gives
        /// Face; any Wall, Floor or RoofBase element gives Wall, Floor or Multiple; a model line
        /// plus another family parameter gives Line; a ceiling element gives Ceiling; otherwise the
        /// result is Point. For example, a family holding both a wall and a floor returns Wall.
        /// </summary>
        public static HostType GetFamilyHostType_120323(Document oDocument, Family oFamily)
        {
            // EditFamily opens a separate family document, and every return below closes it with
            // Close(false), so nothing is saved and the document does not stay open.
            Document docFamily = oDocument.EditFamily(oFamily);
            FamilyManager oFamiltyManager = docFamily.FamilyManager;
            if (oFamiltyManager.get_Parameter((BuiltInParameter)(-1001320)) != null)
            {
                HostType functionReturnValue = default(HostType);
                docFamily.Close(false);
                functionReturnValue = HostType.Face;
                return functionReturnValue;
            }

            // Wall based?
            var col = new FilteredElementCollector(docFamily);
            var fil = new ElementClassFilter(typeof(Wall));
            // ToElements materializes the matches so that Count can be tested; a single wall
            // anywhere in the family is enough.
            List<Element> eCollector = col.WherePasses(fil).ToElements().ToList();
            if (eCollector.Count > 0)
            {
                HostType functionReturnValue = default(HostType);
                docFamily.Close(false);
                functionReturnValue = HostType.Wall;
                return functionReturnValue;
            }

            // A fresh collector is built for each filter because a FilteredElementCollector keeps
            // the filters already applied to it.
            col = null;
            col = new FilteredElementCollector(docFamily);
            fil = new ElementClassFilter(typeof(Floor));
            eCollector = col.WherePasses(fil).ToElements().ToList();
            if (eCollector.Count > 0)
            {
                HostType functionReturnValue = default(HostType);
                docFamily.Close(false);
                functionReturnValue = HostType.Floor;
                return functionReturnValue;
            }

            col = null;
            col = new FilteredElementCollector(docFamily);
            fil = new ElementClassFilter(typeof(RoofBase));
            eCollector = col.WherePasses(fil).ToElements().ToList();
            if (eCollector.Count > 0)
            {
                HostType functionReturnValue = default(HostType);
                docFamily.Close(false);
                functionReturnValue = HostType.Multiple;
                return functionReturnValue;
            }

            var cat = new FilteredElementCollector(docFamily);
            var catFil = new ElementCategoryFilter(BuiltInCategory.OST_CLines);
            List<Element> catCollector = cat.WherePasses(catFil).ToElements().ToList();
            if (catCollector.Count > 0)
            {
                // Only ModelLine instances in the model-lines category count. The parameter check
                // does not depend on which line it is, so the first such line decides. A failed
                // lookup is ignored and the loop moves on.
                foreach (Element oItem in catCollector)
                {
                    if (oItem is ModelLine)
                    {
                        Element oElement = (Element)oItem;
                        if (oElement.Category is object && oElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_CLines)
                        {
                            try
                            {
                                if (oFamiltyManager.get_Parameter((BuiltInParameter)(-1001306)) != null)
                                {
                                    HostType functionReturnValue = default(HostType);
                                    docFamily.Close(false);
                                    functionReturnValue = HostType.Line;
                                    return functionReturnValue;
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
            }

            cat = new FilteredElementCollector(docFamily);
            catCollector = null;
            catFil = new ElementCategoryFilter(BuiltInCategory.OST_Ceilings);
            catCollector = cat.WherePasses(catFil).ToElements().ToList();
            if (catCollector.Count > 0)
            {
                foreach (var oItem in catCollector)
                {
                    // Any element in the ceilings category that is a CeilingAndFloor makes the
                    // family ceiling-hosted.
                    if (oItem is CeilingAndFloor)
                    {
                        HostType functionReturnValue = default(HostType);
                        docFamily.Close(false);
                        functionReturnValue = HostType.Ceiling;
                        return functionReturnValue;
                    }
                }
            }

            {
                // Nothing matched, so the family is treated as point-based.
                HostType functionReturnValue = default(HostType);
                docFamily.Close(false);
                functionReturnValue = HostType.Point;
                return functionReturnValue;
            }
        }
    }
}
