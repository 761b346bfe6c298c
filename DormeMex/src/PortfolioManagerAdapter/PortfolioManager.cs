/*
 * Holds one portfolio's data and runs the engine over it: a back-test, an optimization, and a
 * timer-paced replay of a back-test as a real-time run. The latest results and the running replay
 * are NonSerialized, so a manager rebuilt by PortfolioManagerSite.Deserialize has no reports and
 * no run. RealTimeRun counts one bar per 100 ms tick and raises Advanced each time, until it has
 * counted as many bars as the result has equity values. PortfolioManagerSite checks the engine
 * licence and turns managers into bytes and back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using PMAdapterInterface;
using PMAdapterInterface.portfolio;

namespace PortfolioManagerAdapter
{
    /// <summary>The portfolio that a workspace holds, over the portfolio engine.</summary>
    [Serializable]
    public class PortfolioManager : IPortfolioManager
    {
        readonly PortfolioProperties m_properties = new PortfolioProperties();
        readonly DefaultSymbolInfo m_default_symbol_info = new DefaultSymbolInfo();
        readonly List<PortfolioStrategy> m_strategies = new List<PortfolioStrategy>();
        readonly DataRange m_data_range = new DataRange();

        public PortfolioManager()
        {
            // A new portfolio gets the engine's default data feed and the user's preferred
            // currency, or an empty currency if none is saved; BinaryFormatter does not call this
            // constructor, so a deserialized manager keeps its stored values.
            m_default_symbol_info.Defaults.DataFeed = PortfolioEngine.Engine.DefaultDataFeed;
            m_properties.Currency.Value = PortfolioCommon.PrefCurrency.Default ?? string.Empty;
        }

        public PortfolioProperties PortfolioProperties { get { return m_properties; } }
        public DefaultSymbolInfo DefaultSymbolInfo { get { return m_default_symbol_info; } }
        public List<PortfolioStrategy> Strategies { get { return m_strategies; } }
        public DataRange DataRange { get { return m_data_range; } }
        [NonSerialized] PortfolioEngine.Result m_performance;
        [NonSerialized] PortfolioEngine.OptimizationResult m_optimization;
        [NonSerialized] RealTimeRun m_real_time;

        public object PerformanceReport { get { return m_performance; } }
        public object OptimizationReport { get { return m_optimization; } }
        /// <summary>The running real-time back-test or auto-trading; null when none runs.</summary>
        public RealTimeRun RealTime { get { return m_real_time; } }

        /// <summary>
        /// Builds one pair per strategy, in list order, holding its name and an array copy of its
        /// symbols; for example a strategy "A" with symbols X and Y gives ("A", [X, Y]), and no
        /// strategies give an empty list.
        /// </summary>
        List<KeyValuePair<string, string[]>> Legs()
        {
            var legs = new List<KeyValuePair<string, string[]>>();
            foreach (var strategy in m_strategies)
                legs.Add(new KeyValuePair<string, string[]>(strategy.Name, strategy.Symbols.ToArray()));
            return legs;
        }

        public PortfolioEngine.Result BackTest()
        {
            // The result is stored so that PerformanceReport returns the latest back-test; the
            // lambda gives every symbol the engine's default length.
            return m_performance = PortfolioEngine.Engine.BackTest(Legs(), m_data_range.From, m_data_range.To,
                m_properties.InitialCapital, s => PortfolioEngine.Engine.DefaultLength);
        }

        public PortfolioEngine.OptimizationResult Optimize()
        {
            // The result is stored so that OptimizationReport returns the latest optimization.
            return m_optimization = PortfolioEngine.Engine.Optimize(Legs(), m_data_range.From, m_data_range.To, m_properties.InitialCapital);
        }

        /// <summary>Starts a real-time run over the portfolio's back-test, one bar a tick.</summary>
        public RealTimeRun StartRT(Mode mode)
        {
            m_real_time = new RealTimeRun(mode, BackTest());
            m_real_time.Start();
            return m_real_time;
        }

        public void StopRT()
        {
            // Calling StopRT when nothing runs is harmless, and clearing the field makes RealTime
            // read null afterwards.
            if (m_real_time != null)
                m_real_time.Stop();
            m_real_time = null;
        }
    }

    /// <summary>
    /// A real-time back-test or auto-trading run: it goes through its back-test's bars one a
    /// timer tick, and tells its windows of each bar.
    /// </summary>
    public class RealTimeRun
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so Advanced handlers may update controls
        /// directly.
        /// </summary>
        readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer { Interval = 100 };

        public RealTimeRun(Mode mode, PortfolioEngine.Result result)
        {
            Mode = mode;
            Result = result;
            m_timer.Tick += (s, e) => Step();
        }

        public Mode Mode { get; private set; }
        public PortfolioEngine.Result Result { get; private set; }
        /// <summary>How many bars have been run.</summary>
        public int Bars { get; private set; }
        public event EventHandler Advanced;

        public void Start() { m_timer.Start(); }

        public void Stop()
        {
            m_timer.Stop();
            // Stopping also disposes the timer, so a run is used once; StopRT then drops its
            // reference.
            m_timer.Dispose();
        }

        public void Step()
        {
            // When the count reaches the equity length, the next tick stops the timer without
            // raising Advanced; with 250 equity values, ticks 1 to 250 raise Advanced with Bars 1
            // to 250 and tick 251 stops the timer, and an empty equity stops it on the first tick.
            if (Bars >= Result.Equity.Length)
            {
                m_timer.Stop();
                return;
            }
            Bars++;
            if (Advanced != null)
                Advanced(this, EventArgs.Empty);
        }
    }

    /// <summary>Where the program meets the portfolio engine: its licence and the portfolios' storage.</summary>
    public sealed class PortfolioManagerSite : IDisposable
    {
        /// <summary>Asks the engine's licence check; nothing runs without it.</summary>
        public bool TryActivate()
        {
            // Returns the engine's licence check as it stands.
            return PortfolioEngine.Licence.Check();
        }

        public byte[] Serialize(IPortfolioManager manager)
        {
            using (var stream = new MemoryStream())
            {
                // The whole object graph of the manager is written, so every object it references
                // must be Serializable, except the fields marked NonSerialized.
                new BinaryFormatter().Serialize(stream, manager);
                return stream.ToArray();
            }
        }

        public IPortfolioManager Deserialize(byte[] data)
        {
            // The cast throws InvalidCastException if the bytes hold another type, and errors from
            // malformed data are passed on to the caller.
            using (var stream = new MemoryStream(data))
                return (IPortfolioManager)new BinaryFormatter().Deserialize(stream);
        }

        public void Dispose()
        {
        }
    }
}
