// Stand-in for the platform's portfolio back-testing engine under 003 and the licence check it
// answers. The licence check always refuses.
namespace PortfolioEngine
{
    public static class Licence
    {
        /// <summary>Whether this machine holds a licence for the engine: never, here.</summary>
        public static bool Check()
        {
            return false;
        }
    }

    public static class Engine
    {
        /// <summary>The data feed the engine reads symbols from unless a portfolio says otherwise.</summary>
        public const string DefaultDataFeed = "Engine price history";

        /// <summary>The data feeds the engine reads.</summary>
        public static readonly string[] DataFeeds = { DefaultDataFeed, "Engine daily bars" };

        /// <summary>The strategies a portfolio can hold.</summary>
        public static readonly string[] Strategies = { "Moving average crossover", "Channel breakout", "RSI reversal" };
    }
}
