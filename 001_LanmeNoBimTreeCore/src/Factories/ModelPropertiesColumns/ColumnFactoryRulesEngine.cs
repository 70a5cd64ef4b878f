/*
 * Makes the data grid column for a parameter with the first rule whose predicate accepts it; no
 * matching rule gives no column.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;

namespace LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns
{
    public class ColumnFactoryRulesEngine
    {
        private readonly List<IColumnFactoryRule> _rules;

        public ColumnFactoryRulesEngine(IEnumerable<IColumnFactoryRule> rules)
        {
            _rules = rules.ToList();
        }

        public DataGridColumn Construct(ParamInfoViewModel pIVm)
        {
            return _rules.FirstOrDefault(rule => rule.Predicate(pIVm.Pi))?.Construct(pIVm);
        }
    }
}
