namespace HundeggerScValueObject {

    /// <summary>Corner shape of a mortise or tenon.</summary>
    [System.SerializableAttribute()]
    public enum CornerEnumerationType {

        Square,

        Round,

        Radius,
    }
}
