/*
 * Control for entering a whole number. So far only created, to load this assembly early.
 */
using System.Windows.Controls;

namespace Ac.WpfControls
{
    public class IntegerUpDown : Control
    {
    }
}
