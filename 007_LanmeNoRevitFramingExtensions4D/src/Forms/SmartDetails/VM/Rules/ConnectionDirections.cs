/*
 * Holds a rule's list of connection directions as a bindable property. The list is created on
 * first read: it holds the default direction when one was given, and is empty otherwise. Assigning
 * the list through the setter raises a change notification.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Wpf.Extensions.Base;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
  public class ConnectionDirections : Wpf.Extensions.Base.BindableBase
  {
    private List<ConnectionDirection> _directions;
    private ConnectionDirection? _defaultLocation;

    public ConnectionDirections()
    {
    }

    public ConnectionDirections(ConnectionDirection defaultLocation)
    {
      this._defaultLocation = defaultLocation;
    }

    public List<ConnectionDirection> Directions
    {
      get
      {
        // Creating the list here raises no change notification. Assigning null through the setter
        // makes the next read rebuild the list, for example as a single entry holding the default
        // direction.
        if (this._directions == null)
        {
          if (this._defaultLocation != null)
          {
            this._directions = new List<ConnectionDirection>(new ConnectionDirection[1]
            {
              this._defaultLocation.Value
            });
          }
          else
          {
            this._directions = new List<ConnectionDirection>();
          }
        }

        return this._directions;
      }
      set { this.SetProperty<List<ConnectionDirection>>(ref this._directions, value, nameof(Directions)); }
    }
  }
}
