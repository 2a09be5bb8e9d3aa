/*
 * Drives the payment gateway and SMS panel pages through the rendered app against the in-process
 * stub, then reads the stub's stored rows directly. Helpers open the create dialog, pick a name
 * from the autocomplete, fill fields by position and submit, and each one waits for the page to
 * react before the next step runs. Tests create, edit, delete or disable records. They also check
 * that a refused save leaves the dialog open and the store untouched.
 */
extern alias Stub;
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json.Nodes;

namespace MileDor.ClientSide.Tests;

// Payment gateways (/paymentInfo) and SMS panels (/smsInfo).
public class SettingsTests : ClientTest
{
    /// <summary>
    /// Returns the stub's live list for the named table. Assertions therefore see what the page's
    /// requests stored, and clearing the list removes rows the page still shows.
    /// </summary>
    private List<JsonObject> Table(string name) => Api.Services.GetRequiredService<Stub::MileDor.Api.Stub.Store>().Table(name);

    /// <summary>
    /// Single throws unless exactly one body row contains the text, so each row lookup relies on
    /// the names within a test being distinct.
    /// </summary>
    private static IElement Row(IRenderedComponent<App> app, string text) => app.FindAll("tbody tr").Single(r => r.TextContent.Contains(text));

    // The dialog's text inputs and text areas, in the order the form shows them (the name autocomplete first).
    private static IElement Field(IRenderedComponent<App> app, int index) => app.FindAll(".mud-dialog input:not([type=checkbox]), .mud-dialog textarea")[index];

    private static void OpenCreate(IRenderedComponent<App> app)
    {
        // Find takes the first button under the .mb-5 block. Waiting for exactly one dialog form
        // keeps the field lookups from running before the dialog renders.
        app.Find(".mb-5 button").Click();
        app.WaitForAssertion(() => Assert.Single(app.FindAll(".mud-dialog form")));
    }

    // The name autocomplete is the dialog's first field.
    private static void PickName(IRenderedComponent<App> app, string text) => PickOffered(app, () => Field(app, 0), text);

    private static void Save(IRenderedComponent<App> app, string message)
    {
        // Submits the form rather than clicking a button, then waits for the message anywhere in
        // the markup, so the same helper serves success and refusal messages.
        app.Find(".mud-dialog form").Submit();
        app.WaitForAssertion(() => Assert.Contains(message, app.Markup));
    }

    private void CreatePayment(IRenderedComponent<App> app, string name, string merchant)
    {
        // Fills the second checkbox, then field 1 with the callback URL, field 2 with the
        // description and field 3 with the merchant code, which the edit step later reads back.
        OpenCreate(app);
        PickName(app, name);
        app.FindAll(".mud-dialog .mud-checkbox input")[1].Change(true);
        Field(app, 1).Change("https://shop.example/callback");
        Field(app, 2).Change("پرداخت سفارش");
        Field(app, 3).Change(merchant);
        Save(app, "درگاه پرداخت با موفقیت ایجاد شد");
        // Waiting for the dialog to close lets the next call open a fresh create dialog instead of
        // finding the old one.
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".mud-dialog")));
    }

    private void CreatePanel(IRenderedComponent<App> app, string name, string apiKey)
    {
        // Fills fields 1 to 3 and the API key at field 7, leaving fields 4 to 6 empty. Field 4 is
        // the sender number that the edit test sets.
        OpenCreate(app);
        PickName(app, name);
        Field(app, 1).Change("https://api.example.ir");
        Field(app, 2).Change("reg-100");
        Field(app, 3).Change("auth-200");
        Field(app, 7).Change(apiKey);
        Save(app, "پنل پیامک با موفقیت ایجاد شد");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".mud-dialog")));
    }

    [Fact]
    public async Task AdminCreatesTwoGatewaysEditsOneAndDeletesOne()
    {
        await LogInAsync();
        var app = RenderApp("/paymentInfo");
        app.WaitForAssertion(() => Assert.Contains("مدیریت درگاه‌های پرداخت", app.Markup));

        // The name is typed as a fragment and picked from the offered list, and later steps find
        // the row by the full name shown.
        CreatePayment(app, "زرین", "ZP-1");
        CreatePayment(app, "ملت", "MT-2");
        app.WaitForAssertion(() => Assert.Equal(2, app.FindAll("tbody tr").Count));

        Row(app, "زرین‌پال").QuerySelector("button")!.Click();
        // Waiting for the loaded merchant code in field 3 ensures the edit form is filled before
        // any field is changed.
        app.WaitForAssertion(() => Assert.Equal("ZP-1", Field(app, 3).GetAttribute("value")));
        PickName(app, "سامان");
        Field(app, 2).Change("توضیح تازه");
        Save(app, "درگاه پرداخت با موفقیت ویرایش شد");
        app.WaitForAssertion(() => Assert.Equal("1", Row(app, "سامان کیش").QuerySelector("td")!.TextContent.Trim()));

        // The row's second button asks for deletion, and the filled button in the confirmation
        // dialog confirms it.
        Row(app, "به‌پرداخت ملت").QuerySelectorAll("button")[1].Click();
        app.WaitForElement(".mud-dialog .mud-button-filled").Click();
        app.WaitForAssertion(() => Assert.Contains("درگاه پرداخت با موفقیت حذف شد", app.Markup));

        app.WaitForAssertion(() => Assert.Contains("سامان کیش", Assert.Single(app.FindAll("tbody tr")).TextContent));
        var kept = Assert.Single(Table("PaymentInfos"));
        // ID 3 is the stored name id for the gateway picked while editing. A later UpdateDate
        // shows the edit was stamped after creation.
        Assert.Equal(3, kept["PaymentInfoNameID"]!.GetValue<int>());
        Assert.Equal("توضیح تازه", kept["Description"]!.GetValue<string>());
        Assert.True(kept["UpdateDate"]!.GetValue<DateTime>() > kept["CreateDate"]!.GetValue<DateTime>());
    }

    [Fact]
    public async Task AdminCreatesTwoSmsPanelsEditsOneAndDisablesOne()
    {
        await LogInAsync();
        var app = RenderApp("/smsInfo");
        app.WaitForAssertion(() => Assert.Contains("مدیریت پنل‌های پیامک", app.Markup));

        CreatePanel(app, "کاوه", "KEY-1");
        CreatePanel(app, "ملی", "KEY-2");
        app.WaitForAssertion(() => Assert.Equal(2, app.FindAll("tbody tr").Count));

        Row(app, "کاوه‌نگار").QuerySelector("button")!.Click();
        app.WaitForAssertion(() => Assert.Equal("KEY-1", Field(app, 7).GetAttribute("value")));
        // The dialog's first checkbox sets IsDisable, which the row's fifth cell then reports.
        app.Find(".mud-dialog .mud-checkbox input").Change(true);
        Field(app, 4).Change("+98100020003");
        Save(app, "پنل پیامک با موفقیت ویرایش شد");
        app.WaitForAssertion(() => Assert.Contains("غیرفعال", Row(app, "کاوه‌نگار").QuerySelectorAll("td")[4].TextContent));

        // Panels are removed through the row's menu: its first item, then the filled confirm
        // button.
        Row(app, "ملی پیامک").QuerySelector(".mud-menu button")!.Click();
        app.WaitForElement(".mud-popover-open .mud-list-item").Click();
        app.WaitForElement(".mud-dialog .mud-button-filled").Click();
        app.WaitForAssertion(() => Assert.Contains("پنل پیامک با موفقیت حذف شد", app.Markup));

        app.WaitForAssertion(() => Assert.Contains("کاوه‌نگار", Assert.Single(app.FindAll("tbody tr")).TextContent));
        var kept = Assert.Single(Table("SmsInfos"));
        Assert.Equal("+98100020003", kept["SenderNumber"]!.GetValue<string>());
        Assert.True(kept["IsDisable"]!.GetValue<bool>());
    }

    [Fact]
    public async Task SavingWithoutARequiredFieldShowsTheMessageAndSendsNothing()
    {
        await LogInAsync();
        var app = RenderApp("/smsInfo");
        app.WaitForAssertion(() => Assert.Contains("مدیریت پنل‌های پیامک", app.Markup));
        OpenCreate(app);
        PickName(app, "قاصدک");
        Field(app, 1).Change("https://api.ghasedak.me");
        Field(app, 2).Change("reg-100");
        Field(app, 3).Change("auth-200");

        // The API key at field 7 is left empty. The validation summary must show, the dialog stays
        // open, and no row reaches the store.
        app.Find(".mud-dialog form").Submit();

        app.WaitForAssertion(() => Assert.Contains("لطفا کلید خصوصی API را وارد کنید", app.Find(".validation-errors").TextContent));
        Assert.Single(app.FindAll(".mud-dialog"));
        Assert.Empty(Table("SmsInfos"));
    }

    [Fact]
    public async Task AGatewayWithNoNamePickedIsRefused()
    {
        await LogInAsync();
        var app = RenderApp("/paymentInfo");
        app.WaitForAssertion(() => Assert.Contains("مدیریت درگاه‌های پرداخت", app.Markup));
        // No name is picked, so field 0 stays empty while the others are filled.
        OpenCreate(app);
        Field(app, 1).Change("https://shop.example/callback");
        Field(app, 2).Change("پرداخت سفارش");
        Field(app, 3).Change("ZP-1");

        Save(app, "نام درگاه پرداخت را از فهرست انتخاب کنید");

        Assert.Single(app.FindAll(".mud-dialog"));
        Assert.Empty(Table("PaymentInfos"));
    }

    [Fact]
    public async Task DeletingAGatewayThatIsAlreadyGoneSaysSo()
    {
        await LogInAsync();
        var app = RenderApp("/paymentInfo");
        app.WaitForAssertion(() => Assert.Contains("مدیریت درگاه‌های پرداخت", app.Markup));
        CreatePayment(app, "زرین", "ZP-1");
        app.WaitForAssertion(() => Row(app, "زرین‌پال"));
        Row(app, "زرین‌پال").QuerySelectorAll("button")[1].Click();
        app.WaitForElement(".mud-dialog .mud-button-filled");

        // Clearing the stub's table after the confirmation opens makes the confirmed delete find
        // nothing, so the not-found message shows and the dialog stays open.
        Table("PaymentInfos").Clear();
        app.Find(".mud-dialog .mud-button-filled").Click();

        app.WaitForAssertion(() => Assert.Contains("درگاه پرداخت یافت نشد", app.Markup));
        Assert.Single(app.FindAll(".mud-dialog"));
    }
}
