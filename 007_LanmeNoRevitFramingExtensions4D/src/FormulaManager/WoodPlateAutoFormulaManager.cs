/*
 * Formula manager of the wood tool for plates: the extension of each end past the location line is the end's
 * B and Sh, half its flange (the flange is stored doubled), less its split gap, plus, where V connections are
 * recalculated and the end is a V end, the reach of the mitred face: half the layer width times the tangent of
 * the V join angle.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.FormulaManager
{
    public class WoodPlateAutoFormulaManager : IBeamFormulaCalculator
    {
        private readonly double? _layerWidth;
        private readonly bool _useFormulasForVConnection;

        private double _startExtension;
        private double _endExtension;

        public WoodPlateAutoFormulaManager(double? layerWidth, bool useFormulasForVConnection, TotalFrame frame = null)
        {
            _layerWidth = layerWidth;
            _useFormulasForVConnection = useFormulasForVConnection;
        }

        public void FillParameters(Element beam)
        {
            double width = _layerWidth ?? beam.GetParameterValueAsDoubleNotNullable(BeamCreator.PARAM_LAYER_WIDTH);
            _startExtension = EndExtension(beam, width, GLOBAL_PARAMETERS.B_START, "Sh_Start", GLOBAL_PARAMETERS.START_FLANGE,
                GLOBAL_PARAMETERS.SPLIT_GAP_START, GLOBAL_PARAMETERS.START_V, GLOBAL_PARAMETERS.V_JOIN_ANGLE_START);
            _endExtension = EndExtension(beam, width, GLOBAL_PARAMETERS.B_END, "Sh_End", GLOBAL_PARAMETERS.END_FLANGE,
                GLOBAL_PARAMETERS.SPLIT_GAP_END, GLOBAL_PARAMETERS.END_V, GLOBAL_PARAMETERS.V_JOIN_ANGLE_END);
        }

        private double EndExtension(Element beam, double width, string b, string sh, string flange, string gap, string isV, string vAngle)
        {
            double extension = Math.Abs(beam.GetParameterValueAsDoubleNotNullable(b)) +
                               beam.GetParameterValueAsDoubleNotNullable(sh) +
                               beam.GetParameterValueAsDoubleNotNullable(flange) / 2 -
                               beam.GetParameterValueAsDoubleNotNullable(gap);

            if (_useFormulasForVConnection && beam.GetParameterValueAsBooleanNotNullable(isV))
            {
                double angle = beam.GetParameterValueAsDoubleNotNullable(vAngle);
                if (angle > 0 && angle < Math.PI / 2)
                {
                    extension += width / 2 * Math.Tan(angle);
                }
            }

            return extension;
        }

        public double Caclulated_Start_Extension() => _startExtension;

        public double Caclulated_End_Extension() => _endExtension;

        public void Calculate(Element beam, CalculateFormulasForEnds calculateEnds)
        {
            FillParameters(beam);
            AutoFormulaManager.SetLengthens(beam, calculateEnds, _startExtension, _endExtension);
        }
    }
}
