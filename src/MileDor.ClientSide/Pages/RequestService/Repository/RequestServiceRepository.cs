/*
 * Wraps the request-service API: each public method builds a path under apiUrl, sends a GET, POST
 * or PUT through the HttpClient created in the constructor, and turns the reply into an
 * ApiResponse. On a 2xx status the body is deserialized with Newtonsoft.Json as-is, so the
 * server's Success and Message pass straight through. On any other status the body is dropped and
 * a local failure with null Data is returned. Writes send their DTO as a UTF-8 JSON body; reads
 * put an ID or string in the last path segment. Calls share only the client and base path, and no
 * call order is enforced.
 */
#nullable disable
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities.CommonDTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;

namespace MileDor.ClientSide.Pages.RequestService.Repository
{
    public class RequestServiceRepository : IRequestServiceRepository
    {
        /// <summary>
        /// Created once per repository instance and reused by every method; nothing reassigns it
        /// after the constructor.
        /// </summary>
        private HttpClient? _httpClient;
        /// <summary>
        /// Base path prefixed to every endpoint. The trailing slash matters because method names
        /// are appended directly, so GetCapitals_Step3Async becomes
        /// api/v1/RequestService/GetCapitals_Step3Async. The path is relative, so it resolves
        /// against the named client's BaseAddress, and HttpClient throws if that client has none.
        /// </summary>
        private string apiUrl = "api/v1/RequestService/";

        /// <summary>
        /// The client comes from the factory under the name DefaultHttpClient, so its base address,
        /// headers and handlers are whatever is registered for that name. A name with no
        /// registration would yield a client with no base address.
        /// </summary>
        public RequestServiceRepository(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");
        }

        /// <summary>
        /// Fetches every request service with no filter. Data is null on a non-2xx status, or when
        /// the server itself sends null.
        /// </summary>
        public async Task<ApiResponse<List<RequestServiceViewModel>>> GetAllRequestServiceAsync()
        {
            // Network failures and timeouts are not caught here, so they reach the caller as
            // exceptions instead of as a failed ApiResponse.
            var response = await _httpClient.GetAsync($"{apiUrl}GetAllRequestServiceAsync");

            // Only a 2xx status counts as success. A 4xx or 5xx reply, including any error details
            // in its body, becomes the generic failure below.
            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                // A 2xx body that is not valid JSON makes DeserializeObject throw rather than fall
                // through to the failure branch. Properties absent from the JSON keep their
                // default values.
                return JsonConvert.DeserializeObject<ApiResponse<List<RequestServiceViewModel>>>(responseString);
            }

            // The status code and body are not passed on. Callers see only Success false, null
            // Data and a message that joins the two resource strings with a space. Every method
            // below returns this same shape on failure.
            return new ApiResponse<List<RequestServiceViewModel>>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Looks up one request service by its ID. The ID is sent as the last path segment in
        /// Guid's default hyphenated 8-4-4-4-12 form, so the path ends in
        /// GetThisRequestServiceByIDAsync/ followed by 36 characters.
        /// </summary>
        public async Task<ApiResponse<RequestServiceViewModel>> GetThisRequestServiceByIDAsync(Guid requestServiceID)
        {
            var response = await _httpClient.GetAsync($"{apiUrl}GetThisRequestServiceByIDAsync/" + requestServiceID.ToString());

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<RequestServiceViewModel>>(responseString);
            }

            return new ApiResponse<RequestServiceViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Sends one create action for a request-service detail. The reply is parsed as a list of
        /// detail models, not as the single item sent.
        /// </summary>
        public async Task<ApiResponse<List<RequestService_DetailViewModel>>> AddRequestServiceDetail_Step8Async(RequestService_DetailViewModel_CreateAction requestService_DetailViewModel_CreateAction)
        {
            // The whole DTO is serialized with Newtonsoft defaults and sent as application/json in
            // UTF-8. Property names go out exactly as declared, so renaming a DTO property changes
            // the JSON the endpoint receives.
            var content = new StringContent(JsonConvert.SerializeObject(requestService_DetailViewModel_CreateAction), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync($"{apiUrl}AddRequestServiceDetail_Step8Async", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<List<RequestService_DetailViewModel>>>(responseString);
            }

            return new ApiResponse<List<RequestService_DetailViewModel>>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Creates a customer address from its create action with a POST and returns the address
        /// model found in the reply's Data.
        /// </summary>
        public async Task<ApiResponse<CustomerAddressViewModel>> CreateCustomerAddress_Step5Async(CustomerAddressViewModel_CreateAction customerAddressViewModel_CreateAction)
        {
            var content = new StringContent(JsonConvert.SerializeObject(customerAddressViewModel_CreateAction), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync($"{apiUrl}CreateCustomerAddress_Step5Async", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<CustomerAddressViewModel>>(responseString);
            }

            return new ApiResponse<CustomerAddressViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Creates a customer with a POST. Like the other writes, a non-2xx reply reports the same
        /// FetchData/Failed message as the reads.
        /// </summary>
        public async Task<ApiResponse<CustomerViewModel>> CreateCustomer_Step2Async(CustomerViewModel_CreateAction customerViewModel_CreateAction)
        {
            var content = new StringContent(JsonConvert.SerializeObject(customerViewModel_CreateAction), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync($"{apiUrl}CreateCustomer_Step2Async", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<CustomerViewModel>>(responseString);
            }

            return new ApiResponse<CustomerViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Creates the request service from its create action with a POST. The returned model is
        /// whatever the server sends back in Data.
        /// </summary>
        public async Task<ApiResponse<RequestServiceViewModel>> CreateRequestService_Step7Async(RequestServiceViewModel_CreateAction requestServiceViewModel_CreateAction)
        {
            var content = new StringContent(JsonConvert.SerializeObject(requestServiceViewModel_CreateAction), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync($"{apiUrl}CreateRequestService_Step7Async", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<RequestServiceViewModel>>(responseString);
            }

            return new ApiResponse<RequestServiceViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Edits a customer address. Unlike the create call it uses PUT, with the edit action as
        /// the JSON body and nothing added to the path.
        /// </summary>
        public async Task<ApiResponse<CustomerAddressViewModel>> EditCustomerAddress_Step5_1Async(CustomerAddressViewModel_EditAction customerAddressViewModel_EditAction)
        {
            var content = new StringContent(JsonConvert.SerializeObject(customerAddressViewModel_EditAction), Encoding.UTF8, "application/json");

            var response = await _httpClient.PutAsync($"{apiUrl}EditCustomerAddress_Step5_1Async", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<CustomerAddressViewModel>>(responseString);
            }

            return new ApiResponse<CustomerAddressViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Updates a customer with a PUT, using the edit action as the body. The reply is parsed
        /// into the same CustomerViewModel envelope as the create call.
        /// </summary>
        public async Task<ApiResponse<CustomerViewModel>> EditCustomer_Step2_1Async(CustomerViewModel_EditAction customerViewModel_EditAction)
        {
            var content = new StringContent(JsonConvert.SerializeObject(customerViewModel_EditAction), Encoding.UTF8, "application/json");

            var response = await _httpClient.PutAsync($"{apiUrl}EditCustomer_Step2_1Async", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<CustomerViewModel>>(responseString);
            }

            return new ApiResponse<CustomerViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Edits request-service details with a PUT. Like the add call, it expects a list of detail
        /// models back rather than one item.
        /// </summary>
        public async Task<ApiResponse<List<RequestService_DetailViewModel>>> EditRequestServiceDetail_Step8Async(RequestService_DetailViewModel_EditAction requestService_DetailViewModel_EditAction)
        {
            var content = new StringContent(JsonConvert.SerializeObject(requestService_DetailViewModel_EditAction), Encoding.UTF8, "application/json");

            var response = await _httpClient.PutAsync($"{apiUrl}EditRequestServiceDetail_Step8Async", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<List<RequestService_DetailViewModel>>>(responseString);
            }

            return new ApiResponse<List<RequestService_DetailViewModel>>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Edits a request service with a PUT. It takes the same edit DTO type as
        /// EditRequestServiceAddress_Step7_2Async, so the two calls differ here only in the
        /// endpoint name.
        /// </summary>
        public async Task<ApiResponse<RequestServiceViewModel>> EditRequestService_Step7_1Async(RequestServiceViewModel_EditAction requestServiceViewModel_EditAction)
        {
            var content = new StringContent(JsonConvert.SerializeObject(requestServiceViewModel_EditAction), Encoding.UTF8, "application/json");

            var response = await _httpClient.PutAsync($"{apiUrl}EditRequestService_Step7_1Async", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<RequestServiceViewModel>>(responseString);
            }

            return new ApiResponse<RequestServiceViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Calls the finalize endpoint with a GET that carries only the ID in the path and no body,
        /// and returns the request model from the reply.
        /// </summary>
        public async Task<ApiResponse<RequestServiceViewModel>> FinilizeTheRequestByCustomer_Step10Async(Guid requestServiceID)
        {
            var response = await _httpClient.GetAsync($"{apiUrl}FinilizeTheRequestByCustomer_Step10Async/" + requestServiceID.ToString());

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<RequestServiceViewModel>>(responseString);
            }

            return new ApiResponse<RequestServiceViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Gets the address list for one customer ID, passed as the last path segment in hyphenated
        /// Guid form.
        /// </summary>
        public async Task<ApiResponse<List<CustomerAddressViewModel>>> GetAllCustomerAddressByCustomerID_Step6Async(Guid customerID)
        {
            var response = await _httpClient.GetAsync($"{apiUrl}GetAllCustomerAddressByCustomerID_Step6Async/" + customerID.ToString());

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<List<CustomerAddressViewModel>>>(responseString);
            }

            return new ApiResponse<List<CustomerAddressViewModel>>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Takes no parameters and returns a list of CapitalViewModel entries. Each entry carries
        /// an ID, a name, Center and coordinates, as deserialized from the reply.
        /// </summary>
        public async Task<ApiResponse<List<CapitalViewModel>>> GetCapitals_Step3Async()
        {
            var response = await _httpClient.GetAsync($"{apiUrl}GetCapitals_Step3Async");

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<List<CapitalViewModel>>>(responseString);
            }

            return new ApiResponse<List<CapitalViewModel>>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Gets city data for a capital by its name text rather than by CapitalID.
        /// </summary>
        public async Task<ApiResponse<Capital_CityViewModel>> GetCityByCapitalName_Step4Async(string capitalname)
        {
            // The name is appended as-is, so it has to be a single path segment: a '/' in it would
            // add a segment and a '?' would start a query string. A null name leaves the path
            // ending in a slash.
            var response = await _httpClient.GetAsync($"{apiUrl}GetCityByCapitalName_Step4Async/" + capitalname);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<Capital_CityViewModel>>(responseString);
            }

            return new ApiResponse<Capital_CityViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Takes a detail ID but returns a RequestServiceViewModel rather than a detail model.
        /// </summary>
        public async Task<ApiResponse<RequestServiceViewModel>> GetRequestServiceDetailByRequestService_DetailID_Step9Async(Guid requestService_DetailID)
        {
            var response = await _httpClient.GetAsync($"{apiUrl}GetRequestServiceDetailByRequestService_DetailID_Step9Async/" + requestService_DetailID.ToString());

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<RequestServiceViewModel>>(responseString);
            }

            return new ApiResponse<RequestServiceViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// The phone number is appended as-is, so it falls under the same single-segment rule as
        /// the capital name.
        /// </summary>
        public async Task<ApiResponse<CustomerViewModel>> GetThisCustomerByPhoneNumber_Step1Async(string phoneNumber)
        {
            var response = await _httpClient.GetAsync($"{apiUrl}GetThisCustomerByPhoneNumber_Step1Async/" + phoneNumber);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<CustomerViewModel>>(responseString);
            }

            return new ApiResponse<CustomerViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Sends a customer ID in the path. Data holds a single RequestServiceViewModel, not a
        /// list, even though the customer ID is the only key given.
        /// </summary>
        public async Task<ApiResponse<RequestServiceViewModel>> GetRequestServiceByCustomerIDThatIsNotFinalyAsync(Guid customerID)
        {
            var response = await _httpClient.GetAsync($"{apiUrl}GetRequestServiceByCustomerIDThatIsNotFinalyAsync/" + customerID.ToString());

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<RequestServiceViewModel>>(responseString);
            }

            return new ApiResponse<RequestServiceViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// Sends the same edit DTO type as EditRequestService_Step7_1Async to the address-edit
        /// endpoint with a PUT, and returns the updated request model.
        /// </summary>
        public async Task<ApiResponse<RequestServiceViewModel>> EditRequestServiceAddress_Step7_2Async(RequestServiceViewModel_EditAction requestServiceViewModel_EditAction)
        {
            var content = new StringContent(JsonConvert.SerializeObject(requestServiceViewModel_EditAction), Encoding.UTF8, "application/json");

            var response = await _httpClient.PutAsync($"{apiUrl}EditRequestServiceAddress_Step7_2Async", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<RequestServiceViewModel>>(responseString);
            }

            return new ApiResponse<RequestServiceViewModel>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }

        /// <summary>
        /// No user ID is sent from here. The date filter is the only input, and it travels in a
        /// POST body rather than in the path or query string.
        /// </summary>
        public async Task<ApiResponse<List<RequestServiceViewModel>>> GetAllRequestServiceByUserIDAsync(FilterDateViewModel filterDate)
        {
            var content = new StringContent(JsonConvert.SerializeObject(filterDate), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync($"{apiUrl}GetAllRequestServiceByUserIDAsync", content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<ApiResponse<List<RequestServiceViewModel>>>(responseString);
            }

            return new ApiResponse<List<RequestServiceViewModel>>
            {
                Data = null,
                Message = $"{Resource.FetchData} {Resource.Failed}",
                Success = false
            };
        }
    }
}
