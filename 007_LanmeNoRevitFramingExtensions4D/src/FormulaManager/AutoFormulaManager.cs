/*
 * Formula manager of the steel tool: works out how far a plate or stud reaches past its location line at each end
 * ("LB_Start"/"LB_End") from the end parameters the framing writes: B, Sh, the flange (stored doubled, as the
 * export reads it), the split gap and, for studs, the cut offset that pulls the end back to the member's face.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.FormulaManager
{
    public class AutoFormulaManager
    {
        public const string PARAM_LB_START = "LB_Start";
        public const string PARAM_LB_END = "LB_End";

        private double _bStart;
        private double _bEnd;
        private double _shStart;
        private double _shEnd;
        private double _flangeStart;
        private double _flangeEnd;
        private double _gapStart;
        private double _gapEnd;
        private double _cutOffsetStart;
        private double _cutOffsetEnd;

        /// <summary>
        /// The split gap is carried by the flange (-2 x gap) when the family has flanges but no split gap parameters.
        /// </summary>
        public static bool UseFlangeForSplitGap(Element beam)
        {
            return beam != null &&
                   beam.HasParameter(GLOBAL_PARAMETERS.START_FLANGE) &&
                   !beam.HasParameter(GLOBAL_PARAMETERS.SPLIT_GAP_START);
        }

        /// <summary>Reads the end parameters of the beam that the formulas use.</summary>
        public void FillPlate(Element beam)
        {
            _bStart = Math.Abs(beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.B_START));
            _bEnd = Math.Abs(beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.B_END));
            _shStart = beam.GetParameterValueAsDoubleNotNullable("Sh_Start");
            _shEnd = beam.GetParameterValueAsDoubleNotNullable("Sh_End");
            _flangeStart = beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.START_FLANGE) / 2;
            _flangeEnd = beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.END_FLANGE) / 2;
            _gapStart = ReadSplitGap(beam, GLOBAL_PARAMETERS.SPLIT_GAP_START);
            _gapEnd = ReadSplitGap(beam, GLOBAL_PARAMETERS.SPLIT_GAP_END);
            _cutOffsetStart = beam.GetParameterValueAsDoubleNotNullable(BeamCreator.PARAM_START_CUT_OFFSET);
            _cutOffsetEnd = beam.GetParameterValueAsDoubleNotNullable(BeamCreator.PARAM_END_CUT_OFFSET);
        }

        protected virtual double ReadSplitGap(Element beam, string name) => beam.GetParameterValueAsDoubleNotNullable(name);

        public double LB_Start() => _bStart + _shStart + _flangeStart - _gapStart;

        public double LB_End() => _bEnd + _shEnd + _flangeEnd - _gapEnd;

        public double Stud_LB_Start() => _shStart + _flangeStart - _cutOffsetStart - _gapStart;

        public double Stud_LB_End() => _shEnd + _flangeEnd - _cutOffsetEnd - _gapEnd;

        public void CalculatePlate(Element beam, CalculateFormulasForEnds calculateEnds)
        {
            FillPlate(beam);
            SetLengthens(beam, calculateEnds, LB_Start(), LB_End());
        }

        public void CalculateStud(Element beam, CalculateFormulasForEnds calculateEnds)
        {
            FillPlate(beam);
            SetLengthens(beam, calculateEnds, Stud_LB_Start(), Stud_LB_End());
        }

        internal static void SetLengthens(Element beam, CalculateFormulasForEnds calculateEnds, double start, double end)
        {
            if (calculateEnds.IsStartCalculatable() && beam.HasParameter(PARAM_LB_START))
            {
                beam.SetParameterValue(PARAM_LB_START, start);
            }

            if (calculateEnds.IsEndCalculatable() && beam.HasParameter(PARAM_LB_END))
            {
                beam.SetParameterValue(PARAM_LB_END, end);
            }
        }
    }
}
