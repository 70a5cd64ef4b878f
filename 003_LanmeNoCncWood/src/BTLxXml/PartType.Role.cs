namespace BTLxXml {
    // The part's role in the frame (stud, nailing plane, trimming plane ...), kept beside the schema's PartType for the
    // exports that pick parts by it; not written to the file
    public partial class PartType {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.CncWood.ComponentType MemberRole { get; set; }

        /// <summary>
        /// True for a part that only carries processings for a plane of the frame (a nailing, trimming or
        /// optimization plane) rather than a member.
        /// </summary>
        public bool IsProcessingPlane() {
            return MemberRole == LanmeNo.CncWood.ComponentType.NailingPlane
                || MemberRole == LanmeNo.CncWood.ComponentType.TrimmingPlane
                || MemberRole == LanmeNo.CncWood.ComponentType.Mob2OptimizationPlane;
        }
    }
}
