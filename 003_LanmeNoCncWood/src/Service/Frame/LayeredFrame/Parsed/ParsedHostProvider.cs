/*
 * Creates the parsed host for the saw type read from Core.SawType. Every supported type gets the
 * same bare ParsedHost that holds only the document container, and any other type throws. The
 * caller must fill in Frame, bounding planes, vectors and layers afterwards.
 */
using System;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public class ParsedHostProvider : IParsedHostProvider
    {
        public IParsedHost Provide(DocumentContainer docH)
        {
            // The type comes from Core rather than from docH, so the same container can give a
            // host or an exception depending on the current saw type.
            switch (Core.SawType)
            {
                case CncType.Roof:
                    return new ParsedHost { DocH = docH };
                case CncType.Wall1:
                case CncType.BearingWall:
                    return new ParsedHost { DocH = docH };
                case CncType.SingleFloorDesc:
                    return new ParsedHost { DocH = docH };
                case CncType.Gable:
                case CncType.Dome:
                    return new ParsedHost { DocH = docH };
                case CncType.Trusses3D:
                    return new ParsedHost { DocH = docH };
                case CncType.Wall2:
                    return new ParsedHost { DocH = docH };
                case CncType.Partition:
                    return new ParsedHost { DocH = docH };
                case CncType.WallWithGird:
                    return new ParsedHost { DocH = docH };
                case CncType.Wall:
                case CncType.BearingWallCurtain:
                    return new ParsedHost { DocH = docH };
                case CncType.Stairs:
                // the saws CncFormatUtils writes for (Core.SawType holds one of them)
                case CncType.HundeggerSC1: case CncType.HundeggerBvx: case CncType.HundeggerBvx2: case CncType.Btlx: case CncType.HundeggerBTL: case CncType.HundeggerBTL2:
                case CncType.RandekRCS03: case CncType.WupSaw: case CncType.Cdt4: case CncType.EasyFrame: case CncType.LormeNixEHXSaw: case CncType.EasyFrameFullMachineData: case CncType.Spida:
                    return new ParsedHost { DocH = docH };
                // Any CncType value not listed throws NotImplementedException, so each saw type
                // needs its own case here.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
