/*
 * Holds the settings for wall placement: a WallBased switch, a host element and an optional
 * reference plane. Each is exposed through a plain get/set property with no logic of its own.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
#region USING COMMON NAMESPACE
using Ac;
using LanmeNo.Wpf;
using LanmeNo.Wpf.Extensions;

#endregion

#region USING REVIT NAMESPACE
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

#endregion

#region USING WPF NAMESPACE
using Microsoft.Win32;

using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
#endregion

public class WallBasedInsertSubManager
{
	#region FIELDS
	private bool _wallBased;
	private Element _host;
	private ReferencePlane rPlane;
	#endregion

	#region PROPERTIES
	public bool WallBased { get => _wallBased; set => _wallBased = value; }
	public Element Host { get => _host; set => _host = value; }
	public ReferencePlane RPlane { get => rPlane; set => rPlane = value; }
	#endregion
}
