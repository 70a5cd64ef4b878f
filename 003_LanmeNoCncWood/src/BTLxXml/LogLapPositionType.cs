/*
 * Position values of a log lap, written by member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum LogLapPositionType {
        
        symmetric,
    }
}
