namespace HundeggerScValueObject {

    /// <summary>Symbol a layout line is drawn with.</summary>
    [System.SerializableAttribute()]
    public enum LayoutTypeEnumeration {

        X,

        Arrow,
    }
}
