namespace BTLxXml {
    // What the layer export keeps beside the schema's CompositeLayerType (BTL_Connect_v11.cs): the layer's reference
    // position, which its layer reference and user reference planes are measured from, and the layer's own counter of
    // user reference plane IDs
    public partial class CompositeLayerType {
        private uint _userReferenceUid;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public CoordinateType PositionForReference { get; set; }

        /// <summary>
        /// The next ID of a user reference plane of this layer (1, 2, ...).
        /// </summary>
        public uint AddUserReferenceUid() {
            _userReferenceUid++;
            return _userReferenceUid;
        }
    }
}
