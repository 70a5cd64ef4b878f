/*
 * Which end of the part, written as Left or Right.
 */
namespace HundeggerScValueObject {
    
    [System.SerializableAttribute()]
    public enum PartEndEnumerationType {
        
        Left,
        
        Right,
    }
}
