using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the openings (hosted inserts and opening elements) of host objects; only of framed hosts when
///     asked, and without the openings joined into a joined opening when those are not allowed.
/// </summary>
public class OpeningSelectionFilter : ISelectionFilter
{
    private readonly bool _onlyFromFramedHosts;

    public OpeningSelectionFilter(bool onlyFromFramedHosts, bool allowJoinedOpenings = true)
    {
        _onlyFromFramedHosts = onlyFromFramedHosts;
        DontAllowJoinedOpenings = !allowJoinedOpenings;
    }

    public bool DontAllowJoinedOpenings { get; set; }

    public bool AllowElement(Element elem)
    {
        try
        {
            var host = elem switch
            {
                FamilyInstance instance => instance.Host,
                Opening opening => opening.Host,
                _ => null
            };

            if (host is not HostObject) return false;

            if (_onlyFromFramedHosts && !TotalFrameUtils.HasFrameInfo(host)) return false;

            if (DontAllowJoinedOpenings)
            {
                var frame = TotalFrameUtils.GetMainFrame(new FramingHost(host));
                if (frame?.FrameOpenings != null && frame.FrameOpenings.Any(x =>
                        x.IsJoinedOpening() && x.JoinedOpening.FindFrameOpening(elem.UniqueId) != null))
                    return false;
            }

            return true;
        }
        catch
        {
        }

        return false;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }
}
