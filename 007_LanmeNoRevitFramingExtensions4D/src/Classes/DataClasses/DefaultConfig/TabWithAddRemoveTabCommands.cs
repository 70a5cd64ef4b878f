/*
 * Holds one tab's display data and gives the view add and remove commands, both of which hand the
 * tab itself to callbacks supplied from outside. The commands are built on first use and then
 * reused. TAG, GroupName, IsVisible and StudsType are excluded from XML serialization, while
 * DisplayName has no such marker.
 */
using LanmeNo.Revit.Extentions.Common.Serializations;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Tab model whose commands hold no add or remove logic of their own and only forward to the
    /// weak actions given at construction.
    /// </summary>
    public class TabWithAddRemoveTabCommands : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        #region "Variables "

        /// <summary>
        /// Both backing fields stay null until their command property is first read, unless a
        /// setter fills them before then.
        /// </summary>
        System.Windows.Input.ICommand _addTabCommand;

        System.Windows.Input.ICommand _removeTabCommand;


        #endregion
        #region "Pop Props"
        public event PropertyChangedEventHandler PropertyChanged;

        public WeakAction<TabWithAddRemoveTabCommands> AddTabAction { get; set; }

        public WeakAction<TabWithAddRemoveTabCommands> RemoveTabAction { get; set; }

        [XmlIgnore]
        public string TAG { get; set; }

        [XmlIgnore]
        public string GroupName { get; set; }

        public string DisplayName { get; set; }


        [XmlIgnore]
        public bool IsVisible { get; set; }
        

        [XmlIgnore]
        public LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType StudsType { get;  set; }


        /// <summary>
        /// The RelayCommand ignores its command parameter, because AddTab always passes this tab
        /// rather than param to the callback.
        /// </summary>
        public System.Windows.Input.ICommand AddTabCommand
        {
            get
            {
                if (_addTabCommand == null)
                {
                    _addTabCommand = new RelayCommand((param) =>
                    {
                        AddTab(param);
                    });
                }
                return _addTabCommand;
            }
            set
            {
                _addTabCommand = value;
            }
        }

        public System.Windows.Input.ICommand RemoveTabCommand {
            get
            {
                if (_removeTabCommand == null)
                {
                    _removeTabCommand = new RelayCommand((param) =>
                    {
                        RemoveTab(param);
                    });
                }
                return _removeTabCommand;
            }
            set
            {
                _removeTabCommand = value;
            }
        }
        

        #endregion

        /// <summary>
        /// Either action may be null, and the matching command then does nothing when run, because
        /// Execute is called through the null-conditional operator.
        /// </summary>
        public TabWithAddRemoveTabCommands(WeakAction<TabWithAddRemoveTabCommands> addTabAction,
            WeakAction<TabWithAddRemoveTabCommands> removeTabAction)
        {
            AddTabAction = addTabAction;
            RemoveTabAction = removeTabAction;
        }

        #region "Subs "

        void AddTab(object o)
        {
            // Passing this lets one shared callback tell which tab raised the command.
            AddTabAction?.Execute(this);
        }

        void RemoveTab(object o)
        {
            RemoveTabAction?.Execute(this);
        }



        #endregion
    }
}
