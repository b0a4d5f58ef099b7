/*
 * Shows an animated startup picture and, from its first paint, builds and shows the
 * IntegratedPowerSourceView on the UI thread. The constructor prepares the logo, the animation
 * frames and a back buffer. OnPaint composes them into that buffer with a progress message and
 * then starts InitializeApplication exactly once. That method updates the message between steps,
 * shows the main view and frees the loading images. On failure it shows a red splash instead, and
 * clicking the splash shows the exception. Activation calls are forwarded to the main view once it
 * exists.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.AW.PowerSources.Controls;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

using DRAVEVIO.Robotics.AW.Diagnostics;
using System.Drawing;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.AW.PowerSources
{
    /// <summary>
    /// This is the TacView class for the integrated power source app.
    /// </summary>
    [TacStartPanelInfoAttribute("ARCITEC_TXT_MAIN_STARTPANEL", "TpsViewIntegratedPS.dll",
    "DRAVEVIO.Robotics.AW.PowerSources.TpsViewIntegratedPS",
    ImagePath = "IpsIcon32.png",
    ResourceAssembly = "AtecTexts.dll",
    ResourceBaseName = "DRAVEVIO.Robotics.AW.PowerSources.Arcitec.Resources.strings",
    ItemTag = TacStartPanelItemTag.Kernel)]
    [TacAttribute(TacContainerType.StatusPanel, "ARCITEC_TXT_MAIN_TAB", "IpsIcon16.png")]
    public class TpsViewIntegratedPS : GTPUMasterDialog, ITacSetup, ITacActivation
    {
        #region "Animated Startup Panel"

        // Number of animation frames
        private const int Frames = 2;     // Make sure this match the no of frames defined in the below image...

        private IntegratedPowerSourceView _mainView = null;
        private IntegratedPowerSourceInfoSplash _errorSplash = null;
        private Exception _errorException = null;

        /// <summary>
        /// Text drawn under the animation; InitializeApplication changes it between startup steps.
        /// </summary>
        private string _loadingMessage = "";
        private int _frameIndex;

        private Image _logoImage;
        private Image[] _animationImages;
        private Image _staticBackImage;
        private Image _backbuffer;
        private int _logoX;
        private int _logoY;
        private int _animX;
        private int _animY;
        /// <summary>
        /// Set before InitializeApplication runs, so the repaints triggered by its own Refresh
        /// calls do not start it again.
        /// </summary>
        private bool _initializeApplicationStarted = false;

        /// <summary>
        /// </summary>
        public TpsViewIntegratedPS()
        {
            // Hides any child controls, so only the painted startup picture shows until the main
            // view is shown.
            foreach (Control c in this.Controls)
            {
                c.Hide();
            }
            Cursor.Current = Cursors.Default;
            CreateLoadingImage();
        }

        /// <summary>
        /// Prepares everything OnPaint needs, so each repaint only copies ready-made images.
        /// </summary>
        private void CreateLoadingImage()
        {
            TpsResourceManager resourceManager = new DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager("DRAVEVIO.Robotics.AW.PowerSources.Arcitec.Resources.strings",
                    DRAVEVIO.Robotics.Taf.Base.TafAssembly.Load("AtecTexts.dll"));
            //
            // Load logo and animation resources
            //
            _logoImage = resourceManager.GetImage("IpsIntroLogo.gif");
            // Centres the logo on a 640-pixel width with its middle at y = 128.7. Height / 2 is
            // integer division, so a 51-pixel logo gives 128.7 - 25 = 103.7, truncated to 103.
            _logoX = (640 - _logoImage.Width) / 2;
            _logoY = (int)(128.7 - _logoImage.Height / 2);

            Image animationInfoImage = resourceManager.GetImage("IpsIntroIcons86x109.gif");
            // The animation image holds Frames frames side by side; a 200-pixel-wide image with
            // two frames gives 100-pixel frames.
            int frameWidth = animationInfoImage.Width / Frames;
            int frameHeight = animationInfoImage.Height;
            _animX = (640 - frameWidth) / 2;
            // Same centring as the logo, with the middle at y = 257.4.
            _animY = (int)(257.4 - frameHeight / 2);

            _animationImages = new Image[Frames];
            for (int idx = 0; idx < Frames; idx++)
            {
                // Frame idx is copied from the x range starting at idx times frameWidth into its
                // own bitmap.
                _animationImages[idx] = new Bitmap(frameWidth, frameHeight);
                using (Graphics graphics = Graphics.FromImage(_animationImages[idx]))
                {
                    graphics.DrawImage(animationInfoImage, 0, 0, new Rectangle(idx * frameWidth, 0, frameWidth, frameHeight), GraphicsUnit.Pixel);
                }
            }

            // White background with the logo drawn once, the same 640 by 390 size as the back
            // buffer.
            _staticBackImage = new Bitmap(640, 390);
            using (Graphics graphics = Graphics.FromImage(_staticBackImage))
            {
                graphics.Clear(Color.White);
                if (_logoImage != null)
                {
                    graphics.DrawImage(_logoImage, _logoX, _logoY);
                }
            }

            _backbuffer = new Bitmap(640, 390);
        }

        /// <summary>
        /// Blocks the UI thread while the main view is built. Each Refresh repaints at once, so the
        /// new message shows before the next slow step.
        /// </summary>
        private void InitializeApplication()
        {
            try
            {
                TpsResourceManager resourceManager = new DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager("DRAVEVIO.Robotics.AW.PowerSources.Arcitec.Resources.strings",
                    DRAVEVIO.Robotics.Taf.Base.TafAssembly.Load("AtecTexts.dll"));
                //
                // Start creating UI elements
                //
                _loadingMessage = resourceManager.GetString("ARCITEC_TXT_MSG_STARTUP_CONFIGURATION");
                this.Refresh();

                _mainView = new IntegratedPowerSourceView();
                _loadingMessage = resourceManager.GetString("ARCITEC_TXT_MSG_STARTUP_CONTACT_IO");
                this.Refresh();

                // Once the main view is shown, the loading images are released, and OnPaint then
                // returns early because the back buffer is null.
                _mainView.ShowMe(this);
                //
                // We don't need the loading images now...
                //
                DisposeLoadingObjects();
            }
            catch (Exception ex)
            {
                // If the language resources cannot be loaded, a fixed English text is used and no
                // exception is stored, so clicking the splash shows nothing.
                Debug.WriteLine(ex, this, "InitializeApplication");
                String info;
                try
                {
                    TpsResourceManager resourceManager = new DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager("DRAVEVIO.Robotics.AW.PowerSources.Arcitec.Resources.strings",
                        DRAVEVIO.Robotics.Taf.Base.TafAssembly.Load("AtecTexts.dll"));
                    info = resourceManager.GetString("ARCITEC_TXT_MSG_APPLICATION_FAILED_TO_START");
                    _errorException = ex;
                }
                catch
                {
                    info = "Startup failure! Language resources are missing.";
                }

                _errorSplash = new IntegratedPowerSourceInfoSplash();
                _errorSplash.Text = info;
                _errorSplash.TextAlign = ContentAlignment.TopLeft;
                _errorSplash.Font = TpsFont.Font14b;
                _errorSplash.Click += new EventHandler(_errorSplash_Click);
                _errorSplash.BackColor = Color.Red;
                _errorSplash.TextColor = Color.White;

                _errorSplash.ShowMe(this);
            }
        }

        /// <summary>
        /// Shows the full text of the startup exception, including its stack trace, when one was
        /// stored.
        /// </summary>
        void _errorSplash_Click(object sender, EventArgs e)
        {
            if (_errorException != null)
            {
                GTPUMessageBox.Show(this, null, _errorException.ToString(), this.Text, MessageBoxIcon.Error, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Each field is cleared after disposal, so calls from both InitializeApplication and
        /// Dispose release each image only once.
        /// </summary>
        private void DisposeLoadingObjects()
        {
            if (_animationImages != null)
            {
                foreach (Image img in _animationImages)
                {
                    img.Dispose();
                }
                _animationImages = null;
            }

            if (_backbuffer != null)
            {
                _backbuffer.Dispose();
                _backbuffer = null;
            }

            if (_staticBackImage != null)
            {
                _staticBackImage.Dispose();
                _staticBackImage = null;
            }
        }

        /// <summary>
        /// Composes the background, the current frame and the message into the back buffer and
        /// copies it in one draw to avoid flicker. The message is centred on a 640-pixel width at y
        /// = 335.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                base.OnPaint(pe);

                // Avoid flickering...
                if (_backbuffer == null)
                {
                    return;
                }

                using (Graphics graphics = Graphics.FromImage(_backbuffer))
                {
                    if (_staticBackImage != null)
                    {
                        graphics.DrawImage(_staticBackImage, 0, 0);
                    }

                    if (_animationImages != null && _animationImages[_frameIndex] != null)
                    {
                        graphics.DrawImage(_animationImages[_frameIndex], _animX, _animY);
                    }
                    string text = _loadingMessage;
                    if (!string.IsNullOrEmpty(text))
                    {
                        using (SolidBrush solidBrush = new SolidBrush(Color.Black))
                        {
                            Font font = TpsFont.Font14b;
                            SizeF textSize = graphics.MeasureString(text, font);
                            graphics.DrawString(text, font, solidBrush, (640 - textSize.Width) / 2, 335f);
                        }
                    }
                }
                pe.Graphics.DrawImage(_backbuffer, 0, 0);

                // Startup begins only after the first complete paint, so the startup picture is
                // already on screen before the blocking work runs.
                if (!_initializeApplicationStarted && !IsDisposed)
                {
                    _initializeApplicationStarted = true;
                    InitializeApplication();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex, this, "OnPaint");
            }
        }
        /// <summary>
        /// Left empty so no background erase runs before OnPaint copies the back buffer.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        #endregion

        /// <summary />
        protected override void Dispose(bool disposing)
        {
            // Disposing the main view releases its Process and its plugin manager reference. The
            // loading images are still held if startup failed or never ran.
            if (!IsDisposed)
            {

                // Dispose main view
                if (_mainView != null)
                {
                    _mainView.Dispose();
                    _mainView = null;
                }


                if (_errorSplash != null)
                {
                    _errorSplash.Dispose();
                    _errorSplash = null;
                }

                // Still held when startup failed or the view is disposed before its first paint.
                DisposeLoadingObjects();

                //
                // Call the Dispose method for the base class
                // In this case this is also calling down to all child controls
                base.Dispose(disposing);
            }
        }

        #region "ITacSetup Members"

        /// <summary />
        public void Uninstall()
        {
        }
        /// <summary />
        public bool Install(object tafSite, Object initData)
        {
            // Nothing to set up; always reports success.
            return true;
        }
        #endregion

        #region ITacDeactivation Members

        /// <summary>
        /// </summary>
        public void Deactivate()
        {
            // The main view is null before startup finishes and after a startup failure, so
            // activation calls are ignored then.
            if (_mainView != null)
            {
                _mainView.Deactivate();
            }
        }

        #endregion

        #region ITacActivation Members

        /// <summary>
        /// </summary>
        public void Activate()
        {
            if (_mainView != null)
            {
                _mainView.Activate();
            }
        }
        #endregion
    }
}
