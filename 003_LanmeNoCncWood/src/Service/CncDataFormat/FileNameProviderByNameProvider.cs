/*
 * Builds an export file name from the host elements of one or more parsed frames. An assembly host
 * gives its own name, and any other host is named by the injected name provider; the stored
 * extension is then appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;


using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

using LanmeNo.CncUtils.Model.FileNamimg.Providers;



namespace LanmeNo.CncWood.Service.CncDataFormat
{
  public class FileNameProviderByNameProvider : IFileNameProvider
  {
    public string _fileExtention;
    public INameProvider<Element> _nameProvider;
    public FileNameProviderByNameProvider(string fileExtention, INameProvider<Element> nameProvider)
    {
      _fileExtention = fileExtention;
      _nameProvider = nameProvider;

    }
    public string FileExtention() { return _fileExtention; }

    public void FileExtention(string extension) { _fileExtention = extension; }
    /// <summary>
    /// A single frame is wrapped in a list, so both overloads follow the same naming rule.
    /// </summary>
    public string GenerateFileName(IParsedHost parsedFrame)
    {
      return GenerateFileName(new List<IParsedHost>() { parsedFrame });
    }

    public string GenerateFileName(List<IParsedHost> parsedFrames)
    {
      // Hosts named A, B and A give "A_B" plus the extension, because Distinct keeps only the
      // first of each name. The extension is appended as given, so it must carry its own dot. An
      // empty list yields only the extension.
      return String.Join("_", parsedFrames.Select(frame => frame.Frame.GetHostElement() is AssemblyInstance ? frame.Frame.GetHostElement().Name : _nameProvider.Provide(frame.Frame.GetHostElement())).Distinct().ToList()) + _fileExtention;


    }

    public void ClearNames()
    {
    }


  }


}
