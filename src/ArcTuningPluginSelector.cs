using System;
using DRAVEVIO.Robotics.Processes.Arc;
using DRAVEVIO.Robotics.AW.Diagnostics;

namespace DRAVEVIO.Robotics.AW.PowerSources
{
    /// <summary />
    public class ArcTuningPluginSelector : DRAVEVIO.Robotics.Processes.Arc.ITune
    {
        #region "Declaration"

        private AppPluginManager _appPluginManager = null;
        private Process _process = null;
        private DRAVEVIO.Robotics.Processes.Arc.ITune _activeTuningPlugin = null;
        private DRAVEVIO.Robotics.Processes.Arc.WeldSystem _weldSystem = null;

        #endregion

        #region "Constructor & Dispose"

        /// <summary />
        public ArcTuningPluginSelector()
        {
            try
            {
                // The plugin manager is created before the process; the manager's shared
                // constructor hands its own process the plugin list, so this instance sees the
                // same plugins.
                _appPluginManager = new AppPluginManager();
                _process = new Process();
                _process.ActiveWeldSystemChanged += new WeldSystemEventHandler(_process_ActiveWeldSystemChanged);
                // Runs the handler once by hand so a tuning plugin exists for the weld system
                // already active at construction, not only after the first change event.
                this._process_ActiveWeldSystemChanged(this, new WeldSystemEventArgs(_process.ActiveWeldSystem));
            }
            catch (Exception ex)
            {
                // Startup failures are logged and rethrown, so a half-built selector is never
                // handed to the caller.
                Debug.WriteLine(ex, this, "ctor()");
                throw ex;
            }
        }

        private void _process_ActiveWeldSystemChanged(object sender, DRAVEVIO.Robotics.Processes.Arc.WeldSystemEventArgs we)
        {
            try
            {
                // The old plugin is kept when the new weld system has the same definition; only a
                // change of definition stops and disposes it.
                if (_activeTuningPlugin != null)
                {
                    //
                    // Remove any existing weldsystem dependent plugin object.
                    //
                    if (!we.WeldSystem.Definition.Equals(_weldSystem.Definition))
                    {
                        // Stop comes before Dispose so the plugin can end any running arc segment
                        // before its resources go.
                        _activeTuningPlugin.Stop();
                        _activeTuningPlugin.Dispose();
                        _activeTuningPlugin = null;
                    }
                }

                // Stored before the plugin is created so the next comparison is made against the
                // weld system this plugin belongs to.
                _weldSystem = we.WeldSystem;

                //
                // Create a new weldsystem dependent plugin object if possible.
                //

                if (_activeTuningPlugin == null && _process.ActivePlugin != null)
                {
                    // Stays null when no plugin is active; every forwarding method below then does
                    // nothing or returns an empty result.
                    _activeTuningPlugin = _process.ActivePlugin.CreateTuningPlugin();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here because this runs from an event; the selector keeps
                // working with whatever plugin it had.
                Debug.WriteLine(ex, this, "_process_ActiveWeldSystemChanged");
            }
        }

        /// <summary>
        /// Releases the tuning plugin first, then the process, then the manager, the reverse of how
        /// they were obtained; the manager only tears down its shared plugins when its count
        /// reaches zero.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_activeTuningPlugin != null)
                {
                    _activeTuningPlugin.Dispose();
                    _activeTuningPlugin = null;
                }

                if (_process != null)
                {
                    _process.Dispose();
                    _process = null;
                }

                if (_appPluginManager != null)
                {
                    _appPluginManager.Dispose();
                    _appPluginManager = null;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "Dispose");
                throw ex;
            }
        }

        #endregion

        #region "Public Methods"


        /// <summary>
        /// Returns the variables of the active tuning plugin.
        /// Used for building up the graphical presentation of the parameters.
        /// </summary>
        /// <returns>A array containing the available parameters and their properties.</returns>
        public override TuningVariable[] QueryVariables()
        {
            try
            {
                if (_activeTuningPlugin != null)
                {
                    return _activeTuningPlugin.QueryVariables();
                }
                else
                {
                    // With no active plugin the caller gets an empty array rather than null, so it
                    // can build an empty parameter list without a null check.
                    return new TuningVariable[] { };
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "QueryVariables");
                throw ex;
            }
        }


        /// <summary>
        /// This function is called to indicate that the arc segment has been started.
        /// </summary>
        public override void Start()
        {
            try
            {
                if (_activeTuningPlugin != null)
                {
                    _activeTuningPlugin.Start();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "Start");
                throw ex;
            }
        }


        /// <summary>
        /// This function is called to indicate that a new weld segment is about to go ahead.
        /// </summary>
        public override void NewWeldSegment()
        {
            try
            {
                if (_activeTuningPlugin != null)
                {
                    _activeTuningPlugin.NewWeldSegment();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "NewWeldSegment");
                throw ex;
            }
        }


        /// <summary>
        /// This function is called to indicate that the arc segment has been stopped.
        /// </summary>
        public override void Stop()
        {
            try
            {
                if (_activeTuningPlugin != null)
                {
                    _activeTuningPlugin.Stop();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "Stop");
                throw ex;
            }
        }


        /// <summary>
        /// This function is called when the IRC5 comes to read a Variable.
        /// </summary>
        /// <param name="varName"></param>
        /// <param name="variable"></param>
        public override void ReadVariable(string varName, out TuningVariable variable)
        {
            try
            {
                if (_activeTuningPlugin != null)
                {
                    _activeTuningPlugin.ReadVariable(varName, out variable);
                }
                else
                {
                    // The out parameter must be assigned on every path; null here means no plugin
                    // can answer the read.
                    variable = null;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "ReadVariable");
                throw ex;
            }
        }


        /// <summary>
        /// This function is called when the IRC5 triggers a write of a variable value.
        /// </summary>
        /// <param name="variable"></param>
        public override void WriteVariable(TuningVariable variable)
        {
            try
            {
                if (_activeTuningPlugin != null)
                {
                    _activeTuningPlugin.WriteVariable(variable);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "WriteVariable");
                throw ex;
            }
        }

        #endregion
    }
}
