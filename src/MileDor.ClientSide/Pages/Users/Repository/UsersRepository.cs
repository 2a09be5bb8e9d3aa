/*
 * Wraps a versioned user HTTP API for the client. Each method builds a route by appending an
 * action name, and sometimes an id, to one shared relative prefix. It sends the request through a
 * single named client made in the constructor and reads the JSON body into an ApiResponse envelope
 * with Newtonsoft.Json. On a non-success status code every method returns null instead of
 * throwing, so callers must check for null before reading the envelope. The methods share only the
 * client and the prefix, so they can be called in any order.
 */
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using MileDor.ClientSide.Pages.Users.Repository.DTOs;
using MileDor.ClientSide.Pages.Users.Repository.Interfaces;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace MileDor.ClientSide.Pages.Users.Repository
{
    public class UsersRepository:IUsersRepository
    {
        private HttpClient _httpClient;
        /// <summary>
        /// The prefix is relative, so it is resolved against the named client's base address. Each
        /// route is this prefix plus an action name, for example "api/v1/user/GetAllRolesAsync".
        /// </summary>
        private string apiUrl = "api/v1/user/";
        public UsersRepository(IHttpClientFactory httpClientFactory)
        {
            // The name must match a client registered with the factory. The one instance created
            // here serves every call this repository makes.
            _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");
        }
        public async Task<ApiResponse<List<DTOs.User_ViewModel>>> GetListInactivatedUsersAsync()
        {
            var response = await _httpClient.GetAsync(apiUrl + "GetListInActivatedUsersAsync");
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<ApiResponse<List<DTOs.User_ViewModel>>>(await response.Content.ReadAsStringAsync());
            else
                return null;
        }
        public async Task<ApiResponse<List<DTOs.User_ViewModel>>> GetListActivatedUsersAsync()
        {
            var response = await _httpClient.GetAsync(apiUrl + "GetListActivatedUsersAsync");
            if (response.IsSuccessStatusCode)
            {
                try
                {
                    return JsonConvert.DeserializeObject<ApiResponse<List<DTOs.User_ViewModel>>>(await response.Content.ReadAsStringAsync());
                }
                catch (Exception e)
                {
                    // The error is written to the console, and the bare throw rethrows it with its
                    // original stack trace. The caller therefore still gets the failure rather
                    // than a null.
                    Console.WriteLine(e);
                    throw;
                }

            }
            else
                return null;
        }
        public async Task<ApiResponse<bool>> SoftDeleteUserByIdAsync(string id)
        {
            // The id is appended as-is with no escaping. An id of "42" gives
            // "api/v1/user/SoftDeleteUserByIdAsync/42", sent as an HTTP DELETE.
            var response = await _httpClient.DeleteAsync(apiUrl + "SoftDeleteUserByIdAsync/" + id);
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<ApiResponse<bool>>(await response.Content.ReadAsStringAsync());
            else
                return null;
        }
        public async Task<ApiResponse<bool>> RestoreDeletedUserByIdAsync(string id)
        {
            // The PUT is sent with null content, so the id in the path is the only input.
            var response = await _httpClient.PutAsync(apiUrl + "RestoreDeletedUserByIdAsync/" + id, null);
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<ApiResponse<bool>>(await response.Content.ReadAsStringAsync());
            else
                return null;
        }
        public async Task<ApiResponse<string>> CreateUserAsync(Repository.DTOs.CreateUserViewModel user)
        {
            var jsonRequest = JsonConvert.SerializeObject(user);
            // The create payload is sent as UTF-8 with a JSON content type. On success the
            // server's envelope carries a string result.
            var stringContent = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(apiUrl + "CreateUserAsync", stringContent);
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<ApiResponse<string>>(await response.Content.ReadAsStringAsync());
            else
                return null;
        }
        public async Task<ApiResponse<List<Roles.DTOs.RoleViewModel>>> GetAllRolesAsync()
        {
            var response = await _httpClient.GetAsync(apiUrl + "GetAllRolesAsync");
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<ApiResponse<List<Roles.DTOs.RoleViewModel>>>(await response.Content.ReadAsStringAsync());
            else
                return null;

        }

        public async Task<ApiResponse<List<string>>> GetAllSelectedRolesAsync(string id)
        {
            // The id selects the user, and the reply lists that user's selected roles as plain
            // strings.
            var response = await _httpClient.GetAsync(apiUrl + "GetAllSelectedRolesAsync/" + id);
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<ApiResponse<List<string>>>(await response.Content.ReadAsStringAsync());
            else
                return null;
        }

        public async Task<ApiResponse<UserViewModel>> GetThisUserByIDAsync(string id)
        {
            // Unlike the other methods, this one also wraps the request itself. Connection
            // failures as well as parse errors are logged, though only their message, and then
            // rethrown.
            try
            {
                var response = await _httpClient.GetAsync(apiUrl + "GetThisUserByIDAsync/" + id);
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<ApiResponse<UserViewModel>>(await response.Content.ReadAsStringAsync());
                else
                    return null;

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }
        public async Task<ApiResponse<string>> EditUserAsync(UserViewModel userViewModel)
        {
            var jsonRequest = JsonConvert.SerializeObject(userViewModel);
            var stringContent = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
            // Edits go out as a PUT with the whole view model serialized into the body, not as an
            // id in the path.
            var response = await _httpClient.PutAsync(apiUrl + "EditUserAsync", stringContent);
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<ApiResponse<string>>(await response.Content.ReadAsStringAsync());
            else
                return null;
        }
        public async Task<ApiResponse<bool>> ChangePasswordByCurrentPassWordAsync(ChangePasswordByCurentPasswordViewModel CurentPasswordViewModel)
        {

            var jsonRequest = JsonConvert.SerializeObject(CurentPasswordViewModel);
            var stringContent = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
            // The password change is a POST carrying the entire view model as JSON, and the reply
            // is a bool envelope.
            var response = await _httpClient.PostAsync(apiUrl + "ChangePassWordByCurrentPasswordAsync", stringContent);
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<ApiResponse<bool>>(await response.Content.ReadAsStringAsync());
            else
                return null;
        }

    }
}
