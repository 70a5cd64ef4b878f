/*
 * Holds the parameters of one machining step and renders it as a single semicolon-terminated text
 * line, with the keyword and field order set by OperationType. The same numeric properties are
 * reused with different meanings per operation type, so only the ToString switch decides which
 * ones are written for a given step. Most lines are built with invariant formatting, so decimals
 * keep a period on every locale. IsArcPPOperation separates an arc step from a straight one by a
 * nonzero R.
 */
using System;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class ComponentOperation
    {
        /// <summary>
        /// Selects the output format in ToString; a type with no case there produces an empty
        /// string.
        /// </summary>
        public ComponentOperationType OperationType;

        /// <summary>
        /// Feature for Arc PP operation  (type of PP operation)
        /// </summary>
        public WUPArcType ArcType;

        /// <summary>
        /// Written only by the SZ line, after lx.
        /// </summary>
        public double Lenght { get; set; }

        /// <summary>
        /// width for PP
        /// y for KN;
        /// </summary>
        public double lx { get; set; }
        public double ly { get; set; }

        /// <summary>
        /// feed for PP
        /// z for KN
        /// </summary>
        public double lz { get; set; }

        /// <summary>
        /// lx1 and ly1 give the second point for NR, NRYA and MPL lines, with lx and ly as the
        /// first point.
        /// </summary>
        public double lx1 { get; set; }
        public double ly1 { get; set; }
        public double lz1 { get; set; }

        /// <summary>
        /// depth for PP
        /// </summary>
        public double t { get; set; }
        /// <summary>
        /// Printed by KN, PSGRef, PAFRef, SG and MPL lines.
        /// </summary>
        public int ReferenceSide { get; set; }
        public double AlphaAngle { get; set; }
        public double TiltAngle { get; set; }
        public double RotationAngle { get; set; }
        /// <summary>
        /// N{} for txt
        /// </summary>
        public string Txt { get; set; }
        public int Index { get; set; }
        public int ControlIndex { get; set; }
        /// <summary>
        /// The default of 20 is written by NR, NRYA and NRSingle unless a caller assigns another
        /// value.
        /// </summary>
        private int _nailingToolIndex = 20;
        public int NailingToolIndex
        {
            get { return _nailingToolIndex; }
            set { _nailingToolIndex = value; }
        }
        public double Interval { get; set; }
        /// <summary>
        /// xb, ty and tz are printed together only by FRY and FRZ; tz alone also appears in BOX,
        /// BOY, BOZ, SG, MP and KB.
        /// </summary>
        public double xb { get; set; }
        public double ty { get; set; }
        public double tz { get; set; }
        /// <summary>
        /// Diametr for BO
        /// </summary>
        public double D { get; set; }
        public double R { get; set; }
        /// <summary>
        /// S starts at 1 and is printed only as the last SG field.
        /// </summary>
        public double S { get; set; } = 1;
        public ComponentOperation() { }

        public override string ToString()
        {
            // Example: OperationType SZ with lx 12.5 and Lenght 300 gives "SZ 12.5,300;".
            // Invariant formatting keeps 12.5 rather than 12,5 under a comma-decimal culture.
            switch (OperationType)
            {
                case ComponentOperationType.SZ:
                    {
                        return FormattableString.Invariant($"SZ {lx},{Lenght};");
                    }
                case ComponentOperationType.KN:
                    {
                        return FormattableString.Invariant($"KN {lx},{ReferenceSide},{Txt},{ly},{lz},{Index};");
                    }
                case ComponentOperationType.PP:
                    {
                        return FormattableString.Invariant($"PP {lx},{ly},{t},{ControlIndex},{TiltAngle},{lz};");
                    }
                case ComponentOperationType.PPXYDepth:
                    {
                        // Shares the PP keyword with the case above but writes only lx, ly and t.
                        return FormattableString.Invariant($"PP {lx},{ly},{t};");
                    }
                case ComponentOperationType.PSF:
                    {
                        return $"PSF;";
                    }
                case ComponentOperationType.PSG:
                    {
                        return $"PSG;";
                    }
                case ComponentOperationType.PSGRef:
                    {
                        // Plain interpolation is used here because only the int ReferenceSide is
                        // printed.
                        return $"PSG {ReferenceSide};";
                    }
                case ComponentOperationType.PAF:
                    {
                        return $"PAF;";
                    }
                case ComponentOperationType.PAFRef:
                    {
                        return $"PAF {ReferenceSide};";
                    }
                case ComponentOperationType.PML:
                    {
                        return $"PML;";
                    }
                case ComponentOperationType.NR:
                    {
                        return FormattableString.Invariant($"NR {lx},{ly},{lx1},{ly1},{Interval},{NailingToolIndex};");
                    }
                case ComponentOperationType.NRYA:
                    {
                        return FormattableString.Invariant($"NRYA {lx},{ly},{lx1},{ly1},{Interval},{NailingToolIndex},{lz},{t};");
                    }
                case ComponentOperationType.NRSingle:
                    {
                        // Writes lx,ly as both start and end with interval 0, so a single point is
                        // expressed in the NR line format.
                        return FormattableString.Invariant($"NR {lx},{ly},{lx},{ly},0,{NailingToolIndex};");
                    }
                case ComponentOperationType.FRY:
                    {
                        return FormattableString.Invariant($"FRY {lx},{xb},{ty},{tz};");
                    }
                case ComponentOperationType.FRZ:
                    {
                        return FormattableString.Invariant($"FRZ {lx},{xb},{ty},{tz};");
                    }
                // The Min variants print exactly like their base type, so the two cannot be told
                // apart in the text.
                case ComponentOperationType.BOX:
                case ComponentOperationType.BOXMin:
                    {
                        return FormattableString.Invariant($"BOX {lx},{ly},{D},{tz};");
                    }
                case ComponentOperationType.BOY:
                case ComponentOperationType.BOYMin:
                    {
                        return FormattableString.Invariant($"BOY {lx},{ly},{D},{tz};");
                    }
                case ComponentOperationType.BOZ:
                case ComponentOperationType.BOZMin:
                    {
                        return FormattableString.Invariant($"BOZ {lx},{ly},{D},{tz};");
                    }
                case ComponentOperationType.SG:
                    {
                        return FormattableString.Invariant($"SG {lx},{ly},{lz},{AlphaAngle},{TiltAngle},{tz},{ReferenceSide},{Index},{RotationAngle},{S};");
                    }

                case ComponentOperationType.MPL:
                    {
                        return FormattableString.Invariant($"MPL {lx},{ly},{lx1},{ly1},{ControlIndex},{ReferenceSide};");
                    }


                case ComponentOperationType.MP:
                    {
                        return FormattableString.Invariant($"MP {lx},{ly},{R},{tz},{ControlIndex},{lz};");
                    }


                case ComponentOperationType.KB:
                    {
                        // ArcType is written as its enum member name, not its numeric value.
                        return FormattableString.Invariant($"KB {lx},{ly},{R},{ArcType.ToString()},{tz},{ControlIndex},{TiltAngle},{lz};");
                    }


                default:
                    // Unhandled types yield an empty string rather than an exception.
                    return "";
            }
        }

        /// <summary>
        /// Check if it's PP operation with arc (radius>0)
        /// </summary>
        /// <returns></returns>
        public bool IsArcPPOperation()
        {
            // True whenever R is not IsDoubleEqual to 0.0; R is also printed by the MP and KB
            // lines.
            return !R.IsDoubleEqual(0.0);
        }



    }
}
