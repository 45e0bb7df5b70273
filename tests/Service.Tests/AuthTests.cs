/*
 * Checks the Permission filter over HTTP: a fresh owner's key reads the inventory states, while no
 * key, an unknown key, or the key of an expired or deleted login gets 401.
 */
using System.Net;
using Service.Models.AppDbContext;

namespace Service.Tests;

public class AuthTests(ServiceFixture app) : IClassFixture<ServiceFixture>
{
    [Fact]
    public async Task ValidKeyReadsTheFourInventoryStates()
    {
        var owner = app.NewOwner();
        var states = await owner.Get<List<WebBkBookInventoryStatesGet_Result>>("InventoryStates");
        Assert.Equal([0, 1, 2, 3], states.Select(s => s.ID));
        Assert.Equal("Ошибочное расположение", states[3].Name);
    }

    [Fact]
    public async Task MissingUnknownExpiredOrDeletedKeyGets401()
    {
        var anonymous = app.CreateClient();
        // Without the X-Api-Key header the Guid parse fails; the random Guid added next parses but
        // matches no stored key.
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync("api/BookKeeping/InventoryStates")).StatusCode);
        anonymous.DefaultRequestHeaders.Add("X-Api-Key", Guid.NewGuid().ToString());
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync("api/BookKeeping/InventoryStates")).StatusCode);

        foreach (var owner in new[] { app.NewOwner(expired: "-1 day"), app.NewOwner(deleted: true) })
            Assert.Equal(HttpStatusCode.Unauthorized, (await owner.Client.GetAsync("api/BookKeeping/InventoryStates")).StatusCode);
    }
}
