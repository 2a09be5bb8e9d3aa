/*
 * Wraps the payment info HTTP API: each method sends one request to a path under
 * api/v1/PaymentInfo/ and returns an ApiResponse. On a success status the body is deserialized
 * with Newtonsoft.Json and returned as is. On any other status a local ApiResponse with Success
 * false, null Data and a fetch-failed message is built instead. The three reads let exceptions
 * reach the caller, while create, edit and delete catch them and put the text in Message. All
 * calls share one named HttpClient created in the constructor.
 */
using Blazored.LocalStorage;
using Newtonsoft.Json;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.DTOs;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.Repository.Interfaces;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using System.Net.Http.Headers;
using System.Text;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.Repository
{
    public class PaymentInfoRepository : IPaymentInfoRepository
    {
        private HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        /// <summary>
        /// Relative path with a trailing slash because endpoint names are appended directly, e.g.
        /// apiUrl + "GetAllPaymentInfoAsync" gives api/v1/PaymentInfo/GetAllPaymentInfoAsync; the
        /// named client must supply the base address.
        /// </summary>
        private string apiUrl = "api/v1/PaymentInfo/";

        public PaymentInfoRepository(IHttpClientFactory httpClientFactory)
        {
            // Created once and reused by every method, so whatever is configured for
            // "DefaultHttpClient" (base address, headers) applies to all requests.
            _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");
        }

        public async Task<ApiResponse<List<PaymentInfoViewModel>>> GetAllPaymentInfoAsync()
        {
            var Result_API = await _httpClient.GetAsync(apiUrl + "GetAllPaymentInfoAsync");
            if (Result_API.IsSuccessStatusCode)
            {
                // The server's own envelope is passed through, so a server-side Success false
                // still arrives here with a 2xx status; an empty body deserializes to null, and
                // malformed JSON throws to the caller.
                return JsonConvert.DeserializeObject<ApiResponse<List<PaymentInfoViewModel>>>(await Result_API.Content.ReadAsStringAsync());
            }
            // Any non-success status, e.g. 404 or 500, ends here; the status code and body are
            // dropped, so callers see only this fixed message.
            return new ApiResponse<List<PaymentInfoViewModel>>
            {
                Data = null,
                Message = Resource.FetchData + " " + Resource.Failed,
                Success = false
            };
        }
        /// <summary>
        /// Same flow as GetAllPaymentInfoAsync, but the result is the list of gateway name records.
        /// </summary>
        public async Task<ApiResponse<List<PaymentInfoNameViewModel>>> GetAllPaymentInfoNameAsync()
        {
            var Result_API = await _httpClient.GetAsync(apiUrl + "GetAllPaymentInfoNameAsync");
            if (Result_API.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<ApiResponse<List<PaymentInfoNameViewModel>>>(await Result_API.Content.ReadAsStringAsync());
            }
            return new ApiResponse<List<PaymentInfoNameViewModel>>
            {
                Data = null,
                Message = Resource.FetchData + " " + Resource.Failed,
                Success = false
            };
        }

        public async Task<ApiResponse<PaymentInfoViewModel>> GetThisPaymentInfoByIDAsync(int paymentInfoID)
        {
            // The ID becomes a path segment, e.g. 5 gives .../GetThisPaymentInfoByIDAsync/5; it is
            // sent without any range check.
            var Result_API = await _httpClient.GetAsync(apiUrl + "GetThisPaymentInfoByIDAsync/" + paymentInfoID);
            if (Result_API.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<ApiResponse<PaymentInfoViewModel>>(await Result_API.Content.ReadAsStringAsync());
            }
            return new ApiResponse<PaymentInfoViewModel>
            {
                Data = null,
                Message = Resource.FetchData + " " + Resource.Failed,
                Success = false
            };
        }

        public async Task<ApiResponse<PaymentInfoViewModel>> EditPaymentInfoAsync(PaymentInfoViewModel_EditAction paymentInfo_EditAction)
        {
            // Unlike the reads, the whole exchange sits in a try, so serialization, transport and
            // deserialization failures come back as a failed ApiResponse, not an exception.
            try
            {
                // The edit payload is serialized by Newtonsoft.Json and sent as a UTF-8 JSON body.
                var content = new StringContent(JsonConvert.SerializeObject(paymentInfo_EditAction), Encoding.UTF8, "application/json");
                // Edits go out as PUT; the response is handled the same way as in the reads.
                var Result_API = await _httpClient.PutAsync(apiUrl + "EditPaymentInfoAsync", content);
                if (Result_API.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<ApiResponse<PaymentInfoViewModel>>(await Result_API.Content.ReadAsStringAsync());
                }
                // A non-success status gives the same fetch-failed message the reads use.
                return new ApiResponse<PaymentInfoViewModel>
                {
                    Data = null,
                    Message = Resource.FetchData + " " + Resource.Failed,
                    Success = false
                };
            }
            catch (Exception Ex)
            {
                // The exception text follows the failed word, e.g. a timeout's message, so callers
                // can show why the request did not finish.
                return new ApiResponse<PaymentInfoViewModel>
                {
                    Data = null,
                    Message = Resource.Failed + " " + Ex.Message,
                    Success = false
                };
            }
        }
        /// <summary>
        /// Follows the same steps as EditPaymentInfoAsync, but sends the create payload with POST;
        /// Data holds whatever record the server returns.
        /// </summary>
        public async Task<ApiResponse<PaymentInfoViewModel>> CreatePaymentInfoAsync(PaymentInfoViewModel_CreateAction paymentInfo_CreateAction)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(paymentInfo_CreateAction), Encoding.UTF8, "application/json");
                var Result_API = await _httpClient.PostAsync(apiUrl + "CreatePaymentInfoAsync", content);
                if (Result_API.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<ApiResponse<PaymentInfoViewModel>>(await Result_API.Content.ReadAsStringAsync());
                }
                return new ApiResponse<PaymentInfoViewModel>
                {
                    Data = null,
                    Message = Resource.FetchData + " " + Resource.Failed,
                    Success = false
                };
            }
            catch (Exception Ex)
            {
                return new ApiResponse<PaymentInfoViewModel>
                {
                    Data = null,
                    Message = Resource.Failed + " " + Ex.Message,
                    Success = false
                };
            }
        }


        /// <summary>
        /// Sends DELETE with the ID in the path and no body, and handles errors the same way as
        /// create and edit.
        /// </summary>
        public async Task<ApiResponse<PaymentInfoViewModel>> DeletePaymentInfoAsync(int paymentInfoID)
        {
            try
            {
                // For an ID of 5 the path is api/v1/PaymentInfo/DeletePaymentInfoAsync/5.
                var Result_API = await _httpClient.DeleteAsync(apiUrl + "DeletePaymentInfoAsync/" + paymentInfoID);
                if (Result_API.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<ApiResponse<PaymentInfoViewModel>>(await Result_API.Content.ReadAsStringAsync());
                }
                return new ApiResponse<PaymentInfoViewModel>
                {
                    Data = null,
                    Message = Resource.FetchData + " " + Resource.Failed,
                    Success = false
                };
            }
            catch (Exception Ex)
            {
                // Network or parse failures during delete come back here as Success false with the
                // exception message.
                return new ApiResponse<PaymentInfoViewModel>
                {
                    Data = null,
                    Message = Resource.Failed + " " + Ex.Message,
                    Success = false
                };
            }
        }
    }
}
