/*
 * A beam's length as IBeam.GetLength gives it; PilotNumber is the length in feet.
 */
namespace LanmeNo.GeometryAnalyzer.BIM.Beams;

public class LengthValue
{
    public double PilotNumber { get; }

    public LengthValue(double pilotNumber)
    {
        PilotNumber = pilotNumber;
    }
}
