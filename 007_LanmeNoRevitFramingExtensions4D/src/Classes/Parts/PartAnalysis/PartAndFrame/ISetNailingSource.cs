/*
 * First step of the builder of a part's nailing sources: the framing members to nail to.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public interface ISetNailingSource : ISetSource<IEnumerable<FamilyInstance>, ISetDirectionFromFrameToSheathing>
    {
    }
}
