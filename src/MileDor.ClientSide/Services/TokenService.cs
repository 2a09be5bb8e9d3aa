/*
 * Forwards token reads to ITokenManager without keeping a copy, so AuthorizationHeaderHandler gets
 * the current answer on each call.
 */
using MileDor.ClientSide.Utilities.BaseServices.Interfaces;

namespace MileDor.ClientSide.Services
{
    public class TokenService
    {
        private readonly ITokenManager _tokenManager;

        public TokenService(ITokenManager tokenManager)
        {
            _tokenManager = tokenManager;
        }

        public Task<string> GetTokenAsync() => _tokenManager.GetTokenAsync();
    }
}
