/*
 * Builds a WPF DataGrid checkbox column for yes/no parameters. Construct binds each cell to two
 * sources, the row's value for the parameter and the row object itself, through a
 * ParamInfoMultiValueConverter set up with the document container, the task executor and the three
 * transaction hooks. Properties are read when Construct runs, so BindingModeProvider and the hooks
 * must be assigned first. With the parameterless constructor and no assignment,
 * BindingModeProvider.Provide throws a NullReferenceException.
 */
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
using Autodesk.Revit.DB;

namespace Tallenex.CutOpening.UI.Controllers.ModelPropertiesColumns.ChainedRules.Rules
{
    public class CheckBoxColumnChainedRule : IColumnFactoryRule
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

        /// <summary>
        /// Fixed identifier for this rule, the same string on every instance unless reassigned.
        /// </summary>
        public string Uid { get; set; } = "AE0DFDF0-4F43-4EE6-9665-31119EC6E99C";

        #endregion Props

        #region Construct/Init

        public CheckBoxColumnChainedRule()
        {

        }

        public CheckBoxColumnChainedRule(DocumentContainer docH, IValueProvider<IParamInfo, BindingMode> bindingModeProvider, IExecutor<Action> taskExecutor)
        {
            DocH = docH;
            BindingModeProvider = bindingModeProvider;
            TaskExecutor = taskExecutor;
        }

        #endregion Construct/Init

        #region Implementation

        public DataGridColumn Construct(ParamInfoViewModel pIVm)
        {
            var column = new DataGridCheckBoxColumn();

            var pI = pIVm.Pi;

            // The provider decides per parameter whether the checkbox is one-way or two-way, and
            // the mode is fixed once for the whole column.
            var mode = BindingModeProvider.Provide(pI);

            ParamInfoMultiValueConverter paramValueConverter = ParamInfoMultiValueConverter.Init(DocH, TaskExecutor)
                .ForParameter(pIVm)
                .SetBeforeActionForTransaction(AdditionalBeforeConversionAction)
                .SetSetActionForTransaction(SetConversionAction)
                .SetAfterActionForTransaction(AdditionalAfterConversionAction);

            // The path indexes ParameterValues by the parameter Uid. Because the trigger is
            // Explicit, a click changes the checkbox but nothing reaches the source until
            // UpdateSource is called on the binding expression.
            Binding valBinding = new Binding($"ParameterValues[{pI.Uid}]")
            {
                Mode = mode,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true
            };

            // The second binding, ".", passes the row item itself, so the converter receives the
            // element together with its value.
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
        /// Matches when the Revit spec type is YesNo or the value type is BooleanTypeNoUnit; a null
        /// pI throws here, unlike in TextColumnChainedRule.
        /// </summary>
        public bool Predicate(IParamInfo pI)
        {
            return pI.Type == SpecTypeId.Boolean.YesNo || pI.ValueType == ParameterValueType.BooleanTypeNoUnit;
        }
    }
}
