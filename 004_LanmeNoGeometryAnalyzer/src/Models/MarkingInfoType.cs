/*
 * Tags a marking as Beam or Dummy, with Beam as the zero default.
 */
namespace LanmeNo.GeometryAnalyzer.Models;

public enum MarkingInfoType
{
    Beam = 0,
    Dummy = 1,
    Stud = 2,
    StudTopCutThrused = 3,
    PrintMemberPositions = 4
}
