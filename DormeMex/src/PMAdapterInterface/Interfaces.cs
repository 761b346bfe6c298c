/*
 * Declares the contracts between the main window, workspaces and the portfolio, the notification
 * plumbing they share, and the portfolio's data classes. ChangesNotifier keeps one combined
 * delegate per change category and calls it on Notify, while EventsGenerators hands out one
 * EventGenerator per event id and creates it on first request. The portfolio data classes are
 * marked Serializable because PortfolioManagerSite writes a whole PortfolioManager, with
 * everything it holds, through BinaryFormatter.
 */
using System;
using System.Windows.Forms;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;

namespace Common
{
    public delegate void VerifyHandler();

    /// <summary>Holds the menus: the recent portfolios list is built on demand.</summary>
    public interface IMenuHolder
    {
        void processRecentMenu(ToolStripItemCollection recentMenu);
    }

    /// <summary>Lets the windows commit what is being edited before the portfolio is used.</summary>
    public interface IVerificator
    {
        void Verify();
        event VerifyHandler Verifying;
    }
}

namespace PMAdapterInterface
{
    /// <summary>DEFAULT: back-testing; RT: a real-time back-test runs; AT: auto-trading runs.</summary>
    public enum Mode { DEFAULT, RT, AT }

    /// <summary>
    /// Tells CreateWorkspace whether to start an empty workspace or to load one.
    /// </summary>
    public enum WspCreateType { New, Load }

    /// <summary>What the main window offers the parts of the program.</summary>
    public interface IUIEnvironment
    {
        IPortfolioManager PortfolioManager { get; }
        void WspChanged();
    }

    public interface IWorkspaceManager
    {
        void CreateWorkspace(WspCreateType _createType);
        bool SaveWorkspace();
        bool SaveWorkspaceAs();
        void ExitApp();
    }

    public interface IPortfolioManager
    {
        PortfolioProperties PortfolioProperties { get; }
        DefaultSymbolInfo DefaultSymbolInfo { get; }
        System.Collections.Generic.List<PortfolioStrategy> Strategies { get; }
        DataRange DataRange { get; }
        /// <summary>The last back-test's result; null until there is one.</summary>
        object PerformanceReport { get; }
        /// <summary>The last optimization's result; null until there is one.</summary>
        object OptimizationReport { get; }
    }
}

namespace PMAdapterInterface.environment
{
    /// <summary>
    /// Keys of ChangesNotifier; each category has its own independent list of subscribers.
    /// </summary>
    public enum ChangesCategory { DefaultSymbolInfo, PortfolioProperties, WorkspaceName, RTProgressChangesCategory, BTProgressChangesCategory }

    public delegate void ChangesHandler(object data);

    public enum EventsID { WspChangedEvID }

    public interface IEnvironment
    {
        Mode CurrentMode { get; set; }
        bool IsCurrentModeATorRT { get; }
        ChangesNotifier ChangesNotifier { get; }
        EventsGenerators EventsGenerators { get; }
    }

    /// <summary>Tells the subscribers of a category of each change in it.</summary>
    public class ChangesNotifier
    {
        /// <summary>
        /// A category has no entry until its first Subscribe, and it keeps its entry, possibly
        /// holding null, after every handler is removed.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<ChangesCategory, ChangesHandler> m_handlers = new System.Collections.Generic.Dictionary<ChangesCategory, ChangesHandler>();

        public void Subscribe(ChangesCategory category, ChangesHandler handler)
        {
            ChangesHandler handlers;
            // A missing category leaves handlers null, and null plus a handler is that handler, so
            // the first subscription needs no special case; subscribing the same handler twice
            // makes it run twice per Notify.
            m_handlers.TryGetValue(category, out handlers);
            m_handlers[category] = handlers + handler;
        }

        public void UnSubscribe(ChangesCategory category, ChangesHandler handler)
        {
            ChangesHandler handlers;
            // Delegate subtraction removes one occurrence, the last one added, and leaves the list
            // unchanged if the handler was never subscribed; removing the last handler stores null
            // rather than deleting the key.
            if (m_handlers.TryGetValue(category, out handlers))
                m_handlers[category] = handlers - handler;
        }

        public void Notify(ChangesCategory category, object data)
        {
            ChangesHandler handlers;
            // The null check covers a category whose handlers were all removed; handlers run
            // synchronously in subscription order, and an exception in one stops those after it.
            if (m_handlers.TryGetValue(category, out handlers) && handlers != null)
                handlers(data);
        }
    }

    public class EventGenerator
    {
        public event ChangesHandler Generated;

        public void Generate(object data)
        {
            // Raising with no subscribers does nothing.
            if (Generated != null)
                Generated(data);
        }
    }

    public class EventsGenerators
    {
        readonly System.Collections.Generic.Dictionary<EventsID, EventGenerator> m_generators = new System.Collections.Generic.Dictionary<EventsID, EventGenerator>();

        public EventGenerator GetGenerator(EventsID id)
        {
            EventGenerator generator;
            // Creating on first request means a subscriber and the code that raises get the same
            // generator whichever of them asks first.
            if (!m_generators.TryGetValue(id, out generator))
                m_generators[id] = generator = new EventGenerator();
            return generator;
        }
    }
}

namespace PMAdapterInterface.portfolio
{
    [Serializable]
    public class CurrencyProperty
    {
        /// <summary>
        /// Holds a currency code such as "USD"; it is empty until a currency is chosen.
        /// </summary>
        public string Value = string.Empty;

        public string ValueSign
        {
            get
            {
                // Only four codes map to a symbol, for example "EUR" gives "€"; any other value,
                // such as "CHF" or an empty string, is returned unchanged.
                switch (Value)
                {
                    case "USD": return "$";
                    case "EUR": return "€";
                    case "GBP": return "£";
                    case "JPY": return "¥";
                    default: return Value;
                }
            }
        }
    }

    [Serializable]
    public class PortfolioProperties
    {
        public CurrencyProperty Currency = new CurrencyProperty();
        /// <summary>
        /// A new portfolio starts with a capital of 100000 in its currency.
        /// </summary>
        public double InitialCapital = 100000;
    }

    /// <summary>A strategy of the portfolio and the symbols it trades.</summary>
    [Serializable]
    public class PortfolioStrategy
    {
        public string Name;
        public System.Collections.Generic.List<string> Symbols = new System.Collections.Generic.List<string>();
    }

    /// <summary>The dates the portfolio is back-tested over.</summary>
    [Serializable]
    public class DataRange
    {
        /// <summary>
        /// DateTime.Today is read when the object is created, so a new range covers the year that
        /// ends on the day it was made.
        /// </summary>
        public DateTime From = DateTime.Today.AddYears(-1);
        public DateTime To = DateTime.Today;
    }

    [Serializable]
    public class SymbolDefaults
    {
        public string DataFeed = string.Empty;
    }

    [Serializable]
    public class DefaultSymbolInfo
    {
        public SymbolDefaults Defaults = new SymbolDefaults();
    }
}
