/*
 * A connection finder that never finds anything. Both queries yield an empty, non-null sequence
 * whatever direction is passed, so callers can enumerate the results without a null check. One
 * shared instance is created on first access through Instance.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.InsertExtensions.Intersections.IntersectionFinders
{
    public class NullConnectionFinder:IConnectionFinder
    {
        private static NullConnectionFinder _instance;

        private NullConnectionFinder()
        {

        }

        public IEnumerable<ConnectionData> GetConnectedElements(ConnectionDirection connectionDirection)
        {
            yield break;         
        }

        public IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection)
        {
            yield break;
        }

        /// <summary>
        /// The constructor is private, so this is the only way to get a finder. The first access
        /// creates it, and later accesses reuse it.
        /// </summary>
        public static NullConnectionFinder Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance= new NullConnectionFinder();
                }
                return _instance;
            }
        }
    }
}
