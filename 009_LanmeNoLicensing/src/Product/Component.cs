/*
 * A licensed product component: the name it is shown under.
 */
namespace LanmeNo.Licensing.Product;

public class Component
{
    public Component(string displayName)
    {
        DisplayName = displayName;
    }

    public string DisplayName { get; }
}
