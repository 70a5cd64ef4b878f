/*
 * Converts one parameter value of a row both ways and writes edits back to the model. It is
 * configured fluently: Init supplies the document container and executor, then ForParameter,
 * ParameterIsEnumeration and the three transaction hooks are set. Convert takes values[0] as the
 * raw value and values[1] as the BimElementDisplayModel, and remembers that row for the next
 * ConvertBack. ConvertBack and ComboboxSelectionChanged turn edits into API values. For
 * element-backed rows the write goes through the shared debouncer and then the executor inside a
 * named transaction; rows without an element are set in memory at once. Most exceptions end in a
 * null result.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Ac.Mui;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.Parameters.ValueConverter;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using LanmeNo.Common.Excecutors.Debouncers;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.LoggingUtility;
using LanmeNo.Wpf.Extensions.Enums;

namespace LanmeNo.BimTreeCore.Converters
{
    public class ParamInfoMultiValueConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Each debounced write is handed to ExecuteWithExternalEvent on this executor, not run
        /// directly.
        /// </summary>
        private IExecutor<Action> _taskExecutor;
        
        /// <summary>
        /// Opens the transaction around each element write, and commits it when the write succeeds
        /// or fails.
        /// </summary>
        private DocumentContainer _docH;
        
        /// <summary>
        /// Must be set through ForParameter before any conversion or selection event, because all
        /// three paths read ParamVm.Pi and ParamVm.Name.
        /// </summary>
        public ParamInfoViewModel ParamVm { get; set; }
        
        /// <summary>
        /// Holds the row from the most recent Convert call that received a BimElementDisplayModel;
        /// ConvertBack writes to this row.
        /// </summary>
        private BimElementDisplayModel _bimElementVm { get; set; }

        /// <summary>
        /// When true, ConvertBack returns the edited value unchanged and writes nothing itself;
        /// ComboboxSelectionChanged is the method here that writes enumeration selections.
        /// </summary>
        public bool IsEnumConverter { get; set; }

        /// <summary>
        /// Localized once at construction and reused as the name of every transaction this instance
        /// opens.
        /// </summary>
        private readonly string _transactionName;

        /// <summary>
        /// Private, so instances come only from Init. One debouncer, created with 100, is shared by
        /// ConvertBack and ComboboxSelectionChanged, so writes from both paths pass through the
        /// same Debounce call.
        /// </summary>
        private ParamInfoMultiValueConverter(DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _debouncer = new Debouncer(100);
            _taskExecutor = taskExecutor;
            _docH = docH;
            _transactionName = Localization.GetString("menuItemChangeValue");
        }

        /// <summary>
        /// Entry point of the fluent setup; the returned converter still needs ForParameter before
        /// it can convert.
        /// </summary>
        public static ParamInfoMultiValueConverter Init(DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            return new ParamInfoMultiValueConverter(docH, taskExecutor);
        }

        public ParamInfoMultiValueConverter ForParameter(ParamInfoViewModel parameter)
        {
            ParamVm = parameter;
            return this;
        }
        public ParamInfoMultiValueConverter ParameterIsEnumeration(bool isEnumeration)
        {
            IsEnumConverter = isEnumeration;
            return this;
        }

        /// <summary>
        /// Runs inside the transaction before the value is set. It receives the element, the
        /// parameter as configured (not the alternative resolved for the element) and the converted
        /// value.
        /// </summary>
        private Action<IBimElement, IParamInfo,object?> _beforeSetAction;
        public ParamInfoMultiValueConverter SetBeforeActionForTransaction(Action<IBimElement, IParamInfo, object?>  action)
        {
            _beforeSetAction = action;
            return this;
        }
        
        private Action<IBimElement, IParamInfo, object?> _setAction;
 
        /// <summary>
        /// When set, replaces the default SetParameterAndElementValue write for element-backed
        /// rows; rows without an element still use SetParameterValue.
        /// </summary>
        public ParamInfoMultiValueConverter SetSetActionForTransaction(Action<IBimElement, IParamInfo, object?>  action)
        {
            _setAction = action;
            return this;
        }
        
        /// <summary>
        /// Runs after the write and before the commit, so anything it changes lands in the same
        /// transaction.
        /// </summary>
        private Action<IBimElement, IParamInfo,object?> _afterSetAction;
        public ParamInfoMultiValueConverter SetAfterActionForTransaction(Action<IBimElement, IParamInfo, object?>  action)
        {
            _afterSetAction = action;
            return this;
        }

        /// <summary>
        /// Returns the value to display, or null when there is nothing valid to show. Example:
        /// values = { "", row } for an enumeration parameter gives null, while values = { raw, row
        /// } for a plain parameter with no FromApi converter returns raw unchanged.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Backup for exceptions is null
            try
            {
                // Both bindings must be present, and a null raw value displays as empty instead of
                // being converted.
                if (values == null || values.Length < 2 || values[0] == null)
                {
                    return null;
                }

                // Anything other than a BimElementDisplayModel in values[1] falls through to null.
                if (values[1] is BimElementDisplayModel bimElementVm)
                {
                    // Stored because ConvertBack receives only the edited value and needs to know
                    // which element to write to.
                    _bimElementVm = bimElementVm;
                    
                    // A parameter that does not apply to this element displays nothing.
                    if (!ParamVm.Pi.IsValidForElement(_bimElementVm.Value))
                    {
                        return null;
                    }
                    
                    var targetPi = ParamVm.Pi;
                    // An alternative parameter resolves to the concrete parameter for this
                    // element, and the resolved one decides the conversion below.
                    if(targetPi is IAlternativeParamInfo alternativeParamInfo)
                    {
                        targetPi = alternativeParamInfo.GetParameter(_bimElementVm.Value);
                    }
                    
                    var value = values[0];
                    if (targetPi is IEnumParamInfo)
                    {
                        if ( value == null || string.IsNullOrWhiteSpace(value.ToString()))
                        {
                            // Value converter should never return invalid or empty value if in enumeration
                            return null;
                        }
                        return value;
                    }
                    
                    if (value != null && targetPi.ValueConverterFromApi != null)
                    {
                        var convertedValue = targetPi.ValueConverterFromApi.Convert(value, true);
                        // The converted value is used only when it renders as non-blank text;
                        // otherwise the raw API value is shown.
                        if (!string.IsNullOrWhiteSpace(convertedValue?.ToString()))
                        {
                            // Element ids are passed on as strings, while other converted values
                            // keep their type.
                            value = targetPi.ValueConverterFromApi is ElementIdAsIntValueConverter
                                ? convertedValue.ToString()
                                : convertedValue;
                        }
                    }
                    
                    return value;
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns a one-element array for the binding source, or null when conversion is skipped
        /// or fails. For element-backed rows the actual write is deferred, so a later failure there
        /// is only logged and never reaches the binding.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            object newValue;
            try
            {
                IParamInfo pi = ParamVm.Pi;

                // Enumeration edits only mark family common parameters as changed here.
                if (IsEnumConverter)
                {
                    if(pi.IsFamilyCommonParameter())
                        _bimElementVm.ValueChanged = true;
                    return new[] { value };
                }
                try
                {
                    // Both the remembered row and the parameter must exist; otherwise conversion
                    // is skipped and the method ends with null.
                    if (_bimElementVm != null && ParamVm.Pi != null)
                    {
                        // Resolved for the element so that the right ToApi converter is chosen,
                        // although the hooks and the default write below still receive ParamVm.Pi.
                        if (pi is IAlternativeParamInfo alternativeParamInfo)
                        {
                            pi = alternativeParamInfo.GetParameter(_bimElementVm.Value);
                        }

                        // Without a ToApi converter the edited value is written exactly as
                        // entered.
                        newValue = pi?.ValueConverterToApi != null
                            ? pi?.ValueConverterToApi?.Convert(value, true)
                            : value;
                        
                        if (_bimElementVm.Value.HasElement())
                        {
                            // Copied to a local so the deferred write targets this row even if a
                            // later Convert replaces _bimElementVm before the debounce fires.
                            var bimElementVm = _bimElementVm;
                            _debouncer.Debounce(() =>
                            {
                                _taskExecutor.ExecuteWithExternalEvent(() =>
                                {

                                    bool success = false;

                                    // The result decides only whether the commit below runs; the
                                    // set actions run either way.
                                    success = _docH.StartTransaction(_transactionName);
                                    try
                                    {
                                        _beforeSetAction?.Invoke(bimElementVm.Value, ParamVm.Pi, newValue);

                                        // The default write updates both the parameter and the
                                        // element when no custom set action was configured.
                                        if (_setAction == null)
                                        {
                                            bimElementVm.SetParameterAndElementValue(ParamVm.Pi, newValue);
                                        }
                                        else
                                        {
                                            _setAction?.Invoke(bimElementVm.Value, ParamVm.Pi, newValue);
                                        }

                                        _afterSetAction?.Invoke(bimElementVm.Value, ParamVm.Pi, newValue);

                                        if (success)
                                        {
                                            _docH.CommitTransaction(false);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.WriteLine("Value change for " + ParamVm.Name + " failed", e);
                                        // The error path calls CommitTransaction with true, and
                                        // the success path with false.
                                        _docH.CommitTransaction(true);
                                    }
                                });
                            });
                        }
                        else
                        {
                            // Rows with no element are updated in memory at once, with no debounce
                            // and no transaction.
                            _bimElementVm.SetParameterValue(ParamVm.Pi, newValue);
                        }
                        // Hands the converted value, not the raw edit, back to the binding source.
                        return new[] { newValue };
                    }
                }
                catch (Exception ex)
                {
                    // Value can't be converted!
                    Logger.WriteLine("Value conversion for " + ParamVm.Name + " failed", ex);
                }
           
                // Reached only when conversion was skipped or threw, and family common parameters
                // are still flagged as changed in that case.
                if(pi.IsFamilyCommonParameter())
                    _bimElementVm.ValueChanged = true;
                
            }
            catch (Exception e)
            {
                
            }

            return null;
        }

        private Debouncer _debouncer;

        /// <summary>
        /// Writes an enumeration choice when one EnumerationMember replaces another that has a
        /// different Value. The row comes from the sender's DataContext, so unlike ConvertBack this
        /// path does not depend on _bimElementVm.
        /// </summary>
        public void ComboboxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                 
                var bimElementVM = ((sender as ComboBox)!).DataContext as BimElementDisplayModel;
                if (bimElementVM != null)
                {
                    // An initial selection, with nothing removed, writes nothing.
                    if (e.RemovedItems?.Count > 0 )
                    {

                        if(e.AddedItems?.Count > 0)
                        {
                            if (!(e.AddedItems[0] is EnumerationMember newEnumeration)  )
                            {
                                return;
                            }

                            var newValue = newEnumeration?.Value;
                            var oldValue = (e.RemovedItems[0] as EnumerationMember)?.Value;
                            if (newValue != oldValue )
                            {
                                IParamInfo actualPi = ParamVm.Pi;
                                //alternative gets actual parameter
                                if (actualPi is IAlternativeParamInfo alternativeParamInfo)
                                {
                                    actualPi = alternativeParamInfo.GetParameter(bimElementVM.Value);
                                }

                                if (bimElementVM.Value.HasElement())
                                {
                                    _debouncer.Debounce(() =>
                                    {
                                        _taskExecutor.ExecuteWithExternalEvent(() =>
                                        {
                                            bool success = false;

                                            success = _docH.StartTransaction(_transactionName);
                                            try
                                            {
                                                _beforeSetAction?.Invoke(bimElementVM.Value, ParamVm.Pi, newValue);
                                                
                                                if (_setAction == null)
                                                {
                                                    // The default write depends on the resolved
                                                    // parameter's type: string parameters receive the
                                                    // member's Value and enum parameters its
                                                    // Description. Other types write nothing here,
                                                    // though the before and after hooks still run.
                                                    switch (actualPi.ValueType)
                                                    {
                                                        case ParameterValueType.String:
                                                            bimElementVM.SetParameterAndElementValue(actualPi,
                                                                newValue);
                                                            break;
                                                        case ParameterValueType.Enum:
                                                            bimElementVM.SetParameterAndElementValue(actualPi,
                                                                newEnumeration.Description);
                                                            break;
                                                    }
                                                }
                                                else
                                                {
                                                    // A custom set action always receives the Value,
                                                    // never the Description, whatever the parameter
                                                    // type.
                                                    _setAction?.Invoke(bimElementVM.Value, ParamVm.Pi, newValue);
                                                }
                                                
                                                _afterSetAction?.Invoke(bimElementVM.Value, ParamVm.Pi, newValue);

                                                if (success)
                                                {
                                                    _docH.CommitTransaction(false);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                Logger.WriteLine("Value change for " + ParamVm.Name + " failed", ex);
                                                _docH.CommitTransaction(true);
                                            }

                                        });
                                    });
                                }
                                else
                                {
                                    // Without an element the Value is stored directly, regardless
                                    // of the parameter type.
                                    bimElementVM.SetParameterValue(actualPi, newValue);
                                }

                                // Flagged right after the write is scheduled, before the debounced
                                // write has actually run.
                                if (actualPi.IsFamilyCommonParameter())
                                {
                                    bimElementVM.ValueChanged = true;
                                }
                            }

                        }
                       
                    }
                }
           
            }
            catch (Exception exception)
            {
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
