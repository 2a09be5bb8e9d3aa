/*
 * Drives the login, logout and menu screens of the rendered client against the in-process stub
 * API, and checks what reaches the browser's local storage under the "token" key. A test either
 * logs in through the API first with LogInAsync, or points the runCaptcha interop at a token the
 * stub issued and goes through the login forms itself. OpenPasswordLogin and SubmitPassword chain
 * the password route: open /login, follow the password link, fill the user name and password, and
 * submit. A stored token is the sign of a logged-in browser, and its absence is the sign of a
 * refused or ended login.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace MileDor.ClientSide.Tests;

public class AuthTests : ClientTest
{
    private IRenderedComponent<App> OpenPasswordLogin()
    {
        var app = RenderApp("/login");
        // The link is looked up and clicked inside the wait, so the click is retried until the
        // login page has rendered it.
        app.WaitForAssertion(() => app.FindAll("a").First(a => a.TextContent.Contains("ورود با رمز عبور")).Click());
        // Confirms the password form's address before any caller starts filling it.
        app.WaitForAssertion(() => Assert.EndsWith("/loginUserNamePassword", Navigation.Uri));
        return app;
    }

    private static void SubmitPassword(IRenderedComponent<App> app, string password)
    {
        // Only the first field needs the wait. Once the user-name input exists, the password input
        // and the form are found directly.
        app.WaitForAssertion(() => app.Find("input[type=text]").Change("admin"));
        app.Find("input[type=password]").Change(password);
        app.Find("form").Submit();
    }

    [Fact]
    public async Task PasswordLogInSendsHomeAndAWrongPasswordShowsItsMessage()
    {
        // The token must be set up before rendering, so that the runCaptcha call made at submit
        // returns a token the stub issued.
        await UseCaptchaAsync();
        var app = OpenPasswordLogin();

        // A wrong password leaves the same form open, so the right password is then typed into it
        // without reopening the page.
        SubmitPassword(app, "wrong");
        app.WaitForAssertion(() => Assert.Contains("نام کاربری یا کلمه عبور اشتباه است", app.Markup));
        Assert.False(LocalStorage.ContainsKey("token"));

        // The same credentials that LogInAsync uses by default for admin.
        SubmitPassword(app, "Admin@1234");
        app.WaitForAssertion(() =>
        {
            Assert.EndsWith("/", Navigation.Uri);
            Assert.Contains("داشبورد", app.Find("h4").TextContent);
        });
        Assert.True(LocalStorage.ContainsKey("token"));
    }

    [Fact]
    public async Task TwoStepLogInWithTheSmsCodeAndAWrongCodeShowsItsMessage()
    {
        await UseCaptchaAsync();
        var app = RenderApp("/login");
        app.WaitForAssertion(() => app.Find("input").Change("09120000000"));
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.NotNull(app.Find("input[readonly]")));
        // The stub appends each SMS it sends as a line of logs/sms.log in its data folder. The
        // last six characters of the last line are taken as the code just sent.
        var code = File.ReadAllLines(Path.Combine(Api.DataFolder, "logs", "sms.log")).Last()[^6..];

        // The wrong code is chosen so it can never equal the real one: "000000", or "111111" when
        // the real code is "000000".
        app.Find("input:not([readonly])").Change(code == "000000" ? "111111" : "000000");
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("کد وارد شده اشتباه است", app.Markup));

        app.Find("input:not([readonly])").Change(code);
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("داشبورد", app.Find("h4").TextContent));
    }

    [Fact]
    public async Task LogOutClearsTheTokenAndTheState()
    {
        await LogInAsync();
        var app = RenderApp("/");
        app.WaitForAssertion(() => Assert.Contains("admin", app.Find(".custom-text-color").TextContent));

        // The logout button is reached by going two parents up from the element that shows the
        // user name. A change in that markup nesting breaks this lookup.
        app.Find(".custom-text-color").ParentElement!.ParentElement!.QuerySelector("button")!.Click();
        app.WaitForAssertion(() => Assert.EndsWith("/login", Navigation.Uri, StringComparison.OrdinalIgnoreCase));
        Assert.False(LocalStorage.ContainsKey("token"));

        // Navigating home without a reload checks that the rendered state was cleared too, not
        // only storage: a Login button must show and the user-name element must be gone.
        await app.InvokeAsync(() => Navigation.NavigateTo("/"));
        app.WaitForAssertion(() => Assert.Contains(app.FindAll("button"), b => b.TextContent == "Login"));
        Assert.Empty(app.FindAll(".custom-text-color"));
    }

    [Fact]
    public async Task TheAdministratorsMenuHoldsEveryLink()
    {
        await LogInAsync();
        var app = RenderApp("/");

        app.WaitForAssertion(() =>
        {
            var links = app.FindAll("a[href]").Select(a => a.GetAttribute("href")).ToList();
            // Every listed href must be among the rendered links. Extra links do not fail the
            // test.
            foreach (var href in new[] { "/", "/clientside_requestservice", "/Dashbord", "/users/ActivatedUsers", "/users/InactivatedUsers",
                "/users/Roles", "/paymentInfo", "/smsInfo", "/productgroup", "/product", "/servicerequest", "/maintenance" })
                Assert.Contains(href, links);
        });
    }

    [Fact]
    public async Task HomeIsTheDashboard()
    {
        await LogInAsync();
        var app = RenderApp("/");

        app.WaitForAssertion(() => Assert.Contains("داشبورد", app.Find("h4").TextContent));
    }

    [Fact]
    public async Task ACaptchaTokenTheStandInNeverIssuedIsRefused()
    {
        // No UseCaptchaAsync here. runCaptcha returns a token the stub never issued, so the login
        // must fail with the captcha message and store nothing.
        Ctx.JSInterop.Setup<string>("runCaptcha", _ => true).SetResult("forged-token");
        var app = OpenPasswordLogin();

        SubmitPassword(app, "Admin@1234");

        app.WaitForAssertion(() => Assert.Contains("اعتبارسنجی کپچا ناموفق بود", app.Markup));
        Assert.False(LocalStorage.ContainsKey("token"));
    }

    [Fact]
    public async Task AForgedTokenIsRefusedByHeartbeatAndCleared()
    {
        await LogInAsync();
        // The stored value is a JSON string and ends in a quote. Cutting three characters and
        // appending xx and a quote swaps the token's last two characters and keeps valid JSON,
        // e.g. "abcXYZ" becomes "abcXxx".
        LocalStorage["token"] = LocalStorage["token"][..^3] + "xx\"";

        // Asking the provider for the state makes it check the stored token. The altered token
        // must come back unauthenticated and be removed from storage.
        var state = await Ctx.Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync();

        // NotEqual(true, ...) passes both for a false flag and for a missing identity.
        Assert.NotEqual(true, state.User.Identity?.IsAuthenticated);
        Assert.False(LocalStorage.ContainsKey("token"));
    }
}
