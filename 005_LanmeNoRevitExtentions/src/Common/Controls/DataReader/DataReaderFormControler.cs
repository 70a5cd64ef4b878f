using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>
    /// The grouping choices of the data reader's browser: the file's columns, kept under
    /// GlobalParametersDataReader.XML_ReadDataConfigureFilter_DataFile. Until the user chooses,
    /// the grid is grouped by the file's first PN columns (the number a file name's "PN_n" part
    /// gives), or by none. With InsertToConfigureOnlyYellowFields only those first PN columns are
    /// offered for grouping.
    /// </summary>
    public class DataReaderFormControler : BidBrowserControler
    {
        private readonly List<string> _fields;
        private readonly int _pnNumber;

        public bool InsertToConfigureOnlyYellowFields { get; set; }

        public DataReaderFormControler() : this(new List<string>())
        {
        }

        public DataReaderFormControler(List<string> fields) : this(fields, 0)
        {
        }

        public DataReaderFormControler(List<string> fields, int pnNumber)
        {
            _fields = fields ?? new List<string>();
            _pnNumber = pnNumber;
        }

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            List<string> keyFields = _fields.Take(_pnNumber).ToList();
            IEnumerable<string> offered = InsertToConfigureOnlyYellowFields && keyFields.Count > 0 ? keyFields : _fields;
            filter = new ElementFilter
            {
                SerializationName = GlobalParametersDataReader.XML_ReadDataConfigureFilter_DataFile,
                Groups = new List<Group>(),
                Fields = offered.Select(x => new Field { Name = x, Caption = x, GroupCollection = new List<string>() }).ToList()
            };
            filterSelected = filter.DeserializeSelected();
            if (filterSelected == null)
            {
                filterSelected = new ElementFilterSelected { Fields = keyFields, Groups = new List<string>() };
                filter.SerializeSelected(filterSelected);
            }
        }
    }
}
