/*
 * Holds the connection object for one blocking block behind a plain get/set property, with no
 * checks, so null is stored as given. NoggingBlockVm reads Block in its constructor and passes it
 * to its base view model, so Block must be set before that view model is built.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Wpf.Preload;
using Prism.Events;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings {
	public class NoggingBlock  {
		public NoggingBlock () {}

		#region Variables
		/// <summary>
		/// Starts null, because the parameterless constructor does not set it.
		/// </summary>
		CustomConnectionBase _block;
		#endregion

		#region Properties
		public CustomConnectionBase Block {
			get { return _block; }
			set { _block = value; }
		}		
		#endregion
	}
}
