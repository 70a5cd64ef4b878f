namespace BTLxXml {
    // The role a component was exported as (plate, stud, nailing plane, ...), set by the part providers; not written to the file.
    public partial class ComponentType {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.CncWood.ComponentType MemberRole { get; set; }

        // A processing plane is a part made only to carry a layer's nailing, trimming or optimization outline, not a member.
        public bool IsProcessingPlane() {
            return MemberRole == LanmeNo.CncWood.ComponentType.NailingPlane
                || MemberRole == LanmeNo.CncWood.ComponentType.TrimmingPlane
                || MemberRole == LanmeNo.CncWood.ComponentType.Mob2OptimizationPlane;
        }

        // A processing plane carries its own outline, so it is never merged with a like part into one part with a count.
        public bool IsInvalidForAggregation() {
            return IsProcessingPlane();
        }
    }
}
