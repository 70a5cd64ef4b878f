/*
 * Side, left or right, toward which an element is inserted; captions use column name keys.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public enum InsertDirection
    {
        [Localized("columnNameLeft", "Left")]
        Left,
        [Localized("columnNameRight", "Right")]
        Right,
        FromTopToBottom,
        OutsideToInside
    }
}
