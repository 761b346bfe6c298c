using System;
using System.Text;
using System.Net;
using System.IO;
using System.Threading;


namespace belrato
{
	/// <summary>
	/// Holds the state of one asynchronous symbol list web request, shared between the calling
	/// thread and the read callbacks.
	/// </summary>
	public class SymListRequestState
	{
		// This constant defines the default size of the buffer used for the asynchronous readout.
		public const int BUFFER_SIZE = 1048576;					// 1MB stream

		// This ManualResetEvent is responsible to asynchronously notify the calling thread.
		public ManualResetEvent allDone = new ManualResetEvent(false);

		// This StringBuilder is used to receive the response
		public StringBuilder requestData;

		// This buffer is used to receive the response
		public byte[] bufferRead;

		// These are used to readout the server response
		public HttpWebRequest request;
		public Stream responseStream;

		// Our symbol the response to which we're processing.
		public string symbol;
		public string exchange;

		/// <summary>
		/// Starts at 0 and completed starts false; both are left for the request handling code to
		/// update.
		/// </summary>
		public int count;
		public bool completed;

		public SymListRequestState() 
		{
			// Each state allocates its own 1MB buffer, so every concurrent request costs that much
			// memory.
			bufferRead = new byte[BUFFER_SIZE];
			// Starts empty so that response chunks can be appended straight away.
			requestData = new StringBuilder("");
			request = null;
			responseStream = null;
			symbol = "";
			exchange = "";
			count = 0;
			completed = false;
		}	
	}

		/// <summary>
        /// Simple wrapper class around the end-of-day history request that carries
		/// a transaction ID for the given client (-1 until one is set).
		/// </summary>
		public class CBC_HistoryEODRequest : ddfplus.Historical.Client.EODRequest, IBC_HistoryRequest
		{
			/// <summary>
			/// Stays -1 until SetTransID is called, so -1 marks a request with no transaction
			/// assigned.
			/// </summary>
			protected long m_TransID;

			public CBC_HistoryEODRequest(ddfplus.Historical.Client.EODData data) : base(data)
			{
				SetTransID(-1);
			}

			public void SetTransID(long TransID)
			{
				m_TransID = TransID;
			}

			public long GetTransID()
			{
				return m_TransID;
			}
			
			/// <summary>
			/// Returns Symbol unchanged, unlike the nearby minute wrapper.
			/// </summary>
			public String GetReqSymb()
			{
				return Symbol;
			}
		};

		/// <summary>
        /// Simple wrapper class around the minute bar history request that carries
		/// a transaction ID for the given client (-1 until one is set).
		/// </summary>
		public class CBC_HistoryMinuteRequest : ddfplus.Historical.Client.MinuteRequest, IBC_HistoryRequest
		{
			protected long m_TransID;

			public CBC_HistoryMinuteRequest() : base()
			{
				SetTransID(-1);
			}

			public void SetTransID(long TransID)
			{
				m_TransID = TransID;
			}

			public long GetTransID()
			{
				return m_TransID;
			}

			public String GetReqSymb()
			{
				return Symbol;
			}
		};

		/// <summary>
        /// Simple wrapper class around the nearby minute bar history request that carries
		/// a transaction ID for the given client (-1 until one is set).
		/// The requested symbol is reported with a leading "@".
		/// </summary>
		public class CBC_HistoryNearbyMinuteRequest : ddfplus.Historical.Client.NearbyMinuteRequest, IBC_HistoryRequest
		{
			protected long m_TransID;

			public CBC_HistoryNearbyMinuteRequest() : base()
			{
				SetTransID(-1);
			}

			public void SetTransID(long TransID)
			{
				m_TransID = TransID;
			}

			public long GetTransID()
			{
				return m_TransID;
			}

			public String GetReqSymb()
			{
				// The leading "@" is added only here, so nearby requests report a symbol that
				// differs from the Symbol they hold; for Symbol "ZC" this returns "@ZC".
				return "@" + Symbol;
			}
		};

		/// <summary>
        /// Simple wrapper class around the tick history request that carries
		/// a transaction ID for the given client (-1 until one is set).
		/// </summary>
		public class CBC_HistoryTickRequest : ddfplus.Historical.Client.TickRequest, IBC_HistoryRequest
		{
			protected long m_TransID;

			public CBC_HistoryTickRequest() : base()
			{
				SetTransID(-1);
			}

			public void SetTransID(long TransID)
			{
				m_TransID = TransID;
			}

			public long GetTransID()
			{
				return m_TransID;
			}

			public String GetReqSymb()
			{
				return Symbol;
			}
		};
}
