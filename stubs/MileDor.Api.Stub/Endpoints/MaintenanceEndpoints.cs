// Stand-in for the MileDor backend API server (not in this repository): the Maintenance downloads, each a zip
// of one of the stub's folders (uploaded images, logs, a backup of the store) with a Content-Disposition file name.
using System.IO.Compression;

namespace MileDor.Api.Stub;

public static class MaintenanceEndpoints
{
    public static void MapMaintenanceEndpoints(this RouteGroupBuilder api)
    {
        var maintenance = api.MapGroup("Maintenance");

        maintenance.MapGet("DownloadImageFolderAsZip", (Store store) => Zip(store.ImagesFolder, "images"));

        maintenance.MapGet("Get_DownloadLogFolderAsZip", (Store store) => Zip(store.LogsFolder, "logs"));

        maintenance.MapGet("Get_DownloadDataBaseBackupAsZip", (Store store) =>
        {
            var folder = Directory.CreateDirectory(Path.Combine(store.DataFolder, "backup")).FullName;
            File.WriteAllText(Path.Combine(folder, "miledor-store.json"), store.Backup());
            return Zip(folder, "database-backup");
        });
    }

    private static IResult Zip(string folder, string name)
    {
        if (!Directory.Exists(folder))
            return Results.NotFound();
        var zip = new MemoryStream();
        ZipFile.CreateFromDirectory(folder, zip);
        return Results.File(zip.ToArray(), "application/zip", $"{name}-{DateTime.Now:yyyyMMdd-HHmmss}.zip");
    }
}
