/*
 * Stores one expanded/collapsed flag as XML in the application data area. Get returns null and
 * Pesisit does nothing when either step throws.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

public class ExpanderOptions
{
	public bool IsExpanded { get; set; }

	public static ExpanderOptions Get(string fileName)
	{
		try
		{
			return AppDomainUtils.ApplicationData.DeserializeXml(typeof(ExpanderOptions), fileName) as ExpanderOptions;
		}
		catch
		{
		}
		return null;
	}

	public void Pesisit(string fileName)
	{
		try
		{
			AppDomainUtils.ApplicationData.SerializeXml(this, fileName);
		}
		catch
		{
		}
	}
}
