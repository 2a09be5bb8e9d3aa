using System.Security.Claims;

namespace MileDor.ClientSide.Utilities.BaseServices.Interfaces
{
    public interface ITokenManager
    {
        Task<string> GetTokenAsync(); // دریافت توکن از LocalStorage
        Task SetTokenAsync(string token); // ذخیره توکن در LocalStorage
        Task ClearTokenAsync(); // حذف توکن
        Task<IEnumerable<Claim>> ParseClaimsFromTokenAsync(); // تجزیه Claims از توکن

    }
}
