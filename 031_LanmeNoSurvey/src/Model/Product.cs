/*
 * Shapes for the product catalogue response: SurveyData searches Root.Products by Guid, and the
 * chosen Product supplies the survey URL, icon and texts the window shows.
 */
using Newtonsoft.Json;

namespace LanmeNo.Survey.Model;

public class Dock
{
    public string Name { get; set; }
    public string IconUrl { get; set; }
    public string Description { get; set; }
    public string ChangeLogUrl { get; set; }
    public string CriticalUpdateMessage { get; set; }
}
public class Product
{
    public string Name { get; set; }
    public string Guid { get; set; }
    public string IconUrl { get; set; }
    public string SurveyUrl { get; set; }
    public string SurveyName { get; set; }
    public string SurveyDuration { get; set; }
    public string SurveyText { get; set; }
}

public class Root
{
    public Dock Dock { get; set; }
    public List<Product> Products { get; set; }
}
