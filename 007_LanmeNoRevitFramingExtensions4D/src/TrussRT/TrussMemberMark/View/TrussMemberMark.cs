/*
 * A resource dictionary that loads its entries from a packaged XAML file of tab templates when
 * InitializeComponent is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LanmeNo.Utilities;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils.StorageClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Windows.Threading;

namespace LanmeNo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View
{
    public class TrussMemberMark : ResourceDictionary
    {
        private bool _contentLoaded;

        public TrussMemberMark()
        {
        }

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Uri resourceLocater = new Uri("/LanmeNo.Revit.FramingExtensions4D;component/trussrt/trussmembermark/view/trussmembermarktabtemplates.xaml", UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }

}
