using System;

namespace belrato
{
	/// <summary>
	/// A history request that carries the caller's transaction ID and reports the symbol it asks for.
	/// </summary>
	public interface IBC_HistoryRequest
	{
		void SetTransID(long TransID);
		long GetTransID();
		String GetReqSymb();
	}
}
