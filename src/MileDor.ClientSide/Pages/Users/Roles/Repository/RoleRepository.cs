/*
 * Wraps the server's role and permission endpoints for client pages. Each method makes one HTTP
 * call on a shared named client and deserializes the JSON body into an ApiResponse wrapper with
 * Newtonsoft. Permission selection has a v1 form that sends ID lists and a v2 form that sends full
 * permission records. Except for GetThisRoleByIDAsync, a non-success status yields null instead of
 * an exception.
 */
using Newtonsoft.Json;
using MileDor.ClientSide.Pages.Users.Roles.DTOs;
using MileDor.ClientSide.Pages.Users.Roles.Repository.Interfaces;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using MudBlazor;

namespace MileDor.ClientSide.Pages.Users.Roles.Repository
{
    public class RoleRepository : IRoleRepository
    {
        /// <summary>
        /// Created once per repository instance from the factory. Every request uses a relative
        /// path, so it resolves against the BaseAddress that the "DefaultHttpClient" registration
        /// sets.
        /// </summary>
        private HttpClient _httpClient;
        /// <summary>
        /// The trailing slash lets action names and IDs be appended by plain concatenation, e.g.
        /// apiUrl + "GetAllRole" gives "api/v1/Role/GetAllRole".
        /// </summary>
        string apiUrl = "api/v1/Role/";
        /// <summary>
        /// Used only by the two v2 permission-selection methods.
        /// </summary>
        string apiUrl_V2 = "api/v2/Role/";

        public RoleRepository(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");

        }


        public async Task<ApiResponse<List<RoleViewModel>>?> GetListRoleAsync()
        {
            // Transport failures, such as an unreachable host, still surface as exceptions from
            // GetAsync. Only HTTP error statuses are turned into null below.
            var response = await _httpClient.GetAsync(apiUrl + "GetAllRole");
            if (response.IsSuccessStatusCode)
            {
                var Result = JsonConvert.DeserializeObject<ApiResponse<List<RoleViewModel>>>(await response.Content.ReadAsStringAsync());
                return Result;
            }
            return null;
        }

        public async Task<ApiResponse<string>?> HardDeleteRoleAsync(string id)
        {
            var response = await _httpClient.DeleteAsync(apiUrl + "HardDeleteRole/" + id);
            if (response.IsSuccessStatusCode)
            {
                var Result = JsonConvert.DeserializeObject<ApiResponse<string>>(await response.Content.ReadAsStringAsync());
                return Result;
            }
            return null;
        }

        public async Task<ApiResponse<string>> AddRoleAsync(RoleViewModel role)
        {
            var request = new StringContent(JsonConvert.SerializeObject(role), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(apiUrl + "CreateRole", request);
            if (response.IsSuccessStatusCode)
            {
                var Result = JsonConvert.DeserializeObject<ApiResponse<string>>(await response.Content.ReadAsStringAsync());
                return Result;
            }
            // Callers get null here for any non-success status, and the response body is
            // discarded.
            return null;
        }

        public async Task<ApiResponse<RoleViewModel>?> GetThisRoleByIDAsync(string id)
        {
            try
            {
                // GetStringAsync throws HttpRequestException on a non-success status, so unlike
                // the sibling methods this one never returns null for an HTTP error.
                var Result = JsonConvert.DeserializeObject<ApiResponse<RoleViewModel>>(await _httpClient.GetStringAsync(apiUrl + "GetThisRoleByID/" + id));
                return Result;
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                // Rethrows with the original stack trace after logging the message to the console,
                // leaving error handling to the caller.
                throw;
            }

        }

        public async Task<ApiResponse<string>> EditRoleAsync(RoleViewModel role)
        {
            var request = new StringContent(JsonConvert.SerializeObject(role), Encoding.UTF8, "application/json");

            // The role's Id travels only inside the serialized body, since this URL carries no ID
            // segment.
            var response = await _httpClient.PutAsync(apiUrl + "EditRole", request);
            if (response.IsSuccessStatusCode)
            {
                var Result = JsonConvert.DeserializeObject<ApiResponse<string>>(await response.Content.ReadAsStringAsync());
                return Result;
            }
            return null;
        }



        public async Task<ApiResponse<List<PermissionViewModel>>?> GetAllPermissionAsync()
        {
            var response = await _httpClient.GetAsync(apiUrl + "GetAllPermission");
            if (response.IsSuccessStatusCode)
            {
                var Result = JsonConvert.DeserializeObject<ApiResponse<List<PermissionViewModel>>>(await response.Content.ReadAsStringAsync());
                return Result;
            }
            return null;
        }


        public async Task<ApiResponse<RolePermissionSelectedViewModel>?> GetAllSelectRolePermissionByRoleIDAsync(string roleID)
        {
            // Deserializes into the same shape that SelectRolePermissionAsync posts, so a page can
            // load, change and send back the ID list.
            var response = await _httpClient.GetAsync(apiUrl + "GetAllSelectRolePermissionByRoleID/" + roleID);
            if (response.IsSuccessStatusCode)
            {
                var Result = JsonConvert.DeserializeObject<ApiResponse<RolePermissionSelectedViewModel>>(await response.Content.ReadAsStringAsync());
                return Result;
            }
            return null;
        }

        public async Task<ApiResponse<List<PermissionViewModel>>?> GetAllSelectRolePermissionByRoleID_V2Async(string roleID)
        {
            // Uses the same action name as the v1 call but on the v2 route, and reads the body as
            // a flat list of permission records.
            var response = await _httpClient.GetAsync(apiUrl_V2 + "GetAllSelectRolePermissionByRoleID/" + roleID);
            if (response.IsSuccessStatusCode)
            {
                var Result = JsonConvert.DeserializeObject<ApiResponse<List<PermissionViewModel>>>(await response.Content.ReadAsStringAsync());
                return Result;
            }
            return null;
        }

        public async Task<ApiResponse<string>> SelectRolePermissionAsync(RolePermissionSelectedViewModel rolePermissionSelectedViewModel)
        {
            // The whole ID list is posted in one request together with RoleID.
            var request = new StringContent(JsonConvert.SerializeObject(rolePermissionSelectedViewModel), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(apiUrl + "SelectRolePermission", request);
            if (response.IsSuccessStatusCode)
            {
                var Result = JsonConvert.DeserializeObject<ApiResponse<string>>(await response.Content.ReadAsStringAsync());
                return Result;
            }
            return null;
        }

        public async Task<ApiResponse<string>> SelectRolePermission_V2Async(RolePermissionSelected_V2ViewModel rolePermissionSelectedViewModel)
        {
            var request = new StringContent(JsonConvert.SerializeObject(rolePermissionSelectedViewModel), Encoding.UTF8, "application/json");

            // Posts full PermissionViewModel entries, including titles and parent IDs, to the v2
            // route instead of bare IDs.
            var response = await _httpClient.PostAsync(apiUrl_V2 + "SelectRolePermission", request);
            if (response.IsSuccessStatusCode)
            {
                var Result = JsonConvert.DeserializeObject<ApiResponse<string>>(await response.Content.ReadAsStringAsync());
                return Result;
            }
            return null;
        }





    }
}
