/*
 * Builds a DataGridComboBoxColumn for enumeration parameters. It uses the enumeration members as
 * the column's items and routes the selected value through a ParamInfoMultiValueConverter marked
 * as an enumeration. The member set, properties and Predicate match
 * ComboBoxAsDataTemplateChainedRule, but here the column is the built-in combo column rather than
 * a template. The class declares no interface, so it is used through its own type. Dependencies
 * and hooks are read in Construct and must be set beforehand.
 */
#region Usings
using System;
using System.Windows.Controls;
using System.Windows.Data;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimTreeCore.Converters;
using LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns;
using LanmeNo.BimTreeCore.Services;
using LanmeNo.BimCore.Services;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
#endregion Usings

namespace Tallenex.CutOpening.UI.Controllers.ModelPropertiesColumns.ChainedRules.Rules
{
    public class ComboBoxChainedRule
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
        /// Holds the same default string as ComboBoxAsDataTemplateChainedRule.Uid.
        /// </summary>
        public string Uid { get; set; } = "1C0BAC76-181D-413A-81EA-BDAB7389B9CF";

        #endregion Props

        #region Construct/Init

        public ComboBoxChainedRule()
        {

        }

        public ComboBoxChainedRule(DocumentContainer docH, IValueProvider<IParamInfo, BindingMode> bindingModeProvider, IExecutor<Action> taskExecutor)
        {
            DocH = docH;
            BindingModeProvider = bindingModeProvider;
            TaskExecutor = taskExecutor;
        }

        #endregion Construct/Init

        #region Implementation

        public DataGridColumn Construct(ParamInfoViewModel pIVm)
        {
            // Precondition: Pi must implement IEnumParamInfo; otherwise the as cast gives null and
            // Members throws. No DisplayMemberPath or SelectedValuePath is set, so the selected
            // value is the member object itself, unlike the template rule, which selects its
            // Value.
            var column = new DataGridComboBoxColumn
            {
                ItemsSource = (pIVm.Pi as IEnumParamInfo).Members
            };

            ParamInfoMultiValueConverter paramValueConverter = ParamInfoMultiValueConverter.Init(DocH, TaskExecutor)
                .ForParameter(pIVm)
                .ParameterIsEnumeration(true)
                .SetBeforeActionForTransaction(AdditionalBeforeConversionAction)
                .SetSetActionForTransaction(SetConversionAction)
                .SetAfterActionForTransaction(AdditionalAfterConversionAction);

            // With the Explicit trigger, a changed selection stays in the cell until UpdateSource
            // is called on the binding expression.
            Binding valBinding = new Binding($"ParameterValues[{pIVm.Pi.Uid}]")
            {
                Mode = BindingModeProvider.Provide(pIVm.Pi),
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true
            };


            MultiBinding multiBinding2 = new MultiBinding
            {
                Converter = paramValueConverter,
                Bindings =
                    {
                        valBinding,
                        new Binding(".")
                    }
            };

            // The column applies this binding to the ComboBox it generates for each cell, so every
            // cell shares the one converter built above.
            column.SelectedValueBinding = multiBinding2;
            column.Header = pIVm;
            return column;
        }
        #endregion Construct

        public bool Predicate(IParamInfo pI)
        {
            return pI.IsEnum();
        }
    }
}
