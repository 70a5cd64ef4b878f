namespace HundeggerScValueObject {

    /// <summary>Direction a text output is written in.</summary>
    [System.SerializableAttribute()]
    public enum TextDirectionEnumerationType {

        Normal,
    }
}
