/*
 * Orientation values, start or end, written by member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum OrientationType {
        
        start,
        
        end,
    }
}
