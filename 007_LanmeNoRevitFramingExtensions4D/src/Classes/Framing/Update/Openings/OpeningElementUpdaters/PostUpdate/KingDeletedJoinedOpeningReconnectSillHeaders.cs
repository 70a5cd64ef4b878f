/*
 * Reconnects headers, sills and top support headers of a joined opening after king studs on one
 * side were deleted. It reuses the base reconnection and only overrides where the beams come from:
 * the side's trimmer and king beams ordered from inside the opening outward, and the header, top
 * support or sill beams of the joined opening chosen by stud type.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;

public class KingDeletedJoinedOpeningReconnectSillHeaders : KingDeletedReconnectSillHeaders
{
    private readonly JoinedFrameOpening _jOpening;
    private readonly Document _doc;
    private readonly FrameVectorBase _fv;

    /// <summary>
    /// The base gets no single opening; the overrides below supply the beams from the joined
    /// opening instead.
    /// </summary>
    public KingDeletedJoinedOpeningReconnectSillHeaders(JoinedFrameOpening jOpening, Document doc, FrameVectorBase fv) : base(null, doc, fv)
    {
        _jOpening = jOpening;
        _doc = doc;
        _fv = fv;
    }

    protected override List<FamilyInstance> GetBeamsFromOpeningToOutsideOnSide(FrameSide side)
    {
        return _jOpening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(_doc, side, false);
    }
    
    protected override List<FamilyInstance> GetBeams(StudType studType)
    {
        if (studType == StudType.HeaderStud)
        {
            return _jOpening.GetHeaderBeams(_doc, false);
        }
        else if (studType == StudType.TopSupportHeaderStud)
        {
            return _jOpening.GetTopSupportHeaderBeams(_doc, false);
        }
        else if (studType == StudType.SillStud)
        {
            return _jOpening.GetSillBeams(_doc, false);
        }

        // Any other stud type yields an empty list rather than null.
        return new List<FamilyInstance>();
    }
}
