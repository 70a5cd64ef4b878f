namespace HundeggerScValueObject {

    /// <summary>Whether a profile contour starts with a concave arc.</summary>
    [System.SerializableAttribute()]
    public enum FirstArcEnumerationType {

        No,

        Yes,
    }
}
