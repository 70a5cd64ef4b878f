/*
 * Formula manager of the wood tool for studs: the extension of each end past the location line is the end's Sh
 * and half its flange (stored doubled), pulled back by its cut offset to the face of the member it meets and by
 * its split gap.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.FormulaManager
{
    public class WoodStudAutoFormulaManager : IBeamFormulaCalculator
    {
        private double _startExtension;
        private double _endExtension;

        public WoodStudAutoFormulaManager(TotalFrame frame, double? layerWidth)
        {
            // the stud formulas need neither the frame nor the layer width
        }

        public void FillParameters(Element beam)
        {
            _startExtension = beam.GetParameterValueAsDoubleNotNullable("Sh_Start") +
                              beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.START_FLANGE) / 2 -
                              beam.GetParameterValueAsDoubleNotNullable(BeamCreator.PARAM_START_CUT_OFFSET) -
                              beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.SPLIT_GAP_START);
            _endExtension = beam.GetParameterValueAsDoubleNotNullable("Sh_End") +
                            beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.END_FLANGE) / 2 -
                            beam.GetParameterValueAsDoubleNotNullable(BeamCreator.PARAM_END_CUT_OFFSET) -
                            beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.SPLIT_GAP_END);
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
