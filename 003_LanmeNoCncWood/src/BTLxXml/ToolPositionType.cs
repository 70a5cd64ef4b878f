/*
 * Tool position, left or right, written by member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum ToolPositionType {
        
        left,
        
        right,
    }
}
