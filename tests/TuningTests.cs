/*
 * Checks the tuning calls the controller makes through ArcTuningPluginSelector: which variables it
 * lists for the active weld system, when writes take effect, and what lists and reads give once
 * the definition matches no plugin.
 */
using DRAVEVIO.Robotics.AW.PowerSources;
using DRAVEVIO.Robotics.Processes.Arc;
using Xunit;

/// <summary>The robot controller's tuning calls through ArcTuningPluginSelector.</summary>
public class TuningTests
{
    /// <summary>
    /// Dereferences the result, so it is only for names the active plugin has; an unknown name
    /// throws.
    /// </summary>
    static double Read(ITune tuning, string name)
    {
        TuningVariable variable;
        tuning.ReadVariable(name, out variable);
        return variable.Value;
    }

    [Fact]
    public void TuningReachesTheActivePowerSourcesPlugin()
    {
        Process.SetActiveWeldSystem(new WeldSystem("Arcitec", IOState.Connected));
        using (ArcTuningPluginSelector tuning = new ArcTuningPluginSelector())
        {
            // The names come in the order the plugin's constructor passes them.
            Assert.Equal(new[] { "Voltage", "WireFeed" }, System.Array.ConvertAll(tuning.QueryVariables(), v => v.Name));

            // Written only while the arc burns, and only a variable it has.
            tuning.WriteVariable(new TuningVariable("Voltage", 2));
            Assert.Equal(0, Read(tuning, "Voltage"));
            tuning.Start();
            tuning.WriteVariable(new TuningVariable("Voltage", 2));
            // A name this plugin lacks is dropped without an exception.
            tuning.WriteVariable(new TuningVariable("ArcLength", 3));
            Assert.Equal(2, Read(tuning, "Voltage"));
            tuning.NewWeldSegment();
            Assert.Equal(0, Read(tuning, "Voltage"));
            tuning.Stop();
            tuning.WriteVariable(new TuningVariable("Voltage", 2));
            Assert.Equal(0, Read(tuning, "Voltage"));

            // The same selector follows the new weld system, with no need to recreate it.
            Process.SetActiveWeldSystem(new WeldSystem("Fronius", IOState.Connected));
            Assert.Equal(new[] { "ArcLength", "Dynamic" }, System.Array.ConvertAll(tuning.QueryVariables(), v => v.Name));

            // No plugin class name ends with this definition, so the list is empty and reads give
            // null.
            Process.SetActiveWeldSystem(new WeldSystem("Unknown", IOState.Connected));
            Assert.Empty(tuning.QueryVariables());
            TuningVariable none;
            tuning.ReadVariable("ArcLength", out none);
            Assert.Null(none);
        }
    }
}
