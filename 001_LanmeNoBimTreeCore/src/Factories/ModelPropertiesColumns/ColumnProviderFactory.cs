/*
 * Builds the column rules of the element properties grid: Yes/No parameters get a check box
 * column, enumerations a combo box, the rest a text column. Read-only parameters are bound one
 * way, the others both ways.
 */
using System;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Repository.Data.Factory.Interfaces;
using Tallenex.CutOpening.UI.Controllers.ModelPropertiesColumns.ChainedRules.Rules;

namespace LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns
{
    public class ColumnProviderFactory : IFactory<ColumnFactoryRulesEngine>
    {
        private readonly DocumentContainer _docH;
        private readonly IExecutor<Action> _taskExecutor;

        public ColumnProviderFactory(DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
        }

        public ColumnFactoryRulesEngine Construct()
        {
            var bindingModeProvider = new ParamInfoBindingModeProvider();
            return new ColumnFactoryRulesEngine(new IColumnFactoryRule[]
            {
                new CheckBoxColumnChainedRule(_docH, bindingModeProvider, _taskExecutor),
                new ComboBoxAsDataTemplateChainedRule(_docH, bindingModeProvider, _taskExecutor),
                new TextColumnChainedRule(_docH, bindingModeProvider, _taskExecutor)
            });
        }
    }
}
