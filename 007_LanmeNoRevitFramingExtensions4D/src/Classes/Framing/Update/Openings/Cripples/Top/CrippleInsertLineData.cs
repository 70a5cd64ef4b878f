/*
 * Carries what is needed to place one cripple stud over an opening: its insert line, the flange
 * size at each end, the UIDs of the segment it sits on and the one it runs to, and the elements it
 * meets at its start and end.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top {
  public class CrippleInsertLineData : IInsertLineData{
    public Line InsertLine { get; set; }
    public bool ElementIsMovedWhenIntersectsWithOtherElement { get; set; }
    public double BottomFlange;
    public double TopFlange;
    public string TopUID;
    public string BottomUID;
    public PointAndElement TopIntersectCustom;
    public PointAndElement BottomIntersectCustom;
    public PointAndElement JoinsOnStart;
    public PointAndElement JoinsOnEnd;
    public bool DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;
    public CrippleInsertLineData() { }
    public CrippleInsertLineData(Line insertLine, double bottomFlange, double topFlange, PointAndElement topIntersectCustom,  PointAndElement joinsOnStart) {
      InsertLine = insertLine;
      BottomFlange = bottomFlange;
      TopFlange = topFlange;
      TopIntersectCustom = topIntersectCustom;
      JoinsOnStart = joinsOnStart;
    }
    /// <summary>
    /// Copies only the insert line, both flanges, TopIntersectCustom and JoinsOnStart. The UIDs,
    /// BottomIntersectCustom, JoinsOnEnd and the protection-box flag keep their defaults;
    /// Transform copies them, and the move flag, onto its result itself.
    /// </summary>
    public CrippleInsertLineData(CrippleInsertLineData data) : this(data.InsertLine, data.BottomFlange, data.TopFlange, data.TopIntersectCustom, data.JoinsOnStart) { }
    public IInsertLineData Transform(Transform t) {
      return new CrippleInsertLineData(this) {
        ElementIsMovedWhenIntersectsWithOtherElement = ElementIsMovedWhenIntersectsWithOtherElement,
        TopUID = TopUID,
        BottomUID = BottomUID,
        BottomIntersectCustom = BottomIntersectCustom,
        JoinsOnEnd = JoinsOnEnd,
        DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes,
        InsertLine = InsertLine.CreateTransformed(t) as Line   
      };
    }
  }
}
