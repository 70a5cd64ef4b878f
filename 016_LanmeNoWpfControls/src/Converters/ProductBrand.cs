/*
 * Lists the product lines, with None meaning no particular line.
 */
namespace LanmeNo.Wpf.Controls.Converters;

public enum ProductBrand
{
    None,
    ModelingAndDesign,
    DraftingAndDocumentation,
    DesignDataAndExchange,
    Platforms
}
