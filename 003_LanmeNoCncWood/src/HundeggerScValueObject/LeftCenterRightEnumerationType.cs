namespace HundeggerScValueObject {

    /// <summary>Where a length or width is measured from: the left end, the centre or the right end.</summary>
    [System.SerializableAttribute()]
    public enum LeftCenterRightEnumerationType {

        Left,

        Center,

        Right,
    }
}
