extern alias Stub;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using MileDor.ClientSide;
using MileDor.ClientSide.Services;
using Newtonsoft.Json.Linq;
using System.Text;

namespace MileDor.ClientSide.Tests;

// The stub API in-process, on a data folder of its own.
public sealed class StubApi : WebApplicationFactory<Stub::Program>
{
    /// <summary>
    /// Every instance gets its own GUID folder, and xUnit makes one instance per test, so tests
    /// never share stub data.
    /// </summary>
    public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "miledor-tests", Guid.NewGuid().ToString("N"));

    protected override void ConfigureWebHost(IWebHostBuilder builder) => builder.UseSetting("DataFolder", DataFolder);
}

// The client as Program.cs joins it, rendered by bUnit against the stub; the browser's local storage and the
// reCAPTCHA token are answered through bUnit's JS interop.
public abstract class ClientTest : IAsyncLifetime
{
    protected readonly BunitContext Ctx = new();
    protected readonly StubApi Api = new();
    protected readonly Dictionary<string, string> LocalStorage = new();

    protected ClientTest()
    {
        BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(15); // the stub answers in-process, on a busy machine
        // Loose mode answers JS calls that were not set up with default values instead of
        // throwing. runCaptcha then gives null.
        Ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        Ctx.JSInterop.AddInvocationHandler(new LocalStorageRead(LocalStorage));
        Ctx.JSInterop.AddInvocationHandler(new LocalStorageWrite(LocalStorage));
        // AddAuthorizationCore registers only services that are not already present, so the
        // placeholder has to be removed first.
        Ctx.Services.RemoveAll<IAuthorizationService>(); // bUnit's placeholder
        Ctx.Services.AddAuthorizationCore();
        Ctx.Services.AddCustomServiceToClient();
        // Calls made through the named client pass through AuthorizationHeaderHandler and then go
        // to the in-process test server's handler instead of the network.
        Ctx.Services.AddHttpClient("DefaultHttpClient", client => client.BaseAddress = Api.Server.BaseAddress)
            .AddHttpMessageHandler<AuthorizationHeaderHandler>()
            .ConfigurePrimaryHttpMessageHandler(() => Api.Server.CreateHandler());
        Ctx.Services.AddScoped(_ => Api.CreateClient());
    }

    protected NavigationManager Navigation => Ctx.Services.GetRequiredService<NavigationManager>();

    // The token the reCAPTCHA stand-in hands the browser.
    protected async Task<string> CaptchaTokenAsync()
    {
        // The POST has no body; the action is passed only in the query string.
        var response = await Api.CreateClient().PostAsync("/recaptcha/token?action=submit", null);
        return await response.Content.ReadAsStringAsync();
    }

    protected async Task UseCaptchaAsync() => Ctx.JSInterop.Setup<string>("runCaptcha", _ => true).SetResult(await CaptchaTokenAsync());

    // Logs in through the API as the given user and stores the token where the client keeps it.
    protected async Task<JObject> PasswordLoginAsync(string userName, string password)
    {
        // userName and password go into the JSON as they are, so they must hold no quote or
        // backslash.
        var body = new StringContent($"{{\"UserName\":\"{userName}\",\"Password\":\"{password}\"}}", Encoding.UTF8, "application/json");
        var response = await Api.CreateClient().PostAsync("/api/v1/Auth/LoginWithUserNameByPasswordAsync", body);
        return JObject.Parse(await response.Content.ReadAsStringAsync());
    }

    protected async Task LogInAsync(string userName = "admin", string password = "Admin@1234")
    {
        var token = (string)(await PasswordLoginAsync(userName, password))["Data"]!;
        // The token is stored JSON-serialised, with quotes, which is how the client reads it back.
        // AuthTests relies on that closing quote.
        LocalStorage["token"] = Newtonsoft.Json.JsonConvert.SerializeObject(token);
    }

    // The whole app, as the browser shows it at this address.
    protected IRenderedComponent<App> RenderApp(string uri)
    {
        // Navigating before rendering makes the router start at this address.
        Navigation.NavigateTo(uri);
        return Ctx.Render<App>();
    }

    // Types into an autocomplete until it offers an item with the text (its search runs after a debounce), and picks it.
    protected static void PickOffered(IRenderedComponent<App> app, Func<AngleSharp.Dom.IElement> field, string text)
    {
        AngleSharp.Dom.IElement? Offered() => app.FindAll(".mud-popover-open .mud-list-item").FirstOrDefault(i => i.TextContent.Contains(text));
        // There are at most five tries of about two seconds each. On the fifth failure the filter
        // tries < 5 is false, so the timeout propagates.
        for (var tries = 1; Offered() == null; tries++)
        {
            field().Input(text);
            field().Change(text); // an autocomplete that is not Immediate takes its text on change
            try { app.WaitForAssertion(() => Assert.NotNull(Offered()), TimeSpan.FromSeconds(2)); }
            catch (Bunit.Extensions.WaitForHelpers.WaitForFailedException) when (tries < 5) { }
        }
        // Clicking on the renderer's dispatcher keeps the click in step with rendering.
        app.InvokeAsync(() => Offered()!.Click());
        // This waits for the list to close, so a later step never sees the old list.
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".mud-popover-open .mud-list-item")));
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync()
    {
        // The rendered components are disposed before the server they call.
        await Ctx.DisposeAsync();
        await Api.DisposeAsync();
    }

    private sealed class LocalStorageRead(Dictionary<string, string> storage)
        : JSRuntimeInvocationHandlerBase<string>(invocation => invocation.Identifier == "localStorage.getItem", false)
    {
        protected override Task<string> HandleAsync(JSRuntimeInvocation invocation)
            => Task.FromResult(storage.GetValueOrDefault((string)invocation.Arguments[0]!))!;
    }

    private sealed class LocalStorageWrite(Dictionary<string, string> storage)
        : JSRuntimeInvocationHandler(invocation => invocation.Identifier is "localStorage.setItem" or "localStorage.removeItem", false)
    {
        protected override Task<Microsoft.JSInterop.Infrastructure.IJSVoidResult> HandleAsync(JSRuntimeInvocation invocation)
        {
            if (invocation.Identifier == "localStorage.setItem")
                storage[(string)invocation.Arguments[0]!] = (string)invocation.Arguments[1]!;
            else
                storage.Remove((string)invocation.Arguments[0]!);
            // The void call has no value, so null serves as its result.
            return Task.FromResult<Microsoft.JSInterop.Infrastructure.IJSVoidResult>(null!);
        }
    }
}
