// Stand-in for the platform's portfolio back-testing engine under DormeMex and the licence check it
// answers. The licence check always refuses. Its price history is a random walk drawn from each
// symbol's name, the same on every run; its strategies trade daily closes, and its results follow
// from the portfolio it is given: strategies, symbols, dates and capital.
using System;
using System.Collections.Generic;
using System.Linq;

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

    [Serializable]
    public class Trade
    {
        public string Strategy, Symbol;
        public DateTime EntryDate, ExitDate;
        public double EntryPrice, ExitPrice, Quantity, Profit;
    }

    /// <summary>A back-test: its trades, its daily equity and the net profit of each strategy and symbol.</summary>
    [Serializable]
    public class Result
    {
        public double Capital;
        public DateTime[] Dates = new DateTime[0];
        public double[] Equity = new double[0];
        public List<Trade> Trades = new List<Trade>();
        public Dictionary<string, double> NetProfitBy = new Dictionary<string, double>();
        public double NetProfit { get { return Trades.Sum(t => t.Profit); } }

        public double MaxDrawdown
        {
            get
            {
                double peak = Capital, drawdown = 0;
                foreach (double equity in Equity)
                {
                    peak = Math.Max(peak, equity);
                    drawdown = Math.Max(drawdown, peak - equity);
                }
                return drawdown;
            }
        }
    }

    /// <summary>An optimization: the net profit of each strategy at each tried length.</summary>
    [Serializable]
    public class OptimizationResult
    {
        public Dictionary<string, SortedDictionary<int, double>> NetProfitByLength = new Dictionary<string, SortedDictionary<int, double>>();

        public int BestLength(string strategy)
        {
            return NetProfitByLength[strategy].OrderByDescending(p => p.Value).First().Key;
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

        public const int DefaultLength = 20;
        static readonly int[] OptimizedLengths = { 5, 10, 15, 20, 30, 40 };

        /// <summary>The daily closes of the symbol on the weekdays from from to to.</summary>
        public static double[] Closes(string symbol, DateTime from, DateTime to, out DateTime[] dates)
        {
            int seed = symbol.Aggregate(17, (h, c) => unchecked(h * 31 + c));
            var random = new Random(seed);
            var days = new List<DateTime>();
            var closes = new List<double>();
            double price = 20 + random.Next(180);
            for (DateTime day = new DateTime(2000, 1, 3); day <= to; day = day.AddDays(1))
            {
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                    continue;
                price = Math.Max(1, price * (1 + (random.NextDouble() - 0.49) * 0.04));
                if (day < from)
                    continue;
                days.Add(day);
                closes.Add(Math.Round(price, 2));
            }
            dates = days.ToArray();
            return closes.ToArray();
        }

        /// <summary>Whether the strategy holds a long position after the close at bar i.</summary>
        static bool Long(string strategy, double[] c, int i, int length, bool holding)
        {
            if (i < length)
                return false;
            switch (Array.IndexOf(Strategies, strategy))
            {
                case 0:
                    return Average(c, i, length / 2) > Average(c, i, length);
                case 1:
                    double high = c.Skip(i - length).Take(length).Max(), low = c.Skip(i - length / 2).Take(length / 2).Min();
                    return holding ? c[i] >= low : c[i] > high;
                default:
                    double rsi = Rsi(c, i, length);
                    return holding ? rsi < 70 : rsi < 30;
            }
        }

        static double Average(double[] c, int i, int length)
        {
            return c.Skip(i - length + 1).Take(length).Average();
        }

        static double Rsi(double[] c, int i, int length)
        {
            double up = 0, down = 0;
            for (int k = i - length + 1; k <= i; k++)
            {
                double change = c[k] - c[k - 1];
                if (change > 0) up += change; else down -= change;
            }
            return down == 0 ? 100 : 100 - 100 / (1 + up / down);
        }

        /// <summary>
        /// Back-tests the strategies over their symbols: each strategy and symbol trades an equal
        /// share of the capital, buying at a close and selling at a later close.
        /// </summary>
        public static Result BackTest(IList<KeyValuePair<string, string[]>> strategies, DateTime from, DateTime to, double capital, Func<string, int> length)
        {
            var result = new Result { Capital = capital };
            int legs = strategies.Sum(s => s.Value.Length);
            if (legs == 0)
                return result;
            SortedDictionary<DateTime, double> profitByDay = new SortedDictionary<DateTime, double>();
            foreach (var strategy in strategies)
                foreach (string symbol in strategy.Value)
                {
                    DateTime[] dates;
                    double[] c = Closes(symbol, from, to, out dates);
                    double share = capital / legs, realised = 0;
                    Trade open = null;
                    for (int i = 0; i < c.Length; i++)
                    {
                        bool hold = Long(strategy.Key, c, i, length(strategy.Key), open != null);
                        if (hold && open == null)
                            open = new Trade { Strategy = strategy.Key, Symbol = symbol, EntryDate = dates[i], EntryPrice = c[i], Quantity = Math.Floor(share / c[i]) };
                        else if ((!hold || i == c.Length - 1) && open != null)
                        {
                            open.ExitDate = dates[i];
                            open.ExitPrice = c[i];
                            open.Profit = Math.Round((open.ExitPrice - open.EntryPrice) * open.Quantity, 2);
                            realised += open.Profit;
                            result.Trades.Add(open);
                            open = null;
                        }
                        double value = realised + (open == null ? 0 : (c[i] - open.EntryPrice) * open.Quantity);
                        double before;
                        profitByDay.TryGetValue(dates[i], out before);
                        profitByDay[dates[i]] = before + value;
                    }
                    double net;
                    result.NetProfitBy.TryGetValue(strategy.Key + " " + symbol, out net);
                    result.NetProfitBy[strategy.Key + " " + symbol] = net + realised;
                }
            result.Dates = profitByDay.Keys.ToArray();
            result.Equity = profitByDay.Values.Select(p => capital + p).ToArray();
            return result;
        }

        /// <summary>Back-tests each strategy alone at each of the lengths tried.</summary>
        public static OptimizationResult Optimize(IList<KeyValuePair<string, string[]>> strategies, DateTime from, DateTime to, double capital)
        {
            var result = new OptimizationResult();
            foreach (var strategy in strategies)
            {
                var byLength = new SortedDictionary<int, double>();
                foreach (int length in OptimizedLengths)
                    byLength[length] = BackTest(new[] { strategy }, from, to, capital, s => length).NetProfit;
                result.NetProfitByLength[strategy.Key] = byLength;
            }
            return result;
        }
    }
}
