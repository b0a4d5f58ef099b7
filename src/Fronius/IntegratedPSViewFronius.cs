namespace DRAVEVIO.Robotics.AW.PowerSources.Fronius
{
    /// <summary>The Fronius power source's plugin.</summary>
    public class IntegratedPSViewFronius : IntegratedPSBaseView
    {
        /// <summary />
        public IntegratedPSViewFronius() : base("Fronius", "ArcLength", "Dynamic")
        {
        }
    }
}
