/*
 * Holds the line along which a plain stud is placed, plus whether it may be moved when it hits
 * another element. Transform returns a moved copy, so callers can shift the data from one frame
 * position to another.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top {
  public class StudInsertLineData : IInsertLineData {
    public Line InsertLine { get; set; }
    public bool ElementIsMovedWhenIntersectsWithOtherElement { get; set; }
    public StudInsertLineData(Line insertLine, bool elementIsMovedWhenIntersectsWithOtherElement = false) {
      InsertLine = insertLine;
      ElementIsMovedWhenIntersectsWithOtherElement = elementIsMovedWhenIntersectsWithOtherElement;
    }
    public IInsertLineData Transform(Transform t) {
      return new StudInsertLineData(InsertLine.CreateTransformed(t) as Line, ElementIsMovedWhenIntersectsWithOtherElement);
    }
  }
}
