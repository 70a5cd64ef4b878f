namespace HundeggerScValueObject {
    
    /// <summary>Edge a dimension offset is measured from, with the members of ReferenceEdgeEnumerationType.</summary>
    [System.SerializableAttribute()]
    public enum DimOffsetReferenceEnumerationType {

        Qmin,

        Qmax,
    }
}
