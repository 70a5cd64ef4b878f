/*
 * Holds a main assembly together with its copies of the same type. At construction it snapshots
 * the main assembly's location and type name, so subclasses overriding MainAssemblyChanged can
 * compare the current state with the state before the change. The main assembly is either chosen
 * by a supplied selector from the input assembly's type group or passed in directly.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    /// <summary>
    /// This class allows operations on an assembly when sticked main asssemblie and duplicates are changed
    /// </summary>
    public class MainAssemblyManagerBase
    {
        #region Fields
        protected MainAssemblyAndCopies _mainAssemblyAndCopies;
        /// <summary>
        /// Set only in InitState, which only the constructors call, so it keeps the state from
        /// before any change.
        /// </summary>
        protected AssemblyInstanceLocationState _mainAssemblieLocationStateBefore;
        protected string _mainAssemblyTypeName;
        #endregion

        #region Constructors
        /// <summary>
        /// This constructor leaves all fields null, as does the selector constructor when it is
        /// given a null assembly.
        /// </summary>
        public MainAssemblyManagerBase() { }
        public MainAssemblyManagerBase(AssemblyInstance inputAssemblie, Func<List<AssemblyInstance>, AssemblyInstance> getMainAssemblie)
        {
            if (inputAssemblie != null)
            {
                _mainAssemblyAndCopies = new MainAssemblyAndCopies(inputAssemblie, getMainAssemblie);
                InitState();
            }
        }

        public MainAssemblyManagerBase(MainAssemblyAndCopies main)
        {
            _mainAssemblyAndCopies = main;
            InitState();
        }

        public virtual AssemblyInstance GetMainAssemblie()
        {
            return FramingAssemblyManagerUtils.GetMainAssemblie(_mainAssemblyAndCopies.AllAssembliesOfMainType);
        }

        public MainAssemblyManagerBase(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfSameType)
        {
            _mainAssemblyAndCopies = new MainAssemblyAndCopies(mainAssemblie, allAssembliesOfSameType);
            InitState();
        }
        #endregion

        #region Methods
        private void InitState()
        {
            _mainAssemblieLocationStateBefore = new AssemblyInstanceLocationState(_mainAssemblyAndCopies.MainAssemblie);
            _mainAssemblyTypeName = _mainAssemblyAndCopies.MainAssemblie.AssemblyTypeName;
        }

        public virtual void MainAssemblyChanged() { }

        #endregion
    }
}
