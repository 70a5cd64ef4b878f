/*
 * Left or Right radius correction, written by member name.
 */
namespace HundeggerScValueObject {
    
    [System.SerializableAttribute()]
    public enum RadiusCorrectionEnumerationType {
        
        Left,
        
        Right,
    }
}
