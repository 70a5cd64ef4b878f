/*
 * Holds a list of placement locations that is created on first read. When a default location was
 * given, the list starts with just that one; otherwise it starts empty. The setter replaces the
 * list outright.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class PlacementSide
    {
        private List<Location> _placementSides;
        private Location? _defaultLocation;

        public PlacementSide()
        {
        }

        public PlacementSide(Location defaultLocation)
        {
            _defaultLocation = defaultLocation;
        }

        public List<Location> PlacementSides
        {
            get
            {
                // The getter never returns null: after null is assigned, the next read builds the
                // default list again, so a new PlacementSide(Location.Top) set to null reads back
                // as [Top].
                if (_placementSides == null)
                {
                    if (_defaultLocation != null)
                    {
                        _placementSides = new List<Location> { _defaultLocation.Value };
                    }
                    else
                    {
                        _placementSides = new List<Location>();
                    }
                }

                return _placementSides;
            }
            set { _placementSides = value; }
        }
    }
}
