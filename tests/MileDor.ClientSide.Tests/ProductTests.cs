/*
 * Exercises the product-group tree and the product table pages through their MudBlazor dialogs,
 * seeding and reading the stub's tables directly. Table reaches the Store service inside the API
 * host. Rows can therefore be placed there before a page loads, and the rows the API saved can be
 * read back afterwards. The static helpers find dialog inputs by their visible label, open a
 * dialog by clicking and waiting for its single form, and save by submitting and then waiting for
 * the success message and for the dialog to close.
 */
extern alias Stub;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json.Nodes;

namespace MileDor.ClientSide.Tests;

// Product groups (/productgroup) and products (/product).
public class ProductTests : ClientTest
{
    /// <summary>
    /// Image bytes uploaded by Upload, whatever file name and content type a test passes with them.
    /// </summary>
    private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC");

    /// <summary>
    /// Returns the stub's own list for that table. Rows added here are what the API then serves,
    /// and rows the API writes can be read here.
    /// </summary>
    private List<JsonObject> Table(string name) => Api.Services.GetRequiredService<Stub::MileDor.Api.Stub.Store>().Table(name);

    /// <summary>
    /// Inserts a group row straight into the stub and returns its new id. A null parent makes a
    /// main group, and the two flags feed the disabled and deleted tabs.
    /// </summary>
    private Guid Group(string title, Guid? parent = null, bool disabled = false, bool deleted = false)
    {
        var id = Guid.NewGuid();
        Table("ProductGroups").Add(new JsonObject
        {
            ["ProductGroupID"] = id, ["GroupTitle"] = title, ["ParentId"] = parent, ["ProductRequestServicePrice"] = 0,
            ["IsDisabled"] = disabled, ["IsDelete"] = deleted,
        });
        return id;
    }

    // The dialog's input under the label the user reads.
    private static IElement Field(IRenderedComponent<App> app, string label)
        => app.FindAll(".mud-dialog .mud-input-control").First(c => c.QuerySelector("label")?.TextContent.Trim() == label).QuerySelector("input")!;

    /// <summary>
    /// Ticks the first dialog checkbox whose text contains the label.
    /// </summary>
    private static void Check(IRenderedComponent<App> app, string label)
        => app.FindAll(".mud-dialog .mud-checkbox").First(c => c.TextContent.Contains(label)).QuerySelector("input")!.Change(true);

    /// <summary>
    /// Index picks the InputFile in render order. On the group dialog, 0 is the main image and 1 is
    /// the icon, as the saved file names in the first test show.
    /// </summary>
    private static void Upload(IRenderedComponent<App> app, int index, string name, string type = "image/png")
        => app.FindComponents<InputFile>()[index].UploadFiles(InputFileContent.CreateFromBinary(Png, name, contentType: type));

    private static void Open(IRenderedComponent<App> app, Func<IElement> button)
    {
        // The first wait only retries until the button can be found. The click itself runs on the
        // renderer's dispatcher through InvokeAsync.
        app.WaitForAssertion(() => button());
        app.InvokeAsync(() => button().Click());
        // Exactly one dialog form must be open before the caller fills it.
        app.WaitForAssertion(() => Assert.Single(app.FindAll(".mud-dialog form")));
    }

    private static void Save(IRenderedComponent<App> app, string message)
    {
        app.Find(".mud-dialog form").Submit();
        // Both checks sit in one wait, so a save that shows the message but keeps the dialog open
        // still fails.
        app.WaitForAssertion(() => { Assert.Contains(message, app.Markup); Assert.Empty(app.FindAll(".mud-dialog")); });
    }

    // The edit (0) or create-sub-group (1) button of the tree node with this title.
    private static IElement NodeButton(IRenderedComponent<App> app, string title, int index)
        => app.FindAll(".mud-treeview-item-content").First(n => n.TextContent.Contains(":" + title)).QuerySelectorAll(".mud-tooltip-root button")[index];

    /// <summary>
    /// Collapses runs of spaces in each node caption, so nodes compare as single-spaced strings
    /// such as "سطح صفر :ابزار".
    /// </summary>
    private static string[] Tree(IRenderedComponent<App> app)
        => app.FindAll(".mud-treeview-item-content .mud-typography").Select(t => string.Join(' ', t.TextContent.Split(' ', StringSplitOptions.RemoveEmptyEntries))).ToArray();

    private static void Tab(IRenderedComponent<App> app, string title) => app.InvokeAsync(() => app.FindAll(".mud-tab").First(t => t.TextContent.Contains(title)).Click());

    /// <summary>
    /// Waits until the text appears anywhere in the markup, and returns the same app so the call
    /// can wrap RenderApp.
    /// </summary>
    private static IRenderedComponent<App> WaitFor(IRenderedComponent<App> app, string text)
    {
        app.WaitForAssertion(() => Assert.Contains(text, app.Markup));
        return app;
    }

    [Fact]
    public async Task AdminAddsAMainGroupWithImagesAndASubGroupUnderIt()
    {
        await LogInAsync();
        var app = WaitFor(RenderApp("/productgroup"), "افزودن گروه اصلی");

        Open(app, () => app.FindAll("button").First(b => b.TextContent.Contains("افزودن گروه اصلی")));
        Field(app, "عنوان").Change("لوازم خانگی");
        Field(app, "قیمت نصب محصول").Change("150000");
        Upload(app, 0, "main.png");
        Upload(app, 1, "icon.png");
        // Both previews must render as PNG data URLs before saving, proving both uploads were
        // read.
        app.WaitForAssertion(() => Assert.Equal(2, app.FindAll(".mud-dialog img[src^='data:image/png;base64,']").Count));
        Save(app, "گروه محصول با موفقیت ایجاد شد");

        // After the first save, the tree holds only the new group at level zero.
        app.WaitForAssertion(() => Assert.Equal(["سطح صفر :لوازم خانگی"], Tree(app)));
        // Button index 1 on the node opens the create-sub-group dialog with this group as its
        // parent.
        Open(app, () => NodeButton(app, "لوازم خانگی", 1));
        Field(app, "عنوان").Change("یخچال");
        Save(app, "گروه محصول با موفقیت ایجاد شد");

        app.WaitForAssertion(() => Assert.Equal(["سطح صفر :لوازم خانگی", "سطح یک :یخچال"], Tree(app)));
        var main = Table("ProductGroups").Single(g => (string?)g["GroupTitle"] == "لوازم خانگی");
        // The price typed as the text "150000" is stored as a number.
        Assert.Equal(150000, (double)main["ProductRequestServicePrice"]!);
        Assert.Equal((Guid)main["ProductGroupID"]!, (Guid)Table("ProductGroups").Single(g => (string?)g["GroupTitle"] == "یخچال")["ParentId"]!);
        // The stub keeps group images in images/ as productgroup-{id}.png, with -icon added for
        // the icon.
        Assert.True(File.Exists(Path.Combine(Api.DataFolder, "images", $"productgroup-{(Guid)main["ProductGroupID"]!}.png")));
        Assert.True(File.Exists(Path.Combine(Api.DataFolder, "images", $"productgroup-{(Guid)main["ProductGroupID"]!}-icon.png")));
    }

    [Fact]
    public async Task AdminEditsAGroupAndEachTabListsItsOwnGroups()
    {
        await LogInAsync();
        var tools = Group("ابزار");
        Group("دریل", tools);
        var home = Group("لوازم خانگی");
        Group("بایگانی", home, deleted: true);
        Group("فریزر", home, disabled: true);
        var app = WaitFor(RenderApp("/productgroup"), ":لوازم خانگی");
        // The deleted sub-group is left out of the main tab, while the disabled sub-group still
        // shows there under its parent.
        Assert.Equal(["سطح صفر :ابزار", "سطح یک :دریل", "سطح صفر :لوازم خانگی", "سطح یک :فریزر"], Tree(app));

        Open(app, () => NodeButton(app, "ابزار", 0));
        // The edit dialog loads the current title asynchronously, so the test waits for it before
        // replacing it.
        app.WaitForAssertion(() => Assert.Equal("ابزار", Field(app, "عنوان").GetAttribute("value")));
        Field(app, "عنوان").Change("ابزار برقی");
        Check(app, "غیرفعال");
        Save(app, "گروه محصول با موفقیت ویرایش شد");
        app.WaitForAssertion(() => Assert.Equal(["سطح صفر :ابزار برقی", "سطح یک :دریل", "سطح صفر :لوازم خانگی", "سطح یک :فریزر"], Tree(app)));

        // The disabled tab lists the newly disabled main group and the disabled sub-group, both at
        // level zero. The deleted tab shows the deleted group's title alone, without a level
        // prefix.
        Tab(app, "گروه‌های غیرفعال");
        app.WaitForAssertion(() => Assert.Equal(["سطح صفر :ابزار برقی", "سطح صفر :فریزر"], Tree(app)));
        Tab(app, "گروه‌های حذف شده");
        app.WaitForAssertion(() => Assert.Equal(["بایگانی"], Tree(app)));
        // Exactly one row is both disabled and without a parent, and it is the group that was
        // edited.
        Assert.Equal(tools, (Guid)Table("ProductGroups").Single(g => (bool)g["IsDisabled"]! && g["ParentId"] == null)["ProductGroupID"]!);
    }

    [Fact]
    public async Task GroupWithAnEmptyTitleOrAnImageOfAnotherTypeIsRefusedInTheDialog()
    {
        await LogInAsync();
        var app = WaitFor(RenderApp("/productgroup"), "افزودن گروه اصلی");
        Open(app, () => app.FindAll("button").First(b => b.TextContent.Contains("افزودن گروه اصلی")));

        // A text file offered to the main image input must be rejected with an alert and no
        // preview. The empty title then fails validation on submit.
        Upload(app, 0, "note.txt", "text/plain");
        app.Find(".mud-dialog form").Submit();

        app.WaitForAssertion(() => Assert.Contains("لطفا عنوان گروه را وارد کنید", app.Find(".validation-errors").TextContent));
        Assert.Contains("فرمت فایل صحیح نیست", app.Find(".mud-dialog .mud-alert").TextContent);
        Assert.Empty(app.FindAll(".mud-dialog img"));
        // Nothing reached the stub.
        Assert.Empty(Table("ProductGroups"));
    }

    [Fact]
    public async Task AdminCreatesAProductUnderAGroupAndItsSubGroup()
    {
        await LogInAsync();
        var group = Group("لوازم خانگی");
        var sub = Group("یخچال", group);
        Group("ابزار");
        var app = WaitFor(RenderApp("/product"), "مدیریت محصولات");

        // The add-product button is the one inside the .mb-5 block.
        Open(app, () => app.Find(".mb-5 button"));
        Pick(app, "انتخاب گروه محصول", "لوازم خانگی");
        Pick(app, "انتخاب زیرگروه محصول", "یخچال");
        // Blurring closes the sub-group list before the main group is changed again.
        Field(app, "انتخاب زیرگروه محصول").Blur();
        Pick(app, "انتخاب گروه محصول", "ابزار");
        // Switching to another main group must empty the sub-group field. The original group and
        // sub-group are then picked again.
        app.WaitForAssertion(() => Assert.Equal("", Field(app, "انتخاب زیرگروه محصول").GetAttribute("value")));
        Pick(app, "انتخاب گروه محصول", "لوازم خانگی");
        Pick(app, "انتخاب زیرگروه محصول", "یخچال");
        Field(app, "عنوان").Change("یخچال ساید");
        Field(app, "قیمت").Change("45000000");
        Field(app, "درصد تخفیف").Change("10");
        Field(app, "اولویت").Change("1");
        Field(app, "درصد مالیات").Change("9");
        Field(app, "توضیحات").Change("یخچال دوقلو");
        Upload(app, 0, "p.png");
        app.WaitForAssertion(() => Assert.Single(app.FindAll(".mud-dialog img")));
        Save(app, "محصول با موفقیت ایجاد شد");

        // The new product is the only row in the table.
        var row = app.Find("tbody tr").TextContent;
        Assert.Contains("یخچال ساید", row);
        Assert.Contains("45000000", row);
        var product = Table("Products").Single();
        Assert.Equal(group, (Guid)product["ProductGroupID"]!);
        Assert.Equal(sub, (Guid)product["Sub_ProductGroupID"]!);
        // The tax typed as "9" is stored as a number.
        Assert.Equal(9, (double)product["Tax"]!);
        Assert.True(File.Exists(Path.Combine(Api.DataFolder, "images", $"product-{(Guid)product["ProductID"]!}.png")));
    }

    /// <summary>
    /// Each pick goes through PickOffered, which retries typing until the autocomplete offers the
    /// title.
    /// </summary>
    private static void Pick(IRenderedComponent<App> app, string label, string title) => PickOffered(app, () => Field(app, label), title);

    [Fact]
    public async Task AdminEditsAProductsPriceAndItsRowIsReplaced()
    {
        await LogInAsync();
        var group = Group("ابزار");
        var home = Group("لوازم خانگی");
        var id = Guid.NewGuid();
        // A fixed creation time lets the test check that editing keeps CreateDate and changes
        // UpdateDate.
        var created = new DateTime(2024, 1, 2, 3, 4, 5);
        Table("Products").Add(new JsonObject
        {
            ["ProductID"] = id, ["ProductGroupID"] = group, ["Sub_ProductGroupID"] = Group("برقی", group), ["ProductTitle"] = "دریل", ["ProductPrice"] = 3200000, ["Discount"] = 0,
            ["Tax"] = 0, ["ProductDescription"] = "دریل شارژی", ["IsDisabaled"] = false, ["CreateDate"] = created, ["UpdateDate"] = created,
        });
        // Waiting for the seeded price shows the row has rendered.
        var app = WaitFor(RenderApp("/product"), "3200000");

        // With one row there is a single edit button.
        Open(app, () => app.FindAll("tbody button").Single());
        // The dialog shows the product's current group and sub-group names before anything is
        // changed.
        app.WaitForAssertion(() => Assert.Equal("ابزار", Field(app, "انتخاب گروه محصول").GetAttribute("value")));
        Assert.Equal("برقی", Field(app, "انتخاب زیرگروه محصول").GetAttribute("value"));
        // Changing the main group clears the sub-group, so the saved product has no
        // Sub_ProductGroupID.
        Pick(app, "انتخاب گروه محصول", "لوازم خانگی");
        Field(app, "قیمت").Change("2900000");
        Save(app, "محصول با موفقیت ویرایش شد");

        var row = app.Find("tbody tr").TextContent;
        Assert.Contains("2900000", row);
        // The edited row replaces the old one instead of being added beside it.
        Assert.DoesNotContain("3200000", row);
        var product = Table("Products").Single();
        Assert.Equal(2900000, (double)product["ProductPrice"]!);
        Assert.Equal(home, (Guid)product["ProductGroupID"]!);
        Assert.Null(product["Sub_ProductGroupID"]);
        Assert.Equal(created, (DateTime)product["CreateDate"]!);
        Assert.NotEqual(created, (DateTime)product["UpdateDate"]!);
    }

    [Fact]
    public async Task ProductWithAnEmptyTitleOrADiscountOver100IsRefusedInTheDialog()
    {
        await LogInAsync();
        var app = WaitFor(RenderApp("/product"), "مدیریت محصولات");
        Open(app, () => app.Find(".mb-5 button"));

        // A discount of 150 is out of range and the title is left empty. Only the description is
        // filled, so exactly these two errors are expected.
        Field(app, "درصد تخفیف").Change("150");
        Field(app, "توضیحات").Change("بدون عنوان");
        app.Find(".mud-dialog form").Submit();

        app.WaitForAssertion(() => Assert.Equal(2, app.FindAll(".validation-errors li").Count));
        Assert.Contains("لطفا عنوان محصول را وارد کنید", app.Find(".validation-errors").TextContent);
        Assert.Contains("تخفیف باید بین صفر تا 100 باشد", app.Find(".validation-errors").TextContent);
        // The dialog stays open and nothing is stored.
        Assert.Single(app.FindAll(".mud-dialog form"));
        Assert.Empty(Table("Products"));
    }

    [Fact]
    public async Task ProductListIsSearchedByTitleAndByPrice()
    {
        await LogInAsync();
        // Two products without groups, enough for the list's search.
        foreach (var (title, price) in new[] { ("دریل", 3200000), ("یخچال", 45000000) })
            Table("Products").Add(new JsonObject
            {
                ["ProductID"] = Guid.NewGuid(), ["ProductTitle"] = title, ["ProductPrice"] = price, ["Discount"] = 0, ["Tax"] = 0,
                ["IsDisabaled"] = false,
            });
        var app = WaitFor(RenderApp("/product"), "یخچال");
        var search = () => app.Find("input[placeholder='جستجو...']");

        search().Change("دریل");
        app.WaitForAssertion(() => Assert.Contains("دریل", Assert.Single(app.FindAll("tbody tr")).TextContent));
        // "4500" is a substring of the price 45000000 but not of 3200000, so only the second
        // product remains.
        search().Change("4500");
        app.WaitForAssertion(() => Assert.Contains("یخچال", Assert.Single(app.FindAll("tbody tr")).TextContent));
    }
}
