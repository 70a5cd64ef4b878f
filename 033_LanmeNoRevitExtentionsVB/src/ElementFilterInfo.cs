using System.Linq;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>
    /// The values an element must have to pass a filter. A property left null (or an id left at
    /// int.MinValue) doesn't filter; the empty value is written as ElementFilter.emptyDataString.
    /// Two filters with the same values are equal, so a list of them can be made distinct.
    /// </summary>
    public class ElementFilterInfo
    {
        public string Id { get; set; }
        public int CategoryId { get; set; } = int.MinValue;
        public int HostCategoryId { get; set; } = int.MinValue;
        public string Document { get; set; }
        public string Category { get; set; }
        public string Department { get; set; }
        public string Family { get; set; }
        public string Type { get; set; }
        public string SpaceName { get; set; }
        public string SpaceNumber { get; set; }
        public string Level { get; set; }
        public string Phase { get; set; }
        public string RoomName { get; set; }
        public string RoomNumber { get; set; }
        public string ZoneName { get; set; }
        public string Functionality { get; set; }
        public string HostFamily { get; set; }
        public string HostType { get; set; }
        public string Mark { get; set; }
        public string SystemType { get; set; }
        public string SystemName { get; set; }
        public string LevelSection { get; set; }
        public string HostID { get; set; }
        public string HostMark { get; set; }
        public string BID_Keynote { get; set; }
        public string BID_Phase { get; set; }

        public ElementFilterInfo Clone()
        {
            return (ElementFilterInfo)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            return obj is ElementFilterInfo other && GetType().GetProperties().All(p => Equals(p.GetValue(this), p.GetValue(other)));
        }

        public override int GetHashCode()
        {
            return GetType().GetProperties().Aggregate(17, (hash, p) => hash * 31 + (p.GetValue(this)?.GetHashCode() ?? 0));
        }
    }
}
