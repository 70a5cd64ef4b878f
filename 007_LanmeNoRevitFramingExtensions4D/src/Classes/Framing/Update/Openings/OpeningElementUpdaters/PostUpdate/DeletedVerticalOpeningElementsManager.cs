/*
 * Collects records of vertical elements removed around an opening and, once king studs are among
 * them, reconnects the horizontal members to what remains. Callers Add records and then call
 * FixHorizontalElements; the beam types to reconnect depend on the tool settings and on whether a
 * trimmer runs from the bottom frame to the top support header. The joined-opening subclass swaps
 * in its own opening and reconnector but keeps the same flow.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;

public class DeletedVerticalOpeningElementsManager : IDeletedVerticalOpeningElementsManager
{
    /// <summary>
    /// Computed in the constructor; protected so the joined subclass can overwrite the value the
    /// base computes for its null opening.
    /// </summary>
    protected bool _trimmersWithConnectToTopSupportExists;

    /// <summary>
    /// Filled only through Add; the order of records does not matter because they are grouped by
    /// side.
    /// </summary>
    protected readonly List<DeletedVerticalOpeningElementInfo> _deletedElements = new List<DeletedVerticalOpeningElementInfo>();
    protected readonly WallFramingManager _frameManager;
    
    private readonly FrameOpening _fOpening;

    public DeletedVerticalOpeningElementsManager(WallFramingManager frameManager, FrameOpening fOpening)
    {
        _frameManager = frameManager;
        _fOpening = fOpening;
        _trimmersWithConnectToTopSupportExists = TrimmersWithConnectToTopSupportExists(_fOpening);
    }
    
    public void Add(DeletedVerticalOpeningElementInfo item)
    {
        _deletedElements.Add(item);
    }

    /// <summary>
    /// Returns true only when there is at least one beam type to reconnect and at least one record
    /// is a king stud; then each side that appears in the records is reconnected once.
    /// </summary>
    public virtual bool FixHorizontalElements()
    {
        var beamTypesToReconnect = GetHorizontalBeamTypesToReconnect();
        if (beamTypesToReconnect.Any())
        {
            if (_deletedElements.Any(x => x.FrameElementType == StudType.KingStud))
            {
                var kingReconnector = new KingDeletedReconnectSillHeaders(_fOpening, _frameManager.FrameHost.Document, _frameManager.FrameHost.Fv);
                // Groups include all records, not only kings, so a side where only a trimmer was
                // deleted is still reconnected once any king is gone.
                var kingGroups = _deletedElements.GroupBy(x => x.FrameSide);
                foreach (var group in kingGroups)
                {
                    kingReconnector.Reconnect(group.Key, beamTypesToReconnect);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Header and sill are added together when standard headers are not connected to the internal
    /// king; top support headers are added when they are not connected, or when a
    /// bottom-frame-to-top-support trimmer exists. E.g. headers connected but top support not gives
    /// only TopSupportHeaderStud; both connected and no such trimmer gives an empty list.
    /// </summary>
    protected List<StudType> GetHorizontalBeamTypesToReconnect()
    {
        List<StudType> beamTypesToRebuild = new List<StudType>();
        if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(_frameManager.Frame.CommonWallFrameInfo.ToolsSettings,
                GLOBAL_SETTINGS.StandartHeaderStudType))
        {
            beamTypesToRebuild.Add(StudType.HeaderStud);
            beamTypesToRebuild.Add(StudType.SillStud);
        }

        if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(_frameManager.Frame.CommonWallFrameInfo.ToolsSettings,
                StudType.TopSupportHeaderStud) || _trimmersWithConnectToTopSupportExists)
        {
            beamTypesToRebuild.Add(StudType.TopSupportHeaderStud);
        }

        return beamTypesToRebuild;
    }

    /// <summary>
    /// A null opening, manager or trimmer type makes the comparison with true fail, so the result
    /// is false; an exception also gives false.
    /// </summary>
    private static bool TrimmersWithConnectToTopSupportExists(FrameOpening fOpening)
    {
        try
        {
            return
                fOpening?.TrimmerStudsManager?.CustomTrimmerType?.ContainsTrimmerPosition(
                       TrimmerType.BottomFrameToTopSupportHeader) ==
                   true;
        }
        catch
        {
        }

        return false;
    }
}

public class DeletedVerticalJoinedOpeningElementsManager : DeletedVerticalOpeningElementsManager
{
    private JoinedFrameOpening _jOpening;

    /// <summary>
    /// The base receives a null opening, so its flag comes out false and is recomputed here from
    /// the joined opening's left and right trimmer managers.
    /// </summary>
    public DeletedVerticalJoinedOpeningElementsManager(WallFramingManager frameManager, JoinedFrameOpening jOpening) :
        base(frameManager, null)
    {
        _jOpening = jOpening;
        _trimmersWithConnectToTopSupportExists = TrimmersWithConnectToTopSupportExists(_jOpening);
    }

    /// <summary>
    /// Same flow as the base, but with the joined-opening reconnector, which reads the headers,
    /// sills and studs of the joined opening.
    /// </summary>
    public override bool FixHorizontalElements()
    {
        var beamTypesToReconnect = GetHorizontalBeamTypesToReconnect();
        if (beamTypesToReconnect.Any())
        {
            if (_deletedElements.Any(x => x.FrameElementType == StudType.KingStud))
            {
                var kingReconnector = new KingDeletedJoinedOpeningReconnectSillHeaders(_jOpening, _frameManager.FrameHost.Document, _frameManager.FrameHost.Fv);
                var kingGroups = _deletedElements.GroupBy(x => x.FrameSide);
                foreach (var group in kingGroups)
                {
                    kingReconnector.Reconnect(group.Key, beamTypesToReconnect);
                }

                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// True when either side's trimmer type contains the bottom-frame-to-top-support position; a
    /// null side manager counts as not containing it.
    /// </summary>
    private static bool TrimmersWithConnectToTopSupportExists(JoinedFrameOpening jOpening)
    {
        try
        {
            return
                jOpening.LeftTrimmerManager?.CustomTrimmerType?.ContainsTrimmerPosition(
                       TrimmerType.BottomFrameToTopSupportHeader) ==
                   true ||
                jOpening.RightTrimmerManager?.CustomTrimmerType?.ContainsTrimmerPosition(
                       TrimmerType.BottomFrameToTopSupportHeader) ==
                   true;
        }
        catch
        {
        }

        return false;
    }
}
