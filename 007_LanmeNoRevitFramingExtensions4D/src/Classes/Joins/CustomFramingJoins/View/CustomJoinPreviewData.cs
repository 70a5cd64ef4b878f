/*
 * What a custom join drawing is made for: the identity (member kind, draw direction, opening and
 * frame type) of the join being previewed. Written from its callers.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View
{
    public class CustomJoinPreviewData
    {
        public CustomJoinPreviewData(CustomJoinTypeIdentity identity)
        {
            Identity = identity;
        }

        public CustomJoinTypeIdentity Identity { get; }
    }
}
