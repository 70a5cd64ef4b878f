/*
 * Builds a DataGrid text column for the parameters Predicate accepts. Each cell is bound through a
 * ParamInfoMultiValueConverter to both the row's value for the parameter and the row object
 * itself. It follows the same pattern as the checkbox rule and adds validation-error notification
 * on the value binding. Dependencies and the three hooks are read during Construct, so they must
 * be assigned before it is called.
 */
#region Usings
using System;
using System.Windows.Controls;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.Converters;
using LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns;
using System.Windows.Data;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using LanmeNo.ElementExtentions;
#endregion Usings

namespace Tallenex.CutOpening.UI.Controllers.ModelPropertiesColumns.ChainedRules.Rules
{
    public class TextColumnChainedRule : IColumnFactoryRule
    {
        #region Props
        public IValueProvider<IParamInfo, BindingMode> BindingModeProvider { get; set; }

        public IExecutor<Action> TaskExecutor { get; set; }

        public DocumentContainer DocH { get; set; }

        public Action<LanmeNo.BimCore.Models.BimElement.IBimElement, LanmeNo.BimCore.Models.Parameters.IParamInfo, object>
            AdditionalBeforeConversionAction
        {
            get;
            set;
        }

        public Action<LanmeNo.BimCore.Models.BimElement.IBimElement, LanmeNo.BimCore.Models.Parameters.IParamInfo, object>
            SetConversionAction
        {
            get;
            set;
        }

        public Action<LanmeNo.BimCore.Models.BimElement.IBimElement, LanmeNo.BimCore.Models.Parameters.IParamInfo, object>
            AdditionalAfterConversionAction
        {
            get;
            set;
        }

        public string Uid { get; set; } = "CC733491-5F48-4DE2-9198-B0C1A9AB760E";

        #endregion Props

        #region Construct/Init

        public TextColumnChainedRule()
        {

        }

        public TextColumnChainedRule(DocumentContainer docH, IValueProvider<IParamInfo, BindingMode> bindingModeProvider, IExecutor<Action> taskExecutor)
        {
            DocH = docH;
            BindingModeProvider = bindingModeProvider;
            TaskExecutor = taskExecutor;
        }

        #endregion Construct/Init

        #region Implementation

        public DataGridColumn Construct(ParamInfoViewModel pIVm)
        {
            var column = new DataGridTextColumn();

            // The mode is taken once per column, so every row of the column shares it.
            var mode = BindingModeProvider.Provide(pIVm.Pi);

            ParamInfoMultiValueConverter paramValueConverter = ParamInfoMultiValueConverter.Init(DocH, TaskExecutor)
                .ForParameter(pIVm)
                .SetBeforeActionForTransaction(AdditionalBeforeConversionAction)
                .SetSetActionForTransaction(SetConversionAction)
                .SetAfterActionForTransaction(AdditionalAfterConversionAction);

            // NotifyOnValidationError makes WPF raise the Validation.Error event when this binding
            // reports a validation error. Explicit means typed text reaches the source only when
            // UpdateSource is called.
            Binding valBinding = new Binding($"ParameterValues[{pIVm.Pi.Uid}]")
            {
                Mode = mode,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true,
                NotifyOnValidationError = true
            };

            // The "." binding adds the row item, so the converter knows which element a value
            // belongs to.
            MultiBinding multiBinding2 = new MultiBinding
            {
                Converter = paramValueConverter,
                Bindings =
                    {
                        valBinding,
                        new Binding(".")
                    }
            };

            column.Binding = multiBinding2;
            
            column.Header = pIVm;
            return column;
        }
        #endregion Construct

        /// <summary>
        /// Accepts a parameter that has a non-null P, or whose value type is unitless integer or
        /// unitless string. Example: for a null pI, pI?.P is null and both ValueType comparisons
        /// are false, so the result is false instead of an exception.
        /// </summary>
        public bool Predicate(IParamInfo pI)
        {
            return pI?.P != null || pI?.ValueType == ParameterValueType.IntegerTypeUnitLessValue || pI?.ValueType == ParameterValueType.StringTypeUnitLessValue;
        }
    }
}
