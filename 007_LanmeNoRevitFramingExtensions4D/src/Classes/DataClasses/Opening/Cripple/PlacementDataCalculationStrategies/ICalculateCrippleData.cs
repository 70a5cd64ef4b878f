/*
 * Declares a single calculation contract: given a length, produce the CripplePlacementData for top
 * cripples. Callers depend only on this interface, so any class implementing the one method can be
 * swapped in to change how top cripple placement is worked out without touching the caller. The
 * interface imposes no shared state and no call order; each call stands alone on its length
 * argument.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Debug;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.BridgingSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Features.Logos;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.IgnoreElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Slanting.SlantedStart;
using Autodesk.Revit.DB.Structure;
using System.Windows;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.NamedItem;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.BridgingSettings.NoggingBracingConfig;
using System.Xml.Serialization;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Connections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Tools;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Connections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Common;
using Autodesk.Revit.Exceptions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.BridgingSettings.NoggingBracingConfig.Models;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Connections.ConnectionSections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Connections.Base;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using Ac.Gui;
using LanmeNo.Repository.Configuration.Base;
using LanmeNo.Revit.FramingExtensions4D.Classes.Wpf.UseDefaultSettings;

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
