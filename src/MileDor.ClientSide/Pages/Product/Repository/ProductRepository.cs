/*
 * Calls the product endpoints of the web API over HTTP and wraps each reply in ApiResponse. Every
 * method builds a relative URL from apiUrl plus an action name and sends it through one HttpClient
 * taken from the named factory client. On a success status, the body is deserialized with
 * Newtonsoft.Json. A non-success status yields a failure ApiResponse with Data null instead of an
 * exception. Only CreateProductAsync also turns thrown exceptions into a failure response.
 */
using MileDor.ClientSide.Pages.Product.DTOs;
using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using Newtonsoft.Json;
using System.Text;

namespace MileDor.ClientSide.Pages.Product.Repository;

public class ProductRepository : IProductRepository
{
    /// <summary>
    /// Created once per repository instance; because apiUrl is relative, requests resolve against
    /// this client's BaseAddress.
    /// </summary>
    HttpClient _httpClient;
    /// <summary>
    /// Shared prefix; each method appends its action name, e.g. api/v1/Product/GetAllProductAsync.
    /// </summary>
    string apiUrl = "api/v1/Product/";

    #region Constructor
    public ProductRepository(IHttpClientFactory httpClientFactory)
    {
        _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");
    }
    #endregion


    #region GetAllProductAsync
    public async Task<ApiResponse<List<ProductViewModel>>>
    GetAllProductAsync()
    {
        var httpResponse = await _httpClient.GetAsync(apiUrl + "GetAllProductAsync");
        if (httpResponse.IsSuccessStatusCode)
        {
            string data = await httpResponse.Content.ReadAsStringAsync();

            // deserializing
            var apiResponse = JsonConvert
                .DeserializeObject<ApiResponse<List<ProductViewModel>>>(data);

            // Returned as the server sent it, so Success, Message and Data come from the API's
            // JSON rather than from this class.
            return apiResponse;
        }
        else
        {
            // The error body is not read, so callers see only the localized fetch-failed text,
            // whatever the status code.
            return new ApiResponse<List<ProductViewModel>>()
            {
                Data = null,
                Message = Resource.FetchData + " " + Resource.Failed,
                Success = false,

            };
        }
    }
    #endregion


    #region GetThisProductByIDAsync
    public async Task<ApiResponse<ProductViewModel>>
    GetThisProductByIDAsync(Guid productID)
    {
        // The Guid is appended in its default hyphenated form, e.g.
        // api/v1/Product/GetThisProductByIDAsync/3f2504e0-4f89-11d3-9a0c-0305e82c3301.
        var httpResponse = await _httpClient.GetAsync(
            apiUrl + "GetThisProductByIDAsync/" + productID);
        if (httpResponse.IsSuccessStatusCode)
        {
            string data = await httpResponse.Content.ReadAsStringAsync();

            // deserializing
            var apiResponse = JsonConvert
                .DeserializeObject<ApiResponse<ProductViewModel>>(data);

            return apiResponse;
        }
        else
        {
            return new ApiResponse<ProductViewModel>()
            {
                Data = null,
                Message = Resource.FetchData + " " + Resource.Failed,
                Success = false,

            };
        }
    }
    #endregion


    #region CreateProductAsync
    public async Task<ApiResponse<ProductViewModel>>
        CreateProductAsync
        (ProductViewModel_CreateAction productViewModel_CreateAction)
    {
        // Unlike the other methods, any exception from serializing, sending or deserializing is
        // caught here and returned as a failure whose message ends with the exception text.
        try
        {
            // serialization
            var jsonRequset = JsonConvert.SerializeObject(productViewModel_CreateAction);

            // The body is sent as UTF-8 JSON with the application/json media type.
            var data = new StringContent(jsonRequset, Encoding.UTF8, "application/json");

            var httpResponse = await _httpClient.PostAsync(apiUrl + "CreateProductAsync", data);

            if (httpResponse.IsSuccessStatusCode)
            {
                string responseBody = await httpResponse.Content.ReadAsStringAsync();

                // deserializing
                var apiResponse = JsonConvert
                    .DeserializeObject<ApiResponse<ProductViewModel>>(responseBody);

                return apiResponse;
            }
            else
            {
                // A rejected create reuses the same fetch-failed message as the read methods.
                return new ApiResponse<ProductViewModel>()
                {
                    Data = null,
                    Message = Resource.FetchData + " " + Resource.Failed,
                    Success = false,
                };
            }
        }
        catch (Exception ex)
        {
            return new ApiResponse<ProductViewModel>()
            {
                Data = null,
                Message = Resource.Failed + " " + ex.Message,
                Success = false,
            };
        }

    }
    #endregion


    #region EditProductAsync
    /// <summary>
    /// Sends the full ProductViewModel, ProductID included, by PUT; exceptions from serialization
    /// or the HTTP call are not caught and reach the caller.
    /// </summary>
    public async Task<ApiResponse<ProductViewModel>>
        EditProductAsync(ProductViewModel productViewModel)
    {
        // serialization
        var jsonRequset = JsonConvert.SerializeObject(productViewModel);

        var data = new StringContent(jsonRequset, Encoding.UTF8, "application/json");

        var httpResponse = 
            await _httpClient
            .PutAsync(apiUrl + "EditProductAsync", data);

        if (httpResponse.IsSuccessStatusCode)
        {
            string responseBody = await httpResponse.Content.ReadAsStringAsync();

            // deserializing
            var apiResponse = JsonConvert
                .DeserializeObject<ApiResponse<ProductViewModel>>(responseBody);

            return apiResponse;
        }
        else
        {
            return new ApiResponse<ProductViewModel>()
            {
                Data = null,
                Message = Resource.FetchData + " " + Resource.Failed,
                Success = false,

            };
        }
    }
    #endregion


}
