/*
 * Explicitly numbered kinds of insert, from Window 0 to ProfileOpening 9.
 */
namespace LanmeNo.GeometryAnalyzer.DataClasses;

public enum InsertCategory {
    Window = 0,
    Door = 1,
    Generic = 2,
    Opening = 3,
    Mixed = 4,
    System = 5,
    Other = 6,
    Undifiend = 7,
    Dependent = 8,
    ProfileOpening = 9
}
