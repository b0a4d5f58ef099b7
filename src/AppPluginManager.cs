/*
 * Keeps one process-wide list of power-source plugin views and one Process, shared by every
 * instance through static fields and a reference count. The first constructor call fills the list
 * and creates the Process, and later instances only add to the count. Each explicit Dispose lowers
 * the count once. The call that brings it to zero disposes every plugin view and the Process and
 * clears both fields, so the next constructor builds them again. For example, two live instances
 * give a count of 2: the first Dispose leaves 1 and releases nothing, and the second releases
 * everything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Processes.Arc;
using DRAVEVIO.Robotics.AW.Diagnostics;

namespace DRAVEVIO.Robotics.AW.PowerSources
{
    /// <summary>
    /// Loads and unloads the application root plugins. 
    /// </summary>
    internal class AppPluginManager : IDisposable, IPluginManager
    {
        #region "Declaration"
        static int RefCount = 0;
        private static List<IIntegratedPSView> _AppPlugins = null;
        private static Process _Process = null;

        private bool _isDisposed = false;
        #endregion

        #region "Properties"
        /// <summary>
        /// Wraps the shared list read-only, so callers see the same plugins as every other instance
        /// but cannot add or remove any.
        /// </summary>
        public ReadOnlyCollection<IIntegratedPSView> AppPlugins
        {
            get { return _AppPlugins.AsReadOnly(); }
        }
        #endregion

        #region "Constructor & Destructor"

        public AppPluginManager()
        {
            // Only a constructor that finds no list registers the plugins, so each plugin view is
            // created once per lifetime of the shared state.
            if (_AppPlugins == null)
            {
                _AppPlugins = new List<IIntegratedPSView>();
                this.AddPlugin(typeof(DRAVEVIO.Robotics.AW.PowerSources.Arcitec.IntegratedPSViewArcitec));
                this.AddPlugin(typeof(DRAVEVIO.Robotics.AW.PowerSources.Fronius.IntegratedPSViewFronius));

                _Process = new Process();
                _Process.SetPluginManager(this);
            }
            _isDisposed = false;
            RefCount++;
        }

        /// <summary>
        /// Passes false, which the Dispose logic ignores, so an instance that is never disposed
        /// keeps the count raised.
        /// </summary>
        ~AppPluginManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Creates an instance only if the type implements the plugin view interface. A type that
        /// fails the check, or whose creation throws, is logged and skipped, so one broken plugin
        /// does not stop the others from loading.
        /// </summary>
        private void AddPlugin(Type type)
        {
            try
            {
                if (typeof(IIntegratedPSView).IsAssignableFrom(type))
                {
                    _AppPlugins.Add(Activator.CreateInstance(type) as IIntegratedPSView);
                }
                else
                {
                    Debug.WriteLine(null, this, "AddPlugin", "The type " + type + " was not added to the plugin collection. Plugin interface is not fullfilled");
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "AddPlugin", "type=" + type);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Only Dispose releases the shared state: the finalizer thread must not change the count
            // or dispose the shared plugin views, which belong to the UI thread.
            if (disposing && !_isDisposed)
            {
                // The per-instance flag makes sure each instance lowers the count only once.
                if (--RefCount <= 0)
                {
                    if (_AppPlugins != null)
                    {
                        foreach (IIntegratedPSView psView in _AppPlugins)
                        {
                            psView.Dispose();
                        }

                        _AppPlugins = null;
                    }

                    if (_Process != null)
                    {
                        _Process.Dispose();
                        _Process = null;
                    }
                }
                _isDisposed = true;
            }
        }
        #endregion
    }
}
