/*
 * Lays out the available grid, the add/remove control, the selected grid and the ordering control
 * in four columns. Both grids send their PreviewKeyDown key to SelectRowByKeyPress so that typing
 * jumps to a row, and any exception it throws is swallowed.
 */
namespace LanmeNo.BimTreeCore.UI.ParametersSelection
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;
    using System.Windows.Input;

    using LanmeNo.Common.ExtensionMethods;

    public partial class SelectedParameterView : UserControl
    {
        public SelectedParameterView ( ) { this.InitializeComponent (); }
        [SuppressMessage ( "ReSharper" , "InconsistentNaming" )]
        private void AvailableParametersDatagrid_OnPreviewKeyDown ( object sender , KeyEventArgs e )
        {
            // e.Handled stays unset, so after the jump the key still reaches the grid's own
            // handling.
            try
            {
                ( sender as DataGrid )?.SelectRowByKeyPress ( e.Key );
            }
            catch ( Exception )
            {
            }
        }

        [SuppressMessage ( "ReSharper" , "InconsistentNaming" )]
        private void SelectedParametersDatagrid_OnPreviewKeyDown ( object sender ,
                                                                   KeyEventArgs e )
        {
            try
            {
                ( sender as DataGrid )?.SelectRowByKeyPress ( e.Key );
            }
            catch ( Exception )
            {
            }
        }
    }
}
