/*
 * Edge position values, written to the XML by member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum EdgePositionType {
        
        refedge,
    }
}
