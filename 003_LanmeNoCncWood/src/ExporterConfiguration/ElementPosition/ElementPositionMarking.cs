/*
 * Stores the marking control code used for element position marking, which defaults to 12. Two
 * XML-ignored properties use Core.SawType to decide whether the code field is shown and which
 * localized label it carries.
 */
using System.Xml.Serialization;
using LanmeNo.CncUtils.View.Converters;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CncWood.ExporterConfiguration.ElementPosition
{
    public class ElementPositionMarking:BindableBase
    {
        private int _markingControlCode = 12;
        public int MarkingControlCode
        {
            get => _markingControlCode; set => SetProperty(ref _markingControlCode, value);
        }

        [XmlIgnore]
        public bool ElementPositionMarkingContriolCodeVisible
        {
            // The code is shown only for BtLx5 and PowerMill saws.
            get => Core.SawType == CncType.BtLx5 || Core.SawType == CncType.PowerMill;

        }
        [XmlIgnore]
        public string ElementPositionMarkingContriolCodeLabel
        {
            get
            {
                var res = new TranslateExtension("labelMarkingControlCode",
                    "Marking Control Code");
                res.Postfix = ":";
                // For PowerMill the same value is labelled as a drill command index; BtLx5 keeps
                // the marking control code label.
                if (Core.SawType == CncType.PowerMill)
                {
                    res.Key = "labelDrillCommandIndex";
                    res.DefaultValue = "Drill Command Index";
                }

                // The translation extension is resolved in code, outside XAML, by passing a null
                // service provider.
                return res.ProvideValue(null).ToString();
            }
        }
    }
}
