namespace HundeggerScValueObject {
    
    [System.SerializableAttribute()]
    public enum DimOffsetReferenceEnumerationType {
    }
}
