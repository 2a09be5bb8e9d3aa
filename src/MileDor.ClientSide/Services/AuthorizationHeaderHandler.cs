/*
 * The token is looked up on every send, so a token stored after the client was built is still
 * picked up.
 */
using System.Net.Http.Headers;

namespace MileDor.ClientSide.Services
{
    // Adds the stored bearer token to every call of the "DefaultHttpClient".
    public class AuthorizationHeaderHandler : DelegatingHandler
    {
        private readonly TokenService _tokenService;

        public AuthorizationHeaderHandler(TokenService tokenService)
        {
            _tokenService = tokenService;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var token = await _tokenService.GetTokenAsync();
            // A header the caller set is kept; with a null or empty token, the request goes out
            // without one.
            if (request.Headers.Authorization == null && !string.IsNullOrEmpty(token))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return await base.SendAsync(request, cancellationToken);
        }
    }
}
