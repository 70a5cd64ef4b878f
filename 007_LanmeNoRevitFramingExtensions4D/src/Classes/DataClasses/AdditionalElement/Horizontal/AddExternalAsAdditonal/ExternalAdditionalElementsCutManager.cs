using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Resources;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.MultiHostCutBeamsService;
using LanmeNo.Wpf.Extensions;
using Application = Autodesk.Revit.ApplicationServices.Application;
using LanmeNo.Revit.MenuBuilder.MenuItems.Update;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ExecuteWindow.Binding;
using Ac.Mui;
using Ac.Products;
using LanmeNo.Repository.Spreadsheets.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.ProfilesGettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.Handlers;

using LanmeNo.Revit.FramingExtensions4D.Framing3D.UI.UserControls.FramingDrawingPresenter.ControlActions;
using Ac.Products.Licence;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal

{
    public class ExternalAdditionalElementsCutManager
    {
        private readonly Document _doc;
        private readonly TotalFrame _frame;

        public ExternalAdditionalElementsCutManager(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }


        public bool Cut()
        {
            try
            {
                foreach (var addEl in _frame?.AdditionalElementsManager?.Horizontal
                             ?.Where(x => x?.HorizontalAdditionalElementType.IsExternal() == true))
                {
                    try
                    {
                        addEl?.CreatedSegment?.GetAllBeams(_doc).ForEach(CutBeamWithAroundBeams);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return true;
        }
    }
}
