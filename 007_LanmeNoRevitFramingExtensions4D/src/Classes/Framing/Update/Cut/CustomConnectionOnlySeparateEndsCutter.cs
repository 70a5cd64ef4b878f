/*
 * Cuts custom-connection members whose two ends get separate cuts and never a middle cut. It
 * records the CNC inverse flag for each cut end, passing the cut type through
 * BridgingCutTypeUtils.FlipCutType first when the members are vertical.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class CustomConnectionOnlySeparateEndsCutter : CustomConnectionDoubleCutSettingsCutterWithSplitBeams
    {
        private readonly bool _isVertical;

        /// <summary>
        /// The two trailing true arguments are fixed for this cutter; every other argument goes to
        /// the base unchanged.
        /// </summary>
        public CustomConnectionOnlySeparateEndsCutter(bool isVertical, TotalFrame frame, Document doc, CustomConnectionBase customConnection, List<FramingBeam> framingBeams, List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut, List<FamilyInstance> elementsCuttingNoggingsWithVoid = null) : base(frame, doc, customConnection, framingBeams, customConnectionBeams, beamsToCut, elementsCuttingNoggingsWithVoid, true, true)
        {
            _isVertical = isVertical;
        }

        protected override bool AllowToCutWithMiddle()
        {
            return false;
        }

        /// <summary>
        /// For vertical members the flag written follows the flipped cut type rather than the one
        /// given. OnNoggingEndsCut then writes it only under the steel tool with separate end cuts
        /// allowed.
        /// </summary>
        protected override void SetCncInverse(FamilyInstance beam, BridgingCutType cutType, EndPointType cutEndPoint)
        {
            if (_isVertical)
            {
                cutType = BridgingCutTypeUtils.FlipCutType(cutType);
            }

            _cncInverseCommands.OnNoggingEndsCut(beam, cutType, cutEndPoint);
        }
    }
}
