namespace LanmeNo.BimTreeCore
{
    /// <summary>A named object, e.g. a parameter under the name of the column it fills.</summary>
    public class TreeObjectAd<TName, TObject>
    {
        public TName Name;
        public TObject Param;

        public TreeObjectAd(TName name, TObject param)
        {
            Name = name;
            Param = param;
        }
    }
}
