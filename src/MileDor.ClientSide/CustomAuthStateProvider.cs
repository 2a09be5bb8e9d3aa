/*
 * Works out the current user's authentication state from a stored token. The token comes from
 * ITokenManager and is checked against the server's heartbeat endpoint, and its claims then become
 * a "jwt" identity. A rejected token or any exception clears the stored token and returns an
 * anonymous user.
 */
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;
using MileDor.ClientSide.Utilities.BaseServices.Interfaces;

namespace MileDor.ClientSide;

public class CustomAuthStateProvider : AuthenticationStateProvider
{
    private readonly ITokenManager _tokenManager;
    private readonly HttpClient _httpClient;

    public CustomAuthStateProvider(ITokenManager tokenManager, IHttpClientFactory httpClientFactory)
    {
        _tokenManager = tokenManager;
        // The relative heartbeat URL below resolves against this named client's base address.
        _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");
    }

    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        // An identity with no authentication type counts as unauthenticated, so with no token the
        // result is an anonymous user.
        ClaimsIdentity identity = new();

        var token = await _tokenManager.GetTokenAsync();


        if (!string.IsNullOrEmpty(token))
        {
            try
            {
                var tokenValid = await TokenIsValidToServer(token);

                if (tokenValid)
                {
                    var claims = await _tokenManager.ParseClaimsFromTokenAsync();

                    identity = new ClaimsIdentity(claims, "jwt");
                }
                else
                {
                    // Clearing the token makes the next call skip the server check and return
                    // anonymous at once.
                    await _tokenManager.ClearTokenAsync();
                    var notLoggedInState = new AuthenticationState(new ClaimsPrincipal());
                    return notLoggedInState;
                }
            }
            catch (Exception)
            {
                await _tokenManager.ClearTokenAsync();
                return new AuthenticationState(new ClaimsPrincipal());
            }
        }

        var result = new AuthenticationState(new ClaimsPrincipal(identity));

        // Subscribers are notified only on this path; the rejection and exception branches return
        // without notifying.
        NotifyAuthenticationStateChanged(Task.FromResult(result));

        return result;
    }

    async Task<bool> TokenIsValidToServer(string token)
    {
        const string apiUrl = $"api/v1/Auth/";

        // This sets a default header on the shared client instance, so later requests from this
        // client also carry the token.
        _httpClient.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", token);

        // Any non-2xx status counts as invalid, while transport failures throw and reach the
        // caller's catch.
        var response = await _httpClient.GetAsync($"{apiUrl}Heartbeat");

        if (response.IsSuccessStatusCode)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
