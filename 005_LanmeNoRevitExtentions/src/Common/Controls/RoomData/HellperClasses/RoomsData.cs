using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// The options of the room data views, kept as XML in the application data folder.
    /// </summary>
    public class RoomsData
    {
        /// <summary>Curtain walls in a room's walls count as windows (their area is taken off the wall).</summary>
        public bool CurtainWallAsWindow { get; set; }

        /// <summary>
        /// The options read from the file; when it is missing or can't be read, the default options
        /// with <paramref name="defaultIfMissing"/>, else null.
        /// </summary>
        public static RoomsData init(bool defaultIfMissing, string fileName)
        {
            RoomsData result = null;
            try
            {
                result = (RoomsData)ApplicationData.DeserializeXml(typeof(RoomsData), fileName);
            }
            catch (Exception)
            {
            }
            return result ?? (defaultIfMissing ? new RoomsData() : null);
        }

        /// <summary>
        /// Whether the browser offers the room data of its selection: only for rooms, all of the
        /// active document.
        /// </summary>
        public static bool SetShowRoomDataMenu(List<Element> selectedElements, UIApplication uiApp)
        {
            return selectedElements != null && selectedElements.Count > 0
                && selectedElements.All(e => e is Room && DocumentUtils.IsActiveUIDocument(uiApp, e.Document));
        }

        /// <summary>The value of the named yes/no option; null when there is no such option.</summary>
        public bool? GetPropertyValue(string propertyName) => GetType().GetProperty(propertyName)?.GetValue(this) as bool?;
    }
}
