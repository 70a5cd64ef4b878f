/*
 * Font style for text output; the fst-prefixed names are written as serialized text.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum FontStyleBvxEnum
{
    fstRegular,

    fstBold,

    fstItalic,
}
