/*
 * Walks the service-request wizard, both as a dialog on /servicerequest and as the
 * /makerequestservice page, and checks the user's own request list against the stub's tables.
 * Setup goes through the client's own repositories. GroupsAsync stores the product groups and
 * keeps their ids in fields. CustomerAsync and RequestAsync build customers, addresses and
 * requests as the user most recently logged in by LogInAsync. ToStep5 drives the wizard from the
 * mobile number through the address choice to the service lines, AddLine adds one line through the
 * line dialog, and Rows flattens each table row into space-joined cell texts for the assertions.
 */
extern alias Stub;
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MileDor.ClientSide.Pages.ProductGroup.DTOs;
using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
using System.Text.Json.Nodes;

namespace MileDor.ClientSide.Tests;

// The admin's service requests (/servicerequest and its wizard dialog), the wizard as a page (/makerequestservice),
// the user's own requests (/clientside_requestservice).
public class RequestServiceTests : ClientTest
{
    /// <summary>
    /// Sub-group ids with install prices 1500000, 2000000 and 800000. They are set only once
    /// GroupsAsync has run.
    /// </summary>
    private Guid _cooler12, _cooler18, _heater;

    private List<JsonObject> Table(string name) => Api.Services.GetRequiredService<Stub::MileDor.Api.Stub.Store>().Table(name);
    /// <summary>
    /// Resolved from the client's services. The last test relies on these calls going out as the
    /// user whose token storage holds at call time.
    /// </summary>
    private IRequestServiceRepository Requests => Ctx.Services.GetRequiredService<IRequestServiceRepository>();

    // Two main groups and three sub-groups with their install prices, through the client's own repository.
    private async Task GroupsAsync()
    {
        var groups = Ctx.Services.GetRequiredService<IProductGroupRepository>();
        // Creates one group and returns the id from the repository's response data.
        async Task<Guid> Add(string title, Guid? parent, double price)
            => (await groups.CreateProductGroupAsync(new ProductGroupViewModel_CreateAction { GroupTitle = title, ParentId = parent, ProductRequestServicePrice = price })).Data.ProductGroupID;
        var cooler = await Add("کولر گازی", null, 0);
        _cooler12 = await Add("کولر گازی ۱۲۰۰۰", cooler, 1500000);
        _cooler18 = await Add("کولر گازی ۱۸۰۰۰", cooler, 2000000);
        // The inner call creates the main group first, and its id becomes the wall heater's
        // parent.
        _heater = await Add("آبگرمکن دیواری", await Add("آبگرمکن", null, 0), 800000);
    }

    // A customer with an address in Kashan (Isfahan), through the client's repository as the logged-in user.
    private async Task<(CustomerViewModel Customer, CustomerAddressViewModel Address)> CustomerAsync(string phone, string name, string title = "خانه")
    {
        var customer = (await Requests.CreateCustomer_Step2Async(new CustomerViewModel_CreateAction { PhoneNumber = phone, FirstNameAndLastName = name })).Data;
        var address = (await Requests.CreateCustomerAddress_Step5Async(new CustomerAddressViewModel_CreateAction
        {
            CustomerID = customer.CustomerID, CapitalID = 2, CityID = 7, MainAddress_Title = title, MainAddress = "کاشان، خیابان امیرکبیر", HouseNumber = "12", Unit = "3",
        })).Data;
        return (customer, address);
    }

    /// <summary>
    /// Creates a request for the customer and address, then one detail line for each group and
    /// count pair. With no pairs, the request has no lines and it is not finalized.
    /// </summary>
    private async Task<RequestServiceViewModel> RequestAsync(CustomerViewModel customer, CustomerAddressViewModel address, params (Guid Group, int Count)[] lines)
    {
        var request = (await Requests.CreateRequestService_Step7Async(new RequestServiceViewModel_CreateAction { CustomerID = customer.CustomerID, CustomerAddressID = address.CustomerAddressID })).Data;
        foreach (var (group, count) in lines)
            await Requests.AddRequestServiceDetail_Step8Async(new RequestService_DetailViewModel_CreateAction { RequestServiceID = request.RequestServiceID, ProductGroupID = group, Count = count });
        return request;
    }

    private static IRenderedComponent<App> WaitFor(IRenderedComponent<App> app, string text)
    {
        app.WaitForAssertion(() => Assert.Contains(text, app.Markup));
        return app;
    }

    // The input (or text area) under the label the user reads.
    private static IElement Field(IRenderedComponent<App> app, string label)
        => app.FindAll(".mud-input-control").Last(c => c.QuerySelector("label")?.TextContent.Trim() == label).QuerySelector("input, textarea")!;

    /// <summary>
    /// The wait covers buttons that are not rendered yet. When several buttons match, the last one
    /// in document order is clicked.
    /// </summary>
    private static void Click(IRenderedComponent<App> app, string text)
    {
        app.WaitForAssertion(() => Assert.Contains(app.FindAll("button"), b => b.TextContent.Contains(text)));
        app.InvokeAsync(() => app.FindAll("button").Last(b => b.TextContent.Contains(text)).Click());
    }

    /// <summary>
    /// Submits the form that encloses the labelled field, on the renderer's dispatcher.
    /// </summary>
    private static void Submit(IRenderedComponent<App> app, string label) => app.InvokeAsync(() => Field(app, label).Closest("form")!.Submit());

    // The cities come from the server once the province is chosen.
    private static void Pick(IRenderedComponent<App> app, string label, string title) => PickOffered(app, () => Field(app, label), title);

    // Steps 1 to 4: the mobile number, the customer found (or created when a name is given), the address chosen
    // (or first added in Kashan when newAddress), the request.
    private static void ToStep5(IRenderedComponent<App> app, string phone, string? name = null, string address = "خانه", bool newAddress = false)
    {
        WaitFor(app, "تلفن همراه");
        Field(app, "تلفن همراه").Change(phone);
        Submit(app, "تلفن همراه");
        // A null name means the number belongs to a known customer, so the wizard simply moves on.
        // Otherwise the create form is filled and sent.
        if (name == null)
            Click(app, "مرحله بعد");
        else
        {
            WaitFor(app, "کد ملی");
            Field(app, "نام و نام خانوادگی").Change(name);
            Field(app, "کد ملی").Change("0012345678");
            Submit(app, "نام و نام خانوادگی");
        }
        if (newAddress)
        {
            WaitFor(app, "انتخاب استان");
            Pick(app, "انتخاب استان", "اصفهان");
            Pick(app, "انتخاب شهر", "کاشان");
            Field(app, "پلاک").Change("12");
            Field(app, "واحد").Change("3");
            Field(app, "عنوان آدرس").Change(address);
            Field(app, "آدرس").Change("کاشان، خیابان امیرکبیر، کوچه ۵");
            Submit(app, "پلاک");
            // The city's id reaches the form when the city list has loaded again after the pick; a form sent
            // before that is refused, as the user would see, and is sent once more.
            try { app.WaitForAssertion(() => Assert.Contains(app.FindAll(".mud-card"), c => c.TextContent.Contains(address)), TimeSpan.FromSeconds(3)); }
            catch (Bunit.Extensions.WaitForHelpers.WaitForFailedException) { Submit(app, "پلاک"); }
        }
        // Waits for an address card with the title and its choose text, then clicks the last
        // button of the last matching card.
        app.WaitForAssertion(() => Assert.Contains(app.FindAll(".mud-card"), c => c.TextContent.Contains(address) && c.TextContent.Contains("انتخاب این آدرس")));
        app.InvokeAsync(() => app.FindAll(".mud-card").Last(c => c.TextContent.Contains(address)).QuerySelectorAll("button").Last().Click());
        // The chosen title must show in the address form before the wizard moves to the request
        // step.
        app.WaitForAssertion(() => Assert.Equal(address, Field(app, "عنوان آدرس").GetAttribute("value")));
        Click(app, "مرحله بعد");
        WaitFor(app, "انتخاب خدمات نصب");
    }

    private static void AddLine(IRenderedComponent<App> app, string group, int count)
    {
        // Opens the line dialog and waits for its count field.
        Click(app, "انتخاب خدمات نصب");
        WaitFor(app, "انتخاب تعداد");
        Pick(app, "انتخاب گروه محصول برای نصب", group);
        Field(app, "انتخاب تعداد").Change(count.ToString());
        Click(app, "ذخیره");
        // The line is saved once a table row holds the group title.
        app.WaitForAssertion(() => Assert.Contains(app.FindAll("tbody tr"), r => r.TextContent.Contains(group)));
    }

    private static string[] Rows(IRenderedComponent<App> app)
        => app.FindAll("tbody tr").Select(r => string.Join(' ', r.QuerySelectorAll("td").Select(td => td.TextContent.Trim()))).ToArray();

    [Fact]
    public async Task AdminMakesARequestThroughEveryStepOfTheDialogAndItIsListedWithItsTotals()
    {
        await LogInAsync();
        await GroupsAsync();
        var app = WaitFor(RenderApp("/servicerequest"), "مدیریت درخواست‌های خدمات");
        app.WaitForAssertion(() => app.Find(".mb-5 button"));
        // The .mb-5 button opens the wizard dialog.
        await app.InvokeAsync(() => app.Find(".mb-5 button").Click());

        ToStep5(app, "09121111111", "رضا احمدی", newAddress: true);
        Assert.Contains("mud-dialog-rtl", app.Find(".mud-dialog").ClassList); // its close X sits left, clear of the step arrows
        AddLine(app, "کولر گازی ۱۲۰۰۰", 2);
        AddLine(app, "آبگرمکن دیواری", 1);
        // The last button of the cooler row switches that row into editing, with inputs inside the
        // row.
        await app.InvokeAsync(() => app.FindAll("tbody tr").Single(r => r.TextContent.Contains("کولر")).QuerySelectorAll("button").Last().Click());
        // Finds the only row holding inputs. Input 0 is its group and input 1 is its count.
        IElement Editing(int input) => app.FindAll("tbody tr").Single(r => r.QuerySelector("input") != null).QuerySelectorAll("input")[input];
        app.WaitForAssertion(() => Assert.Equal("2", Editing(1).GetAttribute("value")));
        Pick(app, "انتخاب گروه محصول برای نصب", "کولر گازی ۱۸۰۰۰");
        Editing(1).Change("3");
        // The button in the editing row's last cell saves the edit.
        await app.InvokeAsync(() => Editing(0).Closest("tr")!.QuerySelectorAll("td").Last().QuerySelector("button")!.Click());
        // The edited row reads group, count 3, unit price 2000000 and total 6000000 (3 × 2000000).
        app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains("کولر گازی ۱۸۰۰۰ 3 2000000 6000000")));
        Click(app, "مرحله بعد");
        // The summary total is 6000000 + 1 × 800000 = 6,800,000, shown with separators.
        WaitFor(app, "6,800,000");
        Click(app, "نهایی‌سازی درخواست");

        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".mud-dialog")));
        // The row cells hold the customer, the phone, 0 and the total 6800000 twice.
        Assert.Contains("رضا احمدی 09121111111 0 6800000 6800000", Assert.Single(Rows(app)));
        var request = Table("RequestServices").Single();
        Assert.True((bool)request["IsFinalyAndCheckedByCustomerThenCheckedByMainCustomer"]!);
        Assert.Equal(0, (double)request["CommissionPercent_Copy"]!);
        Assert.Equal(7, (int)Table("CustomerAddresses").Single()["CityID"]!); // Kashan, in Isfahan
        // The line's copied price is that of the group picked in the edit, 2000000, not the first
        // group's 1500000.
        Assert.Equal(2000000, (double)request["RequestService_Details"]![0]!["ProductRequestServicePrice_Copy"]!);
    }

    [Fact]
    public async Task TheWizardPageEndsOnTheSuccessDialogAndTheRequestIsInTheUsersList()
    {
        await LogInAsync();
        await GroupsAsync();
        await CustomerAsync("09122222222", "مریم کریمی");
        var app = RenderApp("/makerequestservice");

        ToStep5(app, "09122222222");
        AddLine(app, "کولر گازی ۱۲۰۰۰", 1);
        AddLine(app, "آبگرمکن دیواری", 3);
        Click(app, "مرحله بعد");
        // 1 × 1500000 + 3 × 800000 = 3,900,000.
        WaitFor(app, "3,900,000");
        Click(app, "نهایی‌سازی درخواست");

        // Finalizing on the page leads to the user's list with true in the address.
        app.WaitForAssertion(() => Assert.EndsWith("/clientside_requestservice/true", Navigation.Uri));
        await Ctx.DisposeComponentsAsync(); // the browser loads the page anew
        // Rendering afresh at that address is what shows the success dialog.
        app = RenderApp(Navigation.Uri);
        app.WaitForAssertion(() => Assert.Equal("/Gif/icons8-check.gif", app.Find(".mud-dialog img").GetAttribute("src")));
        Assert.Contains("درخواست شما با موفقیت نهایی شد", app.Find(".mud-dialog").TextContent);
        // The gif's path runs from the test output folder up into the client project's wwwroot.
        Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "../../../../../src/MileDor.ClientSide/wwwroot/Gif/icons8-check.gif")));
        await app.InvokeAsync(() => app.Find(".mud-dialog button[aria-label='Close dialog']").Click());
        // After the dialog closes, the single row starts with name, phone, the waiting state,
        // 3,900,000, the pre-order cell and 0.
        app.WaitForAssertion(() => Assert.StartsWith("مریم کریمی 09122222222 در انتظار 3,900,000 پیش‌سفارش 0 ", Assert.Single(Rows(app))));
    }

    [Fact]
    public async Task TheUserSeesOnlyHisRequestsWithTheirStateTotalAndReward()
    {
        // A user with no roles and CommissionPercent 10, added straight into the stub.
        Table("Users").Add(new JsonObject { ["Id"] = "installer-1", ["UserName"] = "installer", ["Password"] = "Pass@1234", ["IsDeleted"] = false, ["Roles"] = new JsonArray(), ["CommissionPercent"] = 10 });
        await LogInAsync();
        await GroupsAsync();
        var (admins, adminsAddress) = await CustomerAsync("09123333333", "مشتری مدیر");
        // A request made as admin, which must not show in the installer's list.
        await RequestAsync(admins, adminsAddress, (_heater, 1));
        await LogInAsync("installer", "Pass@1234");
        var (waiting, waitingAddress) = await CustomerAsync("09124444444", "علی رضایی");
        // This request is finalized but never marked done, so it stays waiting with a reward of 0.
        await Requests.FinilizeTheRequestByCustomer_Step10Async((await RequestAsync(waiting, waitingAddress, (_cooler12, 1), (_heater, 3))).RequestServiceID);
        var (done, doneAddress) = await CustomerAsync("09125555555", "سارا موسوی");
        var doneID = (await RequestAsync(done, doneAddress, (_cooler18, 2))).RequestServiceID;
        await Requests.FinilizeTheRequestByCustomer_Step10Async(doneID);
        Table("RequestServices").Single(r => (Guid)r["RequestServiceID"]! == doneID)["IsDone"] = true; // the main customer's check: no job of the client

        var app = WaitFor(RenderApp("/clientside_requestservice"), "سارا موسوی");

        var rows = Rows(app);
        // Only the installer's two requests are listed.
        Assert.Equal(2, rows.Length);
        Assert.Contains(rows, r => r.StartsWith("علی رضایی 09124444444 در انتظار 3,900,000 پیش‌سفارش 0 "));
        // 2 × 2000000 = 4,000,000 total, and 10% of it is the 400,000 reward.
        Assert.Contains(rows, r => r.StartsWith("سارا موسوی 09125555555 انجام شده 4,000,000 400,000 "));
        // Each of the installer's requests copied the user's commission of 10.
        Assert.All(Table("RequestServices").Where(r => (string?)r["UserId"] == "installer-1"), r => Assert.Equal(10, (double)r["CommissionPercent_Copy"]!));
    }

    [Fact]
    public async Task UnknownMobileNumberLeadsToTheCreateForm()
    {
        await LogInAsync();
        await CustomerAsync("09122222222", "مریم کریمی");
        var app = RenderApp("/makerequestservice");
        WaitFor(app, "تلفن همراه");

        // A number no customer holds.
        Field(app, "تلفن همراه").Change("09129999999");
        Submit(app, "تلفن همراه");

        WaitFor(app, "کد ملی");
        // The create form keeps the typed number and offers an empty, editable name field. No
        // customer is stored before the form is sent.
        Assert.Equal("09129999999", Field(app, "تلفن همراه").GetAttribute("value"));
        Assert.True(string.IsNullOrEmpty(Field(app, "نام و نام خانوادگی").GetAttribute("value")));
        Assert.Null(Field(app, "نام و نام خانوادگی").GetAttribute("readonly"));
        Assert.DoesNotContain(Table("Customers"), c => (string?)c["PhoneNumber"] == "09129999999");
    }

    [Fact]
    public async Task ALineWithoutAGroupOrACountAndARequestWithoutLinesAreRefused()
    {
        await LogInAsync();
        await GroupsAsync();
        await CustomerAsync("09122222222", "مریم کریمی");
        var app = RenderApp("/makerequestservice");
        ToStep5(app, "09122222222");

        Click(app, "انتخاب خدمات نصب");
        WaitFor(app, "انتخاب تعداد");
        // Saving an empty line shows the group error. Picking a group and leaving the count shows
        // the count error.
        Click(app, "ذخیره");
        WaitFor(app, "لطفا محصول را انتخاب کنید");
        Pick(app, "انتخاب گروه محصول برای نصب", "آبگرمکن دیواری");
        Click(app, "ذخیره");
        WaitFor(app, "تعداد باید دست کم ۱ باشد");
        // Cancelling closes the dialog without adding a line.
        await app.InvokeAsync(() => app.FindAll(".mud-dialog button").Single(b => b.TextContent.Contains("انصراف")).Click());
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".mud-dialog")));

        Click(app, "مرحله بعد");
        // Finalizing a request with no lines must show the message and stay on the page.
        Click(app, "نهایی‌سازی درخواست");
        WaitFor(app, "درخواست بدون خدمت قابل نهایی شدن نیست");
        Assert.EndsWith("/makerequestservice", Navigation.Uri);
        // The wizard did store the request, but with no details and not finalized.
        var request = Table("RequestServices").Single();
        Assert.Empty(request["RequestService_Details"]!.AsArray());
        Assert.False((bool)request["IsFinalyAndCheckedByCustomerThenCheckedByMainCustomer"]!);
    }

    [Fact]
    public async Task StepFourMovesTheCustomersUnfinishedRequestToTheChosenAddress()
    {
        await LogInAsync();
        await GroupsAsync();
        var (customer, home) = await CustomerAsync("09122222222", "مریم کریمی");
        // A second address in another city, which step 4 then picks.
        var shop = (await Requests.CreateCustomerAddress_Step5Async(new CustomerAddressViewModel_CreateAction
        {
            CustomerID = customer.CustomerID, CapitalID = 1, CityID = 4, MainAddress_Title = "مغازه", MainAddress = "شهریار، بلوار ولیعصر", HouseNumber = "40", Unit = "1",
        })).Data;
        // An unfinished request with one line at the home address.
        var request = await RequestAsync(customer, home, (_heater, 2));
        var app = RenderApp("/makerequestservice");

        ToStep5(app, "09122222222", address: "مغازه");

        // The existing line comes along: 2 × 800000 = 1600000.
        app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains("آبگرمکن دیواری 2 800000 1600000")));
        var stored = Table("RequestServices").Single();
        // Still one request with the same id, now pointing at the shop address.
        Assert.Equal(request.RequestServiceID, (Guid)stored["RequestServiceID"]!);
        Assert.Equal(shop.CustomerAddressID, (Guid)stored["CustomerAddressID"]!);
    }

    [Fact]
    public async Task EditOfARowOpensTheWizardForThatRequestsCustomer()
    {
        await LogInAsync();
        var (customer, address) = await CustomerAsync("09122222222", "مریم کریمی");
        // A request with no lines is enough for a table row.
        await RequestAsync(customer, address);
        var app = WaitFor(RenderApp("/servicerequest"), "مریم کریمی");

        // The row's first button opens the wizard with the customer's phone already filled.
        await app.InvokeAsync(() => app.Find("tbody tr button").Click());

        app.WaitForAssertion(() => Assert.Equal("09122222222", Field(app, "تلفن همراه").GetAttribute("value")));
        // Sending the number brings up the stored customer's name.
        Submit(app, "تلفن همراه");
        app.WaitForAssertion(() => Assert.Equal("مریم کریمی", Field(app, "نام و نام خانوادگی").GetAttribute("value")));
    }
}
