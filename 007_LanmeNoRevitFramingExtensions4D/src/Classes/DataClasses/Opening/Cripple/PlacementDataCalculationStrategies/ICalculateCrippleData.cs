/*
 * Declares a single calculation contract: given a length, produce the CripplePlacementData for top
 * cripples. Callers depend only on this interface, so any class implementing the one method can be
 * swapped in to change how top cripple placement is worked out without touching the caller. The
 * interface imposes no shared state and no call order; each call stands alone on its length
 * argument.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Windows;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Xml.Serialization;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using Autodesk.Revit.Exceptions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using Ac.Gui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    /// <summary>
    /// The interface places no range on length and declares no exceptions, so how zero or negative
    /// lengths are handled is left to each implementation.
    /// </summary>
    public interface ICalculateCrippleData
    {
        /// <summary>
        /// Only the top cripple case is declared; nothing here computes data for any other
        /// position.
        /// </summary>
        CripplePlacementData CalculateTopCrippleData(double length);
    }
}
