/*
 * Records for each beam end whether a cut is reversed for CNC machining, and reads that back. The
 * three On handlers map a cut type to a flag and write it to the element's start parameter, end
 * parameter or both, but only under the steel tool with separate end cuts allowed. When the
 * instance was built for the inverse cut command, the same flag is also stored on the matching
 * FramingBeam of the frame. ElementIsInversedWithSeparateCommandDoNotAllowToCut reads those
 * FramingBeam settings. The static helpers turn an end index and a boolean into the enum types the
 * handlers take.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class FramingCutsCncInverseCommands
    {
        private readonly TotalFrame _frame;
        /// <summary>
        /// When true, flags go to the FramingBeam settings as well as to the element parameters.
        /// </summary>
        private readonly bool _isInverseCutCommand;

        public FramingCutsCncInverseCommands(TotalFrame frame, bool isInverseCutCommand = false)
        {
            _isInverseCutCommand = isInverseCutCommand;
            _frame = frame;
        }

        /// <summary>
        /// BridgingElementCutsOtherElements sets the flag to true, while
        /// OtherElementsCutsBridgingElement and None reset it to false. Any other cut type leaves
        /// the parameters as they are. OnStudEndsCut and OnOtherTypeOfElementCut below apply the
        /// same mapping.
        /// </summary>
        public void OnNoggingEndsCut(Element nogging, BridgingCutType cutTypeOnNoggingEnd, EndPointType cutEndPoint)
        {
            // Outside the steel tool, or with separate end cuts disabled, no parameter is touched.
            if (GLOBAL_STATE.IsSteelTool() && GLOBAL_SETTINGS.AllowSeparateCutsOnEnd)
            {
                switch (cutTypeOnNoggingEnd)
                {
                    case BridgingCutType.BridgingElementCutsOtherElements:
                        SetCncInverseParameters(nogging, cutEndPoint, true);
                        break;
                    case BridgingCutType.OtherElementsCutsBridgingElement:
                    case BridgingCutType.None:
                        SetCncInverseParameters(nogging, cutEndPoint, false);
                        break;
                }
            }
        }

        public void OnStudEndsCut(Element stud, BridgingCutType cutTypeOnStudEnd, EndPointType cutEndPoint)
        {
            if (GLOBAL_STATE.IsSteelTool() && GLOBAL_SETTINGS.AllowSeparateCutsOnEnd)
            {
                switch (cutTypeOnStudEnd)
                {
                    case BridgingCutType.BridgingElementCutsOtherElements:
                        SetCncInverseParameters(stud, cutEndPoint, true);
                        break;
                    case BridgingCutType.OtherElementsCutsBridgingElement:
                    case BridgingCutType.None:
                        SetCncInverseParameters(stud, cutEndPoint, false);
                        break;
                }
            }
        }

        public void OnOtherTypeOfElementCut(Element stud, BridgingCutType cutTypeOnStudEnd, EndPointType cutEndPoint)
        {
            if (GLOBAL_STATE.IsSteelTool() && GLOBAL_SETTINGS.AllowSeparateCutsOnEnd)
            {
                switch (cutTypeOnStudEnd)
                {
                    case BridgingCutType.BridgingElementCutsOtherElements:
                        SetCncInverseParameters(stud, cutEndPoint, true);
                        break;
                    case BridgingCutType.OtherElementsCutsBridgingElement:
                    case BridgingCutType.None:
                        SetCncInverseParameters(stud, cutEndPoint, false);
                        break;
                }
            }
        }

        /// <summary>
        /// Element parameters are always written; the FramingBeam setting is written only in
        /// inverse cut command mode.
        /// </summary>
        private void SetCncInverseParameters(Element nogging, EndPointType cutEndPoint, bool isInversed)
        {
            SetInversedParameters(nogging, cutEndPoint, isInversed);
            SetInnerInversedParameter(nogging, cutEndPoint, isInversed);
        }

        /// <summary>
        /// Both writes the same value to the start and end parameters; any other end value writes
        /// nothing.
        /// </summary>
        public static void SetInversedParameters(Element element, EndPointType cutEndPoint, bool isInversed)
        {
            switch (cutEndPoint)
            {
                case EndPointType.Start:
                    element.SetParameterValue(CncConnectionInverse.InverseStartConnection, isInversed);
                    break;
                case EndPointType.End:
                    element.SetParameterValue(CncConnectionInverse.InverseEndConnection, isInversed);
                    break;
                case EndPointType.Both:
                    element.SetParameterValue(CncConnectionInverse.InverseStartConnection, isInversed);
                    element.SetParameterValue(CncConnectionInverse.InverseEndConnection, isInversed);
                    break;
            }
        }

        /// <summary>
        /// Skipped when the element has no FramingBeam in the frame. Any exception is swallowed,
        /// and the element parameters already set stay in place.
        /// </summary>
        private void SetInnerInversedParameter(Element element, EndPointType cutEndPoint, bool isInversed)
        {
            try
            {
                if (_isInverseCutCommand)
                {
                    FramingBeam fBeam = GetFramingBeam(element);
                    if (fBeam != null)
                    {
                        switch (cutEndPoint)
                        {
                            case EndPointType.Start:
                                fBeam.SetSetting<bool>(CncConnectionInverse.InverseStartConnection, isInversed);

                                break;
                            case EndPointType.End:
                                fBeam.SetSetting<bool>(CncConnectionInverse.InverseEndConnection, isInversed);

                                break;
                            case EndPointType.Both:
                                fBeam.SetSetting<bool>(CncConnectionInverse.InverseStartConnection, isInversed);
                                fBeam.SetSetting<bool>(CncConnectionInverse.InverseEndConnection, isInversed);
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only 0 maps to Start; every other index, such as 1 or -1, maps to End.
        /// </summary>
        public static EndPointType GetEntPointType(int endPoint)
        {
            return endPoint == 0 ? EndPointType.Start : EndPointType.End;
        }

        /// <summary>
        /// For example, true gives BridgingElementCutsOtherElements, which the handlers above turn
        /// into a true flag.
        /// </summary>
        public static BridgingCutType GetCutType(bool elementEndPointCutsOtherElement)
        {
            return elementEndPointCutsOtherElement
                ? BridgingCutType.BridgingElementCutsOtherElements
                : BridgingCutType.OtherElementsCutsBridgingElement;
        }

        /// <summary>
        /// Reads the FramingBeam settings, not the element parameters, and returns true when
        /// GetSetting returns true for the key of the requested end; for Both, either end is
        /// enough. The out values are not read. A missing FramingBeam or any exception yields
        /// false.
        /// </summary>
        public bool ElementIsInversedWithSeparateCommandDoNotAllowToCut(Element beam, EndPointType cutEndPoint)
        {
            try
            {
                FramingBeam framingBeam = GetFramingBeam(beam);
                if (framingBeam != null)
                {
                    switch (cutEndPoint)
                    {
                        case EndPointType.Start:
                            if (framingBeam.GetSetting<bool>(CncConnectionInverse.InverseStartConnection,
                                out bool v) == true)
                            {
                                return true;
                            }

                            break;
                        case EndPointType.End:
                            if (framingBeam.GetSetting<bool>(CncConnectionInverse.InverseEndConnection,
                                out bool ve) == true)
                            {
                                return true;
                            }

                            break;
                        case EndPointType.Both:
                            if (framingBeam.GetSetting<bool>(CncConnectionInverse.InverseStartConnection,
                                out bool vs) == true)
                            {
                                return true;
                            }

                            if (framingBeam.GetSetting<bool>(CncConnectionInverse.InverseEndConnection,
                                out bool vs1) == true)
                            {
                                return true;
                            }

                            break;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Finds the vertical segment holding the beam by UniqueId, then looks the beam up in that
        /// segment's profile curve manager. A missing segment, curve or manager, or an exception,
        /// gives null.
        /// </summary>
        private FramingBeam GetFramingBeam(Element element)
        {
            try
            {
                VerticalFrameSegment segment = _frame.FindAnySegmentByBeamUid(element.UniqueId);
                if (segment != null)
                {
                    return segment?.ProfileCurve?.FramingBeamsMngr?.Find(element.UniqueId);
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
