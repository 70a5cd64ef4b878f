namespace HundeggerScValueObject {
    
    [System.SerializableAttribute()]
    public enum RotationEnumerationType {
    }
}
