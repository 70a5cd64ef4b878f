/*
 * The product component the running tool belongs to, as its licence names it.
 */
namespace LanmeNo.Licensing.Product;

public static class CurrentComponent
{
    public static Component Component { get; set; } = new Component("Sort & Cope");
}
