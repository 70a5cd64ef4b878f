/*
 * Combo box whose items are ticked with check boxes. So far only created, to load this assembly
 * early.
 */
using System.Windows.Controls;

namespace Ac.WpfControls
{
    public class CheckComboBox : Control
    {
    }
}
