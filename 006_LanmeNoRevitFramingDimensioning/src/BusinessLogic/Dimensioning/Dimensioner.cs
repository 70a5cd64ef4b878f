/*
 * Creates a Revit dimension for one measurement. The measure line is first shifted along the
 * measurement direction by a coefficient times the dimension type's text distance, scaled by the
 * view scale. Sloped framing with a known real direction uses an unbound line along that direction
 * instead. Creation is passed to DimensionUtilities with the configured DimensionType, and the
 * result is then flipped if the measurement asks for it. Sloped and DiagonalTotal dimensions are
 * also moved up and back.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Dimensioning
{
    public class Dimensioner : IDimensioner
    {
        /// <summary>
        /// Setter accepts zero but throws for negative values.
        /// </summary>
        private double _textSize = 0.005;
        private DimensionType _dimensionType;

        public double TextSize
        {
            get => _textSize;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Text size cannot be less than 0");
                }

                _textSize = value;
            }
        }

        public DimensionType DimensionType
        {
            get { return _dimensionType; }
            set { _dimensionType = value; }
        }

        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }

        public IList<Dimension> CreateDimension(View view, MeasurementBase measurement)
        {
            return CreateDimension(view, measurement, 0);
        }

        /// <summary>
        /// offsetCoef scales how far the dimension line is shifted; zero or a negative value leaves
        /// it on MeasureLine.
        /// </summary>
        public IList<Dimension> CreateDimension(View view, MeasurementBase measurement,
            double offsetCoef)
        {
            var dimensionBaseOffset = offsetCoef > 0 ? GetDimensionBaseOffset(_dimensionType) : 0;
            XYZ baseOffset = (measurement.Direction * dimensionBaseOffset * offsetCoef) * view.Scale;
            Line offsetDimensionLine = measurement.MeasureLine.MoveUnboundBy(baseOffset);
            // For sloped framing with a known real direction the shifted line is dropped, and an
            // unbound line through the original origin along that direction is used instead.
            if (measurement.MeasurementCategoryType == MeasurementCategory.Sloped &&
                measurement.RealMeasurementDirectionInSlopedStrFraming != null)
            {
                offsetDimensionLine = Line.CreateUnbound(measurement.MeasureLine.Origin,
                    measurement.RealMeasurementDirectionInSlopedStrFraming);
            }

            var dimension = CreateDimension(view, offsetDimensionLine, measurement.References);
            // Flipping is skipped when no DimensionType is set.
            if (dimension != null && measurement.FlipDimension && DimensionType != null)
            {
                dimension = DimensionUtils.FlipDimension(dimension);
            }

            // Sloped and DiagonalTotal dimensions move one unit up along Z and straight back, so
            // they end at the position where they were created.
            if (dimension != null && (measurement.MeasurementCategoryType == MeasurementCategory.Sloped ||
                measurement.Tag == "DiagonalTotal"))
            {
                ElementTransformUtils.MoveElement(dimension.Document, dimension.Id, XYZ.BasisZ * 1);
                ElementTransformUtils.MoveElement(dimension.Document, dimension.Id, XYZ.BasisZ.Negate() * 1);
            }

            // The list always holds exactly one entry, and that entry is null when creation
            // returned null.
            return new List<Dimension>() { dimension };
        }


        public Dimension CreateDimension(View view, Line dimensionLine, ReferenceArray refArray)
        {
            return DimensionUtilities.CreateDimension(view, dimensionLine, refArray, DimensionType);
        }

        private void InitializeDimension(Dimension dimension)
        {
            ParameterUtilsAc.SetParameterValue(dimension.DimensionType,
                BuiltInParameter.TEXT_SIZE, TextSize);
        }



        /// <summary>
        /// Reads the type's distance between text and dimension line, passing 0 as the fallback
        /// value.
        /// </summary>
        private double GetDimensionBaseOffset(DimensionType dimensionType)
        {
            return ParameterUtilsAc.GetParameterValueAsDouble(dimensionType,
                BuiltInParameter.DIM_TEXT_DISTANCE_TO_DIMENSION_LINE, 0);
        }
    }
}
