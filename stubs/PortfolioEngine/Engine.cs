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
    }
}
