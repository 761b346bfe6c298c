using System;
using belrato;
using ddfplus.Historical.Client;

// Makes a history request of each kind for the symbol given on the command line, sets a
// transaction ID on each and prints what each reports.
class Program
{
    static void Main(string[] args)
    {
        string symbol = args.Length > 0 ? args[0] : "ZC";
        var eod = new CBC_HistoryEODRequest(new EODData(symbol));
        var minute = new CBC_HistoryMinuteRequest { Symbol = symbol };
        var nearby = new CBC_HistoryNearbyMinuteRequest { Symbol = symbol };
        var tick = new CBC_HistoryTickRequest { Symbol = symbol };
        IBC_HistoryRequest[] requests = { eod, minute, nearby, tick };
        long id = 100;
        foreach (IBC_HistoryRequest request in requests)
        {
            Console.Write("{0}: TransID {1}", request.GetType().Name, request.GetTransID());
            request.SetTransID(++id);
            Console.WriteLine(" -> {0}, symbol {1}", request.GetTransID(), request.GetReqSymb());
        }
    }
}
