// Stands in for Revit's Autodesk.Revit.DB.FailureMessageKey: the key of a posted failure.
namespace Autodesk.Revit.DB
{
    public class FailureMessageKey
    {
        public FailureMessageKey(int key)
        {
            Key = key;
        }

        public int Key { get; }
    }
}
