/*
 * Makes the account HTTP calls for the client: password login, captcha token re-verification, and
 * the two-step login in the OtpBaseLogin region. Each method serializes its view model to JSON
 * with Newtonsoft, posts it through the named "DefaultHttpClient" client to a path under the auth
 * or captcha route, and on a success status deserializes an ApiResponse. Both the password login
 * and the last login step store the returned token under the local storage key "token", while the
 * first step stores its bool under its own key. On failure the methods differ: some rethrow, some
 * return an ApiResponse with Success false, and the password login returns null for a non-success
 * status.
 */
using Blazored.LocalStorage;
using MileDor.ClientSide.Pages.Account.DTOs;
using MileDor.ClientSide.Pages.Account.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;

namespace MileDor.ClientSide.Pages.Account.Repository
{
    public class AccountRepository : IAccountRepository
    {
        // Use IHttpClientFactory to create an HttpClient instance
        private HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        //-----------------
        #region API Route 
        //-----------------
        //auth Controller
        string apiUrl_auth = "/api/v1/Auth/";
        /// <summary>
        /// Both prefixes end in a slash so an action name is appended directly, e.g.
        /// "/api/v1/Auth/" + "LoginWithUserNameByPasswordAsync"; they are relative and resolve
        /// against the named client's base address.
        /// </summary>
        string apiUrl_GoogleCaptchaClientSide = "/api/v1/GoogleCaptchaClientSide/";
        #endregion
        //-----------------
        #region Constructure 
        //-----------------
        public AccountRepository(IHttpClientFactory httpClientFactory, ILocalStorageService localStorage)
        {
            // The client is created once, in the constructor, and reused for every call this
            // repository makes.
            _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");
            _localStorage = localStorage;
        }
        #endregion
        //-----------------
        #region UserPasswordByTokenRelativeLogin 
        //-------------------
        //Customer Login 
        //-------------------
        #region Login
        public async Task<ApiResponse<string>> LoginWithUserNameByPasswordAsync(LoginViewModelWithUserNameAndPassword loginViewModelWithUserNameAndPassword)
        {
            try
            {
                // Serialize the query as JSON
                var request = new StringContent(JsonConvert.SerializeObject(loginViewModelWithUserNameAndPassword), Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync(apiUrl_auth+ "LoginWithUserNameByPasswordAsync", request);

                // Only a success status is read; for any other status the method returns null, not
                // an ApiResponse.
                if (response.IsSuccessStatusCode)
                {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<ApiResponse<string>>(responseBody);
                    // The token is stored only when the server reports Success, and result.Data is
                    // saved as the token string.
                    if (result.Success)
                        await _localStorage.SetItemAsync("token", result.Data);
                    return result;
                }
                // Handle unsuccessful response
                return null;
            }
            catch (Exception ex)
            {
                // Any failure in posting or deserializing is rethrown as a plain Exception
                // carrying only the message, so the original exception type is not passed to the
                // caller.
                throw new Exception(ex.Message);
            }
        }
        //-----------------
        #region VerifyToken
        //-------------------
        public async Task<ApiResponse<GoogleREspo>> ReVerifyTokenAsync(TokenViewModel tokenViewModel)
        {
            try
            {
                // Serialize the query as JSON
                var request = new StringContent(JsonConvert.SerializeObject(tokenViewModel), Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync(apiUrl_GoogleCaptchaClientSide + "ReVerifyToken", request);
                if (response.IsSuccessStatusCode)
                {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<ApiResponse<GoogleREspo>>(responseBody);
                    return result;
                }
                // A non-success status becomes a failed response with the localized
                // captcha-failure message, so callers can read Success instead of checking for
                // null.
                return new ApiResponse<GoogleREspo> { Message = Resource.GoogleCaptchaFailed, Success = false };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
        
        //-------------------
        #endregion
        //-------------------
        #region OtpBaseLogin
        //-------------------
        //Customer Login 
        //-------------------
        #region UserLoginFirstStepAsync
        public async Task<ApiResponse<bool>> UserLoginFirstStepAsync(UserLoginFirstStep_ViewModel customerLoginFirstStep_ViewModel)
        {
            try
            {
                // Serialize the query as JSON
                var request = new StringContent(JsonConvert.SerializeObject(customerLoginFirstStep_ViewModel), Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync(apiUrl_auth+ "UserLoginFirstStepAsync", request);

                if (response.IsSuccessStatusCode)
                {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<ApiResponse<bool>>(responseBody);
                    if (result.Success)
                        await _localStorage.SetItemAsync("UserLoginFirstStep", result.Data);
                    return result;
                }
                else 
                {
                    // A non-success status and an exception in the catch below both yield Success
                    // false with Data false, so callers get a failed response rather than an
                    // exception.
                    return new ApiResponse<bool> { Data = false, Message= Resource.Failed + " " + Resource.FetchData, Success =false };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponse<bool> { Data = false, Message = Resource.Failed + " " + ex.Message, Success = false };
            }
        }
        #endregion
        //-------------------
        #region UserLoginLastStepAsync
        public async Task<ApiResponse<string>> UserLoginLastStepAsync(UserLoginLastStep_ViewModel customerLoginLastStep_ViewModel)
        {
            try
            {
                // Serialize the query as JSON
                var request = new StringContent(JsonConvert.SerializeObject(customerLoginLastStep_ViewModel), Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync(apiUrl_auth+ "UserLoginLastStepAsync", request);

                if (response.IsSuccessStatusCode)
                {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<ApiResponse<string>>(responseBody);
                    // As with the password login, success overwrites the "token" key, so whichever
                    // login finished last holds the stored token.
                    if (result.Success)
                        await _localStorage.SetItemAsync("token", result.Data);
                    return result;
                }
                else 
                {
                    return new ApiResponse<string> { Data = null, Message= Resource.Failed + " " + Resource.FetchData, Success =false };
                }
            }
            catch (Exception ex)
            {
                // Exceptions become a failed response with a null Data and the exception message
                // after the localized failure text.
                return new ApiResponse<string> { Data = null, Message = Resource.Failed + " " + ex.Message, Success = false };
            }
        }
        #endregion
        //-------------------
        #endregion
        //-----------------
        #endregion
        //-----------------
    }
}
