using System;

/*
 * Marks a class as a point of use of one of the add-in's utilities, for the usage statistics: the
 * utility's number, when the point was marked, and the point's own id. Written from its callers
 * ([UtilityPointInfo(149, "06.07.2021 14:35", "45A9553D-...")] on the updaters and failure handlers).
 */
namespace LanmeNo.Statistic
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class UtilityPointInfoAttribute : Attribute
    {
        public UtilityPointInfoAttribute(int utilityId, string markedAt, string pointId)
        {
            UtilityId = utilityId;
            MarkedAt = markedAt;
            PointId = new Guid(pointId);
        }

        public int UtilityId { get; }

        public string MarkedAt { get; }

        public Guid PointId { get; }
    }
}
