/*
 * How far a plate reaches past its location line at start and end, for working out split points: the wood tool's
 * plate formulas, or the steel ones where the family doesn't hold the LB parameter itself.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.FormulaManager;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    /// <summary>
    /// Both extensions are worked out once in the constructor and kept; the getters only read them,
    /// so a changed beam needs a new instance.
    /// </summary>
    public class SplitPlateStartEndLengthener
    {
        private readonly double _startLengthen;
        private readonly double _endLengthen;

        public SplitPlateStartEndLengthener(Element beam, TotalFrame frame = null)
        {
            try
            {
                // A null beam, or any exception during the calculation, leaves both extensions at
                // 0.
                if (beam == null)
                {
                    return;
                }

                // The wood tool returns here, so the steel formulas below run only outside it.
                if (GLOBAL_STATE.IsWoodTool())
                {
                    // Without a frame, V connections are recalculated and the layer width passed
                    // is null.
                    bool recalculateVConnections = frame?.CommonWallFrameInfo.ToolsSettings.RecalculateVConnections ?? true;
                    var woodManager = new WoodPlateAutoFormulaManager(frame?.GetCurrentLayerWidth(), recalculateVConnections, frame);
                    woodManager.FillParameters(beam);
                    _startLengthen = woodManager.Caclulated_Start_Extension();
                    _endLengthen = woodManager.Caclulated_End_Extension();
                    return;
                }

                var manager = new AutoFormulaManager();
                manager.FillPlate(beam);

                // On the steel path, an end whose LB parameter the family holds is left at 0; only
                // an end without it takes the AutoFormulaManager value.
                if (!beam.HasParameter(AutoFormulaManager.PARAM_LB_START))
                {
                    _startLengthen = manager.LB_Start();
                }

                if (!beam.HasParameter(AutoFormulaManager.PARAM_LB_END))
                {
                    _endLengthen = manager.LB_End();
                }
            }
            catch { }
        }

        public double GetStartLengthen() => _startLengthen;

        public double GetEndLengthen() => _endLengthen;
    }
}
