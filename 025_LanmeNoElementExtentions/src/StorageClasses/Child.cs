/*
 * A plain record of a child element's id, mark, type, family and category names.
 */
namespace LanmeNo.ElementExtentions.StorageClasses
{
    public  class Child
                {
                    public long ChildID;

                    public string ChildMark;

                    public string ChildType;

                    public string ChildFamily;

                    public string ChildCategory;

                }
}
