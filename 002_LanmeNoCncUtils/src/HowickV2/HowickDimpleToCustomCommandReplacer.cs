/*
 * Replaces every dimple command code in a CNC element with the text of its 'CNC Command'
 * parameter, keeping each command's distance. An empty or whitespace parameter leaves the list
 * unchanged, and exceptions are swallowed.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System;

namespace LanmeNo.CncUtils.HowickV2
{
    public class HowickDimpleToCustomCommandReplacer
	{
		private readonly string _dimpleCode;
		public HowickDimpleToCustomCommandReplacer(string dimpleCode)
		{
			_dimpleCode = dimpleCode;
		}

		public void Replace(CNCElement cncElement)
		{
			if (IsElementValidToReplaceDimpleCommands(cncElement))
			{
				Replace(cncElement, _dimpleCode);
			}
		}

		private void Replace(CNCElement cncElement, string dimpleCode)
		{
			try
			{
				var newCncCommand = ParameterUtilsAc.GetParameterValueString(cncElement.InstanceElement, "CNC Command");
				if (!string.IsNullOrWhiteSpace(newCncCommand))
				{
					for (int i = 0; i < cncElement.RawCommandsAndDistances.Count; i++)
					{
						if (cncElement.RawCommandsAndDistances[i].Item2 == dimpleCode)
						{
							// Tuples are immutable, so a new tuple with the same distance is
							// stored at the same index.
							cncElement.RawCommandsAndDistances[i] = new System.Tuple<double, string>(cncElement.RawCommandsAndDistances[i].Item1, newCncCommand);
						}
					}
				}
			}
			catch
			{
				/* ignored */
			}
		}

		/// <summary>
		/// Returns true for every element, so Replace always goes on to the parameter check.
		/// </summary>
		private bool IsElementValidToReplaceDimpleCommands(CNCElement cncElement)
		{
			return true;
		}
	}
}
