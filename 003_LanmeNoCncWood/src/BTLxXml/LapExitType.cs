/*
 * Exit shape of a lap, written to the XML by member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum LapExitType {
        mitre,
    }
}
