// Stand-in for the MileDor backend API server (not in this repository): its in-memory store.
// Each table keeps the JSON objects the client sends, with the ids and dates the server assigns.
using System.Collections.Concurrent;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Solvalix_Shared_FrontAndBack.RolesEnum;

namespace MileDor.Api.Stub;

public class Store
{
    private readonly Dictionary<string, List<JsonObject>> _tables = new();

    public Store(IConfiguration configuration, IWebHostEnvironment environment)
    {
        DataFolder = Path.Combine(environment.ContentRootPath, configuration["DataFolder"] ?? "data");
        ImagesFolder = Directory.CreateDirectory(Path.Combine(DataFolder, "images")).FullName;
        LogsFolder = Directory.CreateDirectory(Path.Combine(DataFolder, "logs")).FullName;

        var admin = configuration.GetSection("Admin");
        Table("Roles").Add(new JsonObject
        {
            ["Id"] = Guid.NewGuid().ToString(),
            ["Name"] = "Admin",
            ["Permissions"] = new JsonArray(Enum.GetValues<PermissionEnum>().Select(p => (JsonNode)(int)p).ToArray()),
        });
        Table("Users").Add(new JsonObject
        {
            ["Id"] = Guid.NewGuid().ToString(),
            ["UserName"] = admin["UserName"],
            ["Password"] = admin["Password"],
            ["PhoneNumber"] = admin["PhoneNumber"],
            ["FirstNameAndLastName"] = admin["FirstNameAndLastName"],
            ["Email"] = admin["Email"],
            ["IsDeleted"] = false,
            ["Roles"] = new JsonArray("Admin"),
            ["CreateDate"] = DateTime.Now,
            ["UpdateDate"] = DateTime.Now,
        });
    }

    public string DataFolder { get; }
    public string ImagesFolder { get; }
    public string LogsFolder { get; }

    // The one-time log-in codes sent by SMS, by mobile number.
    public ConcurrentDictionary<string, (string Code, DateTime Expires)> OneTimeCodes { get; } = new();

    // Every endpoint works on the store under this lock.
    public object Lock { get; } = new();

    public List<JsonObject> Table(string name)
    {
        if (!_tables.TryGetValue(name, out var table))
            _tables[name] = table = new List<JsonObject>();
        return table;
    }

    // An image the client sent as a data URL is written to the images folder as name.extension.
    public void SaveImage(string? dataUrl, string name)
    {
        if (dataUrl == null || !dataUrl.StartsWith("data:") || !dataUrl.Contains(";base64,"))
            return;
        var type = dataUrl[5..dataUrl.IndexOf(';')];
        var extension = type.Contains('/') ? type[(type.IndexOf('/') + 1)..] : "bin";
        File.WriteAllBytes(Path.Combine(ImagesFolder, $"{name}.{extension}"), Convert.FromBase64String(dataUrl[(dataUrl.IndexOf(',') + 1)..]));
    }

    public string Backup()
    {
        lock (Lock)
            return JsonSerializer.Serialize(_tables, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
    }
}

// The ApiResponse shape every client repository reads.
public static class Api
{
    public static IResult Ok(object? data, string message = "عملیات با موفقیت انجام شد")
        => Results.Json(new { Success = true, Message = message, Data = data });

    public static IResult Fail(string message, object? data = null)
        => Results.Json(new { Success = false, Message = message, Data = data });
}
