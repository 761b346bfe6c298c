/*
 * Holds the state one workspace shares: the mode, a ChangesNotifier, the event generators, the
 * portfolio manager and the workspace name. PrefCurrency keeps a per-user default currency in the
 * registry, and PerformanceLines holds the serializable line styles of the portfolio graph.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using PMAdapterInterface;
using PMAdapterInterface.environment;

namespace PortfolioCommon
{
    /// <summary>
    /// What one workspace's parts share: the mode, the change notifications and events, the
    /// portfolio manager and the workspace name.
    /// </summary>
    public class Environment : IEnvironment, IDisposable
    {
        readonly ChangesNotifier m_notifier = new ChangesNotifier();
        readonly EventsGenerators m_generators = new EventsGenerators();

        public Environment(IUIEnvironment ui)
        {
            // Each workspace starts in back-testing mode.
            CurrentMode = Mode.DEFAULT;
        }

        public Mode CurrentMode { get; set; }
        public bool IsCurrentModeATorRT { get { return CurrentMode == Mode.RT || CurrentMode == Mode.AT; } }
        public ChangesNotifier ChangesNotifier { get { return m_notifier; } }
        public EventsGenerators EventsGenerators { get { return m_generators; } }
        /// <summary>
        /// Both are set by the owner after construction and stay null until then.
        /// </summary>
        public IPortfolioManager PortfolioManager { get; set; }
        public string WspName { get; set; }

        public void Dispose()
        {
        }
    }

    /// <summary>The default currency of new portfolios, kept per user.</summary>
    public static class PrefCurrency
    {
        const string KeyName = "Software\\TS Support\\DormeMex";

        public static string Default
        {
            get
            {
                // OpenSubKey gives null when the key does not exist, and the "as string" cast
                // gives null when the value is missing or is not a string.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
                    return key == null ? null : key.GetValue("DefaultCurrency") as string;
            }
        }

        /// <summary>
        /// True when no key exists, when no value is stored, or when the stored value is an empty
        /// string.
        /// </summary>
        public static bool DefaultIsEmpty { get { return string.IsNullOrEmpty(Default); } }

        public static void SaveAsDefault(string currency)
        {
            // CreateSubKey opens the key or creates it; a null currency is stored as an empty
            // string, which makes DefaultIsEmpty true again.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
                key.SetValue("DefaultCurrency", currency ?? string.Empty);
        }
    }

    [Serializable]
    public class PerformanceLine
    {
        public string Name;
        /// <summary>
        /// The colour is kept as its Color.ToArgb value.
        /// </summary>
        public int Argb;
        public float Width = 2;
        public bool Visible = true;
    }

    /// <summary>The line styles of the portfolio graph: equity and initial capital.</summary>
    [Serializable]
    public class PerformanceLines
    {
        public List<PerformanceLine> Lines = new List<PerformanceLine>();

        /// <summary>
        /// A new instance is built on each read, so a caller can edit it freely: Equity is blue
        /// with width 2, and Initial capital is gray with width 1.
        /// </summary>
        public static PerformanceLines Default
        {
            get
            {
                var lines = new PerformanceLines();
                lines.Lines.Add(new PerformanceLine { Name = "Equity", Argb = System.Drawing.Color.Blue.ToArgb() });
                lines.Lines.Add(new PerformanceLine { Name = "Initial capital", Argb = System.Drawing.Color.Gray.ToArgb(), Width = 1 });
                return lines;
            }
        }
    }
}

namespace PortfolioCommon.Properties
{
    public static class Resources
    {
        public const string MainForm_toolStripMenuRecentPortfolio_DropDownOpening__Empty_ = "(empty)";
    }
}
