/*
 * Tags a marking as Beam or Dummy, with Beam as the zero default.
 */
namespace LanmeNo.GeometryAnalyzer.Models;

public enum MarkingInfoType
{
    Beam = 0,
    Dummy = 1
}
