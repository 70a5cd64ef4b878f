namespace LanmeNo.Revit.Extentions.BID.AnalyzeQuantities
{
    /// <summary>
    /// The caller of the quantity analysis form: FormAnalyseQuantities1 keeps it so that the
    /// caller's methods can reach the form. The form calls nothing on it.
    /// </summary>
    public class AnalyseQuantities1
    {
    }
}
