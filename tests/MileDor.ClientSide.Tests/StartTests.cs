/*
 * Checks that an anonymous visit to the root address ends on the login page, which shows the phone
 * number field.
 */
using Bunit;

namespace MileDor.ClientSide.Tests;

public class StartTests : ClientTest
{
    [Fact]
    public void AnonymousVisitorIsSentToTheTwoStepLogin()
    {
        var app = RenderApp("/");

        app.WaitForAssertion(() =>
        {
            Assert.EndsWith("/login", Navigation.Uri);
            Assert.Contains("تلفن همراه", app.Markup);
        });
    }
}
