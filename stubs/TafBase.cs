// Stand-in for the teach pendant SDK's application framework (DRAVEVIO.Robotics.Taf.Base): the
// attributes and interfaces by which the pendant finds, installs and activates an app.
using System;
using System.IO;
using System.Reflection;

namespace DRAVEVIO.Robotics.Taf.Base
{
    public enum TacStartPanelItemTag { Kernel }

    public enum TacContainerType { StatusPanel }

    /// <summary>Names the app's start-panel text, its assembly and its class.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TacStartPanelInfoAttribute : Attribute
    {
        public TacStartPanelInfoAttribute(string textKey, string assemblyName, string typeName)
        {
            TextKey = textKey;
            TypeName = typeName;
        }

        public string TextKey { get; private set; }
        public string TypeName { get; private set; }
        public string ImagePath { get; set; }
        public string ResourceAssembly { get; set; }
        public string ResourceBaseName { get; set; }
        public TacStartPanelItemTag ItemTag { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TacAttribute : Attribute
    {
        public TacAttribute(TacContainerType containerType, string textKey, string imagePath)
        {
        }
    }

    public interface ITacSetup
    {
        bool Install(object tafSite, object initData);
        void Uninstall();
    }

    public interface ITacActivation
    {
        void Activate();
        void Deactivate();
    }

    public static class TafAssembly
    {
        /// <summary>Loads an assembly from the application's base folder.</summary>
        public static Assembly Load(string fileName)
        {
            return Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName));
        }
    }
}
