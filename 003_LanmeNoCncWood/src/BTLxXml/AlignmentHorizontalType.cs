/*
 * Horizontal alignment for XML serialization; left is the only value.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum AlignmentHorizontalType {
        
        left,
    }
}
