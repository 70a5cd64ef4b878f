/*
 * Contract for a rule that builds a grid column for the parameters it accepts: Predicate decides
 * whether the rule applies, and Construct creates the column from the parameter's view model. The
 * settable members supply the binding mode provider, the executor, the document container and the
 * transaction hooks.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns
{
    public interface IColumnFactoryRule
    {
        string Uid { get; set; }
        public IValueProvider<IParamInfo, BindingMode> BindingModeProvider { get; set; }
        public IExecutor<Action> TaskExecutor { get; set; }
        public DocumentContainer DocH { get; set; }

        public Action<IBimElement, IParamInfo,object> AdditionalBeforeConversionAction { get; set; }
        public Action<IBimElement, IParamInfo,object> SetConversionAction { get; set; }
        
        public Action<IBimElement, IParamInfo,object> AdditionalAfterConversionAction { get; set; }

        public DataGridColumn Construct(ParamInfoViewModel pIVm);

        public bool Predicate(IParamInfo paramInfo);
    }
}
