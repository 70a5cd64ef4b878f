/*
 * Last step of the builder of a part's nailing sources: the vectors of the analysed frame.
 */
using System.Collections.Generic;
using LanmeNo.Common.Infrastructure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public interface ISetAnalyzedFrameVectors : ISetFrameVectors<IBuilder<IEnumerable<PartNailingSource>>>
    {
    }
}
