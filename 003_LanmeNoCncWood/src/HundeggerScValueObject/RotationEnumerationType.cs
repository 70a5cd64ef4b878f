namespace HundeggerScValueObject {
    
    /// <summary>Direction of a contour arc, with the members of the BVX2 schema's ContourArcDirection.</summary>
    [System.SerializableAttribute()]
    public enum RotationEnumerationType {

        CW,

        CCW,
    }
}
