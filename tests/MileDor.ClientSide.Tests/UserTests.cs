/*
 * Exercises the user list, role and permission pages through the rendered app. It seeds the stub's
 * Roles and Users tables directly and reads them back, taking Store.Lock around every such access
 * here. Helpers find dialog inputs by label, open selects and row menus, and submit while waiting
 * for the snackbar message, so a refused save can be followed by corrected input in the same
 * dialog. PasswordLoginAsync checks that password changes, disabling and restoring take effect
 * beyond the page.
 */
extern alias Stub;
using System.Text.Json.Nodes;
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using Store = Stub::MileDor.Api.Stub.Store;

namespace MileDor.ClientSide.Tests;

// Users, roles and permissions taking effect, through the pages and the stub's User and Role API.
public class UserTests : ClientTest
{

    /// <summary>
    /// Resolved from the stub's service provider on each access.
    /// </summary>
    private Store Store => Api.Services.GetRequiredService<Store>();

    /// <summary>
    /// Adds a role with a fresh GUID id and the permission numbers as a JSON array, which is empty
    /// when no numbers are given.
    /// </summary>
    private void SeedRole(string name, params int[] permissions)
    {
        lock (Store.Lock)
            Store.Table("Roles").Add(new JsonObject { ["Id"] = Guid.NewGuid().ToString(), ["Name"] = name, ["Permissions"] = new JsonArray(permissions.Select(p => (JsonNode)p).ToArray()) });
    }

    /// <summary>
    /// Adds a user whose password Pass@1234 later logins rely on. The deleted flag sets IsDeleted,
    /// which decides whether the user is listed as inactivated or activated.
    /// </summary>
    private void SeedUser(string userName, string phoneNumber, bool deleted, params string[] roles)
    {
        lock (Store.Lock)
            Store.Table("Users").Add(new JsonObject
            {
                ["Id"] = Guid.NewGuid().ToString(), ["UserName"] = userName, ["Password"] = "Pass@1234", ["PhoneNumber"] = phoneNumber,
                ["FirstNameAndLastName"] = "کاربر آزمایشی", ["IsDeleted"] = deleted, ["Roles"] = new JsonArray(roles.Select(r => (JsonNode)r).ToArray()),
                ["CreateDate"] = DateTime.Now, ["UpdateDate"] = DateTime.Now,
            });
    }

    /// <summary>
    /// Takes the first matching row, header rows included, without requiring a unique match, so the
    /// searched text must not appear in an earlier row.
    /// </summary>
    private static IElement Row(IRenderedComponent<App> app, string text) => app.FindAll("tr").First(r => r.TextContent.Contains(text));

    /// <summary>
    /// Matches the dialog control whose trimmed label equals the text exactly. First throws when
    /// nothing matches, which lets callers retry it inside WaitForAssertion until a dialog renders.
    /// </summary>
    private static IElement Input(IRenderedComponent<App> app, string label)
        => app.FindAll(".mud-dialog .mud-input-control").First(c => c.QuerySelector("label")?.TextContent.Trim() == label).QuerySelector("input")!;

    /// <summary>
    /// Waits until the selector matches, then clicks the first element whose trimmed text equals
    /// the given text.
    /// </summary>
    private static void Click(IRenderedComponent<App> app, string selector, string text)
        => app.WaitForElements(selector).First(e => e.TextContent.Trim() == text).Click();

    private static void Choose(IRenderedComponent<App> app, params string[] items)
    {
        // Retried until the first item is offered. The select is clicked only while no popover is
        // open, so a retry does not click it again.
        app.WaitForAssertion(() =>
        {
            if (app.FindAll(".mud-popover-open").Count == 0)
                app.Find(".mud-dialog .mud-select .mud-input-control").Click();
            Assert.Contains(app.FindAll(".mud-popover-open .mud-list-item"), e => e.TextContent.Trim() == items[0]);
        });
        // Items are clicked in the order given.
        foreach (var item in items)
            Click(app, ".mud-popover-open .mud-list-item", item);
    }

    private static void RowMenu(IRenderedComponent<App> app, string row, string item)
    {
        Row(app, row).QuerySelector(".mud-menu button")!.Click();
        Click(app, ".mud-popover-open .mud-list-item", item);
    }

    private static void Submit(IRenderedComponent<App> app, string expectedMessage)
    {
        // Checks only the snackbar text, not whether the dialog closed, so refusals and successes
        // are submitted the same way.
        app.Find(".mud-dialog button[type=submit]").Click();
        app.WaitForAssertion(() => Assert.Contains(expectedMessage, app.Find(".mud-snackbar").TextContent));
    }

    [Fact]
    public async Task AdminCreatesEditsChangesThePasswordOfAndDisablesAUser()
    {
        // Seeded before login so the create dialog's role select offers it.
        SeedRole("Operator", (int)PermissionEnum.ProductGroup);
        await LogInAsync();
        var app = RenderApp("/users/ActivatedUsers");
        app.WaitForAssertion(() => Row(app, "admin"));

        app.Find("div.mb-5 button").Click();
        Choose(app, "Operator");
        Input(app, "نام کاربری").Change("admin");
        Input(app, "ایمیل").Change("sara@example.com");
        Input(app, "تلفن همراه").Change("09121112233");
        Input(app, "رمز عبور").Change("Sara@1234");
        // The mismatched repeat is refused first. Once it is fixed, the taken name admin is
        // refused, and only then is the name changed, all in one open dialog.
        Input(app, "تکرار رمز عبور").Change("Sara@9999");
        Submit(app, "کلمه عبور خالی است یا با تکرار آن یکسان نیست");
        Input(app, "تکرار رمز عبور").Change("Sara@1234");
        Submit(app, "این نام کاربری قبلا ثبت شده است");
        Input(app, "نام کاربری").Change("sara");
        Submit(app, "کاربر با موفقیت ایجاد شد");
        app.WaitForAssertion(() => Assert.Contains("sara@example.com", Row(app, "sara").TextContent));
        lock (Store.Lock)
            Assert.Equal("Operator", (string)Store.Table("Users").Single(u => (string)u["UserName"]! == "sara")["Roles"]![0]!);

        Row(app, "sara").QuerySelector("button")!.Click();
        app.WaitForAssertion(() => Assert.Equal("sara", Input(app, "نام کاربری").GetAttribute("value")));
        Input(app, "ایمیل").Change("sara.ahmadi@example.com");
        Submit(app, "کاربر با موفقیت ویرایش شد");
        app.WaitForAssertion(() => Assert.Contains("sara.ahmadi@example.com", Row(app, "sara").TextContent));

        RowMenu(app, "sara", "تغییر رمز عبور");
        // Wrapped in a wait because the password dialog opens after the menu click.
        app.WaitForAssertion(() => Input(app, "رمز عبور فعلی").Change("wrong"));
        Input(app, "رمز عبور جدید").Change("Sara@5678");
        Input(app, "تکرار رمز عبور جدید").Change("Sara@5678");
        Submit(app, "کلمه عبور فعلی اشتباه است");
        Input(app, "رمز عبور فعلی").Change("Sara@1234");
        Submit(app, "کلمه عبور با موفقیت تغییر کرد");
        // A login through the API with the new password shows the change reached the stored user.
        Assert.True((bool)(await PasswordLoginAsync("sara", "Sara@5678"))["Success"]!);

        RowMenu(app, "sara", "غیرفعال‌سازی");
        Click(app, ".mud-dialog button", "غیرفعال‌سازی");
        app.WaitForAssertion(() => Assert.DoesNotContain(app.FindAll("tr"), r => r.TextContent.Contains("sara")));
        // A disabled user leaves the activated list and can no longer log in.
        Assert.False((bool)(await PasswordLoginAsync("sara", "Sara@5678"))["Success"]!);
    }

    [Fact]
    public async Task AdminFindsADisabledUserAndRestoresThem()
    {
        // Seeded as deleted so the user appears only on the inactivated list, where admin must not
        // appear.
        SeedUser("reza", "09123334455", deleted: true);
        await LogInAsync();
        var app = RenderApp("/users/InactivatedUsers");

        app.WaitForAssertion(() => Row(app, "reza"));
        Assert.DoesNotContain(app.FindAll("tr"), r => r.TextContent.Contains("admin"));
        // The row button with the restore label starts the restore, and the dialog button with the
        // same label confirms it.
        Click(app, "tr button", "بازیابی");
        Click(app, ".mud-dialog button", "بازیابی");
        app.WaitForAssertion(() => Assert.DoesNotContain(app.FindAll("tr"), r => r.TextContent.Contains("reza")));
        Assert.True((bool)(await PasswordLoginAsync("reza", "Pass@1234"))["Success"]!);
    }

    [Fact]
    public async Task AdminCreatesRenamesGivesPermissionsToAndDeletesRoles()
    {
        SeedRole("Temp");
        await LogInAsync();
        var app = RenderApp("/users/Roles");
        app.WaitForAssertion(() => Row(app, "Temp"));

        app.Find("div.mb-5 button").Click();
        // Created under one name and renamed to Operator below, covering both the create and edit
        // paths.
        app.WaitForAssertion(() => Input(app, "نام نقش").Change("Operatr"));
        Submit(app, "نقش با موفقیت ایجاد شد");
        app.WaitForAssertion(() => Row(app, "Operatr"));

        Row(app, "Operatr").QuerySelector("button")!.Click();
        app.WaitForAssertion(() => Assert.Equal("Operatr", Input(app, "نام نقش").GetAttribute("value")));
        Input(app, "نام نقش").Change("Operator");
        Submit(app, "نقش با موفقیت ویرایش شد");
        app.WaitForAssertion(() => Row(app, "Operator"));

        RowMenu(app, "Operator", "تعیین دسترسی‌های نقش");
        // The stored permissions are sorted before comparison, so picking order does not matter.
        Choose(app, "منوی گروه‌های محصول", "منوی محصولات");
        Click(app, ".mud-dialog button", "ذخیره");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".mud-dialog")));

        RowMenu(app, "Temp", "حذف");
        Click(app, ".mud-dialog button", "ذخیره");
        app.WaitForAssertion(() => Assert.DoesNotContain(app.FindAll("tr"), r => r.TextContent.Contains("Temp")));
        lock (Store.Lock)
        {
            // Only Admin and Operator remain, in that order.
            Assert.Equal(new[] { "Admin", "Operator" }, Store.Table("Roles").Select(r => (string)r["Name"]!));
            Assert.Equal(new[] { (int)PermissionEnum.ProductGroup, (int)PermissionEnum.Product }, Store.Table("Roles")[1]["Permissions"]!.AsArray().Select(p => (int)p!).Order());
        }
    }

    [Fact]
    public async Task ATakenRoleNameIsRefusedOnCreateAndOnRenameAndTheDialogStaysOpen()
    {
        SeedRole("Temp");
        await LogInAsync();
        var app = RenderApp("/users/Roles");
        app.WaitForAssertion(() => Row(app, "Temp"));

        app.Find("div.mb-5 button").Click();
        // Lower-case temp is refused against the seeded Temp, so the name check ignores case.
        app.WaitForAssertion(() => Input(app, "نام نقش").Change("temp"));
        Submit(app, "ناموفق بود");
        Assert.Single(app.FindAll(".mud-dialog"));
        Click(app, ".mud-dialog button", "انصراف");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".mud-dialog")));

        Row(app, "Temp").QuerySelector("button")!.Click();
        app.WaitForAssertion(() => Assert.Equal("Temp", Input(app, "نام نقش").GetAttribute("value")));
        Input(app, "نام نقش").Change("Admin");
        Submit(app, "ناموفق بود");

        Assert.Single(app.FindAll(".mud-dialog"));
        // The second cell of each body row holds the role name, and the list is unchanged after
        // the refused rename.
        Assert.Equal(new[] { "Admin", "Temp" }, app.FindAll("tbody tr").Select(r => r.QuerySelectorAll("td")[1].TextContent.Trim()));
        Click(app, ".mud-dialog button", "انصراف");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".mud-dialog")));

        // A role removed since the list was read opens empty, and saving it is refused.
        lock (Store.Lock)
            Store.Table("Roles").RemoveAll(r => (string?)r["Name"] == "Temp");
        Row(app, "Temp").QuerySelector("button")!.Click();
        app.WaitForAssertion(() => Assert.Equal("", Input(app, "نام نقش").GetAttribute("value") ?? ""));
        Submit(app, "ناموفق بود");
        Assert.Single(app.FindAll(".mud-dialog"));
    }

    [Fact]
    public async Task AUserSeesOnlyTheLinksAndPagesTheirRolesPermit()
    {
        // The role grants two permissions, and the Roles page needs neither.
        SeedRole("Operator", (int)PermissionEnum.ActivatedUsers, (int)PermissionEnum.ProductGroup);
        SeedUser("sara", "09121112233", deleted: false, "Operator");
        await LogInAsync("sara", "Pass@1234");
        var app = RenderApp("/users/Roles");

        app.WaitForAssertion(() =>
        {
            Assert.Contains("دسترسی ندارید!", app.Markup);
            // The menu must show exactly these links and groups, in this order.
            Assert.Equal(new[] { "صفحه اصلی", "درخواست‌های من", "کاربران فعال", "مدیریت گروه محصول" },
                app.FindAll("a.mud-nav-link").Select(a => a.TextContent.Trim()));
            Assert.Equal(new[] { "کاربران", "مدیریت محصولات" }, app.FindAll(".mud-nav-group > button").Select(g => g.TextContent.Trim()));
        });
    }
}
