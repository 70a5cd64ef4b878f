/*
 * Create has no parameters, so ExportedHostType is the only input shown here; it returns a string.
 */
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public interface IFolderCreator
{
	HostType ExportedHostType { get; set; }
	string Create();
}
