/*
 * Runs as a Revit dynamic updater when elements are added, and repairs the frame data of any newly
 * added framed hosts. When structural framing is added along with a host, as in a copy, the added
 * elements go to FrameCopyMapper to retarget identities. When a host arrives without framing, its
 * frame entity is deleted instead. The static AllowExecution flag lets other code suspend the
 * updater.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame;

public class FrameCopyTriggerUpdater : IUpdater
{
    #region Data Members

    /// <summary>
    /// This flag is static and shared by all instances; while it is false, Execute returns at once.
    /// </summary>
    public static bool AllowExecution = true;
    private readonly UpdaterId _updaterId;

    #endregion

    public FrameCopyTriggerUpdater(AddInId addinId)
    {
        _updaterId = new UpdaterId(addinId, new Guid("6E36855D-6DB7-47E7-9D7C-2093DD3F9ECF"));
    }

    public string GetAdditionalInformation()
    {
        return "PELRELIA Framing Updater. Monitors and fixes copies of framed elements.";
    }

    public ChangePriority GetChangePriority()
    {
        return ChangePriority.Walls;
    }

    public UpdaterId GetUpdaterId()
    {
        return _updaterId;
    }

    public string GetUpdaterName()
    {
        return "PELRELIA Framing Updater";
    }

    /// <summary>
    /// Registers the updater once per id as an optional updater. It triggers on the addition of any
    /// element, since the filter excludes only the invalid id, and on changes to the parameter with
    /// id -1002000.
    /// </summary>
    public static void RegisterUpdater(AddInId addInId)
    {
        IUpdater updater = new FrameCopyTriggerUpdater(addInId);

        // Register the updater.
        if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
        {
            UpdaterRegistry.RegisterUpdater(updater, true);

            var elemFilter = new ExclusionFilter(new List<ElementId> { ElementId.InvalidElementId });
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(),
                elemFilter,
                Element.GetChangeTypeElementAddition());

            ElementId paramId = ElementIdWrapper.Create(-1002000L);
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(),
                elemFilter,
                Element.GetChangeTypeParameter(paramId));
        }
    }

    public static void UnregisterUpdater(AddInId addInId)
    {
        IUpdater updater = new FrameCopyTriggerUpdater(addInId);
        if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
        {
            UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
        }
    }

    public void Execute(UpdaterData data)
    {
        try
        {
            if (!AllowExecution)
            {
                return;
            }

            var doc = data.GetDocument();

            var addDeletedElements = GetAddedElements(data, doc);
            // These are the framed hosts among the added elements. The same added elements serve
            // as the candidate beams below.
            var frameHostsToFix = addDeletedElements.GetFrameHostFromElements(true);

            bool addFrameHosts = frameHostsToFix.Any();
            // Null elements and elements without a category count as non-framing.
            var framingAdded = addDeletedElements.Any(x => x?.Category != null && x.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming);

            if (addFrameHosts)
            {
                if (framingAdded)
                {
                    foreach (HostObject host in frameHostsToFix)
                    {
                        FrameCopyMapper.FixFramesInSelectedFrameHost(new FramingHost(host), addDeletedElements);
                    }
                }
                else
                {
                    // With no framing added, each new host's frame entity is deleted instead of
                    // remapped.
                    foreach (HostObject host in frameHostsToFix)
                    {
                        TotalFrameUtils.DeleteEntity(new FramingHost(host));
                    }
                }

            }



        }
        catch (Exception ex)
        {
            // Failures are only traced, so the transaction that triggered the updater still goes
            // ahead.
            System.Diagnostics.Trace.WriteLine($"{GetUpdaterName()}: failed to update framing of added hosts. {ex}");
        }
    }

    private static List<Element> GetAddedElements(UpdaterData data, Document doc)
    {
        var res = new List<Element>();
        var ids = data.GetAddedElementIds();
        foreach (var elementId in ids)
        {
            res.Add(CollectorUtils.GetElement(doc, elementId));
        }
        return res;
    }
}
