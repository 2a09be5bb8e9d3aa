/*
 * Sends product-group requests to a remote API over the named "DefaultHttpClient" client and
 * returns each reply as an ApiResponse. Each of the four methods follows the same pattern: build a
 * URL from the fixed prefix plus an action name, send a GET, POST or PUT, and deserialize the body
 * with Newtonsoft.Json when the status indicates success. On any other status they build a failure
 * response with null Data, so callers always receive an ApiResponse rather than an exception for
 * HTTP errors.
 */
using MileDor.ClientSide.Pages.ProductGroup.DTOs;
using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using Newtonsoft.Json;
using System.Text;


namespace MileDor.ClientSide.Pages.ProductGroup.Repository;

public class ProductGroupRepository : IProductGroupRepository
{
    private HttpClient _httpClient;
    /// <summary>
    /// Relative path, so requests resolve against the named client's base address; every action
    /// name is appended directly after the trailing slash.
    /// </summary>
    private string apiUrl = "api/v1/ProductGroup/";
    public ProductGroupRepository(IHttpClientFactory httpClientFactory)
    {
        _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");
    }
    public async Task<ApiResponse<List<ProductGroupViewModel>?>> GetAllProductGroupAsync(int activeIndexEnum)
    {
        // The filter value becomes a path segment, e.g. 1 gives
        // "api/v1/ProductGroup/GetAllProductGroupAsync/1".
        var response = await _httpClient.GetAsync(apiUrl + $"GetAllProductGroupAsync/" + activeIndexEnum);
        if (response.IsSuccessStatusCode)
        {
            // The server's own Success and Message are passed through as sent, so a 2xx reply can
            // still report failure.
            var result = JsonConvert.DeserializeObject<ApiResponse<List<ProductGroupViewModel>?>>(
                await response.Content.ReadAsStringAsync());
            return result;
        }
        // The HTTP status code and body are discarded here; only a generic localized message is
        // returned.
        return new ApiResponse<List<ProductGroupViewModel>?>
        {
            Data = null,
            Message = Resource.FetchData + " " + Resource.Failed,
            Success = false
        };
    }
    public async Task<ApiResponse<ProductGroupViewModel?>> GetThisProductGroupByIDAsync(Guid productGroupID)
    {
        // The Guid is appended in its default hyphenated string form.
        var response = await _httpClient.GetAsync(apiUrl + $"GetThisProductGroupByIDAsync/" + productGroupID);
        if (response.IsSuccessStatusCode)
        {
            var result = JsonConvert.DeserializeObject<ApiResponse<ProductGroupViewModel?>>(
                await response.Content.ReadAsStringAsync());
            return result;
        }
        return new ApiResponse<ProductGroupViewModel?>
        {
            Data = null,
            Message = Resource.FetchData + " " + Resource.Failed,
            Success = false
        };
    }
    public async Task<ApiResponse<ProductGroupViewModel?>> CreateProductGroupAsync(ProductGroupViewModel_CreateAction productGroupViewModel_CreateAction)
    {
        var json = JsonConvert.SerializeObject(productGroupViewModel_CreateAction);
        // The body is sent as UTF-8 JSON.
        var content = new StringContent(json, Encoding.UTF8, "application/json");
        var response = await _httpClient.PostAsync(apiUrl + $"CreateProductGroupAsync", content);
        if (response.IsSuccessStatusCode)
        {
            var result = JsonConvert.DeserializeObject<ApiResponse<ProductGroupViewModel?>>(
                await response.Content.ReadAsStringAsync());
            return result;
        }
        return new ApiResponse<ProductGroupViewModel?>
        {
            Data = null,
            Message = Resource.FetchData + " " + Resource.Failed,
            Success = false
        };
    }
    public async Task<ApiResponse<ProductGroupViewModel?>> EditProductGroupAsync(ProductGroupViewModel productGroupViewModel)
    {
        var json = JsonConvert.SerializeObject(productGroupViewModel);
        var content = new StringContent(json, Encoding.UTF8, "application/json");
        // The id travels inside the serialized model, not in the URL.
        var response = await _httpClient.PutAsync(apiUrl + $"EditProductGroupAsync", content);
        if (response.IsSuccessStatusCode)
        {
            var result = JsonConvert.DeserializeObject<ApiResponse<ProductGroupViewModel?>>(
                await response.Content.ReadAsStringAsync());
            return result;
        }
        return new ApiResponse<ProductGroupViewModel?>
        {
            Data = null,
            Message = Resource.FetchData + " " + Resource.Failed,
            Success = false
        };
    }
}
