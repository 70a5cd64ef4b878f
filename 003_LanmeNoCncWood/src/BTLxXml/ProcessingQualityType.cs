/*
 * Processing quality of the project; automatic is the default 0.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum ProcessingQualityType {
        
        automatic,
        
        fast,
        
        visible,
        
        auto,
        
        precision,
    }
}
