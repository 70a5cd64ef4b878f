/*
 * Yes/no flag written by member name, as in a contour segment's Process attribute; an unset flag
 * is no, the default 0.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum BooleanType {
        
        no,
        
        yes,
    }
}
