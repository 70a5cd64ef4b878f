/*
 * What a frame keeps of an opening framed like a skylight (a shaft through a sloped frame);
 * the parts hold it with the opening's info and read none of it yet.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SkylightOpeningData
    {
    }
}
