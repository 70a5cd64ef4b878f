/*
 * Holds one element's cached parameter values by name and replays them onto an element. Each name
 * is written as a BuiltInParameter when it parses as one, otherwise by name. Names recorded as
 * absent from the element are kept in a separate list for IsParameterNonExistingOnElement.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parameters;

public class ElementsParametersMap
{
	public Dictionary<string, object> InstanceParameters = new Dictionary<string, object>();

	private List<string> _parametersNotExistingOnElement = new List<string>();

	private string UniqueId = "";

	public ElementsParametersMap()
	{
	}

	public ElementsParametersMap(Element element)
	{
		UniqueId = element.UniqueId;
	}

	public void AddInstanceParameter(string name, object value, bool parameterExistsOnElement)
	{
		if (InstanceParameters.ContainsKey(name))
		{
			// A repeated name overwrites the earlier value.
			InstanceParameters[name] = value;
		}
		else
		{
			InstanceParameters.Add(name, value);
		}
		// A name once flagged absent stays flagged even if added again with true, and repeated
		// flags add duplicate entries.
		if (!parameterExistsOnElement)
		{
			_parametersNotExistingOnElement.Add(name);
		}
	}

	internal void WritePersistedParameterValues(Element element)
	{
		try
		{
			if (element == null)
			{
				return;
			}
			foreach (KeyValuePair<string, object> instanceParameter in InstanceParameters)
			{
				// Enum.TryParse also accepts purely numeric strings, so such keys are treated as
				// BuiltInParameter values.
				if (Enum.TryParse<BuiltInParameter>(instanceParameter.Key, out var result))
				{
					ParameterUtilsAc.SetParameterValue(element, result, instanceParameter.Value);
				}
				else
				{
					ParameterUtilsAc.SetParameterValue(element, instanceParameter.Key, instanceParameter.Value);
				}
			}
		}
		catch
		{
		}
	}

	public object GetParameter(string name)
	{
		if (InstanceParameters != null && InstanceParameters.ContainsKey(name))
		{
			return InstanceParameters[name];
		}
		// A missing name and a stored null both return null.
		return null;
	}

	internal bool IsParameterNonExistingOnElement(string parameterName)
	{
		return _parametersNotExistingOnElement.Contains(parameterName);
	}
}
