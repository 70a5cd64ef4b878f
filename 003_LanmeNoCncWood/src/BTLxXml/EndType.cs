/*
 * End type values of this namespace, written by member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum EndType {
    }
}
