/*
 * Stands in for the product help of the licensing agent, which is not here: there is no help to
 * open, so ShowHelp shows nothing.
 */
namespace Ac.Products.Licence
{
    public static class Help
    {
        public static void ShowHelp()
        {
        }
    }
}
