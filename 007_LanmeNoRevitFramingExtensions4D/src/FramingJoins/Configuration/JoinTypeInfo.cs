/*
 * Which side stud offset and blocking settings a join's end layout uses, as read by the join view
 * models to show or hide their rule parameters. IsVJoin is set by the V join view model itself.
 * Written from its callers.
 */
namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    public class JoinTypeInfo
    {
        public bool IsDistance { get; set; }

        public bool IsDistanceSecond { get; set; }

        public bool IsBlocking { get; set; }

        public bool IsBlockingLength { get; set; }

        public bool IsBlockingOffset { get; set; }

        public bool IsVJoin { get; set; }
    }
}
