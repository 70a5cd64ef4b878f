/*
 * Brings the cripple manager's left stud segments into line with the segments that a calculator
 * says are needed. Extra existing segments have their beams removed from the document and are
 * dropped. Missing ones are taken from the needed list. Every slot is then rebuilt from its needed
 * segment through CloneWithUID with the existing segment.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;

public class CrippleSegmentSyncWithNeeded
{
    private readonly CrippleStudManager _crippleStudManager;
    private readonly ICrippleSegmentsCalculator _calculator;
    private readonly Document _doc;

    public CrippleSegmentSyncWithNeeded(CrippleStudManager crippleStudManager, ICrippleSegmentsCalculator calculator, Document doc)
    {
        this._crippleStudManager = crippleStudManager;
        this._calculator = calculator;
        this._doc = doc;
    }
    public void Sync(CripplePlacementData placementData)
    {

        var needed = this._calculator.Calculate(placementData);

        var studSegments = this._crippleStudManager.GetLeftSegments();
        // For example, 5 existing and 3 needed removes the beams of segments 3 and 4 and keeps 3
        // segments. With 2 existing and 4 needed, needed[2] and needed[3] are appended.
        if (studSegments.Count > needed.Count)
        {
            studSegments.GetRange(needed.Count, studSegments.Count - needed.Count).ForEach(x =>
            {
                x.RemoveAllBeams(_doc);
            });

            studSegments.RemoveRange(needed.Count, studSegments.Count - needed.Count);
        }
        else if (studSegments.Count < needed.Count)
        {
            studSegments.AddRange(needed.GetRange(studSegments.Count, needed.Count - studSegments.Count));
        }

        for (int i = 0; i < studSegments.Count; i++)
        {
            studSegments[i] = needed[i].CloneWithUID(studSegments[i]);
        }



        // Assigned back so that the manager holds the synced list.
        this._crippleStudManager.LeftStuds.Segments = studSegments;
    }
}
