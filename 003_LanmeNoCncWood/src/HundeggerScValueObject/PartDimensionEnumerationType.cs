namespace HundeggerScValueObject {

    /// <summary>Cross-section of a part.</summary>
    [System.SerializableAttribute()]
    public enum PartDimensionEnumerationType {

        Rectangular,

        IBeam,
    }
}
