using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;


namespace LanmeNo.ElementUtils
{
	public class BeamSystemSelectionFilter : ISelectionFilter
	{
		private StructuralMaterialType _materialType;


		/// <summary>
		/// Constructor.
		/// </summary>
		public BeamSystemSelectionFilter(StructuralMaterialType materialType)
		{
			_materialType = materialType;
		}

		/// <summary>
		/// Check that the element is a beam system of the given material with a rafter configuration
		/// </summary>
		public bool AllowElement(Element element)
		{
			if (element is not null && element is BeamSystem)
				try
				{
					return (element as BeamSystem).BeamType is not null && (element as BeamSystem).BeamType.Family.StructuralMaterialType == _materialType
							&& ParameterUtilsAc.GetParameter(element, "Rafter_CONFIG") is not null;
				}
				catch
				{
				}

			return false;
		}


		#region Implementation of ISelectionFilter

		/// <summary>
		/// This function not used in current scenario,
		/// as we don't select references
		/// </summary>
		public bool AllowReference(Reference r, XYZ point)
		{
			return true;
		}

		#endregion


	}//class
}
