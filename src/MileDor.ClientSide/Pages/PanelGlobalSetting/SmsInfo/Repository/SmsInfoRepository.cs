/*
 * Wraps the client-side HTTP calls for SMS panel settings: create, edit, delete, list all, fetch
 * the panel-name lookup, and fetch one record by ID. Each method builds a URL under one shared
 * route prefix, sends JSON where a body is needed, and deserializes the server's ApiResponse
 * envelope unchanged when the status code is 2xx. Any other status produces a locally built
 * failure envelope with null Data. Only the three write methods catch exceptions and turn them
 * into failure envelopes; the three reads let transport and JSON errors reach the caller.
 */
using Newtonsoft.Json;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.DTOs;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.Repository
{
    public class SmsInfoRepository : ISmsInfoRepository
    {
        /// <summary>
        /// Set once in the constructor and shared by every call on this instance.
        /// </summary>
        private HttpClient _httpClient;

        public SmsInfoRepository(IHttpClientFactory httpClientFactory)
        {
            // The paths below are relative, so this named client needs a base address configured
            // for the requests to resolve.
            _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");
        }

        /// <summary>
        /// Each method appends its action name to this prefix; for example, DeleteSmsInfoAsync(7)
        /// requests "api/v1/SmsInfo/DeleteSmsInfoAsync/7".
        /// </summary>
        private string apiUrl = "api/v1/SmsInfo/";

        public async Task<ApiResponse<SmsInfoViewModel>> CreateSmsInfoAsync(SmsInfoViewModel_CreateAction smsInfoViewModel_CreateAction)
        {
            try
            {
                // Serializes the create DTO as a UTF-8 JSON body, including its default
                // SenderNumber when the caller did not change it.
                var content = new StringContent(JsonConvert.SerializeObject(smsInfoViewModel_CreateAction), System.Text.Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync(apiUrl + "CreateSmsInfoAsync", content);
                if (response.IsSuccessStatusCode)
                {
                    // On a 2xx status the server's envelope is returned as-is, so Success can
                    // still be false if the server reports a logical failure.
                    var result = JsonConvert.DeserializeObject<ApiResponse<SmsInfoViewModel>>(await response.Content.ReadAsStringAsync());
                    return result;
                }
                // A non-2xx status gives a fixed failure message built from resource strings; the
                // server's response body is not read.
                return new ApiResponse<SmsInfoViewModel>
                {
                    Data = null,
                    Message = Resource.FetchData + " " + Resource.Failed,
                    Success = false
                };
            }
            catch (Exception ex)
            {
                // A thrown exception such as a network failure or invalid JSON comes back as a
                // failure envelope whose Message includes the exception text.
                return new ApiResponse<SmsInfoViewModel>
                {
                    Data = null,
                    Message = Resource.Failed + " " + ex.Message,
                    Success = false
                };
            }
        }

        public async Task<ApiResponse<SmsInfoViewModel>> DeleteSmsInfoAsync(int smsInfoID)
        {
            try
            {
                // The ID goes in the URL path, and no request body is sent.
                var response = await _httpClient.DeleteAsync(apiUrl + "DeleteSmsInfoAsync/" + smsInfoID);
                if (response.IsSuccessStatusCode)
                {
                    var result = JsonConvert.DeserializeObject<ApiResponse<SmsInfoViewModel>>(await response.Content.ReadAsStringAsync());
                    return result;
                }
                return new ApiResponse<SmsInfoViewModel>
                {
                    Data = null,
                    Message = Resource.FetchData + " " + Resource.Failed,
                    Success = false
                };
            }
            catch (Exception ex)
            {
                return new ApiResponse<SmsInfoViewModel>
                {
                    Data = null,
                    Message = Resource.Failed + " " + ex.Message,
                    Success = false
                };
            }
        }

        public async Task<ApiResponse<SmsInfoViewModel>> EditSmsInfoAsync(SmsInfoViewModel_EditAction smsInfoViewModel_EditAction)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(smsInfoViewModel_EditAction), System.Text.Encoding.UTF8, "application/json");
                // Uses PUT with the edit DTO; the server identifies the record from SmsInfoID
                // inside the body.
                var response = await _httpClient.PutAsync(apiUrl + "EditSmsInfoAsync", content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JsonConvert.DeserializeObject<ApiResponse<SmsInfoViewModel>>(await response.Content.ReadAsStringAsync());
                    return result;
                }
                return new ApiResponse<SmsInfoViewModel>
                {
                    Data = null,
                    Message = Resource.FetchData + " " + Resource.Failed,
                    Success = false
                };
            }
            catch (Exception ex)
            {
                return new ApiResponse<SmsInfoViewModel>
                {
                    Data = null,
                    Message = Resource.Failed + " " + ex.Message,
                    Success = false
                };
            }
        }

        /// <summary>
        /// Unlike the write methods this has no try/catch, so connection errors and malformed JSON
        /// raise exceptions to the caller instead of returning an envelope.
        /// </summary>
        public async Task<ApiResponse<List<SmsInfoViewModel>>> GetAllSmsInfoAsync()
        {
            var response = await _httpClient.GetAsync(apiUrl + "GetAllSmsInfoAsync");
            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<ApiResponse<List<SmsInfoViewModel>>>(await response.Content.ReadAsStringAsync());
                return result;
            }
            return new ApiResponse<List<SmsInfoViewModel>>
            {
                Data = null,
                Message = Resource.FetchData + " " + Resource.Failed,
                Success = false
            };
        }

        /// <summary>
        /// Loads the panel-name entries that supply valid SmsInfoNameID values for the create and
        /// edit forms.
        /// </summary>
        public async Task<ApiResponse<List<SmsInfoNameViewModel>>> GetSmsInfoNameListAsync()
        {
            var response = await _httpClient.GetAsync(apiUrl + "GetSmsInfoNameListAsync");
            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<ApiResponse<List<SmsInfoNameViewModel>>>(await response.Content.ReadAsStringAsync());
                return result;
            }
            return new ApiResponse<List<SmsInfoNameViewModel>>
            {
                Data = null,
                Message = Resource.FetchData + " " + Resource.Failed,
                Success = false
            };
        }

        public async Task<ApiResponse<SmsInfoViewModel>> GetThisSmsInfoByIDAsync(int smsInfoID)
        {
            // Fetches one record by putting its ID in the path; it follows the same status
            // handling as the other reads and has no exception handling.
            var response = await _httpClient.GetAsync(apiUrl + "GetThisSmsInfoByIDAsync/" + smsInfoID);
            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<ApiResponse<SmsInfoViewModel>>(await response.Content.ReadAsStringAsync());
                return result;
            }
            return new ApiResponse<SmsInfoViewModel>
            {
                Data = null,
                Message = Resource.FetchData + " " + Resource.Failed,
                Success = false
            };
        }
    }
}
