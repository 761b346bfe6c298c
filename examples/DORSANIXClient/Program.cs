/*
 * Starts the DORSANIX server as a child process under mono and reads the identifier that the
 * server writes as its first output line. From that identifier it builds the IPC URL of the remote
 * CoreAccessor. Through the accessor it logs in and connects, places a limit order and cancels it,
 * and places a market order, printing the trading data after these steps and after disconnecting.
 * The finally block kills the server process however the run ends.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using LMAX.Common;

// A client of the DORSANIX server: starts the server exe, reaches its CoreAccessor over remoting
// with the identifier the server prints, takes a server for a login, connects, places and cancels
// an order, fills another, and prints the accounts, balances, positions and orders.
class Program
{
    static void Print(ILMAXServer server)
    {
        foreach (var account in server.TradingData.Accounts.Items)
            Console.WriteLine("  account {0} {1} ({2})", account.ID, account.Name, account.Currency);
        foreach (var balance in server.TradingData.AccountBalance.Items)
            Console.WriteLine("  balance {0}: {1} {2}, unrealised {3}", balance.ID, balance.Balance, balance.Currency, balance.UnrealisedPL);
        foreach (var position in server.TradingData.Positions.Items)
            Console.WriteLine("  position {0}: {1} at cost {2}", position.InstrumentID, position.OpenQuantity, position.OpenCost);
        foreach (var order in server.TradingData.Orders.Items)
            Console.WriteLine("  order {0} ({1}): {2}, filled {3}", order.ID, order.Params, order.State, order.Filled);
    }

    static void Main(string[] args)
    {
        // The first command-line argument replaces the default path. The default is relative, so
        // it only works when the client is started from the folder that holds DORSANIXServer.
        string exe = args.Length > 0 ? args[0] : "DORSANIXServer/Server/bin/Debug/net48/DORSANIXServerHost.exe";
        // Standard output must be redirected, with UseShellExecute off, or the ReadLine below
        // could not read the server's identifier.
        var process = Process.Start(new ProcessStartInfo("mono", exe) { UseShellExecute = false, RedirectStandardOutput = true });
        try
        {
            // Blocks until the server writes its first line. If the server exits before that,
            // ReadLine gives null, and the URL below has nothing between its prefix and its path.
            string id = process.StandardOutput.ReadLine();
            Console.WriteLine("Server identifier {0}", id);
            ChannelServices.RegisterChannel(new IpcClientChannel(), false);
            // Activator.GetObject only builds a proxy and does not contact the server. The first
            // call that reaches the server is Server below, so a wrong identifier only shows up
            // there.
            var accessor = (ILMAXServerAccessor)Activator.GetObject(typeof(ILMAXServerAccessor), "ipc://DORSANIX_" + id + "/CoreAccessor");

            using (ILMAXServer server = accessor.Server(new LoginParams { Url = "https://localhost/broker", User = "demo", Password = "secret" }))
            {
                server.Connection.Connect();
                Console.WriteLine("Connection {0}", server.Connection.State);
                string limit = server.Trading.PlaceOrder(new OrderPlaceParams { InstrumentID = 4001, Category = OrderCategory.LIMIT, Price = 1.1, Quantity = 2, Buy = true });
                Console.WriteLine("Placed {0}:", limit);
                Print(server);
                server.Trading.CancelOrder(limit);
                server.Trading.PlaceOrder(new OrderPlaceParams { InstrumentID = 4001, Category = OrderCategory.MARKET, Quantity = 2, Buy = true });
                Console.WriteLine("Cancelled {0}, placed a market order; the balance comes with the first account state, 10 s after connecting:", limit);
                // Waits 11 s, one more than the 10 s that the message above names, so that the
                // second Print can show the balance.
                Thread.Sleep(11000);
                Print(server);
                server.Connection.Disconnect();
                Console.WriteLine("Connection {0}", server.Connection.State);
                Print(server);
            }
        }
        finally
        {
            process.Kill();
        }
    }
}
