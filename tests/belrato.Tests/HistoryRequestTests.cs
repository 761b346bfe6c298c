/*
 * Checks that each history request kind starts with transaction ID -1, returns the ID it is given,
 * and reports its symbol. The nearby-minute request reports the symbol with an "@" prefix.
 */
using belrato;
using ddfplus.Historical.Client;
using Xunit;

public class HistoryRequestTests
{
    [Fact]
    public void EachKindCarriesTransIDAndSymbol()
    {
        IBC_HistoryRequest[] requests =
        {
            new CBC_HistoryEODRequest(new EODData("ZC")),
            new CBC_HistoryMinuteRequest { Symbol = "ZC" },
            new CBC_HistoryTickRequest { Symbol = "ZC" },
            new CBC_HistoryNearbyMinuteRequest { Symbol = "ZC" },
        };
        // The requests get IDs 7, 8, 9 and 10 in turn.
        long id = 7;
        foreach (var request in requests)
        {
            Assert.Equal(-1, request.GetTransID());
            request.SetTransID(id);
            Assert.Equal(id++, request.GetTransID());
        }
        Assert.Equal("ZC", requests[0].GetReqSymb());
        Assert.Equal("ZC", requests[1].GetReqSymb());
        Assert.Equal("ZC", requests[2].GetReqSymb());
        Assert.Equal("@ZC", requests[3].GetReqSymb());
    }
}
