/*
 * Declares three downloads that return the raw HttpResponseMessage, not an ApiResponse, so callers
 * read the body themselves.
 */
namespace MileDor.ClientSide.Pages.Maintenance.Repository.Interfaces
{
    public interface IMaintenanceRepository
    {
        Task<HttpResponseMessage> Get_DownloadImageFolderAsZipAsync();
        Task<HttpResponseMessage> Get_DownloadLogFolderAsZipAsync();
        Task<HttpResponseMessage> Get_DownloadSqlFolderAsZipAsync();
    }
}
