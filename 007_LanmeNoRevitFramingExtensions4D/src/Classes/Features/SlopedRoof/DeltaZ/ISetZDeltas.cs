/*
 * Single-method contract for objects that set their own Z deltas.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ
{
    public interface ISetZDeltas
    {
        void SetZDeltas();
    }
}
