/*
 * Client-side access to the maintenance endpoints. Each Get method sends a GET to a path under
 * api/v1/Maintenance/ through the named "DefaultHttpClient" and returns the raw response without
 * checking its status. SaveAs passes bytes to a JavaScript saveAsFile function, so a caller can
 * store a downloaded body as a file.
 */
using System.Net.Http.Json;
using Microsoft.JSInterop;
using MileDor.ClientSide.Pages.Maintenance.Repository.Interfaces;

namespace MileDor.ClientSide.Pages.Maintenance.Repository
{
    public class MaintenanceRepository : IMaintenanceRepository
    {
        private HttpClient _httpClient;
        private readonly IJSRuntime _jsRuntime;
        /// <summary>
        /// This path is relative, so each request resolves against the named client's BaseAddress.
        /// </summary>
        private string apiUrl = "api/v1/Maintenance/";

        public MaintenanceRepository(IHttpClientFactory httpClientFactory, IJSRuntime jsRuntime)
        {
            _httpClient = httpClientFactory.CreateClient("DefaultHttpClient");
            _jsRuntime = jsRuntime;
        }

        public async Task SaveAs(string fileName, byte[] content)
        {
            // The content goes over as a Base64 string, so saveAsFile receives the file name and
            // that text.
            await _jsRuntime.InvokeVoidAsync("saveAsFile", fileName, Convert.ToBase64String(content));
        }

        public async Task<HttpResponseMessage> Get_DownloadImageFolderAsZipAsync()
        {
            return await _httpClient.GetAsync($"{apiUrl}DownloadImageFolderAsZip");
        }

        public async Task<HttpResponseMessage> Get_DownloadLogFolderAsZipAsync()
        {
            return await _httpClient.GetAsync($"{apiUrl}Get_DownloadLogFolderAsZip");
        }

        public async Task<HttpResponseMessage> Get_DownloadSqlFolderAsZipAsync()
        {
            // This method requests the database backup endpoint, despite the Sql in its name.
            return await _httpClient.GetAsync($"{apiUrl}Get_DownloadDataBaseBackupAsZip");
        }
    }
}
