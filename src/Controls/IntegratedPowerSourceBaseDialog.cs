using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Processes.Arc;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.AW.PowerSources.Controls
{
    /// <summary>
    /// Base of the app's views: its caption at the top, its MainPanel, and an optional system info
    /// line at the bottom that follows the active weld system.
    /// </summary>
    public class IntegratedPowerSourceBaseDialog : GTPUMasterDialog
    {
        #region "Declaration"

        private Process _process = null;
        private Panel _mainPanel;
        private Label _captionLabel;
        private Label _systemInfoLabel;
        #endregion

        #region "Constructor & Dispose"

        /// <summary />
        public IntegratedPowerSourceBaseDialog()
        {
            // Docked controls are laid out from the last added, so the panel added first fills
            // what the caption and the info line leave.
            _mainPanel = new Panel();
            _mainPanel.Dock = DockStyle.Fill;
            _captionLabel = new Label();
            _captionLabel.Dock = DockStyle.Top;
            _captionLabel.Font = TpsFont.Font14b;
            _systemInfoLabel = new Label();
            _systemInfoLabel.Dock = DockStyle.Bottom;
            _systemInfoLabel.Visible = false;
            this.Controls.Add(_mainPanel);
            this.Controls.Add(_captionLabel);
            this.Controls.Add(_systemInfoLabel);

            _process = new Process();
            _process.ActiveWeldSystemChanged += new WeldSystemEventHandler(OnActiveWeldSystemChanged);
            UpdateSystemInfo();
        }

        /// <summary />
        protected override void Dispose(bool disposing)
        {
            if (disposing && _process != null)
            {
                _process.Dispose();
                _process = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region "Properties"

        /// <summary />
        public WeldSystem ActiveWeldSystem
        {
            get { return _process.ActiveWeldSystem; }
        }

        /// <summary>The panel the view's content goes on.</summary>
        public Panel MainPanel
        {
            get { return _mainPanel; }
        }

        /// <summary>Shows or hides the line with the active weld system's definition and I/O state.</summary>
        public bool SystemInfoVisible
        {
            get { return _systemInfoLabel.Visible; }
            set { _systemInfoLabel.Visible = value; }
        }
        #endregion

        /// <summary />
        protected override void OnTextChanged(EventArgs e)
        {
            _captionLabel.Text = this.Text;
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Called from the process's ActiveWeldSystemChanged, which may come on another thread.
        /// </summary>
        protected virtual void OnActiveWeldSystemChanged(object sender, WeldSystemEventArgs we)
        {
            UpdateSystemInfo();
        }

        private void UpdateSystemInfo()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.UpdateSystemInfo));
                return;
            }

            WeldSystem weldSystem = ActiveWeldSystem;
            _systemInfoLabel.Text = weldSystem == null ? "" : weldSystem.Definition + " - " + weldSystem.IoState;
        }

        /// <summary />
        public virtual void Activate()
        {
        }

        /// <summary />
        public virtual void Deactivate()
        {
        }
    }
}
