namespace HundeggerScValueObject {

    /// <summary>Where a text output sits across the reference side.</summary>
    [System.SerializableAttribute()]
    public enum TextPlacementEnumerationType {

        Top,

        Center,

        Bottom,
    }
}
