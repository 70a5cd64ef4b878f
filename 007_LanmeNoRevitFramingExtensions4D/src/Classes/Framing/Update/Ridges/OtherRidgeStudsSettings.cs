/*
 * Ridge options shared by all ridge blocks of a frame: whether the top plates run connected over
 * the ridge studs, leaving no gap between them.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class OtherRidgeStudsSettings
    {
        public bool TopPlatesConnected { get; set; }
    }
}
