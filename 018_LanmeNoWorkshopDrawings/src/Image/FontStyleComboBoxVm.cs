/*
 * Offers Regular, Bold and Italic as combo box items and keeps the selected style on the
 * ImageGeneratorOptions object passed in. The combo box therefore reads and writes those options
 * directly and holds no copy of its own.
 */
using System.Drawing;

using LanmeNo.CommonControls.UI.DisplayModel;
using LanmeNo.WorkshopDrawings.Image;

using FontStyle = System.Drawing.FontStyle;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class FontStyleComboBoxVm : ComboBoxVm<FontStyle>
    {
        private readonly ImageGeneratorOptions _model;
        public FontStyleComboBoxVm(ImageGeneratorOptions model)
        {
            _model = model;
            Init();
        }
        public FontStyleComboBoxVm() { Init(); }

        void Init()
        {
            AvailableItems = new System.Collections.ObjectModel.ObservableCollection<Common.Model.DisplayModel<FontStyle>>
                {
                    new Common.Model.DisplayModel<FontStyle>(FontStyle.Regular.ToString(),"Regular",FontStyle.Regular),
                    new Common.Model.DisplayModel<FontStyle>(FontStyle.Bold.ToString(),"Bold",FontStyle.Bold),
                    new Common.Model.DisplayModel<FontStyle>(FontStyle.Italic.ToString(),"Italic",FontStyle.Italic)
                };
        }
        public override FontStyle CurrentItem
        {
            get => _model.FontStyle;
            // Passing the options' FontStyle field by reference lets SetProperty write the new
            // style straight into the shared options object.
            set => SetProperty(ref _model.FontStyle, value);
        }
    }
}
