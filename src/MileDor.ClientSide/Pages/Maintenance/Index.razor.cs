/*
 * Lets a user download three server-side archives (images, logs and a database backup) as zip
 * files through the browser. Each handler sets its own busy flag and the shared IsDisabled flag,
 * and gets an HTTP response from the injected repository. On success it streams the body to the
 * JavaScript function downloadFileFromStream. On a non-success status it shows a browser alert
 * instead. The log and database handlers also record any exception message and reset their flags
 * before rethrowing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MileDor.ClientSide.Pages.Maintenance.Repository.Interfaces;
using MileDor.ClientSide.Utilities;
using Solvalix_Shared_FrontAndBack.RolesEnum;

namespace MileDor.ClientSide.Pages.Maintenance;

[CustomAuthorize(PermissionEnum.Maintenance)]
[Route("/Maintenance")]
public partial class Index
{
    /// <summary>
    /// Each busy flag belongs to one handler, while every handler sets and clears IsDisabled.
    /// </summary>
    private bool busyImg = false;
    private bool busylog = false;
    private bool busysql = false;
    private bool IsDisabled = false;
    /// <summary>
    /// Set only by the log and database handlers when they catch an exception, and never cleared
    /// here.
    /// </summary>
    private string error;

    [Inject] private IJSRuntime JSRuntime { get; set; }

    [Inject] private IMaintenanceRepository IMaintenanceRepository { get; set; }

    private async Task OnClieckDownloadImageFolderAsZipAsync()
    {
        busyImg = true;
        IsDisabled = true;
        // The using declaration disposes the response only after the awaited JavaScript call has
        // finished reading its content.
        using var result = await IMaintenanceRepository.Get_DownloadImageFolderAsZipAsync();

        if (!result.IsSuccessStatusCode)
        {
            await JSRuntime.InvokeVoidAsync("alert", "FileNotFound");
        }
        else
        {
            string fileName = null;
            try
            {
                // ContentDisposition is null when the response has no such header, so reading
                // FileName throws and the catch below supplies the name.
                fileName = result.Content.Headers.ContentDisposition.FileName;
            }
            catch (Exception e)
            {
                // The fallback is "img-" plus the current local time plus ".zip".
                fileName = $"img-{DateTime.Now.ToPersianDateTime()}.zip";
            }
            
            System.Console.WriteLine("File name: " + fileName);

            Stream stream = result.Content.ReadAsStream();
            // The wrapper lets JavaScript read the stream. It is disposed once the awaited
            // download call returns.
            using var streamRef = new DotNetStreamReference(stream);
            await JSRuntime.InvokeVoidAsync("downloadFileFromStream", fileName, streamRef);
        }
        // The flags are reset after either branch, so the alert path also clears them.
        busyImg = false;
        IsDisabled = false;
    }

    private async Task OnClieckDownloadLogFolderAsZipAsync()
    {
        try
        {
            busylog = true;
            IsDisabled = true;
            using var result = await IMaintenanceRepository.Get_DownloadLogFolderAsZipAsync();

            if (!result.IsSuccessStatusCode)
            {
                await JSRuntime.InvokeVoidAsync("alert", "FileNotFound");
            }
            else
            {
                string fileName = null;
          
                try
                {
                    fileName = result.Content.Headers.ContentDisposition.FileName;
                }
                catch (Exception e)
                {
                    fileName = $"log-{DateTime.Now.ToPersianDateTime()}.zip";
                }

                Stream stream = result.Content.ReadAsStream();
                using var streamRef = new DotNetStreamReference(stream);
                await JSRuntime.InvokeVoidAsync("downloadFileFromStream", fileName, streamRef);
            }
            busylog = false;
            IsDisabled = false;
        }
        catch (Exception ex)
        {
            // The flags are reset before rethrowing; otherwise they would stay set after a
            // failure.
            error = ex.Message;
            busylog = false;
            IsDisabled = false;
            throw;
        }
    }

    /// <summary>
    /// Follows the same steps as the log handler but uses busysql and a "sql-" fallback name.
    /// </summary>
    private async Task Get_DownloadDataBaseBackupAsZipAsync()
    {
        try
        {
            busysql = true;
            IsDisabled = true;
            using var result = await IMaintenanceRepository.Get_DownloadSqlFolderAsZipAsync();

            if (!result.IsSuccessStatusCode)
            {
                await JSRuntime.InvokeVoidAsync("alert", "FileNotFound");
            }
            else
            {
                string fileName = null;
                try
                {
                    fileName = result.Content.Headers.ContentDisposition.FileName;
                }
                catch (Exception e)
                {
                    fileName = $"sql-{DateTime.Now.ToPersianDateTime()}.zip";
                }
          
                Stream stream = result.Content.ReadAsStream();
                using var streamRef = new DotNetStreamReference(stream);
                await JSRuntime.InvokeVoidAsync("downloadFileFromStream", fileName, streamRef);
            }
            busysql = false;
            IsDisabled = false;
        }
        catch (Exception ex)
        {
            error = ex.Message;
            busysql = false;
            IsDisabled = false;
            throw;
        }
    }


}
