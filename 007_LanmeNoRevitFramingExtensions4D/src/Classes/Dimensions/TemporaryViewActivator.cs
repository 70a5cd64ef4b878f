/*
 * Switches the active view while a transaction is running, and afterwards closes the views it
 * opened. OnStart must be called first to record the open views. OnEnd closes every activated view
 * that was not open at that point.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions
{
	public class TemporaryViewActivator
	{
		readonly UIDocument _uiDoc;
		readonly Transaction _tr;
		IList<UIView> _openViewsBeforehand;
		List<View> _activatedViews = new List<View>();

		public TemporaryViewActivator(UIDocument uiDoc, Transaction tr)
		{
			_uiDoc = uiDoc;
			_tr = tr;
		}

		public void OnStart()
		{
			_openViewsBeforehand = _uiDoc?.GetOpenUIViews();
		}

		public void ActivateView(View view)
		{
			// The transaction is committed before the view changes and restarted with the same
			// options afterwards.
			var options = TransactionUtilities.Commit(_tr);
			_uiDoc.SetActiveView(view);
			_activatedViews.Add(view);
			TransactionUtilities.Start(_tr, options);
		}

		public void OnEnd()
		{
			_activatedViews.Where(activated => _openViewsBeforehand.All(openedBefore => activated.Id != openedBefore.ViewId)).ForEachExt(v => _uiDoc.CloseView(v));
		}
	}
}
