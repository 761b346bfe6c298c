using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using PortfolioCommon;

namespace DormeMex.Persist
{
    /// <summary>A window arrangement: the docking layout and the main window's placement.</summary>
    [Serializable]
    public class PortfolioGUISettingsData
    {
        public byte[] dockLayout;
        public Rectangle mainFormRect;
        public FormWindowState windowState;
        public int gridControlWidth;
    }

    /// <summary>What the real-time windows keep: the graph's line styles and two window layouts.</summary>
    [Serializable]
    public class RTGUISettings
    {
        public PerformanceLines graph_properties;
        public byte[] ATOPTLayout;
        public byte[] StrategyDetailsLayout;
    }

    /// <summary>
    /// The window arrangements of the back-test, RT and AT modes and the RT settings, kept per
    /// user in one file.
    /// </summary>
    public class PortfolioGUISettings
    {
        public class Stored
        {
            public PortfolioGUISettingsData GUISettings;
            public PortfolioGUISettingsData RTLayout;
            public PortfolioGUISettingsData ATLayout;
            public RTGUISettings RTGUISettings;
        }

        public static string FilePath
        {
            get
            {
                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                    ProductPathInfo.ProductPathInfo.ProductName, "PortfolioGUISettings.xml");
            }
        }

        Stored m_stored = new Stored();

        public PortfolioGUISettings()
        {
            try
            {
                using (var stream = File.OpenRead(FilePath))
                    m_stored = (Stored)new XmlSerializer(typeof(Stored)).Deserialize(stream);
            }
            catch (Exception)
            {
                // No settings saved yet, or unreadable ones: the default arrangement is used.
            }
        }

        public PortfolioGUISettingsData GUISettings { get { return m_stored.GUISettings; } set { m_stored.GUISettings = value; } }
        public PortfolioGUISettingsData RTLayoutSettings { get { return m_stored.RTLayout; } set { m_stored.RTLayout = value; } }
        public PortfolioGUISettingsData ATLayoutSettings { get { return m_stored.ATLayout; } set { m_stored.ATLayout = value; } }
        public RTGUISettings RTGUISettings { get { return m_stored.RTGUISettings; } set { m_stored.RTGUISettings = value; } }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
                new XmlSerializer(typeof(Stored)).Serialize(stream, m_stored);
        }
    }
}
