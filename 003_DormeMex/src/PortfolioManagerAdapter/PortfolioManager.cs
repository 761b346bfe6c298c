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
            m_default_symbol_info.Defaults.DataFeed = PortfolioEngine.Engine.DefaultDataFeed;
            m_properties.Currency.Value = PortfolioCommon.PrefCurrency.Default ?? string.Empty;
        }

        public PortfolioProperties PortfolioProperties { get { return m_properties; } }
        public DefaultSymbolInfo DefaultSymbolInfo { get { return m_default_symbol_info; } }
        public List<PortfolioStrategy> Strategies { get { return m_strategies; } }
        public DataRange DataRange { get { return m_data_range; } }
        public object PerformanceReport { get { return null; } }
        public object OptimizationReport { get { return null; } }
    }

    /// <summary>Where the program meets the portfolio engine: its licence and the portfolios' storage.</summary>
    public sealed class PortfolioManagerSite : IDisposable
    {
        /// <summary>Asks the engine's licence check; nothing runs without it.</summary>
        public bool TryActivate()
        {
            return PortfolioEngine.Licence.Check();
        }

        public byte[] Serialize(IPortfolioManager manager)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, manager);
                return stream.ToArray();
            }
        }

        public IPortfolioManager Deserialize(byte[] data)
        {
            using (var stream = new MemoryStream(data))
                return (IPortfolioManager)new BinaryFormatter().Deserialize(stream);
        }

        public void Dispose()
        {
        }
    }
}
