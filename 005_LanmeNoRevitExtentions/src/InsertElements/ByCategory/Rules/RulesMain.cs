using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory.Rules
{
    /// <summary>
    /// Inserts a family type of the insert browser at the elements it relates to, by the insert
    /// rule chosen for the type (FamilySymbolController's SelectedConfigurationRule): one instance
    /// at each element's location point (the middle of its location curve), raised by the rule's
    /// elevation (a length in the document's units), hosted by the element when the family needs a
    /// host. The distributions and layouts the rules also name are laid out by 033's insertion
    /// engine, which builds on this part; they are not applied here.
    /// </summary>
    public class RulesMain
    {
        private readonly ElementInfoCS _symbolInfo;
        private readonly List<ElementInfoCS> _relatedElements;

        public RulesMain(ElementInfoCS symbolInfo, List<ElementInfoCS> relatedElements)
        {
            _symbolInfo = symbolInfo;
            _relatedElements = relatedElements ?? new List<ElementInfoCS>();
        }

        /// <summary>
        /// Inserts the instances inside the running transaction. False, so that the caller stops,
        /// when the type has no rule or nothing could be inserted.
        /// </summary>
        public bool InsertElements()
        {
            if (!(_symbolInfo?.Element is FamilySymbol symbol)
                || !(_symbolInfo.AdditionalProperties?.GetValue(FamilySymbolController.SelectedConfigurationRule_ParameterName) is RulesConfigurationItem rule))
            {
                return false;
            }
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            bool hosted = HostUtils.GetFamilyHostingBehavior(symbol) != FamilyHostingBehavior.None;
            int inserted = 0;
            foreach (ElementInfoCS related in _relatedElements)
            {
                Element element = related?.Element;
                XYZ point = element?.Location is LocationPoint locationPoint ? locationPoint.Point
                    : element?.Location is LocationCurve locationCurve ? locationCurve.Curve.Evaluate(0.5, true)
                    : null;
                if (point == null)
                {
                    continue;
                }
                point = new XYZ(point.X, point.Y, point.Z + rule.Elevation.Document_Length_DUT_ToApi(symbol.Document));
                FamilyInstance instance = hosted
                    ? symbol.Document.Create.NewFamilyInstance(point, symbol, element, StructuralType.NonStructural)
                    : symbol.Document.Create.NewFamilyInstance(point, symbol, StructuralType.NonStructural);
                if (instance != null)
                {
                    inserted++;
                }
            }
            return inserted > 0;
        }
    }
}
