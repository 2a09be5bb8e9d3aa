/*
 * Keeps the JWT under the "token" key of the browser's local storage and reads its claims on the
 * client by decoding only the token's middle segment. ParseClaimsFromTokenAsync reads through
 * GetTokenAsync, so it sees the unquoted value that SetTokenAsync stored.
 */
using Blazored.LocalStorage;
using MileDor.ClientSide.Utilities.BaseServices.Interfaces;
using System.Security.Claims;
using System.Text;
using System.Text.Json;

namespace MileDor.ClientSide.Utilities.BaseServices
{
    public class TokenManager : ITokenManager
    {
        private readonly ILocalStorageService _localStorage;

        public TokenManager(ILocalStorageService localStorage)
        {
            _localStorage = localStorage;
        }

        // The key holds the JWT as a JSON string.
        public async Task<string> GetTokenAsync()
        {
            var value = await _localStorage.GetItemAsStringAsync("token");
            return value?.Trim('"');
        }

        public async Task SetTokenAsync(string token)
        {
            await _localStorage.SetItemAsync("token", token);
        }

        public async Task ClearTokenAsync()
        {
            await _localStorage.RemoveItemAsync("token");
        }

        public async Task<IEnumerable<Claim>> ParseClaimsFromTokenAsync()
        {
            var token = await GetTokenAsync();
            // A missing token, or one that does not split into exactly three dot-separated parts,
            // gives an empty list.
            if (token?.Split('.').Length != 3)
                return new List<Claim>();
            var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            // Base64url drops the padding, so this puts it back. A 10-character payload gets (4 -
            // 2) % 4 = 2 '=', and a 12-character one gets none.
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            var values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            var claims = new List<Claim>();
            foreach (var (type, value) in values)
            {
                // A JSON array, such as a list of roles, becomes one claim of the same type for
                // each element.
                if (value.ValueKind == JsonValueKind.Array)
                    claims.AddRange(value.EnumerateArray().Select(item => new Claim(type, item.ToString())));
                else
                    claims.Add(new Claim(type, value.ToString()));
            }
            return claims;
        }
    }
}
