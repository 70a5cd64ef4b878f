using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base
{
    /// <summary>
    /// Base of the view models of a dimensioning rule's detail panels: tells the view which property changed.
    /// </summary>
    public class ViewModelBaseForDetails : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The item of the offered list that stands for the stored choice, so the combo box shows it selected:
        /// the one with the stored item's id; else the stored item as the repository knows it by that id;
        /// else the stored item itself. With nothing stored, the first offered item.
        /// </summary>
        protected DisplayModel LoadDimensionDisplayModels(IGetRepositoryWithId<DisplayModel> repository,
            IEnumerable<DisplayModel> items, DisplayModel current)
        {
            if (current == null)
            {
                return items?.FirstOrDefault();
            }

            var offered = items?.FirstOrDefault(x => x.Id == current.Id);
            if (offered != null)
            {
                return offered;
            }

            if (repository != null)
            {
                var stored = repository.Get(current.Id);
                if (stored != null && stored.HasValue)
                {
                    return stored.Value;
                }
            }

            return current;
        }
    }
}
