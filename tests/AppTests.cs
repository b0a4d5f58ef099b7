/*
 * Runs the app as a pendant would: each test puts a TpsViewIntegratedPS in a shown Form, pumps
 * messages until the app has added its controls, and checks which views it holds. The weld system
 * lives in static state behind Process.SetActiveWeldSystem, so tests share it and run one at a
 * time, and each sets the system it needs first. Changes raised from another thread reach the
 * views through BeginInvoke, so the tests pump messages until the expected controls appear.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.AW.PowerSources;
using DRAVEVIO.Robotics.AW.PowerSources.Arcitec;
using DRAVEVIO.Robotics.AW.PowerSources.Controls;
using DRAVEVIO.Robotics.AW.PowerSources.Fronius;
using DRAVEVIO.Robotics.Processes.Arc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The app as the pendant joins it: a shown Form holding TpsViewIntegratedPS, its events pumped.</summary>
public class AppTests
{
    /// <summary>
    /// At most 300 rounds of 10 ms, about three seconds; it returns even when done is still false,
    /// and the asserts that follow then fail.
    /// </summary>
    static void Pump(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Joining the thread means the handlers have run, but the UI updates they posted still wait
    /// for the next Pump.
    /// </summary>
    static void SetFromAnotherThread(WeldSystem weldSystem)
    {
        Thread controller = new Thread(() => Process.SetActiveWeldSystem(weldSystem));
        controller.Start();
        controller.Join();
    }

    /// <summary>
    /// Looks only at direct children; gives null for none and throws for more than one.
    /// </summary>
    static T Find<T>(Control parent) where T : Control
    {
        return parent.Controls.OfType<T>().SingleOrDefault();
    }

    /// <summary>
    /// Returns once the app has added at least one child.
    /// </summary>
    static Form Start(TpsViewIntegratedPS app)
    {
        Form window = new Form();
        window.Controls.Add(app);
        window.Show();
        Pump(() => app.Controls.Count > 0);
        return window;
    }

    [Fact]
    public void StartupShowsTheMainViewWithItsCaption()
    {
        Process.SetActiveWeldSystem(new WeldSystem("Arcitec", IOState.Connected));
        TpsViewIntegratedPS app = new TpsViewIntegratedPS();
        using (Start(app))
        {
            IntegratedPowerSourceView view = Find<IntegratedPowerSourceView>(app);
            Assert.NotNull(view);
            Assert.Equal("Integrated Power Source", view.Text);
            Assert.Null(Find<IntegratedPowerSourceInfoSplash>(app));
        }
    }

    [Fact]
    public void StartupFailureShowsTheRedSplash()
    {
        // Without this file ApplicationSettingsHandler.Load returns false; the finally puts it
        // back even when an assert fails.
        string settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationSettings.xml");
        File.Move(settings, settings + ".away");
        try
        {
            Process.SetActiveWeldSystem(new WeldSystem("Arcitec", IOState.Connected));
            TpsViewIntegratedPS app = new TpsViewIntegratedPS();
            using (Start(app))
            {
                IntegratedPowerSourceInfoSplash splash = Find<IntegratedPowerSourceInfoSplash>(app);
                Assert.Equal("The application failed to start. Tap here for details.", splash.Text);
                Assert.Null(Find<IntegratedPowerSourceView>(app));
            }
        }
        finally
        {
            File.Move(settings + ".away", settings);
        }
    }

    [Fact]
    public void MainViewFollowsTheWeldSystemAndActivatesItsPlugin()
    {
        Process.SetActiveWeldSystem(new WeldSystem("Fronius", IOState.Disconnected));
        TpsViewIntegratedPS app = new TpsViewIntegratedPS();
        using (Start(app))
        using (ArcTuningPluginSelector tuning = new ArcTuningPluginSelector())
        {
            IntegratedPowerSourceView view = Find<IntegratedPowerSourceView>(app);
            IntegratedPSViewFronius fronius = Find<IntegratedPSViewFronius>(view);
            Assert.NotNull(fronius);

            // Activate reaches the shown plugin view, which then shows the tuned value.
            tuning.Start();
            // Written after Start, since writes before Start are dropped.
            tuning.WriteVariable(new TuningVariable("ArcLength", 1.5));
            app.Activate();
            // Activate refreshes the label at once, so no pumping is needed before this check.
            Assert.Contains("ArcLength = 1.5", Find<Label>(fronius).Text);
            app.Deactivate();

            SetFromAnotherThread(new WeldSystem("Arcitec", IOState.NoConnection));
            // The swap is posted to the UI thread, so pump until the new plugin view is present
            // and the old one is gone.
            Pump(() => Find<IntegratedPSViewArcitec>(view) != null && Find<IntegratedPSViewFronius>(view) == null);
            Assert.NotNull(Find<IntegratedPSViewArcitec>(view));
            Assert.Null(Find<IntegratedPSViewFronius>(view));

            SetFromAnotherThread(new WeldSystem("Fronius", IOState.Connected));
            // The info line reads the definition, " - ", then the IoState.
            Func<bool> infoLineChanged = () => view.Controls.OfType<Label>().Any(label => label.Text == "Fronius - Connected");
            // After the switch back, the test expects no plugin view at all, while the info line
            // shows the new system.
            Pump(() => infoLineChanged() && !view.Controls.OfType<IntegratedPSBaseView>().Any());
            Assert.Empty(view.Controls.OfType<IntegratedPSBaseView>());
            Assert.True(infoLineChanged());
        }
    }
}
