/*
 * Keeps a portfolio workspace and its file: a portfolio manager, the file path, and a Changed
 * flag. Every workspace-changed event sets the flag and a save clears it. Loading deserializes a
 * WorkspaceData with BinaryFormatter, hands its portfolio-manager bytes to the form's manager
 * site, and keeps the tree, ATOPT and strategy-details bytes for the views and windows that read
 * them back through the form. Saving writes whatever the form's MakeWSPData returns. Both load and
 * save record the path in a per-user registry list of recent workspaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.Win32;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PortfolioManagerAdapter;

namespace DormeMex.managers
{
    /// <summary>What a workspace file holds.</summary>
    [Serializable]
    public class WorkspaceData
    {
        /// <summary>
        /// Four opaque byte blocks carried together in one serialized object; Load hands each back
        /// out unchanged.
        /// </summary>
        public WorkspaceData(byte[] tree, byte[] portfolioManager, byte[] atopt, byte[] strategyDetails)
        {
            Tree = tree;
            PortfolioManager = portfolioManager;
            ATOPT = atopt;
            StrategyDetails = strategyDetails;
        }
        public byte[] Tree { get; private set; }
        public byte[] PortfolioManager { get; private set; }
        public byte[] ATOPT { get; private set; }
        public byte[] StrategyDetails { get; private set; }
    }

    /// <summary>The workspaces last saved or loaded, kept per user: name to path.</summary>
    public class RecentList
    {
        const string KeyName = "Software\\TS Support\\DormeMex\\Recent";

        public Dictionary<string, string> RecentPortfolios
        {
            get
            {
                // Each registry value name is a workspace path. The dictionary key shown to the
                // user is the file name with the path in brackets, e.g. C:\p\a.pws gives "a
                // (C:\p\a.pws)". A missing key yields an empty dictionary.
                var result = new Dictionary<string, string>();
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
                    if (key != null)
                        foreach (string path in key.GetValueNames())
                            result[Path.GetFileNameWithoutExtension(path) + " (" + path + ")"] = path;
                return result;
            }
        }

        public void Add(string path)
        {
            // CreateSubKey opens or creates the key. The path is the value name, so adding a path
            // again only rewrites its timestamp rather than listing it twice.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
                key.SetValue(path, DateTime.Now.ToString("o"));
        }

        /// <summary>A recent workspace whose file is gone leaves the list.</summary>
        public void OnWspNotExist(string path)
        {
            // Opened writable. A missing key or a null path does nothing, and DeleteValue with
            // false does not throw when the path is not listed.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName, true))
                if (key != null && path != null)
                    key.DeleteValue(path, false);
        }
    }

    /// <summary>
    /// A portfolio workspace: its portfolio manager, its name (the file's) and whether it has
    /// unsaved changes.
    /// </summary>
    public class Workspace : IDisposable
    {
        public const string DefaultName = "Untitled";
        readonly PortfolioCommon.Environment m_environment;
        readonly MainForm m_form;
        readonly RecentList m_recent = new RecentList();
        /// <summary>
        /// Null until the workspace is loaded from or saved to a file; Name and Save both branch on
        /// it.
        /// </summary>
        string m_path;

        public Workspace(PortfolioCommon.Environment environment, MainForm form)
        {
            m_environment = environment;
            m_form = form;
            PortfolioManager = new PortfolioManager();
            // Any workspace-changed event marks the workspace as having unsaved changes; Dispose
            // removes this handler.
            m_environment.EventsGenerators.GetGenerator(EventsID.WspChangedEvID).Generated += _changed;
        }

        public Workspace(PortfolioCommon.Environment environment, MainForm form, string path)
            : this(environment, form)
        {
            // The chained constructor runs first, creating an empty manager and subscribing; Load
            // then replaces that manager with the file's.
            Load(path);
        }

        public string Name { get { return m_path == null ? DefaultName : Path.GetFileNameWithoutExtension(m_path); } }
        public IPortfolioManager PortfolioManager { get; private set; }
        public RecentList RecentList { get { return m_recent; } }
        public bool Changed { get; private set; }
        /// <summary>What the ATOPT and strategy details windows keep in the workspace file.</summary>
        public byte[] ATOPTData { get; private set; }
        public byte[] StrategyDetailsData { get; private set; }
        public byte[] TreeData { get; private set; }

        void _changed(object data)
        {
            Changed = true;
        }

        void Load(string path)
        {
            WorkspaceData data;
            using (var stream = File.OpenRead(path))
                data = (WorkspaceData)new BinaryFormatter().Deserialize(stream);
            // The path and the recent-list entry are set only after the file has been read and
            // deserialized, so a read that throws records neither.
            PortfolioManager = m_form.PortfolioManagerSite.Deserialize(data.PortfolioManager);
            TreeData = data.Tree;
            ATOPTData = data.ATOPT;
            StrategyDetailsData = data.StrategyDetails;
            m_path = path;
            m_recent.Add(path);
        }

        /// <summary>Saves to the workspace's file, asking for one if it has none; false when not saved.</summary>
        public bool Save()
        {
            // An untitled workspace goes through SaveAs, which sets the path and calls back here,
            // so this branch is not taken the second time.
            if (m_path == null)
                return SaveAs();
            using (var stream = File.Create(m_path))
                new BinaryFormatter().Serialize(stream, m_form.MakeWSPData());
            // Changed is cleared and the commands refreshed only after the write succeeds, which
            // turns the Save command off until the next change.
            Changed = false;
            m_recent.Add(m_path);
            m_form.MainController.Commands.Refresh(PortfolioManager);
            return true;
        }

        /// <summary>Asks for a file name and saves there; the workspace takes the file's name.</summary>
        public bool SaveAs()
        {
            using (var dlg = new SaveFileDialog { Filter = "Portfolio Workspace (*.pws) |*.pws| All files (*.*)|*.*", FileName = Name })
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;
                // The new path is kept before saving. A cancelled dialog returns false and leaves
                // the old path and name.
                m_path = dlg.FileName;
            }
            bool saved = Save();
            // Sent after the save, so listeners get the name of the chosen file.
            m_environment.ChangesNotifier.Notify(ChangesCategory.WorkspaceName, Name);
            return saved;
        }

        public void Dispose()
        {
            m_environment.EventsGenerators.GetGenerator(EventsID.WspChangedEvID).Generated -= _changed;
        }
    }
}
