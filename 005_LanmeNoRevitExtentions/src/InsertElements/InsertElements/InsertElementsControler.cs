namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    public class InsertElementsControler
    {
    }
}
