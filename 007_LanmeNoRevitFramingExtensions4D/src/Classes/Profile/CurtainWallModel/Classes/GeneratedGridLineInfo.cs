/*
 * Holds a curtain grid line, the GridLinesObject named as its source and a list of MullionObject
 * entries. All three are plain settable properties, so callers fill them directly.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    public class GeneratedGridLineInfo
    {
        public GridLinesObject GeneratedFrom { get; set; }

        public List<MullionObject> GridLineMullions { get; set; }

        public CurtainGridLine GeneratedGridLine { get; set; }

        public GeneratedGridLineInfo() { }

        public GeneratedGridLineInfo(CurtainGridLine generatedLine, GridLinesObject generatedFrom,
            List<MullionObject> generatedFromMullion)
        {

        }
    }
}
