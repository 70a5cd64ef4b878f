/*
 * Wraps a grouping key provider as a selectable list item, so key providers can be shown in the
 * picker dialogs, matched by GUID and put in order.
 */
using LanmeNo.Common.Grouping;
using LanmeNo.Wpf.Extensions.Base;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimTreeCore.Models.Grouping
{
    public class KeyProviderVM<T> : BindableBase, ISelectedItemVM
    {
        //Fields
        private bool _isSelected;
        private IKeyProvider<T> _keyProvider;

        //Properties
        public string GUID { get; set; }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }
        public IKeyProvider<T> KeyProvider
        {
            get => _keyProvider;
            set
            {
                // Set without a change notification.
                _keyProvider = value;
            }
        }

        //ToString
        public override string ToString()
        {
            // Shows the provider's name in lists, or null when no provider is set.
            return _keyProvider?.Name;
        }

        //Static methods
        public static List<KeyProviderVM<T>> Convert(List<IKeyProvider<T>> keys)
        {
            // Null or empty input gives an empty list, never null; each wrapper copies the key's
            // Guid at this point, so GUID does not follow later changes to KeyProvider.
            List<KeyProviderVM<T>> convertedKeys = new List<KeyProviderVM<T>>();
            if (keys != null && keys.Any())
            {
                foreach (var key in keys)
                {
                    convertedKeys.Add(new KeyProviderVM<T>()
                    {
                        GUID = key.Guid,
                        KeyProvider = key
                    });
                }
            }
            return convertedKeys;
        }
    }
}
