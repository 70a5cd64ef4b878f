/*
 * Arc types; Invalid comes first, so default(WUPArcType) is Invalid. Acw and ACW are distinct
 * values.
 */
namespace LanmeNo.CncWood;

public enum WUPArcType
{
	Invalid,
	Acw,
	Acc,
	ACW,
	ACC,
	// the types ComponentOperationsAnalyzer gives an arc that has none, by its angle
	CW,
	CCW
}
