/*
 * Checks the maintenance page's three download buttons and its failure alert against files the
 * stub keeps in its data folder. Download notes how many downloadFileFromStream calls bUnit's
 * interop has recorded, clicks a button, waits for one more call, and opens the stream from that
 * call's second argument as a zip. The tests seed a product group with an image and an SMS log
 * line first, so each zip holds one known entry.
 */
using Bunit;
using Microsoft.JSInterop;
using Microsoft.Extensions.DependencyInjection;
using MileDor.ClientSide.Pages.ProductGroup.DTOs;
using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
using System.IO.Compression;
using System.Text;

namespace MileDor.ClientSide.Tests;

public class MaintenanceTests : ClientTest
{
    // The browser's download stays pending, so the page keeps its stream open for the test to read.
    private List<ZipArchiveEntry> Download(IRenderedComponent<App> app, string button)
    {
        // Counting before the click lets one test call Download several times, each waiting only
        // for its own new call.
        var downloads = Ctx.JSInterop.Invocations["downloadFileFromStream"].Count;
        app.WaitForAssertion(() => app.FindAll("button").First(b => b.TextContent.Contains(button)).Click());
        // The page calls the browser after its last render, so this waits by time, not by render.
        Assert.True(SpinWait.SpinUntil(() => Ctx.JSInterop.Invocations["downloadFileFromStream"].Count == downloads + 1, TimeSpan.FromSeconds(15)));
        var download = Ctx.JSInterop.Invocations["downloadFileFromStream"].Last();
        // The first argument is the file name the page offers the browser.
        Assert.EndsWith(".zip", (string)download.Arguments[0]!);
        return new ZipArchive(((DotNetStreamReference)download.Arguments[1]!).Stream).Entries.ToList();
    }

    [Fact]
    public async Task EachButtonSavesAZipOfWhatTheStubHolds()
    {
        await LogInAsync();
        await Ctx.Services.GetRequiredService<IProductGroupRepository>().CreateProductGroupAsync(new ProductGroupViewModel_CreateAction
        {
            GroupTitle = "کولر گازی",
            ImageName_Base64 = "data:image/png;base64,iVBORw0KGgo=",
        });
        // Asking for the first login step makes the stub write a line to its SMS log, which the
        // log download then holds.
        await Api.CreateClient().PostAsync("/api/v1/Auth/UserLoginFirstStepAsync",
            new StringContent("{\"PhoneNumber\":\"09120000000\"}", Encoding.UTF8, "application/json"));
        // The call is planned without a result, which is what keeps each download pending.
        Ctx.JSInterop.SetupVoid("downloadFileFromStream", _ => true);
        var app = RenderApp("/Maintenance");

        var image = Assert.Single(Download(app, "دانلود فایل تصاویر"));
        // The image entry carries the product group's file name prefix.
        Assert.StartsWith("productgroup-", image.Name);
        Assert.Equal("sms.log", Assert.Single(Download(app, "دانلود فایل لاگ")).Name);
        var backup = Assert.Single(Download(app, "دانلود فایل sql"));
        // The sql backup is read as text and must contain the group title created above.
        Assert.Contains("کولر گازی", new StreamReader(backup.Open()).ReadToEnd());
    }

    [Fact]
    public async Task AFailedDownloadShowsFileNotFound()
    {
        await LogInAsync();
        // Deleting the images folder makes the image download fail. The page should then report
        // "FileNotFound" through a browser alert.
        Directory.Delete(Path.Combine(Api.DataFolder, "images"), true);
        var app = RenderApp("/Maintenance");

        app.WaitForAssertion(() => app.FindAll("button").First(b => b.TextContent.Contains("دانلود فایل تصاویر")).Click());

        // VerifyInvoke throws until alert has been called, so the wait retries until the page has
        // raised it.
        app.WaitForAssertion(() => Ctx.JSInterop.VerifyInvoke("alert").Arguments.Single()!.Equals("FileNotFound"));
    }
}
