/*
 * A configuration names its dimension types by the UniqueId and name they had in the project it
 * was saved from. When a configuration is read for another document, every dimension type whose id
 * finds no dimension type there is pointed at the document's linear dimension type of the same
 * name; one with no such name is left as it is (the measurer then falls back to the first linear
 * dimension type).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Model;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions
{
    public class MeasureConfigurationRefreshDimensionTypesHelper
    {
        private readonly Document _doc;
        private List<DimensionType> _dimensionTypes;

        public MeasureConfigurationRefreshDimensionTypesHelper(Document doc)
        {
            _doc = doc;
        }

        public void Refresh(MeasureConfiguration configuration, Document doc)
        {
            doc ??= _doc;
            if (configuration == null || doc == null)
                return;

            // The document's types are read once, for the document first given.
            if (_dimensionTypes == null || doc != _doc)
                _dimensionTypes = doc.GetLinearDimensionTypesInProject();

            Refresh(configuration.Settings?.TotalMeasureDetails?.VerticalDimensionType, doc);
            foreach (var rule in configuration.Rules)
            {
                Refresh(rule?.CommonDetails?.DimensionType, doc);
                foreach (var details in rule?.MeasureDetails ?? new MeasureDetails[0])
                {
                    Refresh(details.HorizontalDetails?.DimensionType, doc);
                    Refresh(details.VerticalDetails?.DimensionType, doc);
                    Refresh(details.LengthDetails?.DimensionType, doc);
                    Refresh(details.DiagonalAcrossDetails?.DimensionType, doc);
                    Refresh(details.TotalDiagonalDetails?.DimensionType, doc);
                }

                Refresh(rule?.MeasureNearDetails?.HorizontalDetails?.DimensionType, doc);
                Refresh(rule?.MeasureNearDetails?.VerticalDetails?.DimensionType, doc);
            }
        }

        private void Refresh(DisplayModel dimensionType, Document doc)
        {
            if (dimensionType == null || string.IsNullOrEmpty(dimensionType.Name) || dimensionType.Id == "-1")
                return;

            if (!string.IsNullOrEmpty(dimensionType.Id) && doc.GetElement(dimensionType.Id) is DimensionType)
                return;

            var sameName = _dimensionTypes.FirstOrDefault(t => t.Name == dimensionType.Name);
            if (sameName != null)
                dimensionType.Id = sameName.UniqueId;
        }
    }
}
