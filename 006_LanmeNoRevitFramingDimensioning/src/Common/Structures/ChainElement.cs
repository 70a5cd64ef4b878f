/*
 * Node that holds a reference to the next node, fixed at construction.
 */
namespace LanmeNo.Revit.FramingDimensioning.Common.Structures
{
    public class ChainElement
    {

        public ChainElement(ChainElement next)
        {
            Next = next;
        }
        public ChainElement Next { get; private set; }


    }
}
