// Stands in for Revit's Autodesk.Revit.DB.UnitUtils: converts values between a unit and Revit's internal units.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class UnitUtils
    {
        private const double MetersPerFoot = 0.3048;

        // How many of each unit make one internal unit (feet, square feet, cubic feet, radians, plain numbers).
        // The stand-in knows the length, area, volume, angle, number and kilonewton units; any other unit is refused.
        private static readonly Dictionary<ForgeTypeId, double> UnitsPerInternalUnit = new Dictionary<ForgeTypeId, double>
        {
            { UnitTypeId.Feet, 1.0 },
            { UnitTypeId.FeetFractionalInches, 1.0 },
            { UnitTypeId.Inches, 12.0 },
            { UnitTypeId.FractionalInches, 12.0 },
            { UnitTypeId.Meters, MetersPerFoot },
            { UnitTypeId.MetersCentimeters, MetersPerFoot },
            { UnitTypeId.Decimeters, MetersPerFoot * 10.0 },
            { UnitTypeId.Centimeters, MetersPerFoot * 100.0 },
            { UnitTypeId.Millimeters, MetersPerFoot * 1000.0 },
            { UnitTypeId.SquareFeet, 1.0 },
            { UnitTypeId.SquareInches, 144.0 },
            { UnitTypeId.SquareMeters, MetersPerFoot * MetersPerFoot },
            { UnitTypeId.SquareCentimeters, MetersPerFoot * MetersPerFoot * 1.0e4 },
            { UnitTypeId.SquareMillimeters, MetersPerFoot * MetersPerFoot * 1.0e6 },
            { UnitTypeId.Hectares, MetersPerFoot * MetersPerFoot * 1.0e-4 },
            { UnitTypeId.Acres, 1.0 / 43560.0 },
            { UnitTypeId.CubicFeet, 1.0 },
            { UnitTypeId.CubicInches, 1728.0 },
            { UnitTypeId.CubicYards, 1.0 / 27.0 },
            { UnitTypeId.CubicMeters, MetersPerFoot * MetersPerFoot * MetersPerFoot },
            { UnitTypeId.CubicCentimeters, MetersPerFoot * MetersPerFoot * MetersPerFoot * 1.0e6 },
            { UnitTypeId.CubicMillimeters, MetersPerFoot * MetersPerFoot * MetersPerFoot * 1.0e9 },
            { UnitTypeId.Liters, MetersPerFoot * MetersPerFoot * MetersPerFoot * 1.0e3 },
            { UnitTypeId.UsGallons, 1728.0 / 231.0 },
            { UnitTypeId.Radians, 1.0 },
            { UnitTypeId.Degrees, 180.0 / Math.PI },
            { UnitTypeId.DegreesMinutes, 180.0 / Math.PI },
            { UnitTypeId.Gradians, 200.0 / Math.PI },
            { UnitTypeId.General, 1.0 },
            { UnitTypeId.Fixed, 1.0 },
            { UnitTypeId.Percentage, 100.0 },
            { UnitTypeId.PerMille, 1000.0 },
            { UnitTypeId.Kilonewtons, MetersPerFoot / 1000.0 },
        };

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / Factor(unitTypeId);

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * Factor(unitTypeId);

        /// <summary>The stand-in's specs that carry a unit are the AEC ones (length, area, angle, number ...).</summary>
        public static bool IsMeasurableSpec(ForgeTypeId specTypeId) => specTypeId?.TypeId?.StartsWith("autodesk.spec.aec:", StringComparison.Ordinal) == true;

        /// <summary>The measurable specs the stand-in names (SpecTypeId's AEC ones).</summary>
        public static IList<ForgeTypeId> GetAllMeasurableSpecs()
        {
            var specs = new List<ForgeTypeId>();
            foreach (System.Reflection.PropertyInfo property in typeof(SpecTypeId).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                if (property.GetValue(null) is ForgeTypeId spec && IsMeasurableSpec(spec)) specs.Add(spec);
            }
            return specs;
        }

        /// <summary>
        /// The discipline of a spec. The stand-in has no discipline table: every spec is of the
        /// common discipline.
        /// </summary>
        public static ForgeTypeId GetDiscipline(ForgeTypeId specTypeId) => new ForgeTypeId("autodesk.spec.discipline:common-1.0.0");

        private static double Factor(ForgeTypeId unitTypeId)
        {
            if (unitTypeId != null && UnitsPerInternalUnit.TryGetValue(unitTypeId, out double factor))
                return factor;
            throw new ArgumentException("The unit is not a unit this stand-in converts: " + unitTypeId?.TypeId, nameof(unitTypeId));
        }
    }
}
