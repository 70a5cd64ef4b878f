/*
 * Lists the machining commands a CNC member can carry. NONE comes first, so an unset CncCommand
 * means no command; the letter members (A, V, K, P) are written out by name as log command codes.
 */
namespace LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public enum CncCommand
    {
        NONE,
        Dimple,
        Swage,
        Lip_Cut,
        Notch,
        End_Truss,
        Straight_Cut,
        FIL,
        USER_DEFINED__2,
        A,
        V,
        K,
        P
    }
}
