/*
 * Step shape values; the @ lets the keyword double serve as a member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum StepShapeType {
        
        @double,
    }
}
