// Stands in for Revit's Autodesk.Revit.DB.HostObjectUtils. The stand-in computes no faces: each answer is the references set for the host (none unless set).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public static class HostObjectUtils
    {
        private static readonly ConditionalWeakTable<HostObject, Dictionary<string, IList<Reference>>> Faces = new ConditionalWeakTable<HostObject, Dictionary<string, IList<Reference>>>();

        /// <summary>Stand-in only: sets the face references answered for the host ("Top", "Bottom", "Exterior", "Interior").</summary>
        public static void SetFaces(HostObject host, string side, IList<Reference> references) => Faces.GetOrCreateValue(host)[side] = references;

        public static IList<Reference> GetTopFaces(HostObject hostObject) => Get(hostObject, "Top");

        public static IList<Reference> GetBottomFaces(HostObject hostObject) => Get(hostObject, "Bottom");

        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType side) => Get(hostObject, side.ToString());

        private static IList<Reference> Get(HostObject host, string side) =>
            Faces.TryGetValue(host, out Dictionary<string, IList<Reference>> faces) && faces.TryGetValue(side, out IList<Reference> refs) ? new List<Reference>(refs) : new List<Reference>();
    }
}
