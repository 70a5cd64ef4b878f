using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Model;
using LanmeNo.Utilities.Comparers;

// ReSharper disable ExplicitCallerInfoArgument

namespace LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels
{
    /// <summary>
    /// Class representing model which stores instances of <see cref="IBimElement"/>, and corresponding <see cref="IParamInfo"/> and associated <see cref="object"/>-values.
    /// </summary>
    public class BimElementDisplayModel : DisplayModel<IBimElement>
    {
        private Dictionary<string, object> _parameterValues = new Dictionary<string, object>();
        public int _orderIndex;
        public bool _lastInGroup;
        public bool _isItemVisible = true;

        /// <summary>
        /// Stores <see cref="object"/>-values obtained from <see cref="Value">modeled</see> <see cref="IBimElement">elements</see> according to <see cref="IParamInfo">parameters</see>
        /// </summary>
        /// <remarks>
        /// Keys are the <see cref="IParamInfoFilter.Uid"/> of <see cref="IParamInfo"/> that were used to set respective <see cref="object">value</see>.
        /// </remarks>
        public Dictionary<string, object> ParameterValues
        {
            get
            {
                if (_parameterValues is null)
                {
                    _parameterValues = new Dictionary<string, object>();
                }
                return _parameterValues;
            }
            set
            {
                SetProperty(ref _parameterValues, value);
                foreach(var key in _parameterValues.Keys)
                {
                    OnPropertyChanged(key);
                }
            }
        }

        public int OrderIndex
        {
            get => _orderIndex;
            set => SetProperty(ref _orderIndex, value);
        }

        public new bool IsItemVisible
        {
            get => _isItemVisible;
            set => SetProperty(ref _isItemVisible, value);
        }

        public bool LastInGroup
        {
            get => _lastInGroup;
            set => SetProperty(ref _lastInGroup, value);
        }

        #region [  CTORS  ]

        public BimElementDisplayModel()
            : base(Guid.Empty.ToString(), string.Empty, null)
        { 
        }

        public BimElementDisplayModel(string id, string name, IBimElement value)
            : base(id, name, value)
        {}

        public BimElementDisplayModel(string groupId, string id, string name, IBimElement value)
            : base(groupId, id, name, value)
        {}

        public BimElementDisplayModel(string groupId, string id, string name, int orderIndex, IBimElement value)
            : base(groupId, id, name, value)
        {
            OrderIndex = orderIndex;
        }
        #endregion

        /// <summary>
        /// Get <see cref="object">-value</see> from dictionary using corresponding <see cref="IParamInfo.Uid"/> as key.<br/>
        /// If none set but <see cref="IParamInfo"/> is valid for <see cref="BimElementDisplayModel.Value">element</see> - calculates the value and stores it in dictionary.
        /// </summary>
        /// <param name="pi">Used <see cref="IParamInfo">parameter</see> to obtain value from <see cref="Value">modeled</see> <see cref="IBimElement">element</see>.</param>
        /// <returns> 
        /// Value cached corresponding to <param name="pi.Uid"/> or obtained from <see cref="Value">modeled</see> <see cref="IBimElement">element</see> according to <see cref="IParamInfo">parameter</see>.<br/>
        /// If <paramref name="pi"/> is null or not <see cref="IParamInfo.IsValidForElement(IBimElementsProvider)">valid</see> - returns <see langword="null"/>
        /// </returns>
        /// <exception cref="ExceptionUnkownParameterSource"/>
        public object GetValue(IParamInfo pi)
        {
            //now, if parameter not valid - we short circuit and the dictionary stays without its key
            //otherwise we may not only spend redundant resources but also wreak havoc with such "empty"
            //values because our comparison methods do not typecheck.
            if (pi is null || !pi.IsValidForElement(Value))    
            {
                return null;
            }

            if (!_parameterValues.ContainsKey(pi.Uid))
            {
                _parameterValues[pi.Uid] = pi[Value, true, true, false];
            }

            return _parameterValues[pi.Uid]; //if Value does not have parameter we return null
        }

        /// <summary>
        /// Sets <param name="pi"></param> <see cref="object">-value</see> of <see cref="Value">modeled</see> <see cref="IBimElement">elements</see> according to <see cref="IParamInfo">parameter</see>.
        /// </summary>
        /// <param name="pi">Used <see cref="IParamInfo">parameter</see> to set value in <see cref="Value">modeled</see> <see cref="IBimElement">element</see>.</param>
        /// <param name="value"> Value to be used for a setting </param>
        /// <returns><see langword="true" /> if <paramref name="pi"/> is valid for this model and <see cref="Value">modeled</see> <see cref="IBimElement">element(s)</see> have required parameter, otherwise <see langword="false" /></returns>
        /// <exception cref="ExceptionUnkownParameterSource"/>
        public bool SetElementValue(IParamInfo pi, object value)
        {
            if (pi is null || !pi.IsValidForElement(Value))
            {
                return false;
            }

            pi[Value, true, true, false] = value;

            return true;
        }

        /// <summary>
        /// Sets <param name="pi"></param> <see cref="object">-value</see> of <see cref="Value">modeled</see> <see cref="IBimElement">elements</see> according to <see cref="IParamInfo">parameter</see>. <br/>
        /// Sets corresponding <see cref="object">-value</see> in <see cref="_parameterValues"/> dictionary using <see cref="IParamInfo.Uid"/> as a key.<br/>
        /// </summary>
        /// <param name="pi">Used <see cref="IParamInfo">parameter</see> to set value in <see cref="Value">modeled</see> <see cref="IBimElement">element</see>.</param>
        /// <param name="value"> Value to be used for a setting </param>
        /// <returns><see langword="true" /> if <paramref name="pi"/> is valid for this model and <see cref="Value">modeled</see> <see cref="IBimElement">element(s)</see> have required parameter, otherwise <see langword="false" /></returns>
        /// <exception cref="ExceptionUnkownParameterSource"/>
        public bool SetParameterAndElementValue(IParamInfo pi, object value)
        {
            if (pi is null || !pi.IsValidForElement(Value))
            {
                return false;
            }

            this.SetElementValue(pi, value);
            this.SetParameterValue(pi, value);

            return true;
        }

        /// <summary>
        /// Sets corresponding <see cref="object">-value</see> in <see cref="_parameterValues"/> dictionary using <see cref="IParamInfo.Uid"/> as a key. <br/>
        /// </summary>
        /// <param name="pi">Used <see cref="IParamInfo">parameter</see> to obtain and use its <see cref="IParamInfo.Uid"/>.</param>
        /// <param name="value"> Value to be used for a setting </param>
        /// <returns><see langword="true" /> if <paramref name="pi"/> is valid for this model and <see cref="Value">modeled</see> <see cref="IBimElement">element(s)</see> have required parameter, otherwise <see langword="false" /></returns>
        public bool SetParameterValue(IParamInfo pi, object value)
        {
            if (pi is null || !pi.IsValidForElement(Value))
            {
                return false;
            }

            if (pi is ParamInfoCustomEnum piCustomEnum && piCustomEnum.AdditionalInternalConverter != null)
            {
                // if additional templates are present we need to make sure that we convert enums properly 
                // before setting them in _parameterValues
                value = piCustomEnum.AdditionalInternalConverter.Convert(value, false);
            }

            ParameterValues[pi.Uid] = value;
            if (!this.Value.HasElement())
            {
                this.SetElementValue(pi, value);
            }

            return true;
        }
    }
}
