/*
 * The "no cut" a parser hands back when it found nothing: one EmptyCut, or an empty list.
 */
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class EmptyCut : MachineOperation
{
    public static ICut Create() => new EmptyCut();

    public static List<ICut> EmptyList() => new List<ICut>();
}
