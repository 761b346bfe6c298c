/*
 * Defines snapshots of trading center items, plus the list sources for accounts and trading
 * profiles. Each entity copies every value once in its internal constructor and exposes only
 * private setters, so a later change on the trading center needs a new entity. Accounts and
 * TradingProfileS hand DataSource<T> the trading center's list together with a converter. The
 * converter's All reads that list by index into an object array, and its ToEntity casts one raw
 * item and builds the entity from it.
 */
using System;
using System.Collections.Generic;
using ATCenterProxy.interop;

namespace ZendeDor.TradeManager
{
    public sealed class Account : IDentifiable
    {
        /// <summary>
        /// The item must also implement ITC_AccountItem, or this cast throws InvalidCastException.
        /// ID comes through ITC_ATId2 and every other value through the account interface.
        /// </summary>
        internal Account(ITC_ATId2 _item)
        {
            var values = (ITC_AccountItem)_item;
            ID = _item.ID;
            Profile = values.Profile;
            Name = values.AccountName;
            Currency = values.Currency;
            Balance = values.Balance;
        }
        public string ID { get; private set; }
        public string Profile { get; private set; }
        public string Name { get; private set; }
        public string Currency { get; private set; }
        public object Balance { get; private set; }
    }

    /// <summary>An open position; ID is the mapped ID, BrokerID the broker's.</summary>
    public sealed class Position : IDentifiable
    {
        internal Position(ITC_PositionItem _item)
        {
            ID = _item.ID;
            BrokerID = _item.BrokerID;
            Profile = _item.Profile;
            Account = _item.Account;
            Symbol = _item.Symbol;
            Quantity = _item.Quantity;
            AvgPrice = _item.AvgPrice;
        }
        public string ID { get; private set; }
        public string BrokerID { get; private set; }
        public string Profile { get; private set; }
        public string Account { get; private set; }
        public string Symbol { get; private set; }
        public int Quantity { get; private set; }
        public double AvgPrice { get; private set; }
    }

    public sealed class Order : IDentifiable
    {
        internal Order(ITC_OrderItem _item)
        {
            MCBasedID = _item.MCBasedID;
            BrokerBasedID = _item.BrokerBasedID;
            Profile = _item.Profile;
            Account = _item.Account;
            Symbol = _item.Symbol;
            StrategyID = _item.StrategyID;
            State = _item.State;
            Action = _item.Action;
            Quantity = _item.Quantity;
            Price = _item.Price;
            Time = _item.Time;
        }
        /// <summary>
        /// IDentifiable.ID returns MCBasedID, so BrokerBasedID never serves as an order's identity.
        /// </summary>
        public string ID { get { return MCBasedID; } }
        public string MCBasedID { get; private set; }
        public string BrokerBasedID { get; private set; }
        public string Profile { get; private set; }
        public string Account { get; private set; }
        public string Symbol { get; private set; }
        public int StrategyID { get; private set; }
        public OrderStatus State { get; private set; }
        public MTPA_OrdrActn Action { get; private set; }
        public int Quantity { get; private set; }
        public double Price { get; private set; }
        public DateTime Time { get; private set; }
    }

    public sealed class Log : IDentifiable
    {
        internal Log(ITC_LogItem _item)
        {
            ID = _item.ID;
            Time = _item.Time;
            Symbol = _item.Symbol;
            Source = _item.Source;
            Profile = _item.Profile;
            Category = _item.Category;
            Message = _item.Message;
        }
        public string ID { get; private set; }
        public DateTime Time { get; private set; }
        public string Symbol { get; private set; }
        public string Source { get; private set; }
        public string Profile { get; private set; }
        public ETM_MessageCategory Category { get; private set; }
        public string Message { get; private set; }
    }

    sealed class TradingProfile : ITradingProfile, IDentifiable
    {
        internal TradingProfile(ITC_TradingProfile _item)
        {
            Name = _item.Name;
        }
        public string Name { get; private set; }
        /// <summary>
        /// The profile name doubles as its ID, so two profiles with the same name would share an
        /// ID.
        /// </summary>
        public string ID { get { return Name; } }
    }

    /// <summary>The accounts of the trading center.</summary>
    sealed class Accounts : DataSource<Account>, IAccounts
    {
        /// <summary>
        /// The same accounts list is both the change-event source, which the base constructor casts
        /// to ITC_ItemsChanged_Event and subscribes to, and the list the converter reads.
        /// </summary>
        public Accounts(ITradingCenter _proxy)
            : base(_proxy.TradeInfo.Accounts, new Convertor(_proxy.TradeInfo.Accounts))
        {
        }

        sealed class Convertor : IEntityConvertor<Account>
        {
            readonly ITC_AccountList2 m_src;
            public Convertor(ITC_AccountList2 _src)
            {
                m_src = _src;
            }
            public Account ToEntity(object _item)
            {
                // Only the ITC_ATId2 cast happens here; Account's constructor then casts the same
                // object to ITC_AccountItem.
                return new Account((ITC_ATId2)_item);
            }
            public object[] All
            {
                get
                {
                    var all = new List<object>();
                    // Count is read once, before the loop, and items are taken by index from 0 to
                    // Count - 1, so an empty list gives an empty array.
                    for (int i = 0, end = m_src.Count; i < end; ++i)
                        all.Add(m_src[i]);
                    return all.ToArray();
                }
            }
        }
    }

    /// <summary>The trading profiles the trading center knows.</summary>
    sealed class TradingProfileS : DataSource<TradingProfile>
    {
        public TradingProfileS(ITradingCenter _proxy)
            : base(_proxy.TradeInfo.Profiles, new Convertor(_proxy.TradeInfo.Profiles))
        {
        }

        /// <summary>
        /// Items is a TradingProfile array, and array covariance lets it be returned as
        /// ITradingProfile[]. Storing any other ITradingProfile into the returned array throws
        /// ArrayTypeMismatchException.
        /// </summary>
        public ITradingProfile[] Profiles
        {
            get { return Items; }
        }

        sealed class Convertor : IEntityConvertor<TradingProfile>
        {
            readonly ITC_TradingProfileS m_src;
            public Convertor(ITC_TradingProfileS _src)
            {
                m_src = _src;
            }
            public TradingProfile ToEntity(object _item)
            {
                // A raw item that is not an ITC_TradingProfile makes this cast throw
                // InvalidCastException.
                return new TradingProfile((ITC_TradingProfile)_item);
            }
            public object[] All
            {
                get
                {
                    var all = new List<object>();
                    // This walks the list in the same way as the accounts converter does.
                    for (int i = 0, end = m_src.Count; i < end; ++i)
                        all.Add(m_src[i]);
                    return all.ToArray();
                }
            }
        }
    }
}
