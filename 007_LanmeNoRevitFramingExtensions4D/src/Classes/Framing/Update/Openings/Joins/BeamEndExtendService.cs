/*
 * Decides whether a framing element's start or end should be marked as extended, and writes that
 * decision as a yes/no value to the element's ExtendStart or ExtendEnd parameter. The decision
 * comes from one of two sources. One is a precomputed HorOpeningElementConnectionData whose
 * Connection is compared with the wanted ExtendEndType. The other is a geometric test against a
 * neighbouring element through LConnectionChecker. Every public overload ends in the two bool
 * setters.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
	public static class BeamEndExtendService
	{
		public static void SetStartExtended(Element element, HorOpeningElementConnectionData connection, ExtendEndsData extendSettings, StudType studType)
		{
			SetStartExtended(element, GetExtendValue(connection, extendSettings.ExtendStart, studType));
		}

		public static void SetEndExtended(Element element, HorOpeningElementConnectionData connection, ExtendEndsData extendSettings, StudType studType)
		{
			SetEndExtended(element, GetExtendValue(connection, extendSettings.ExtendEnd, studType));
		}

		public static void SetEndExtended(Element element, Element connectsToElement, ExtendEndsData extendSettings, XYZ normal)
		{
			SetEndExtended(element, connectsToElement, extendSettings.ExtendEnd, normal);
		}

		public static void SetStartExtended(Element element, Element connectsToElement, ExtendEndsData extendSettings, XYZ normal)
		{
			SetStartExtended(element, connectsToElement, extendSettings.ExtendStart, normal);
		}

		public static void SetEndExtended(Element element, Element connectsToElement, ExtendEndType extendEndType, XYZ normal)
		{
			SetEndExtended(element, GetExtendValue(element, connectsToElement, extendEndType, normal, 1));
		}

		public static void SetStartExtended(Element element, Element connectsToElement, ExtendEndType extendEndType, XYZ normal)
		{
			SetStartExtended(element, GetExtendValue(element, connectsToElement, extendEndType, normal, 0));
		}

		/// <summary>
		/// Returns false for NoExtend or a null neighbour, and true for ExtendWhenAnyConnection
		/// without any geometry. Otherwise the end point chosen by onEndPoint (0 start, 1 end) is
		/// tested for an L connection. The result is true only for an L connection under
		/// ExtendWhenLConnection, or for no L connection under ExtendWhenTConnection.
		/// </summary>
		public static bool GetExtendValue(Element element, Element connectsToElement, ExtendEndType extendEndType, XYZ normal, int onEndPoint)
		{
			if (extendEndType != ExtendEndType.NoExtend && connectsToElement != null)
			{
				if (extendEndType != ExtendEndType.ExtendWhenAnyConnection)
				{
					Line mainLine = element.GetLocationCurveLine();
					bool hasConnection = LConnectionChecker.HasConnection(mainLine, connectsToElement.GetLocationCurveLine(), mainLine.GetEndPoint(onEndPoint), normal);
					return (hasConnection && extendEndType == ExtendEndType.ExtendWhenLConnection) || (!hasConnection && extendEndType == ExtendEndType.ExtendWhenTConnection);
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// For TopSupportHeaderStud the connection type is ignored, and any type but NoExtend
		/// extends. NoExtend and unlisted types fall out of the switch to false. A thrown exception
		/// also gives false.
		/// </summary>
		static bool GetExtendValue(HorOpeningElementConnectionData connection, ExtendEndType extendType, StudType studType)
		{
			try
			{
				if (studType == StudType.TopSupportHeaderStud)
					return extendType != ExtendEndType.NoExtend;

				switch (extendType)
				{
					case ExtendEndType.ExtendWhenLConnection:
						return connection.Connection == TwoElementsConnectionType.L;
					case ExtendEndType.ExtendWhenTConnection:
						return connection.Connection == TwoElementsConnectionType.T;
					case ExtendEndType.ExtendWhenAnyConnection:
						return connection.Connection != TwoElementsConnectionType.None;
				}
			}
			catch { }
			return false;
		}

		/// <summary>
		/// Writes the same value to both ends, start first.
		/// </summary>
		public static void SetStartAndEndExtended(Element element, bool isExtended)
		{
			SetStartExtended(element, isExtended);
			SetEndExtended(element, isExtended);
		}

		public static void SetStartExtended(Element element, bool isExtended)
		{
			element.SetParameterValue(GLOBAL_PARAMETERS.ExtendStart, isExtended);
		}

		public static void SetEndExtended(Element element, bool isExtended)
		{
			element.SetParameterValue(GLOBAL_PARAMETERS.ExtendEnd, isExtended);
		}
	}
}
