/*
 * How cut types are named: Default, DDX or Custom; Default is the zero value.
 */
namespace LanmeNo.CncWood.ExporterConfiguration.CutsNaming;

public enum CutTypeNamingType
{
	Default,

	DDX,

	Custom
}
