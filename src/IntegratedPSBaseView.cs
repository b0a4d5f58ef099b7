using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Processes.Arc;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.AW.PowerSources
{
    /// <summary>
    /// Shared base of the power source plugins: shows the power source's name and its tuning
    /// variables, which the plugin's tuning changes.
    /// </summary>
    public class IntegratedPSBaseView : GTPUMasterDialog, IIntegratedPSView
    {
        #region "Declaration"

        private string _powerSourceName;
        private TuningVariable[] _variables;
        private Label _variablesLabel;
        private Timer _refreshTimer;
        #endregion

        #region "Constructor & Dispose"

        /// <summary />
        public IntegratedPSBaseView(string powerSourceName, params string[] variableNames)
        {
            // Fills what the main view's caption and info line leave.
            this.Dock = DockStyle.Fill;
            _powerSourceName = powerSourceName;
            // The values are corrections of the running weld and start at 0.
            _variables = Array.ConvertAll(variableNames, name => new TuningVariable(name, 0));

            _variablesLabel = new Label();
            _variablesLabel.Dock = DockStyle.Fill;
            _variablesLabel.Font = TpsFont.Font14b;
            _variablesLabel.Parent = this;
            _refreshTimer = new Timer();
            _refreshTimer.Interval = 1000;
            _refreshTimer.Tick += delegate { RefreshVariables(); };
            RefreshVariables();
        }

        /// <summary />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _refreshTimer.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void RefreshVariables()
        {
            string text = _powerSourceName;
            foreach (TuningVariable variable in _variables)
            {
                text += Environment.NewLine + variable.Name + " = " + variable.Value;
            }
            _variablesLabel.Text = text;
        }

        #region "IIntegratedPSView Members"

        /// <summary>Refreshes the variables and keeps them current while the app is active.</summary>
        public void Activate()
        {
            RefreshVariables();
            _refreshTimer.Start();
        }

        /// <summary />
        public void Deactivate()
        {
            _refreshTimer.Stop();
        }

        /// <summary>A tuning plugin over this view's variables, so the view shows the tuned values.</summary>
        public ITune CreateTuningPlugin()
        {
            return new IntegratedPSTuning(_variables);
        }
        #endregion
    }
}
