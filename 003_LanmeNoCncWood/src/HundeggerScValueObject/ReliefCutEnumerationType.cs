namespace HundeggerScValueObject {

    /// <summary>Whether a sloping birdsmouth gets a relief cut.</summary>
    [System.SerializableAttribute()]
    public enum ReliefCutEnumerationType {

        No,
    }
}
