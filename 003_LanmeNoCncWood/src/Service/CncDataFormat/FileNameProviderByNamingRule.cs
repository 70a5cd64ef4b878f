/*
 * Builds export file names by running a naming rule against frame host elements, and numbers
 * repeats so names issued during one run stay distinct. A single frame gets the rule's full name.
 * Several frames get one segment per naming part: the distinct, non-blank values, joined by
 * underscores and wrapped in that part's prefix and suffix. Every base name is recorded in a list
 * that persists across calls until ClearNames replaces it, so ClearNames should be called before
 * each new export.
 */
using LanmeNo.BimCore.Models.NamingPartInfo;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Repository;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;


namespace LanmeNo.CncWood.Service.CncDataFormat
{
  public class FileNameProviderByNamingRule : IFileNameProvider
  {
    NamingRuleByParameter _nameProvider { get; }

    public string _fileExtention;

    private DocumentContainer _docH;
    public FileNameProviderByNamingRule(
      DocumentContainer docH,
      
      string fileExtention, NamingRuleByParameter nameProvider)
    {
      _docH = docH;
      _fileExtention = fileExtention;
      _nameProvider = nameProvider;

    }

    /// <summary>
    /// Base names are stored without numbering or extension, in the order they were generated, and
    /// are used only to count repeats.
    /// </summary>
    private List<string> _generatedNames = new  List<string>();


    public string FileExtention() { return _fileExtention; }

    public void FileExtention(string extension) { _fileExtention = extension; }
    public string GenerateFileName(IParsedHost parsedFrame)
    {
      return GenerateFileName(new List<IParsedHost>() { parsedFrame });
    }

    public string GenerateFileName(List<IParsedHost> parsedFrames)
    {

      string fileName = "";


      if(parsedFrames.Count == 1)
      {
        fileName = _nameProvider.GenerateName(parsedFrames[0].Frame.GetHostElement(), _docH, "");
        // If the rule produces a blank name, the host element's category name is used instead.
        if (string.IsNullOrWhiteSpace(fileName)) fileName = parsedFrames[0].Frame.GetHostElement().Category.Name;
      }
      else
      {
        // Segments are concatenated in the order the naming parts appear in PartsWithParam.
        foreach (NamingPartParamInfo namePart in _nameProvider.PartsWithParam)
        {

          List<String> names = new List<string>();


          for (int i = 0; i < parsedFrames.Count; i++)
          {
            string name = _nameProvider.GetValueByNamingPart(parsedFrames[i].Frame.GetHostElement(), namePart, _docH, "");
            // Blank values and repeats are skipped, and values keep the order of the first frame
            // that produced them.
            if (!string.IsNullOrWhiteSpace(name) && names.All(x => x != name))
            {
              names.Add(name);
            }
          }

          // If no frame gives a value for this part, the first frame's category name is used.
          if(names.IsNullOrEmptyIList()) names.Add(parsedFrames[0].Frame.GetHostElement().Category.Name);

          // With prefix "W-", values "A" and "B" and an empty suffix, this segment becomes
          // "W-A_B".
          fileName = fileName + namePart.Prefix + string.Join("_", names) + namePart.Suffix;
        }
      }

      _generatedNames.Add(fileName);
      // The count includes the name just added, so the third "Wall" becomes "Wall(2)".
      int count = _generatedNames.FindAll(x =>x == fileName).Count;

      if (count > 1)
        fileName = $"{fileName}({count-1})";


      fileName += _fileExtention;

      return fileName;


    }

    /// <summary>
    /// Starting a fresh list restarts the numbering.
    /// </summary>
    public void ClearNames()
    {
      _generatedNames = new List<string>();
    }


  }


}
