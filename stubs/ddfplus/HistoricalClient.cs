// Stand-in for the market-data vendor's history client (ddfplus.Historical.Client), which no
// registry serves: only the request classes and the members that belrato uses.
namespace ddfplus.Historical.Client
{
    /// <summary>What an end-of-day request asks for.</summary>
    public class EODData
    {
        public string Symbol;

        public EODData(string symbol)
        {
            Symbol = symbol;
        }
    }

    /// <summary>Base of the history requests: the symbol asked for.</summary>
    public abstract class Request
    {
        public string Symbol { get; set; }
    }

    public class EODRequest : Request
    {
        public EODRequest(EODData data)
        {
            Symbol = data.Symbol;
        }
    }

    public class MinuteRequest : Request
    {
    }

    public class NearbyMinuteRequest : Request
    {
    }

    public class TickRequest : Request
    {
    }
}
