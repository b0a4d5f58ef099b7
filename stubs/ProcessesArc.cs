// Stand-in for the robot controller's arc-process interface (DRAVEVIO.Robotics.Processes.Arc): the
// controller's state is one, shared by every Process instance, and the controller's own side sets it
// through Process.SetActiveWeldSystem.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.Arc
{
    public enum IOState { NoConnection, Disconnected, Connected }

    public class WeldSystem
    {
        public WeldSystem(string definition, IOState ioState)
        {
            Definition = definition;
            IoState = ioState;
        }

        /// <summary>The name of the weld system's power source.</summary>
        public string Definition { get; private set; }
        public IOState IoState { get; private set; }
    }

    public class WeldSystemEventArgs : EventArgs
    {
        public WeldSystemEventArgs(WeldSystem weldSystem)
        {
            WeldSystem = weldSystem;
        }

        public WeldSystem WeldSystem { get; private set; }
    }

    public delegate void WeldSystemEventHandler(object sender, WeldSystemEventArgs e);

    public class TuningVariable
    {
        public TuningVariable(string name, double value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public double Value { get; set; }
    }

    /// <summary>The tuning calls the controller makes while it welds.</summary>
    public abstract class ITune : IDisposable
    {
        public abstract void Dispose();
        public abstract TuningVariable[] QueryVariables();
        public abstract void Start();
        public abstract void NewWeldSegment();
        public abstract void Stop();
        public abstract void ReadVariable(string varName, out TuningVariable variable);
        public abstract void WriteVariable(TuningVariable variable);
    }

    public interface IIntegratedPSView : IDisposable
    {
        void ShowMe(Control parent);
        void CloseMe();
        void Activate();
        void Deactivate();
        ITune CreateTuningPlugin();
    }

    public interface IPluginManager
    {
        ReadOnlyCollection<IIntegratedPSView> AppPlugins { get; }
    }

    public class Process : IDisposable
    {
        private static readonly List<Process> LiveInstances = new List<Process>();
        private static IPluginManager _pluginManager;
        private static WeldSystem _activeWeldSystem;

        private bool _holdsPluginManager;

        public event WeldSystemEventHandler ActiveWeldSystemChanged;

        public Process()
        {
            lock (LiveInstances)
            {
                LiveInstances.Add(this);
            }
        }

        public WeldSystem ActiveWeldSystem
        {
            get { return _activeWeldSystem; }
        }

        /// <summary>The listed plugin whose class name ends with the active weld system's definition.</summary>
        public IIntegratedPSView ActivePlugin
        {
            get
            {
                IPluginManager manager = _pluginManager;
                WeldSystem weldSystem = _activeWeldSystem;
                if (manager != null && weldSystem != null)
                {
                    foreach (IIntegratedPSView plugin in manager.AppPlugins)
                    {
                        if (plugin.GetType().Name.EndsWith(weldSystem.Definition))
                        {
                            return plugin;
                        }
                    }
                }
                return null;
            }
        }

        public void SetPluginManager(IPluginManager manager)
        {
            _pluginManager = manager;
            _holdsPluginManager = true;
        }

        /// <summary>The controller's side: makes the weld system active and raises the change on
        /// every live instance, on the calling thread.</summary>
        public static void SetActiveWeldSystem(WeldSystem weldSystem)
        {
            Process[] instances;
            lock (LiveInstances)
            {
                _activeWeldSystem = weldSystem;
                instances = LiveInstances.ToArray();
            }
            foreach (Process process in instances)
            {
                WeldSystemEventHandler handler = process.ActiveWeldSystemChanged;
                if (handler != null)
                {
                    handler(process, new WeldSystemEventArgs(weldSystem));
                }
            }
        }

        public void Dispose()
        {
            lock (LiveInstances)
            {
                LiveInstances.Remove(this);
            }
            if (_holdsPluginManager)
            {
                _pluginManager = null;
            }
        }
    }
}
