using System;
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

        public PortfolioManager()
        {
            m_default_symbol_info.Defaults.DataFeed = PortfolioEngine.Engine.DefaultDataFeed;
        }

        public PortfolioProperties PortfolioProperties { get { return m_properties; } }
        public DefaultSymbolInfo DefaultSymbolInfo { get { return m_default_symbol_info; } }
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
