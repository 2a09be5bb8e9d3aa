using Microsoft.AspNetCore.Components.Forms;

namespace MileDor.ClientSide.Utilities
{
    public static class PrepareFileUploadExtensions
    {
        // The file as a data URL: shown in <img src> and sent to the server in the *_Base64 fields.
        public static async Task<string> ReadFileAsBase64ToPreview(this IBrowserFile file)
        {
            using var stream = file.OpenReadStream(maxAllowedSize: 10 * 1024 * 1024);
            using var memory = new MemoryStream();
            await stream.CopyToAsync(memory);
            return $"data:{file.ContentType};base64,{Convert.ToBase64String(memory.ToArray())}";
        }
    }
}
