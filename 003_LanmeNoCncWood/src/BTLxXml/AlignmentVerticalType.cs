/*
 * Vertical alignment for XML serialization; bottom is the only value.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum AlignmentVerticalType {
        
        bottom,
    }
}
