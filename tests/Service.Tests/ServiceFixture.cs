using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Service.Models.AppDbContext;

// Tests share one database; the stamp test clears the stamps of auth_logins inside a transaction.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Service.Tests;

/// <summary>
/// The real service hosted over the real database, and a new owner with one library per test.
/// </summary>
public class ServiceFixture : WebApplicationFactory<Program>
{
    public string ConnectionString => Services.GetRequiredService<IConfiguration>().GetConnectionString("AppDbContext")!;

    public AppDbContext NewContext() => new(ConnectionString);

    public object? Scalar(string sql, params object[] values)
    {
        using var connection = new NpgsqlConnection(ConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        foreach (var value in values)
            command.Parameters.Add(new NpgsqlParameter { Value = value });
        return command.ExecuteScalar();
    }

    /// <summary>
    /// A new owner with one library, and an HTTP client signed in with a key of its login.
    /// </summary>
    public Owner NewOwner(string expired = "1 year", bool deleted = false)
    {
        var owner = new Owner { OwnerId = Guid.NewGuid(), LibraryId = Guid.NewGuid(), Key = Guid.NewGuid() };
        Scalar("INSERT INTO lib_libraries (id, name, owner_id) VALUES ($1, 'Библиотека', $2)", owner.LibraryId, owner.OwnerId);
        owner.LoginId = (int)Scalar("INSERT INTO auth_logins (login, last_name, first_name, expired, owner_id, is_deleted) " +
                                    "VALUES ('librarian', 'Иванова', 'Анна', now() + $1::interval, $2, $3) RETURNING id",
                                    expired, owner.OwnerId, deleted)!;
        Scalar("INSERT INTO auth_api_keys (login_id, key) VALUES ($1, $2)", owner.LoginId, owner.Key);
        owner.Client = CreateClient();
        owner.Client.DefaultRequestHeaders.Add("X-Api-Key", owner.Key.ToString());
        return owner;
    }
}

public class Owner
{
    public Guid OwnerId { get; set; }
    public Guid LibraryId { get; set; }
    public Guid Key { get; set; }
    public int LoginId { get; set; }
    public HttpClient Client { get; set; } = null!;

    public async Task<T> Get<T>(string url) => (await Client.GetFromJsonAsync<T>("api/BookKeeping/" + url))!;

    public async Task Send(HttpMethod method, string url, object? body = null)
    {
        var response = await Client.SendAsync(new HttpRequestMessage(method, "api/BookKeeping/" + url)
        {
            Content = body == null ? null : JsonContent.Create(body)
        });
        response.EnsureSuccessStatusCode();
    }
}
