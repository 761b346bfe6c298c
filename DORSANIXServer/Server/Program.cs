using System;
using System.Threading;

/// <summary>
/// The DORSANIX server: configures remoting, prints the identifier that clients reach it by
/// (ipc://DORSANIX_{identifier}/CoreAccessor) and serves until the process is stopped.
/// </summary>
static class Program
{
    static void Main()
    {
        Console.WriteLine(DORSANIX.Server.Configurator.Configure());
        Thread.Sleep(Timeout.Infinite);
    }
}
