/*
 * Bridges the host trading platform's COM plugin interfaces to a broker API wrapper. The host
 * calls in to connect, subscribe to prices, map symbols, and place, cancel or modify orders. The
 * wrapper calls back through the PrilabexCallbacks methods with connection states, accounts,
 * positions, order states and prices, and these are forwarded to the host's event interfaces.
 * Symbols travel as a brace-framed key=value string that is built from and parsed into host symbol
 * info, with exchange codes turned into market names according to two flags in the stored trader
 * parameters. Initialize must run before any callback, because every forward uses the host
 * references it stores; a CS_CONNECTED notice starts the chain of account, currency, balance and
 * open-order requests. Host order ids are kept apart from broker ids by a nested collection, order
 * sends and modifications are rate-limited, and both parameter sets persist as small binary blobs
 * with fallbacks when they cannot be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Prilabex
{
    /// <summary>
    /// Marked COM-visible with an auto-dual class interface so the host can create it through the
    /// ProgId and call every interface listed below.
    /// </summary>
    [Guid("67E66C2F-43D6-4a3f-9F79-D264798F7CA7")]
    [ProgId("Prilabex.PrilabexAutoTrading.1")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public sealed class PrilabexTradingPlugin
        : ATPluginInterfaceInterop.MTPA_ITradingPluginOrdersModify
        , ATPluginInterfaceInterop.MTPA_ITradingPluginOrders3Modify
        , ATPluginInterfaceInterop.MTPA_ITPSerializable
        , IPrilabexPluginParams

        , ATPluginInterfaceInterop.MTPA_ITradingPlugin
        , ATPluginInterfaceInterop.MTPA_ITradingPlugin3
        
        , ATPluginInterfaceInterop.MTPA_ITradingPluginSymbology
        , ATPluginInterfaceInterop.MTPA_ITradingPluginSymbology3
        
        , ATPluginInterfaceInterop.MTPA_ITradingPluginInfo
        , ATPluginInterfaceInterop.MTPA_ITradingPluginInfo2
        , ATPluginInterfaceInterop.MTPA_ITradingPluginInfo3
        
        , ATPluginInterfaceInterop.MTPA_ITraderPropertiesInfo
        , PrilabexAPI.PrilabexCallbacks
    {
        /// <summary>
        /// These are the keys and framing of the symbol string. A value starts right after its key
        /// and ends at the next '|' or '}' (ElementDelimiters), and the whole string opens with
        /// SymbolHashIdentifier and closes with EndSymbolHashIdentifier.
        /// </summary>
        const string SymbolHashIdentifier = "instrument_id={";
        const string EndSymbolHashIdentifier = "}";
        const string symbolDictionaryUnderlying = "underlying=";
        const string symbolDictionaryKind = "kind=";
        const string symbolDictionaryMarket = "market=";
        const string symbolDictionaryExpiry = "expirydate="; 

        /// <summary>
        /// tick_size_impl searches broker symbol names for this substring to decide whether a tick
        /// size goes out with an order.
        /// </summary>
        const string isNGMEMarket = "market=NGM Elasticia";
                
        /// <summary>
        /// For this trader id, PlaceOrder keeps the order's own time-in-force instead of taking it
        /// from the stored parameters.
        /// </summary>
        const int ManualTradingTraderID = -2;
        /// <summary>
        /// check_limit_throw_exc applies this ceiling to order sends and modifications within any
        /// one-second window.
        /// </summary>
        const int MaxOrdersPerSecond = 5;

        // Plugin params:
        SConnectionParams m_connectionParams;
        /// <summary>
        /// The trader (de)serialization methods update this field. The market name mapping reads
        /// its two classic flags, so symbol translation follows whichever parameters were stored
        /// last.
        /// </summary>
        SAdditionalParams m_additionalParams;

        // Host:
        ATPluginInterfaceInterop.MTPA_HOST_ITradingPluginEvents m_adviser;
        /// <summary>
        /// Initialize sets both. Most callbacks forward through m_adviser3, while OnPrice uses
        /// m_adviser.
        /// </summary>
        ATPluginInterfaceInterop.MTPA_HOST_ITradingPluginEvents3 m_adviser3;

        // Wrap instance:
        PrilabexAPI.PrilabexAPIWrap m_apiWrap;

        // Used data structures:
        Dictionary<String, AccountValues> m_account_snapshots = new Dictionary<string, AccountValues>();
        /// <summary>
        /// Holds a reference count of live price subscriptions per resolved symbol; it is cleared
        /// when the connection drops.
        /// </summary>
        Dictionary<String, int> m_subscribes = new Dictionary<string, int>();
        /// <summary>
        /// get_BrokerSymbolName caches host symbol info here under the resolved broker name, and
        /// get_MCSymbolInfo and tick_size_impl read it back.
        /// </summary>
        Dictionary<string, ATPluginInterfaceInterop.MTPA_MCSymbolInfo2> MCSymbols = new Dictionary<string,ATPluginInterfaceInterop.MTPA_MCSymbolInfo2>();
        char[] ElementDelimiters = new char[] { '|', '}' };
        OrderIDsCollection m_order_IDs = new OrderIDsCollection();
        /// <summary>
        /// Holds send times of recent orders in ascending order; check_limit_throw_exc trims it to
        /// the last second.
        /// </summary>
        List<DateTime> m_order_times = new List<DateTime>();
        TimeSpan OneSecondTimeSpan = new TimeSpan(0, 0, 1);

        /// <summary>
        /// The ConnectionState callback writes this and IsConnected reads it. It is volatile so
        /// that a read on another thread sees the latest written value.
        /// </summary>
        volatile ATPluginInterfaceInterop.MTPA_ConnectionState m_state = ATPluginInterfaceInterop.MTPA_ConnectionState.CS_DISCONNECTED;
        /// <summary>
        /// Holds the accounts reported by OnAccounts. Being a set, repeated reports add no
        /// duplicates, and only Disconnect empties it.
        /// </summary>
        HashSet<String> m_accounts = new HashSet<string>();
        bool m_log_prices;

        public PrilabexTradingPlugin()
        {
            BugSlayerClientNET.BSClient.Activate();
            // The wrapper receives this instance as its PrilabexCallbacks target, so its events
            // come back through the callback methods below.
            m_apiWrap = new PrilabexAPI.PrilabexAPIWrap(this);
        }

        #region implement MT_ITradingPluginInfo
        public void Initialize(ATPluginInterfaceInterop.MTPA_HOST_ITradingPluginEvents Host)
        {
            m_adviser = Host;
            // The cast throws if the host does not also implement the version 3 events interface,
            // which nearly all forwarding relies on.
            m_adviser3 = (ATPluginInterfaceInterop.MTPA_HOST_ITradingPluginEvents3)Host;

            m_log_prices = Utils.ReadLogPrice();
        }

        public void Uninitialize()
        {
            Utils.ReleaseComRef(ref m_adviser);
            Utils.ReleaseComRef(ref m_adviser3);
        }

        /// <summary>
        /// The cast throws unless the host passes SConnectionParams. The password typed into the
        /// dialog is used for this attempt only; the stored m_password is not sent.
        /// </summary>
        public void Connect(object ConnectionParams)
        {
            SConnectionParams connParams = (SConnectionParams)ConnectionParams;

            QueryPassword dlg = new QueryPassword(connParams.m_clientID);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) 
            {
				m_apiWrap.Connect( 
					connParams.m_IP, 
					connParams.m_port, 
					connParams.m_clientID, 
					dlg.Password, 
					connParams.m_certificale,
					connParams.m_debug);
            }
            else
            {
                // On cancel no connection is attempted, and the host is told the plugin stays
                // disconnected.
                m_adviser3.OnConnectionState(ATPluginInterfaceInterop.MTPA_ConnectionState.CS_DISCONNECTED, String.Empty);
            }
        }

        public void Disconnect()
        {
            System.Diagnostics.Trace.TraceInformation("!!! Disconnect me.");
            m_apiWrap.Disconnect();
            // Clearing the set lets the next OnAccounts start fresh. Subscription counts are
            // cleared only when ConnectionState receives CS_DISCONNECTED.
            m_accounts.Clear();
        }

        public bool IsConnected
        {
            get
            {
                // A CS_SIGNON notice with a message also counts as connected, because
                // ConnectionState stores it as CS_CONNECTED.
                bool result = (m_state == ATPluginInterfaceInterop.MTPA_ConnectionState.CS_CONNECTED);
                System.Diagnostics.Trace.TraceInformation("!!! IsConnected? {0}", result);
                return (result);
            }
        }

        public void RequestUpdates(ATPluginInterfaceInterop.MTPA_UpdatableItems updateCat)
        {
            try
            {
                // Every category is a no-op here. Account and order refreshes are started instead
                // by OnAccounts and, after fills, by check_filled.
                switch (updateCat)
                {
                    case ATPluginInterfaceInterop.MTPA_UpdatableItems.UI_ACCOUNTS:
                        break;

                    case ATPluginInterfaceInterop.MTPA_UpdatableItems.UI_ORDERS:
                        break;

                    case ATPluginInterfaceInterop.MTPA_UpdatableItems.UI_POSITIONS:
                        break;

                    case ATPluginInterfaceInterop.MTPA_UpdatableItems.UI_ORD_NPOS:
                        break;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Requests balances for all known accounts; the overload below narrows this to one account
        /// after a fill.
        /// </summary>
        private void request_account_updates()
        {
            m_apiWrap.RequestAccountsUpdates(Accounts);
        }
        private void request_account_updates(string account)
        {
            m_apiWrap.RequestAccountsUpdates(new string[] { account });
        }
        private void request_order_states()
        {
            m_apiWrap.RequestOpenOrders(Accounts);
        }

        public ATPluginInterfaceInterop.MTPA_OrdrsProcessingBasis OrdresProcessingBasis
        {
            get { return ATPluginInterfaceInterop.MTPA_OrdrsProcessingBasis.OPB_NETTING; }
        }

        public string PropertyWindowCLSID
        {
            get { return "{4DABFCDC-F218-4d3d-944E-EA9BB8A12128}"; }
        }

        public string [] Accounts
        {
            get 
            {
                // Copies the set into a new array on each call, so callers get a snapshot in the
                // set's own order that later changes do not touch.
                string[] result = new string[m_accounts.Count];
                m_accounts.CopyTo(result);
                return result;
            }
        }

        public string[] AccountNames
        {
            get
            {
                return this.Accounts;
            }
        }

        /// <summary>
        /// The additional_params cast throws unless it is SAdditionalParams. Every other property
        /// yields a plain new object.
        /// </summary>
        public object get_Property(int TraderId, object additional_params, ATPluginInterfaceInterop.MTPA_TraderProperties property)
        {
            if (property == ATPluginInterfaceInterop.MTPA_TraderProperties.TP_DEFAULT_ACCOUNT)
                return ((SAdditionalParams)additional_params).m_defaultAccount;
            else
                return new object();
        }

        public int[] get_SupportedTIFs(ATPluginInterfaceInterop.MTPA_OrdrCtgry OrderCategory)
        {
            // Returns the same values for every order category. PlaceOrder maps the stored
            // zero-based m_TimeInForce onto these values by adding one.
            return new int[] { 1, 2, 3 };
        }

        #endregion

        #region implement MT_PrilabexCallbacks part 1
        public void LogMessage(ATPluginInterfaceInterop.MTPA_MessageType msgType, ATPluginInterfaceInterop.MTPA_ErrorCodes errCode, string msg)
        {
            try
            {
                // The host message id is always 0 here. Any failure from the host becomes a failed
                // trace assertion instead of reaching the wrapper.
                m_adviser3.OnMessage(0, msgType, errCode, msg);
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.Assert(false, e.Message);
            }
        }
        #endregion

        #region implement MT_PrilabexCallbacks part 2
        public void ConnectionState(ATPluginInterfaceInterop.MTPA_ConnectionState state, string message)
        {
            try
            {
                System.Diagnostics.Trace.TraceInformation("!!! New connection state: " + state.ToString());

                // Example: CS_SIGNON with message 'x' stores CS_CONNECTED, CS_SIGNON with an empty
                // message stores CS_SIGNON, and any other state is stored unchanged.
                m_state = (state == ATPluginInterfaceInterop.MTPA_ConnectionState.CS_SIGNON) && (message != string.Empty) ? ATPluginInterfaceInterop.MTPA_ConnectionState.CS_CONNECTED : state;

                // This tests the incoming state, not m_state, so the account chain (OnAccounts,
                // then currencies, balances and open orders) starts only on a real CS_CONNECTED.
                if (state == ATPluginInterfaceInterop.MTPA_ConnectionState.CS_CONNECTED)
                {
                    m_apiWrap.RequestAccountsList();
                }

                if (state == ATPluginInterfaceInterop.MTPA_ConnectionState.CS_DISCONNECTED)
                {
                    // Dropping the counts means the next SubscribeToRT for a symbol starts again
                    // at one.
                    m_subscribes.Clear();
                }

                if (message != string.Empty)
                {
                    // A sign-on message is a warning, a message with CS_CONNECTED is information,
                    // and a message with any other state is an error with EC_GENERALERROR.
                    if (state == ATPluginInterfaceInterop.MTPA_ConnectionState.CS_SIGNON)
						m_adviser3.OnMessage(0, ATPluginInterfaceInterop.MTPA_MessageType.MT_WARNING, 
						    ATPluginInterfaceInterop.MTPA_ErrorCodes.EC_UNDEFINED, message);
					else
						m_adviser3.OnMessage(0, 
							state == ATPluginInterfaceInterop.MTPA_ConnectionState.CS_CONNECTED ? 
								ATPluginInterfaceInterop.MTPA_MessageType.MT_INFORMATION : ATPluginInterfaceInterop.MTPA_MessageType.MT_ERROR, 
							state == ATPluginInterfaceInterop.MTPA_ConnectionState.CS_CONNECTED ? 
								ATPluginInterfaceInterop.MTPA_ErrorCodes.EC_UNDEFINED : ATPluginInterfaceInterop.MTPA_ErrorCodes.EC_GENERALERROR, 
							message);
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.Assert(false, e.Message);
            }

            // This sits outside the try so the host hears of every state change even when the
            // steps above failed. The host receives the raw state, not the mapped m_state.
            m_adviser3.OnConnectionState(state, "");
        }

        public void OnAccounts(string[] accounts)
        {
            string accountsList = "!!! Prilabex !!! Accounts list: ";
            // Builds one trace line for the whole list. Each account goes into m_accounts before
            // the requests below, which read Accounts.
            foreach (string account in accounts)
            {
                accountsList = accountsList + account + " ; ";
                m_accounts.Add(account);
            }
            System.Diagnostics.Trace.TraceInformation(accountsList);
            // The host gets the list exactly as reported this time, while the follow-up requests
            // use every account collected so far.
            m_adviser3.OnAccountListChanged(accounts);
            m_apiWrap.RequestCurrencies();
            request_account_updates();
            request_order_states();
        }

        public void OnAccountUpdate(string account, string currency, double balance, string accountKind)
        {
            System.Diagnostics.Trace.TraceInformation(
                "!!! Prilabex !!! On account update: {0}-{1}-{2}-{3}",
                account, currency, balance, accountKind);

            // Only the Cash and Credit limit kinds are shown; any other kind is ignored.
            if (accountKind == "Cash")
            {
                if (currency == "SEK")
                {
                    // SEK cash feeds the host's balance attribute. Other cash currencies become
                    // text fields such as 'Balance (USD)' with value '$ 1500'. An unknown code
                    // gives an empty sign, so the text then starts with a space.
                    m_adviser3.OnAccountUpdates(account, ATPluginInterfaceInterop.MTPA_AccountAttribites.AA_BALANCE, balance);
                    m_adviser3.OnAccountUpdatesEx(account, "Currency", currency);
                }
                else
                {
                    m_adviser3.OnAccountUpdatesEx(account, "Balance" + string.Format(" ({0})", currency), currency_sign(currency) + " " + balance.ToString());
                }
            }
            else if (accountKind == "Credit limit")
            {
                m_adviser3.OnAccountUpdatesEx(account, accountKind, currency_sign(currency) + " " + balance.ToString());
            }
        }

        /// <summary>
        /// Equity is Balance minus Invested plus OpenPL, taken from the account snapshot; for
        /// example 10000 - 2500 + 300 gives 7800.
        /// </summary>
        public void OnAccountUpdateInvested(String account, double invested)
        {
            // accumulate and call through
            update_account_invested(account, invested);
            // The update call above creates a missing entry, so this lookup cannot fail.
            AccountValues current = m_account_snapshots[account];
            m_adviser3.OnAccountUpdates(account, ATPluginInterfaceInterop.MTPA_AccountAttribites.AA_EQUITY, current.Balance - current.Invested + current.OpenPL);
        }

        public void OnAccountUpdateOpenPL(String account, double openPL)
        {
            // accumulate and call through
            update_account_openPL(account, openPL);
            // Open P/L is sent unchanged, then equity is recomputed with it.
            m_adviser3.OnAccountUpdates(account, ATPluginInterfaceInterop.MTPA_AccountAttribites.AA_OPEN_PL, openPL);
            AccountValues current = m_account_snapshots[account];
            m_adviser3.OnAccountUpdates(account, ATPluginInterfaceInterop.MTPA_AccountAttribites.AA_EQUITY, current.Balance - current.Invested + current.OpenPL);
        }

        /// <summary>
        /// This balance feeds only the equity snapshot; the host's balance attribute comes from
        /// OnAccountUpdate.
        /// </summary>
        public void OnAccountTotalBalance(String account, double balance)
        {
            // accumulate and call through
            update_account_balance(account, balance);
            AccountValues current = m_account_snapshots[account];
            m_adviser3.OnAccountUpdates(account, ATPluginInterfaceInterop.MTPA_AccountAttribites.AA_EQUITY, current.Balance - current.Invested + current.OpenPL);
        }

        public void OnTradingPower(String account, String currency, double tradingPower)
        {
            // Shown as text with the currency sign, for example 'kr 2000' for SEK.
            m_adviser3.OnAccountUpdatesEx(account, "Trading Power", currency_sign(currency) + " " + tradingPower.ToString());
        }

        public void OnPositionUpdate(string account, string symbol, string currency, int volume, double avgEntryPrice)
        {
            System.Diagnostics.Trace.TraceInformation(
                "!!! PrilabexPlugin !!! Position for {0}-{1}: MP = {2}, Avg = {3}",
                account, symbol, volume, avgEntryPrice);

            // The host takes the symbol before the account, the reverse of this callback's order.
            m_adviser3.OnMarketPosition(symbol, account, volume, avgEntryPrice);
        }

        public void OnPositionUpdateOpenPL(string account, string symbol, double openPL, string currency)
        {
            m_adviser3.OnPositionUpdates2(symbol, account, ATPluginInterfaceInterop.MTPA_PositionAttribites.AP_OPEN_PL, openPL, currency);
        }

        public void OnOpenStateIDs(Int32 MC_ID)
        {
            // Lets new ids continue after the ids the broker side reports as already in use; see
            // UpdateMCIndex.
            m_order_IDs.UpdateMCIndex(MC_ID);
        }

        public void OnOrderState(string account, string symbol, int orderID, ATPluginInterfaceInterop.MTPA_SOrder3 order, ATPluginInterfaceInterop.MTPA_OrdrsStatus state, int filled, double avgEntryPrice, double lastFillPrice, string brokerID, string msg)
        {
            // Records the broker id for live orders and, on fills, asks for fresh balances for
            // that account, both before the host is notified.
            check_state(state, orderID, brokerID);
            check_filled(state, account);

            System.Diagnostics.Trace.TraceInformation(
                "!!! PrilabexPlugin !!! OrderState {0}-{1}-{2}-{3}-{4}, is {5}, Q={6}, S={7}, L={8}",
                symbol, account, orderID.ToString(), state.ToString(), brokerID, order.Action, order.Quantity, order.StopPrice, order.LimitPrice);

            // The host always sees a positive id: a negative id is flipped, for example -9999990
            // becomes 9999990. CancelOrder and ModifyOrder negate it back to find the broker id.
            m_adviser3.OnOrderState(symbol, account, (orderID > 0 ? orderID : -orderID), order, state, 
                filled, avgEntryPrice, lastFillPrice, brokerID, msg);
            return;
        }

        public void OnPrice(String symbol, double ask, double bid)
        {
            if (m_log_prices)
            {
                System.Diagnostics.Trace.TraceInformation(
                    "*** New price for {0}, ask = {1}, bid = {2}", symbol, ask, bid);
            }
            // Ask goes out before bid, both through the base events interface.
            m_adviser.OnRealTime(symbol, ATPluginInterfaceInterop.MTPA_RTPriceType.RTP_ASK, ask);
            m_adviser.OnRealTime(symbol, ATPluginInterfaceInterop.MTPA_RTPriceType.RTP_BID, bid);
        }
        #endregion
        /// <summary>
        /// Maps the order id to the broker id while the order is pending, new or partly filled. A
        /// later report overwrites the entry, and nothing here removes it.
        /// </summary>
        private void check_state(ATPluginInterfaceInterop.MTPA_OrdrsStatus state, int orderID, string brokerID)
        {
            if (state == ATPluginInterfaceInterop.MTPA_OrdrsStatus.OT_PENDINGNEW || 
                state == ATPluginInterfaceInterop.MTPA_OrdrsStatus.OT_NEW || 
                state == ATPluginInterfaceInterop.MTPA_OrdrsStatus.OT_PARTIALFILL)
            {
                m_order_IDs.Add(orderID, brokerID);
            }
        }
        /// <summary>
        /// Partial and full fills both request a balance update, for the affected account only.
        /// </summary>
        private void check_filled(ATPluginInterfaceInterop.MTPA_OrdrsStatus state, string account)
        {
            if (state == ATPluginInterfaceInterop.MTPA_OrdrsStatus.OT_FILLED ||
                state == ATPluginInterfaceInterop.MTPA_OrdrsStatus.OT_PARTIALFILL)
            {
                request_account_updates(account);
            }
        }

        /// <summary>
        /// Unknown or null codes give an empty string. Some synonyms share a sign: JPY and YEN, GBP
        /// and STG, and the three Swiss codes.
        /// </summary>
        string currency_sign(string currencyCode)
        {
            if (currencyCode == "USD") return "$";
            if (currencyCode == "EUR") return "€";
            if (currencyCode == "JPY") return "¥";
            if (currencyCode == "YEN") return "¥";
            if (currencyCode == "GBP") return "£";
            if (currencyCode == "STG") return "£";
            if (currencyCode == "CHF") return "Fr.";
            if (currencyCode == "SWF") return "Fr.";
            if (currencyCode == "SFR") return "Fr.";
            if (currencyCode == "AUD") return "$";
            if (currencyCode == "CAD") return "C$";
            if (currencyCode == "SEK") return "kr";
            if (currencyCode == "HKD") return "HK$";
            if (currencyCode == "NOK") return "kr";
            if (currencyCode == "NZD") return "$";
            if (currencyCode == "MXN") return "Mex$";
            if (currencyCode == "SGD") return "S$";
            if (currencyCode == "KRW") return "₩";
            if (currencyCode == "ZAR") return "R";
            if (currencyCode == "DKK") return "kr";
            if (currencyCode == "RUB") return "р.";
            if (currencyCode == "RUR") return "р.";
            return string.Empty;
        }

        /// <summary>
        /// AccountValues is a value type, so the update methods must write a modified copy back
        /// into m_account_snapshots; editing the copy from TryGetValue alone would change nothing.
        /// </summary>
        private struct AccountValues
        {
            public double Balance;
            public double OpenPL;
            public double Invested;
            public AccountValues(double balance, double openPL, double invested)
            {
                Balance = balance;
                OpenPL = openPL;
                Invested = invested;
            }
        }
        private void update_account_balance(String account, double balance)
        {
            AccountValues current;
            // The first report for an account seeds the other two parts with zero, so equity is
            // computed with zeros until they arrive.
            if (!m_account_snapshots.TryGetValue(account, out current))
            {
                m_account_snapshots[account] = new AccountValues(balance, 0, 0);
                return;
            }
            current.Balance = balance;
            // The write-back is needed because current is a copy of the stored struct.
            m_account_snapshots[account] = current;
        }
        private void update_account_openPL(String account, double openPL)
        {
            AccountValues current;
            if (!m_account_snapshots.TryGetValue(account, out current))
            {
                m_account_snapshots[account] = new AccountValues(0, openPL, 0);
                return;
            }
            current.OpenPL = openPL;
            m_account_snapshots[account] = current;
        }
        private void update_account_invested(String account, double invested)
        {
            AccountValues current;
            if (!m_account_snapshots.TryGetValue(account, out current))
            {
                m_account_snapshots[account] = new AccountValues(0, 0, invested);
                return;
            }
            current.Invested = invested;
            m_account_snapshots[account] = current;
        }

        #region implement MT_ITradingPlugin2
        public void RequestMarketPosition(string BrokerSymbolName)
        {
            throw new System.Runtime.InteropServices.COMException(string.Empty, -2147467263);
        }

        /// <summary>
        /// Each call adds one to the symbol's count and asks the wrapper to subscribe, even when
        /// the symbol is already subscribed.
        /// </summary>
        public void SubscribeToRT(string brokerSymbolName)
        {
            if (m_log_prices)
            {
                System.Diagnostics.Trace.TraceInformation("*** I'm subscribing {0}", brokerSymbolName);
            }
            // Symbol resolution sits outside the try, so a failure there reaches the host.
            string real_name = m_apiWrap.extract_symbol_hash(brokerSymbolName, false);
            try
            {
                // Example: two subscribers on one symbol give a count of 2.
                if (m_subscribes.ContainsKey(real_name))
                    m_subscribes[real_name]++;
                else
                    m_subscribes.Add(real_name, 1);

                m_apiWrap.DataSubscribe(real_name, true);
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.Assert(false, e.Message);
            }
        }

        public void UnsubscribeFromRT(string brokerSymbolName)
        {
            if (m_log_prices)
            {
                System.Diagnostics.Trace.TraceInformation("*** I'm unsubscribing {0}", brokerSymbolName);
            }
            string real_name = m_apiWrap.extract_symbol_hash(brokerSymbolName, false);
            try
            {
                // Unknown symbols are ignored. For a known symbol the wrapper is asked to
                // unsubscribe on every call, and the entry goes away when the count reaches zero,
                // for example 2, then 1, then removed.
                if (m_subscribes.ContainsKey(real_name))
                {
                    if (--m_subscribes[real_name] == 0)
                        m_subscribes.Remove(real_name);

                    m_apiWrap.DataUnsubscribe(real_name, true);
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.Assert(false, e.Message);
            }
        }
        #endregion

        #region implement MT_ITradingPluginSymbology
        public string get_BrokerSymbolName(ATPluginInterfaceInterop.MTPA_MCSymbolInfo MCSymbolInfo)
        {
            throw new System.Runtime.InteropServices.COMException(string.Empty, -2147467263);
        }

        void check_scale_set_default(ref ATPluginInterfaceInterop.MTPA_MCSymbolInfo2 result)
        {
            // A zero PriceScale or MinMove is treated as a symbol with no known scale. The
            // defaults are PriceScale 0.01, MinMove 1 and BigPointValue 1, giving a tick of 0.01.
            if (result.PriceScale == 0 || result.MinMove == 0) // symbol not found
            {
                result.PriceScale = 0.01;
                result.BigPointValue = result.MinMove = 1;
            }
        }

        public ATPluginInterfaceInterop.MTPA_MCSymbolInfo2 get_MCSymbolInfo(string brokerSymbolName)
        {
            // Starts from the info cached by get_BrokerSymbolName, so the scale fields stored
            // there survive. The name, exchange and category are then rebuilt from the string
            // itself.
            var result = (MCSymbols.ContainsKey(brokerSymbolName)) ? MCSymbols[brokerSymbolName] : new ATPluginInterfaceInterop.MTPA_MCSymbolInfo2();

            try
            {
                // Example: 'instrument_id={underlying=ABC|market=XYZ|kind=Spot}' gives exchange
                // XYZ (unmapped names pass through), category SC_STOCK and name ABC.XYZ.
                result.SymbolExchange = fromMarket_exchange(fromHash_extracter(brokerSymbolName, symbolDictionaryMarket));
                result.SymbolCategory = fromHash_category(fromHash_extracter(brokerSymbolName, symbolDictionaryKind));
                result.SymbolName = fromHash_extracter(brokerSymbolName, symbolDictionaryUnderlying) + "." + result.SymbolExchange;
                result.UnsupportedFields = (ATPluginInterfaceInterop.MTPA_SymbolFields)969;

                // Only SC_FUTURE can reach this branch, because fromHash_category yields nothing
                // but SC_FUTURE or SC_STOCK.
                if (check_futures(result.SymbolCategory))
                {
                    // The expiry text must parse as a date, or the exception below skips the name
                    // trimming.
                    result.SymbolExpiry = DateTime.Parse(fromHash_extracter(brokerSymbolName, symbolDictionaryExpiry));
                    int dot = result.SymbolName.LastIndexOf('.');
                    // Drops a digit plus letter that sit right before the exchange suffix, so
                    // 'ABC9Z.XYZ' becomes 'ABC.XYZ'. A name with fewer than two characters before
                    // the dot throws, and the catch below handles it.
                    if (Char.IsLetter(result.SymbolName[dot - 1]) &&
                        Char.IsDigit(result.SymbolName[dot - 2]))
                    {
                        result.SymbolName = result.SymbolName.Remove(dot - 2, 2);
                    }
                }
            }
            catch (System.Exception e)
            {
                // Errors are only logged; the partly filled result still passes through the
                // defaults and goes back to the host.
                System.Diagnostics.Trace.TraceError("!!! PrilabexPlugin !!! get_MCSymbolInfo error: \n{0}",
                    e.Message);
            }

            System.Diagnostics.Trace.TraceInformation(
                "!!! PrilabexPlugin !!! get_MCSymbolInfo for {0} returned {1}",
                brokerSymbolName, result.SymbolName+"-"+result.SymbolExchange+"-"+result.PriceScale+"-"+result.MinMove+"-"+result.BigPointValue);
            
            // This runs after the trace, so the log shows the scale values from before the
            // defaults.
            check_scale_set_default(ref result);

            return result;
        }

        /// <summary>
        /// Builds the symbol string from the host info and lets the wrapper resolve it. The host
        /// info is then cached under the resolved name for later lookups and tick sizes.
        /// </summary>
        public string get_BrokerSymbolName(ATPluginInterfaceInterop.MTPA_MCSymbolInfo2 MCSymbolName)
        {
            string symbolHash = hash_from_symbol(MCSymbolName.SymbolName, MCSymbolName.SymbolExchange, MCSymbolName.SymbolCategory, MCSymbolName.SymbolExpiry);
            string result = m_apiWrap.extract_symbol_hash(symbolHash, false);

            System.Diagnostics.Trace.TraceInformation(
                "!!! PrilabexPlugin !!! get_BrokerSymbolName for {0} returned {1}",
                MCSymbolName.SymbolName+"-"+MCSymbolName.SymbolExchange, result );
             
            // Overwrites any earlier info stored for the same resolved name.
            MCSymbols[result] = MCSymbolName;

            return result;
        }

        string hash_from_symbol(string symbolName, string exchange, ATPluginInterfaceInterop.MTPA_MCSymbolCategories category, DateTime expiry)
        {
            // Example: 'ABC.SSE' as a stock gives 'instrument_id={underlying=ABC|market=', then
            // the equities market name, then '|kind=Spot}'.
            string symbolHash = SymbolHashIdentifier;

            int last_dot = symbolName.LastIndexOf('.');

            // With a dot, the suffix of the name is the exchange and the exchange argument is not
            // used; without a dot, the exchange argument is used.
            if (last_dot >= 0)
            {
                symbolHash += symbolDictionaryUnderlying + symbolName.Substring(0, last_dot);
				if (check_futures(category))
				{
					// For futures, warrants and options, trims a trailing digit plus letter from
					// the underlying, mirroring get_MCSymbolInfo; for example 'ABC9Z' becomes
					// 'ABC'.
					if (Char.IsLetter(symbolHash[symbolHash.Length - 1]) && 
						Char.IsDigit(symbolHash[symbolHash.Length - 2]))
					{
						symbolHash = symbolHash.Substring(0, symbolHash.Length - 2);
					}
				}
                symbolHash += "|market=" + fromSymbolInfo_market(symbolName.Substring(last_dot + 1)); 
            }
            else
            {
                symbolHash += symbolDictionaryUnderlying + symbolName;
                symbolHash += "|market=" + fromSymbolInfo_market(exchange);
            }
            symbolHash += "|kind=" + fromSymbolInfo_kind(category);

            // The expiry is added for all three categories check_futures accepts, even though
            // fromSymbolInfo_kind writes Spot for warrants and options.
            if (check_futures(category))
                symbolHash += "|expirydate=" + expiry.ToString("yyyy-MM-dd");

            symbolHash += EndSymbolHashIdentifier;

            return symbolHash;
        }

        /// <summary>
        /// True for futures, warrants and options, the categories whose strings carry an expiry.
        /// </summary>
        bool check_futures(ATPluginInterfaceInterop.MTPA_MCSymbolCategories category)
        {
            switch (category)
            {
                case ATPluginInterfaceInterop.MTPA_MCSymbolCategories.SC_FUTURE :
                case ATPluginInterfaceInterop.MTPA_MCSymbolCategories.SC_WARRANT :
                    return true;
            }

            return (category == ATPluginInterfaceInterop.MTPA_MCSymbolCategories.SC_OPTION);
        }

        /// <summary>
        /// Checks the string one field at a time and stops at the first mismatch. The market field
        /// passes when any one of the semicolon-separated exchanges matches it.
        /// </summary>
        bool check_description_validity(string description, string symbolName, string exchange, ATPluginInterfaceInterop.MTPA_MCSymbolCategories category, DateTime expiry)
        {
            // optimize check gradually

            if (!check_valid_value(description, symbolDictionaryUnderlying, symbolName))
            {
                return false;
            }

            if (!check_valid_value(description, symbolDictionaryKind, fromSymbolInfo_kind(category)))
            {
                return false;
            }

            if (check_futures(category) && !check_valid_value(description, symbolDictionaryExpiry, expiry.ToString("yyyy-MM-dd")))
            {
                return false;
            }
            
            bool found_exchange = false;

            foreach (string separateExch in exchange.Split(';')) 
            {
                found_exchange = found_exchange || check_valid_value(description, symbolDictionaryMarket, separateExch);
            }

            return found_exchange;

        }

        /// <summary>
        /// Compares only as many characters as the value has, starting right after the first
        /// occurrence of ident, so 'AB' matches 'underlying=ABC'. A missing key, or a value that
        /// would run past the end, gives false.
        /// </summary>
        bool check_valid_value(string descript, string ident, string value) 
        {
            try
            {
                int pos = descript.IndexOf(ident);
                if (pos < 0)
                    return false;
                return descript.Substring(pos + ident.Length, value.Length) == value;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Four exchange codes share one equities market name, chosen by m_useSSEClassic, and OM's
        /// market is chosen by m_useOMClassic. Unknown codes pass through unchanged.
        /// </summary>
        string fromSymbolInfo_market(string exch)
        {
            string sseMarket = (m_additionalParams.m_useSSEClassic) ? "INET Nordic FIX" : "INET Nordic Equities";
            string omMarket = (m_additionalParams.m_useOMClassic) ? "OM Sweden" : "OMX Nordic Derivatives";
            if (exch == "SSE")
                return sseMarket;
			if (exch == "CSEI")
                return sseMarket;
			if (exch == "CSE")
                return sseMarket;
			if (exch == "HEX")
                return sseMarket;
            if (exch == "OM")
                return omMarket; 
            if (exch == "NGME")
                return "NGM Elasticia";
            return exch;
        }

        /// <summary>
        /// This is the reverse of fromSymbolInfo_market, but the shared equities market maps back
        /// only to SSE, so CSE, CSEI and HEX all come back as SSE.
        /// </summary>
        string fromMarket_exchange(string market)
        {
            string sseMarket = (m_additionalParams.m_useSSEClassic) ? "INET Nordic FIX" : "INET Nordic Equities";
            string omMarket = (m_additionalParams.m_useOMClassic) ? "OM Sweden" : "OMX Nordic Derivatives";
            if (market == sseMarket)
                return "SSE";
            if (market == omMarket)
                return "OM";
            if (market == "NGM Elasticia")
                return "NGME";
            return market;
        }

        /// <summary>
        /// Only SC_FUTURE gives Future; every other category, warrants and options included, gives
        /// Spot.
        /// </summary>
        string fromSymbolInfo_kind(ATPluginInterfaceInterop.MTPA_MCSymbolCategories category)
        {
            if (category == ATPluginInterfaceInterop.MTPA_MCSymbolCategories.SC_STOCK)
                return "Spot";
            if (category == ATPluginInterfaceInterop.MTPA_MCSymbolCategories.SC_FUTURE)
                return "Future";

            return "Spot";
        }

        /// <summary>
        /// Any kind other than Future, including the empty string returned for a missing field,
        /// gives SC_STOCK.
        /// </summary>
        ATPluginInterfaceInterop.MTPA_MCSymbolCategories fromHash_category(string kind)
        {
            if (kind == "Future")
                return ATPluginInterfaceInterop.MTPA_MCSymbolCategories.SC_FUTURE;
			if (kind == "Spot")
				return ATPluginInterfaceInterop.MTPA_MCSymbolCategories.SC_STOCK;

			return ATPluginInterfaceInterop.MTPA_MCSymbolCategories.SC_STOCK;
        }

        /// <summary>
        /// Finds the first occurrence of the key and returns the text up to the next '|' or '}'; a
        /// missing key or terminator gives an empty string. Example: key 'kind=' in
        /// '...|kind=Spot}' gives 'Spot'.
        /// </summary>
        string fromHash_extracter(string hash, string dictionaryElement)
        {
			int pos = hash.IndexOf(dictionaryElement);
			if (pos >= 0)
			{
				return extract_element(hash, pos, dictionaryElement.Length, ElementDelimiters);
			}

            return String.Empty;
        }
        
        /// <summary>
        /// The value starts at elementPos plus offset and ends before the first delimiter from
        /// there; for example position 10, offset 5 and a delimiter at 19 give four characters.
        /// </summary>
        string extract_element(string source, int elementPos, int offset, char delimiter)
        {
			int index_end = source.IndexOf(delimiter, elementPos + offset);
			if (index_end < 0)
				return String.Empty;

            return source.Substring(elementPos + offset, index_end - elementPos - offset);
        }

        string extract_element(string source, int elementPos, int offset, char [] delimiters)
        {
			int index_end = source.IndexOfAny(delimiters, elementPos + offset);
			if (index_end < 0)
				return String.Empty;

            return source.Substring(elementPos + offset, index_end - elementPos - offset);
        }

        #endregion

        #region implement MT_ITradingPluginOrders2
        /// <summary>
        /// The rate limit is checked before the try, so its COMException reaches the host. Any
        /// later failure is logged and reported as -1.
        /// </summary>
        public int PlaceOrder(int traderId, string brokerSymbolName, string account, object additionalParams, ATPluginInterfaceInterop.MTPA_SOrder3 order)
        {
            System.Diagnostics.Trace.TraceInformation(
                "!!! PrilabexPlugin !!! Order for {0}-{1}: is {2}, Q={3}, Stop={4}, Limit={5}",
                account, brokerSymbolName, order.Action, order.Quantity, order.StopPrice, order.LimitPrice);

            check_limit_throw_exc();

            int result = 0;
            try
            {
                SAdditionalParams addParams = (SAdditionalParams)additionalParams;

                // For automated traders the time-in-force comes from the stored parameters.
                // m_OLEDate is an OLE Automation date, and m_TimeInForce is zero-based, so 0
                // becomes 1.
                if (traderId != ManualTradingTraderID)
                {
                    order.TIFGTDDate = DateTime.FromOADate(addParams.m_OLEDate);
                    order.TIFType = (ATPluginInterfaceInterop.MTPA_OrdrTimeInForce)(addParams.m_TimeInForce + 1);
                }

                string realName = m_apiWrap.extract_symbol_hash(brokerSymbolName, false);

                // The wrapper receives the resolved symbol, the next generated id, the bid/ask
                // monitoring flag, the tick size and the two classic flags.
                int generated_prilabex_id = m_apiWrap.PlaceOrder(realName, account, order, m_order_IDs.NextID, 
                    addParams.m_monitorBidAsk, tick_size_impl(brokerSymbolName), addParams.m_useSSEClassic, addParams.m_useOMClassic);
                // The host gets the negation of the id the wrapper returns.
                result = - generated_prilabex_id;
            }
            catch (System.Exception)
            {
                System.Diagnostics.Trace.TraceError("!!! Prilabex !!! Error ocured in PlaceOrder method");
                return (-1);
            }

            return (result);
        }

        public void CancelOrder(int TraderId,
            int orderID)
        {
            // Negates the host id back to the key used in check_state. An id with no recorded
            // broker id throws a COMException.
            m_apiWrap.CancelOrder(m_order_IDs.PrilabexID(-orderID));
        }
        #endregion

        #region implement MT_ITradingPluginOrders
        public int PlaceOrder(int TraderId, string BrokerSymbolName, object AdditionalParams, ATPluginInterfaceInterop.MTPA_SOrder Order)
        {
            throw new System.Runtime.InteropServices.COMException(string.Empty, -2147467263);
        }

        /// <summary>
        /// Enforces a sliding one-second window. Leading entries older than a second are dropped,
        /// then a send is refused if five or more entries remain; otherwise the current time is
        /// recorded.
        /// </summary>
        void check_limit_throw_exc()
        {
            DateTime now = DateTime.Now;
            int erase_count = 0;
            // erase_count stops at the first entry no more than one second old, and because
            // entries are appended in time order, every entry before it is older. Example: entries
            // 1.5 s, 0.4 s and 0.2 s old remove one and keep two.
            for (int index = 0; index < m_order_times.Count; index++, erase_count++)
            {
                if (now.Subtract(m_order_times[index]) <= OneSecondTimeSpan)
                    break;
            }

            if (erase_count > 0)
                m_order_times.RemoveRange(0, erase_count);

            // With five entries inside the second, the host gets an error message and the caller
            // gets a COMException; the refused attempt is not recorded.
            if (m_order_times.Count >= MaxOrdersPerSecond)
            {
                m_adviser3.OnMessage(0, ATPluginInterfaceInterop.MTPA_MessageType.MT_ERROR,
                    ATPluginInterfaceInterop.MTPA_ErrorCodes.EC_UNDEFINED, 
                    string.Format("PlaceOrder error! Prilabex orders limitation: Can't send more than {0} orders per second.", MaxOrdersPerSecond));
                throw new System.Runtime.InteropServices.COMException(string.Empty, -2147467259);
            }


            // The time is recorded only on success, so refused sends do not extend the window.
            m_order_times.Add(now);
        }

        public void CreateTrader(string BrokerSymbolName, int _TraderID)
        {
        }

        public void DeleteTrader(int _TraderID)
        {
        }
        #endregion
        #region implement MT_ITradingPluginOrders3Modify
        public void ModifyOrder(int TraderId, int OrderID, string BrokerSymbolName, string Account,
            object AdditionalParams, ATPluginInterfaceInterop.MTPA_SOrder Order,
            ATPluginInterfaceInterop.MTPA_ModifiableOrderFields fFields)
        {
            throw new System.Runtime.InteropServices.COMException(string.Empty, -2147467263);
        }

        public ATPluginInterfaceInterop.MTPA_ModifiableOrderFields ModifiableFields
        {
            get
            {
                return (ATPluginInterfaceInterop.MTPA_ModifiableOrderFields)3;
            }
        }

        /// <summary>
        /// Rate-limited like PlaceOrder, and the wrapper gets both the negated host id and the
        /// broker id. A missing broker id or a bad cast throws straight to the host.
        /// </summary>
        public void ModifyOrder(int traderId, int orderID, string brokerSymbolName, string account, object additionalParams, 
            ATPluginInterfaceInterop.MTPA_SOrder3 order, 
            ATPluginInterfaceInterop.MTPA_ModifiableOrderFields fFields)
        {
            check_limit_throw_exc();
            string realName = m_apiWrap.extract_symbol_hash(brokerSymbolName, false);
            SAdditionalParams addParams = (SAdditionalParams)additionalParams;
            m_apiWrap.ModifyOrder(account, realName, -orderID, m_order_IDs.PrilabexID(-orderID), order,
                addParams.m_monitorBidAsk, addParams.m_useSSEClassic, addParams.m_useOMClassic);
            return;
        }
        #endregion
        #region additional GUI magic
        /// <summary>
        /// Returns PriceScale times MinMove from the cached host info (for example 0.01 times 5
        /// gives 0.05). This happens only when the name contains the NGM market key after its first
        /// character and the info was cached; otherwise the result is 0.
        /// </summary>
        double tick_size_impl(string brokerSymbolName)
        {
            if (brokerSymbolName.IndexOf(isNGMEMarket) > 0)
            {
                System.Diagnostics.Trace.TraceInformation("!!! Prilabex !!! NGME instrument placing order {0}!", brokerSymbolName);
                if (MCSymbols.ContainsKey(brokerSymbolName))
                {
                    var symbolInfo = MCSymbols[brokerSymbolName];
                    System.Diagnostics.Trace.TraceInformation("!!! Prilabex !!! TickSize = {0}", symbolInfo.PriceScale * symbolInfo.MinMove);
                    return symbolInfo.PriceScale * symbolInfo.MinMove;
                }
            }
            return 0;
        }
        #endregion
        #region implement ITPSerializable
        /// <summary>
        /// Both return the parameters last stored by the serialization methods.
        /// </summary>
        public SConnectionParams ConnParams()
        {
            return m_connectionParams;
        }

        public SAdditionalParams AddiParams()
        {
            return m_additionalParams;
        }

        public byte[] SerializeConnectionParams(object connParams)
        {
            try
            {
                // Any failure, such as a bad cast or a null string field, returns null instead of
                // throwing.
                return serialize_helper_connection_params((SConnectionParams)connParams);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public object DeSerializeConnectionParams(byte[] data)
        {
            try
            {
                // Stores the result so ConnParams returns it. Unreadable data, such as null or
                // truncated bytes, falls back to saved settings and then to localhost port 10000
                // with empty credentials.
                return m_connectionParams = serialize_helper_connection_params(data);
            }
            catch (System.Exception)
            {
                SConnectionParams connParams = new SConnectionParams();
                if (!Utils.ReadSettings(ref connParams))
                {
                    connParams.m_IP = "localhost";
                    connParams.m_port = 10000;
                    connParams.m_clientID = string.Empty;
                    connParams.m_password = string.Empty;
                    connParams.m_certificale = string.Empty;
                    connParams.m_debug = false;
                }
                return m_connectionParams = connParams;
            }
        }

        public byte[] SerializeTraderAdditionalParams(object addParams)
        {
            try
            {
                // Storing here as well as in the deserializer keeps the market name mapping in
                // step with the latest trader settings.
                m_additionalParams = (SAdditionalParams)addParams;
                return serialize_helper_additional_params(m_additionalParams);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public object DeSerializeTraderAdditionalParams(byte[] stream)
        {
            try
            {
                m_additionalParams = serialize_helper_additional_params(stream);
                System.Diagnostics.Trace.TraceInformation("Deserialized: UseSSEClassic = {0}. UseOMClassic = {1}.",
                    m_additionalParams.m_useSSEClassic, m_additionalParams.m_useOMClassic);
                return m_additionalParams;
            }
            catch (System.Exception)
            {
                // Fallback when the blob cannot be read: no default account, today's date, a day
                // order, no bid/ask monitoring, and classic flags from the global options.
                SAdditionalParams addiParams = new SAdditionalParams();

                addiParams.m_defaultAccount = String.Empty;
                addiParams.m_OLEDate = DateTime.Today.ToOADate();
                addiParams.m_TimeInForce = 0; // day order
                addiParams.m_monitorBidAsk = false;

                Utils.ReadGlobalOptions(ref addiParams.m_useSSEClassic, ref addiParams.m_useOMClassic);
                return m_additionalParams = addiParams;
            }
        }

        /// <summary>
        /// The field order here must match serialize_helper_connection_params(byte[]) exactly.
        /// BinaryWriter writes each string with a length prefix.
        /// </summary>
        static byte[] serialize_helper_connection_params(SConnectionParams connParams)
        {
            using (System.IO.MemoryStream mem_stream = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(mem_stream))
                {
                    writer.Write(connParams.m_IP);
                    writer.Write(connParams.m_certificale);
                    writer.Write(connParams.m_clientID);
                    writer.Write(connParams.m_password);
                    writer.Write(connParams.m_port);
                    writer.Write(connParams.m_debug);
                }
                return (mem_stream.ToArray());
            }
        }
        static SConnectionParams serialize_helper_connection_params(byte[] data)
        {
            SConnectionParams connParams = new SConnectionParams();
            using (System.IO.MemoryStream mem_stream = new System.IO.MemoryStream(data))
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(mem_stream))
                {
                    connParams.m_IP = reader.ReadString();
                    connParams.m_certificale = reader.ReadString();
                    connParams.m_clientID = reader.ReadString();
                    connParams.m_password = reader.ReadString();
                    // The port is read as a 16-bit unsigned value.
                    connParams.m_port = reader.ReadUInt16();
                    connParams.m_debug = reader.ReadBoolean();
                }
            }
            return (connParams);
        }

        /// <summary>
        /// Same contract as the connection blob: the reader below must consume the fields in this
        /// order.
        /// </summary>
        static byte[] serialize_helper_additional_params(SAdditionalParams addParams)
        {
            using (System.IO.MemoryStream mem_stream = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(mem_stream))
                {
                    writer.Write(addParams.m_defaultAccount);
                    writer.Write(addParams.m_OLEDate);
                    writer.Write(addParams.m_TimeInForce);
                    writer.Write(addParams.m_monitorBidAsk);
                    writer.Write(addParams.m_useSSEClassic);
                    writer.Write(addParams.m_useOMClassic);
                }
                return (mem_stream.ToArray());
            }
        }

        static SAdditionalParams serialize_helper_additional_params(byte[] data)
        {
            SAdditionalParams addParams = new SAdditionalParams();
            using (System.IO.MemoryStream mem_stream = new System.IO.MemoryStream(data))
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(mem_stream))
                {
                    addParams.m_defaultAccount = reader.ReadString();
                    addParams.m_OLEDate = reader.ReadDouble();
                    // TimeInForce is read as a 16-bit unsigned value.
                    addParams.m_TimeInForce = reader.ReadUInt16();
                    addParams.m_monitorBidAsk = reader.ReadBoolean();
                    addParams.m_useSSEClassic = reader.ReadBoolean();
                    addParams.m_useOMClassic = reader.ReadBoolean();
                }
            }
            return (addParams);
        }

        /// <summary>
        /// Maps host-side order ids to broker ids, and hands out new ids from a counter that starts
        /// at -10000000 and counts upward.
        /// </summary>
        class OrderIDsCollection
        {
            int MC_Index = -10000000;

            Dictionary<int, string> m_IDs = new Dictionary<int, string>();

            public void UpdateMCIndex(int newVal)
            {
                // Only negative ids at or above the counter move it, so it never goes backwards.
                // Example: with the counter at -10000000, an update with -500 sets it to -499, so
                // NextID yields -499 then -498; a later update with -600 or 5 is ignored.
                if (newVal >= MC_Index && newVal < 0)
                {
                    MC_Index = newVal + 1;
                }
            }

            public void Add(int MC_ID, string Prilabex_ID)
            {
                // A repeated id overwrites the earlier broker id.
                m_IDs[MC_ID] = Prilabex_ID;
            }

            public string PrilabexID(int MC_ID)
            {
                string result;
                if (!m_IDs.TryGetValue(MC_ID, out result))
                {
                    throw new System.Runtime.InteropServices.COMException(string.Format("Have no corresponding PrilabexID for {0}", MC_ID), -2147467259);
                }
                return result;
            }

            public int NextID
            {
                get
                {
                    // Post-increment: returns the current value, then advances by one.
                    return MC_Index++;
                }
            }
        }
        #endregion
    }
}
