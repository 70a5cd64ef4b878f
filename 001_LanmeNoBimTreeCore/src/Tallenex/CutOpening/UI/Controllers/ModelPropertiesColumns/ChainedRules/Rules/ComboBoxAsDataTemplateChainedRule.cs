/*
 * Builds a DataGrid template column whose cells each hold a ComboBox listing the members of an
 * enumeration parameter. The ComboBox shows each member's Description and stores its Value. Its
 * SelectedValue goes through the same two-source MultiBinding and ParamInfoMultiValueConverter as
 * the other column rules, with the converter told that the parameter is an enumeration. The
 * converter also receives every SelectionChanged event of the ComboBox. DocH, TaskExecutor,
 * BindingModeProvider and the hooks are read during Construct, so they must be set before it runs.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using System.Windows;
using LanmeNo.BimCore.Models.Parameters;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.BimTreeCore.Converters;
using LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Wpf.Extensions.Enums;

namespace Tallenex.CutOpening.UI.Controllers.ModelPropertiesColumns.ChainedRules.Rules
{
    public class ComboBoxAsDataTemplateChainedRule : IColumnFactoryRule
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

        public string Uid { get; set; } = "1C0BAC76-181D-413A-81EA-BDAB7389B9CF";

        #endregion Props

        #region Construct/Init

        public ComboBoxAsDataTemplateChainedRule()
        {

        }

        public ComboBoxAsDataTemplateChainedRule(DocumentContainer docH, IValueProvider<IParamInfo, BindingMode> bindingModeProvider, IExecutor<Action> taskExecutor)
        {
            DocH = docH;
            BindingModeProvider = bindingModeProvider;
            TaskExecutor = taskExecutor;
        }

        #endregion Construct/Init

        #region Implementation

        public DataGridColumn Construct(ParamInfoViewModel pIVm)
        {
            var column = new DataGridTemplateColumn();

            DataTemplate cellTemplate = new DataTemplate();

            // The factory only describes the ComboBox, and WPF creates a separate ComboBox for
            // each cell from it. The converter and MultiBinding built below are single objects
            // shared by every cell.
            FrameworkElementFactory dataTemplate = new FrameworkElementFactory(typeof(ComboBox));

            // Precondition: Pi must implement IEnumParamInfo; otherwise the as cast yields null
            // and reading Members throws a NullReferenceException.
            dataTemplate.SetBinding(ComboBox.ItemsSourceProperty, new Binding { Source = (pIVm.Pi as IEnumParamInfo).Members });

            ParamInfoMultiValueConverter paramValueConverter = ParamInfoMultiValueConverter.Init(DocH, TaskExecutor)
                .ForParameter(pIVm)
                .ParameterIsEnumeration(true)
                .SetBeforeActionForTransaction(AdditionalBeforeConversionAction)
                .SetSetActionForTransaction(SetConversionAction)
                .SetAfterActionForTransaction(AdditionalAfterConversionAction);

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
            

            dataTemplate.SetValue(UIElement.VisibilityProperty,ParamInfoVisibilityConverter.VisibilityBinding(pIVm.Pi));
            // Description is the text shown in the drop-down and Value is what SelectedValue
            // holds, so the converter gets member values rather than the EnumerationMember
            // objects.
            dataTemplate.SetValue(ItemsControl.DisplayMemberPathProperty, nameof(EnumerationMember.Description));
            dataTemplate.SetValue(Selector.SelectedValuePathProperty, nameof(EnumerationMember.Value));

			dataTemplate.SetBinding(Selector.SelectedValueProperty, multiBinding2);

            // The value binding is Explicit, so a new selection is not written to the source on
            // its own; this handler hands each selection change to the converter.
            dataTemplate.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(paramValueConverter.ComboboxSelectionChanged));

            cellTemplate.VisualTree = dataTemplate;

			column.CellTemplate = cellTemplate;
            column.Header = pIVm;
            return column;
        }

        #endregion Construct

        /// <summary>
        /// Accepts any parameter that the IsEnum extension reports as an enumeration, the same test
        /// ComboBoxChainedRule uses.
        /// </summary>
        public bool Predicate(IParamInfo pI)
        {
            return pI.IsEnum();
        }
    }
}
