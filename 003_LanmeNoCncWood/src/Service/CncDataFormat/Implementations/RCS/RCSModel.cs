/*
 * The Randek command file of one beam: its header (the part mark), the number of pieces to cut and
 * the command lines written one to a line as "name := value". Line 0 is the header and line 1 the
 * piece count (the format rewrites line 1 after pieces are counted); then the beam's length, width
 * and height, the start and end cut angles, a DrillCommand for each drilling, a MillCommand for
 * each other machining and the position markings. Lengths are millimetres, angles degrees.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.RCS
{
    /// <summary>
    /// Fills the command list of one beam from its parsed solids and cuts, for the caller to write
    /// out under FileName. FillCommands always starts a new Commands list, so calling it twice does
    /// not stack lines. Cuts are sorted by their distance from the start, and all end cuts are
    /// written before the drillings and millings, whatever their order along the beam. Every length
    /// passes through Mm, every angle through Deg, and every number through Text.
    /// </summary>
    public class RCSModel
    {
        private readonly IParsedBeamWithCuts _analyzedBeam;
        private readonly DocumentContainer _docH;

        public string FileName { get; set; } = "";

        public string fdtHeader { get; set; } = "";

        public int fdtNr_Of_Pieces_To_Cut { get; set; } = 1;

        public List<string> Commands { get; set; } = new List<string>();

        public RCSModel(IParsedBeamWithCuts analyzedBeam, DocumentContainer docH)
        {
            _analyzedBeam = analyzedBeam;
            _docH = docH;
        }

        /// <summary>
        /// When the parsed beam is missing or is not an IParsedElement, the header is still stored
        /// but Commands stays empty.
        /// </summary>
        public void FillCommands(string partMark, List<double>? positionMarkings)
        {
            Commands = new List<string>();
            fdtHeader = partMark ?? "";
            var beam = _analyzedBeam?.ParsedBeam as IParsedElement;
            if (beam == null)
                return;

            Commands.Add($"fdtHeader := {fdtHeader}");
            // Writes whatever the property holds at this moment, which is 1 unless the caller set
            // it before.
            Commands.Add($"fdtNr_Of_Pieces_To_Cut := {fdtNr_Of_Pieces_To_Cut}");
            var length = beam.L_by_Solids;
            Commands.Add($"fdtLength := {Text(Mm(length))}");
            Commands.Add($"fdtWidth := {Text(Mm(beam.W_by_Solids))}");
            Commands.Add($"fdtHeight := {Text(Mm(beam.H_by_Solids))}");

            // Null cuts are dropped, and a beam with no cut list gives an empty list, so the loops
            // below do nothing.
            var cuts = _analyzedBeam.Cuts?.Where(c => c != null).OrderBy(c => c.DistanceFromStart1).ToList() ?? new List<ICut>();
            foreach (var cut in cuts.OfType<MachineOperation>().Where(c => c.Type == CutType.Cut))
            {
                // The side is chosen by half the beam length: on a 3000 mm beam, a cut at 200 mm
                // is Left and one at 2900 mm is Right. Two cuts on the same half each write their
                // own lines under the same names.
                var side = cut.DistanceFromStart1 < length / 2 ? "Left" : "Right";
                Commands.Add($"fdt{side}CutAngle := {Text(Deg(cut.Angle))}");
                Commands.Add($"fdt{side}CutBevel := {Text(Deg(cut.Bevel))}");
            }

            foreach (var cut in cuts.OfType<MachineOperation>().Where(c => c.Type != CutType.Cut))
            {
                // Drillings are matched before the mill branch. The left length is the centre
                // minus the radius: a centre at 500 mm with a radius of 10 mm gives 490 mm.
                if (cut is DrillCut drill)
                {
                    var drillCommand = new DrillCommand
                    {
                        fdtDrillCenterline = Mm(drill.DistanceFromStart1),
                        fdtLeftDrillLength = Mm(drill.DistanceFromStart1 - drill.Radius),
                        fdtDrillDiameter = Mm(drill.Diameter),
                    };
                    Commands.Add($"fdtLeftDrillLength := {Text(drillCommand.fdtLeftDrillLength)}");
                    Commands.Add($"fdtDrillCenterline := {Text(drillCommand.fdtDrillCenterline)}");
                    Commands.Add($"fdtDrillDiameter := {Text(drillCommand.fdtDrillDiameter)}");
                    continue;
                }

                // On a 3000 mm beam, a cut starting at 1000 mm and 200 mm long gives 1000 left,
                // 1800 right and a 1100 centreline. Each value is rounded only after it is worked
                // out in internal units.
                var millCommand = new MillCommand
                {
                    fdtLeftMillLength = Mm(cut.DistanceFromStart1),
                    fdtMillLength = Mm(cut.CutLenght),
                    fdtRightMillLength = Mm(length - cut.DistanceFromStart1 - cut.CutLenght),
                    fdtMillDepth = Mm(cut.CutDepth),
                    fdtMillAngle = Deg(cut.Angle),
                    fdtMillCenterline = Mm(cut.DistanceFromStart1 + cut.CutLenght / 2),
                };
                Commands.Add($"fdtLeftMillLength := {Text(millCommand.fdtLeftMillLength)}");
                Commands.Add($"fdtMillLength := {Text(millCommand.fdtMillLength)}");
                Commands.Add($"fdtRightMillLength := {Text(millCommand.fdtRightMillLength)}");
                Commands.Add($"fdtMillDepth := {Text(millCommand.fdtMillDepth)}");
                Commands.Add($"fdtMillAngle := {Text(millCommand.fdtMillAngle)}");
                Commands.Add($"fdtMillCenterline := {Text(millCommand.fdtMillCenterline)}");
            }

            // A null marking list adds no lines.
            positionMarkings?.ForEach(m => Commands.Add($"fdtMarking := {Text(Mm(m))}"));
        }

        /// <summary>
        /// Converts from Revit internal units and keeps one decimal.
        /// </summary>
        private static double Mm(double apiLength) => Math.Round(apiLength.ConvertFromInternalUnitsToMillimeters(), 1);

        /// <summary>
        /// For example, π/4 radians gives 45; the result keeps two decimals.
        /// </summary>
        private static double Deg(double radians) => Math.Round(radians * 180 / Math.PI, 2);

        /// <summary>
        /// The invariant culture always writes a point as the decimal separator, whatever the
        /// machine's culture is.
        /// </summary>
        private static string Text(double value) => value.ToString(CultureInfo.InvariantCulture);
    }
}
