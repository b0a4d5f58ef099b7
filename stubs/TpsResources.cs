// Stand-in for the teach pendant SDK's resource manager (DRAVEVIO.Robotics.Tps.Resources).
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace DRAVEVIO.Robotics.Tps.Resources
{
    public class TpsResourceManager
    {
        private readonly Assembly _assembly;
        private readonly ResourceManager _resourceManager;

        public TpsResourceManager(string baseName, Assembly assembly)
        {
            _assembly = assembly;
            _resourceManager = new ResourceManager(baseName, assembly);
        }

        public string GetString(string name)
        {
            return _resourceManager.GetString(name);
        }

        /// <summary>Decodes the assembly's manifest resource of that name; the stream stays open
        /// for the image's lifetime, as GDI+ needs.</summary>
        public Image GetImage(string name)
        {
            return Image.FromStream(_assembly.GetManifestResourceStream(name));
        }
    }
}
