/*
 * Works out a beam's start and end lengthen values once, in the constructor, and exposes them
 * through two getters. The steel tool hands the work to SplitPlateStartEndLengthener. Otherwise
 * the beam is tested separately as a plate and as a stud for formulas, and each test uses a wood
 * formula manager or the general AutoFormulaManager depending on the tool. Any exception is
 * swallowed, so the values keep whatever was assigned before it.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.FormulaManager;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit
{
    public class SplitNoggingStartEndLengthener
    {
        /// <summary>
        /// Both stay 0 when no branch assigns them, for example for a null beam, a beam that is
        /// neither plate nor stud, or a beam that already has the LB parameters in the general
        /// branch.
        /// </summary>
        private readonly double _startLengthen;
        private readonly double _endLengthen;

        public SplitNoggingStartEndLengthener(Element beam, TotalFrame frame = null)
        {
            try
            {
                if (beam != null)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        // This branch passes a null frame, so the constructor's frame argument is
                        // not used for steel.
                        SplitPlateStartEndLengthener splitPlateStartEndLengthener = new SplitPlateStartEndLengthener(beam, null);
                        _startLengthen = splitPlateStartEndLengthener.GetStartLengthen();
                        _endLengthen = splitPlateStartEndLengthener.GetEndLengthen();
                    }
                    else
                    {
                        // The plate and stud tests run one after the other. A beam that passes
                        // both ends with the stud values, because the stud block assigns last.
                        if (BeamCreator.IsPlateForFormulas(beam))
                        {

                            if (GLOBAL_STATE.IsWoodTool())
                            {
                                // Without a frame, V connections are recalculated by default.
                                bool recalculateVConnections = true;
                                if (frame != null)
                                {
                                    recalculateVConnections = frame.CommonWallFrameInfo.ToolsSettings.RecalculateVConnections;
                                }

                                // A null frame passes a null layer width together with the null
                                // frame itself.
                                WoodPlateAutoFormulaManager autoFormulaManager = new WoodPlateAutoFormulaManager(frame?.GetCurrentLayerWidth(), recalculateVConnections, frame);
                                autoFormulaManager.FillParameters(beam);
                                _startLengthen = autoFormulaManager.Caclulated_Start_Extension();
                                _endLengthen = autoFormulaManager.Caclulated_End_Extension();
                            }
                            else
                            {
                                AutoFormulaManager autoFormulaManager = new AutoFormulaManager();
                                autoFormulaManager.FillPlate(beam);

                                // The formula value is used only when the beam lacks an LB_Start
                                // parameter. Otherwise the start value stays 0.
                                if (!beam.HasParameter("LB_Start"))
                                {
                                    _startLengthen = autoFormulaManager.LB_Start();
                                }

                                // The same rule applies to the end value and the LB_End parameter,
                                // checked independently of the start.
                                if (!beam.HasParameter("LB_End"))
                                {
                                    _endLengthen = autoFormulaManager.LB_End();
                                }
                            }
                        }

                        if (BeamCreator.IsStudForFormulas(beam))
                        {

                            if (GLOBAL_STATE.IsWoodTool())
                            {
                                // The stud manager receives the frame before the width, the
                                // reverse of the plate manager's argument order.
                                WoodStudAutoFormulaManager autoFormulaManager = new WoodStudAutoFormulaManager(frame, frame?.GetCurrentLayerWidth());
                                autoFormulaManager.FillParameters(beam);
                                _startLengthen = autoFormulaManager.Caclulated_Start_Extension();
                                _endLengthen = autoFormulaManager.Caclulated_End_Extension();
                            }
                            else
                            {
                                AutoFormulaManager autoFormulaManager = new AutoFormulaManager();
                                autoFormulaManager.FillPlate(beam);

                                if (!beam.HasParameter("LB_Start"))
                                {
                                    _startLengthen = autoFormulaManager.Stud_LB_Start();
                                }

                                if (!beam.HasParameter("LB_End"))
                                {
                                    _endLengthen = autoFormulaManager.Stud_LB_End();
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        public double GetEndLengthen()
        {
            return _endLengthen;
        }

        public double GetStartLengthen()
        {
            return _startLengthen;
        }
    }
}
