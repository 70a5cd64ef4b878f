/*
 * One thing joined to a beam's end (an IBeam where a beam is joined).
 */
namespace LanmeNo.GeometryAnalyzer.BIM.Beams;

public class PlusInfo
{
    public object PlusObject { get; }

    public PlusInfo(object plusObject)
    {
        PlusObject = plusObject;
    }
}
