/*
 * Groups a parsed host, layer and brick into one argument; the constructor stores each as given,
 * with no null checks.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;

public class BrickAsPartProviderArgs
{
	public BrickAsPartProviderArgs(IParsedHost frame,
		IParsedLayer layer, 
		IParsedBrick brick)
	{
		Frame = frame;
		Layer = layer;
		Brick = brick;
	}
	/// <summary>
	/// Public setters let any of the three be replaced after construction.
	/// </summary>
	public IParsedHost Frame { get; set; }
	public IParsedLayer Layer { get; set; }
	public IParsedBrick Brick { get; set; }
}
