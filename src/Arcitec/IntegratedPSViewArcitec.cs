namespace DRAVEVIO.Robotics.AW.PowerSources.Arcitec
{
    /// <summary>The Arcitec power source's plugin.</summary>
    public class IntegratedPSViewArcitec : IntegratedPSBaseView
    {
        /// <summary />
        public IntegratedPSViewArcitec() : base("Arcitec", "Voltage", "WireFeed")
        {
        }
    }
}
