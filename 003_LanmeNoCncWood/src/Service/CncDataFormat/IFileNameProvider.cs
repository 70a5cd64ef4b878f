/*
 * Names export files for one host or for a list of hosts; FileExtention is a getter and setter
 * overload pair.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public interface IFileNameProvider
{
	string FileExtention();
	void FileExtention(string @extension);

	string GenerateFileName(IParsedHost parsedFrame);

	string GenerateFileName(List<IParsedHost> parsedFrames);

	/// <summary>
	/// Has no input or output, so it acts only on state inside the implementation.
	/// </summary>
	void ClearNames();
}
