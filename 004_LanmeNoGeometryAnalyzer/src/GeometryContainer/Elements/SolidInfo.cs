/*
 * What the plotting geometry model knows of an element's solid: its body measures.
 */
namespace LanmeNo.GeometryAnalyzer.GeometryContainer.Elements;

public class SolidInfo
{
    public BodyParams BodyParams { get; }

    public SolidInfo(BodyParams bodyParams)
    {
        BodyParams = bodyParams;
    }
}
