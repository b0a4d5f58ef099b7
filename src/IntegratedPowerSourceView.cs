/*
 * Shows the power-source plugin view that the Process reports as active, inside a dialog with a
 * logo and a disconnected picture. The constructor creates its own AppPluginManager, which makes
 * sure the shared plugin views exist, and a Process, then loads the application settings. Weld
 * system changes, parent changes and activation all lead to UpdateVisiblePlugin, which swaps the
 * hosted view. Weld system events are first moved to the UI thread.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Processes.Arc;
using DRAVEVIO.Robotics.AW.Diagnostics;
using DRAVEVIO.Robotics.AW.PowerSources.Controls;
using System.Drawing;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Taf.Base;

namespace DRAVEVIO.Robotics.AW.PowerSources
{
    /// <summary />
    public class IntegratedPowerSourceView : IntegratedPowerSourceBaseDialog
    {
        #region "Declaration"

        private Process _process = null;
        private AppPluginManager _appPluginManager = null;
        private IIntegratedPSView _currentPluginView = null;
        private TpsResourceManager _resourceManager;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox _logoPictureBox;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox _disconnectedPictureBox;
        #endregion

        #region "Constructor & Dispose"

        /// <summary />
        public IntegratedPowerSourceView()
        {
            try
            {
                // The resource manager must exist before InitializeComponent, which reads its
                // images and caption text from it.
                _resourceManager = new DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager("DRAVEVIO.Robotics.AW.PowerSources.Arcitec.Resources.strings",
                    DRAVEVIO.Robotics.Taf.Base.TafAssembly.Load("AtecTexts.dll"));

                InitializeComponent();

                SystemInfoVisible = true;
                _appPluginManager = new AppPluginManager();
                _process = new Process();

                ApplicationSettingsHandler ash = new ApplicationSettingsHandler();
                if (!ash.Load())
                {
                    // Thrown into the catch below, so a settings failure disposes the view and
                    // reaches the caller like any other construction error.
                    throw new System.ApplicationException("Failed to load application settings.");
                }
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex, this, "ctor()");
                // Releases the manager and process created above, as the caller never gets this view.
                this.Dispose();
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Centres the disconnected picture in the dialog and centres the logo on a 640-pixel width
        /// with its middle at y = 60; a 200 by 40 logo, for example, gets left 220 and top 40.
        /// </summary>
        void InitializeComponent()
        {
            Image disconnectedimg = _resourceManager.GetImage("IpsDesktopDisconnected.jpg");
            Image logoImage = _resourceManager.GetImage("IpsDesktopLogo.gif");

            this._disconnectedPictureBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
            _logoPictureBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
            _disconnectedPictureBox.Image = disconnectedimg;
            _disconnectedPictureBox.Size = disconnectedimg.Size;
            _disconnectedPictureBox.Left = (this.Width - disconnectedimg.Width) / 2;
            _disconnectedPictureBox.Top = (this.Height - disconnectedimg.Height) / 2;
            _logoPictureBox.Bounds = new Rectangle((640 - logoImage.Width) / 2, 60 - logoImage.Height / 2, logoImage.Width, logoImage.Height);
            _logoPictureBox.Image = _resourceManager.GetImage("IpsDesktopLogo.gif");
            this.Text = this._resourceManager.GetString("ARCITEC_TXT_CAPTION_DESKTOP");
            _disconnectedPictureBox.Parent = this.MainPanel;
            _logoPictureBox.Parent = this.MainPanel;
        }

        /// <summary>
        /// Acts only when the active plugin differs from the one shown. The new view is shown only
        /// while the I/O state is NoConnection or Disconnected, and the old one is then closed. The
        /// new one is recorded as current even if it was not shown, so a later call with the same
        /// plugin does nothing. Returns at once once Dispose has cleared the Process.
        /// </summary>
        private void UpdateVisiblePlugin()
        {

            try
            {
                if (_process == null)
                {
                    return;
                }

                IIntegratedPSView NewPluginView = _process.ActivePlugin;
                IOState io = ActiveWeldSystem.IoState;

                // Check that the view should be visible and that it is not visible already...
                if (_currentPluginView != NewPluginView)
                {

                    // MUST be one of these states to allow visualisation. Examp. disconnected is OK since we want the plugin to show up on the GUI
                    if (io == IOState.NoConnection || io == IOState.Disconnected)
                    {
                        // Request to show the plugin view if it isn't null
                        if (NewPluginView != null)
                        {
                            NewPluginView.ShowMe(this);
                        }
                    }

                    // Close a possibly open plugin view
                    if (_currentPluginView != null)
                    {
                        _currentPluginView.CloseMe();
                    }
                    _currentPluginView = NewPluginView;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "UpdateVisiblePlugin");
            }
        }

        private void UpdateGuiState(object sender, WeldSystemEventArgs e)
        {
            // Callbacks may arrive on another thread; BeginInvoke queues this same method on the
            // UI thread, where the check passes and the update runs.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new System.EventHandler<WeldSystemEventArgs>(this.UpdateGuiState), sender, e);
                return;
            }

            this.UpdateVisiblePlugin();
            if (_currentPluginView != null)
            {
                _currentPluginView.Activate();
            }
        }

        /// <summary />
        protected override void OnActiveWeldSystemChanged(object sender, WeldSystemEventArgs we)
        {
            // Exceptions from the base handler or the update are logged and not passed back to the
            // event source.
            try
            {
                base.OnActiveWeldSystemChanged(sender, we);

                this.UpdateGuiState(sender, we);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "OnActiveWeldSystemChanged");
            }
        }

        /// <summary/>
        protected override void OnParentChanged(System.EventArgs e)
        {
            if (this.Parent != null)
            {
                UpdateVisiblePlugin();
            }
            base.OnParentChanged(e);
        }

        /// <summary />
        protected override void Dispose(bool disposing)
        {
            // IsDisposed guards against a second call, including the one from a failing
            // constructor; errors here are logged, not thrown.
            try
            {
                // Check to see if Dispose has already been called
                if (!this.IsDisposed)
                {
                    // Call the Dispose method for the base class
                    base.Dispose(disposing);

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
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "Dispose");
            }
        }

        #region "ITacDeactivation Members"

        /// <summary />
        public override void Deactivate()
        {
            base.Deactivate();
            if (_currentPluginView != null)
            {
                _currentPluginView.Deactivate();
            }
        }

        #endregion

        #region "ITacActivation Members"

        /// <summary />
        public override void Activate()
        {
            base.Activate();
            // The active plugin may have changed while the dialog was inactive, so the view is
            // refreshed before it is activated.
            UpdateVisiblePlugin();
            if (_currentPluginView != null)
            {
                _currentPluginView.Activate();
            }
        }

        #endregion
    }
}
