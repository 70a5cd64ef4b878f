/*
 * How sides match: regular, opposite or irregular; Regular is the zero value.
 */
namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

public enum RawNestedSheathingSideProcessingMatching
{
	Regular,
	Opposite,
	Irregular
}
