namespace HundeggerScValueObject {

    /// <summary>Edge of the reference side a layout line is measured from.</summary>
    [System.SerializableAttribute()]
    public enum ReferenceEdgeEnumerationType {

        Qmin,

        Qmax,
    }
}
