/*
 * Holds the Revit document and the frame level that derived bottom-frame updaters work with. The
 * constructor stores both exactly as given, with no checks, so a null document or level reaches
 * whatever subclass code later reads Doc or FrameLevel.
 */
using LanmeNo.CommonControls;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using LanmeNo.BimCore;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
	public class SimpleBottomFrameUpdaterBase
	{
		/// <summary>
		/// Protected and not readonly, so derived classes can read these fields and also replace
		/// them after construction.
		/// </summary>
		protected Document Doc;
		protected Level FrameLevel;

		public SimpleBottomFrameUpdaterBase(Document doc, Level frameLevel)
		{
			Doc = doc;
			FrameLevel = frameLevel;
		}
	}
}
