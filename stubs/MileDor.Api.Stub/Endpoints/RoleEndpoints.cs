// Stand-in for the MileDor backend API server (not in this repository): the Role API the client calls.
// Roles are { Id, Name, Permissions }: permissions travel as PermissionEnum numbers, users hold roles by name.
using System.Text.Json.Nodes;
using Solvalix_Shared_FrontAndBack.RolesEnum;

namespace MileDor.Api.Stub;

public static class RoleEndpoints
{
    // A Persian title for every permission, after what it guards in the client.
    private static readonly Dictionary<PermissionEnum, string> Titles = new()
    {
        [PermissionEnum.Admin] = "صفحه کاربران فعال",
        [PermissionEnum.Dashboard] = "منوی داشبورد",
        [PermissionEnum.ActivatedUsers] = "منوی کاربران فعال",
        [PermissionEnum.ListUsersActive] = "ایجاد کاربر",
        [PermissionEnum.CreateUser] = "دکمه ایجاد کاربر",
        [PermissionEnum.EditUser] = "ویرایش کاربر",
        [PermissionEnum.UsersUserEdit] = "تغییر کلمه عبور کاربر",
        [PermissionEnum.UsersUserDelete] = "غیرفعال کردن کاربر",
        [PermissionEnum.DeleteuserAccess] = "حذف درگاه پرداخت",
        [PermissionEnum.InactivatedUsers] = "منوی کاربران غیرفعال و منوی پنل‌های پیامک",
        [PermissionEnum.ShowInactivatedUsers] = "صفحه کاربران غیرفعال",
        [PermissionEnum.RestoreUser] = "بازگردانی کاربر",
        [PermissionEnum.Roles] = "منوی نقش‌ها",
        [PermissionEnum.RolesRead] = "صفحه نقش‌ها",
        [PermissionEnum.RolesCreate] = "دکمه ایجاد نقش",
        [PermissionEnum.AddRole] = "ایجاد نقش",
        [PermissionEnum.EditRole] = "ویرایش نقش",
        [PermissionEnum.ROLE_EDIT] = "تعیین دسترسی‌های نقش",
        [PermissionEnum.DeleteRole] = "حذف نقش",
        [PermissionEnum.PaymentInfo] = "منوی درگاه‌های پرداخت",
        [PermissionEnum.PaymentInfoManagement] = "صفحه درگاه‌های پرداخت",
        [PermissionEnum.PaymentInfoCreate] = "دکمه ایجاد درگاه پرداخت",
        [PermissionEnum.CreatePaymentInfo] = "ایجاد درگاه پرداخت",
        [PermissionEnum.Management_SettingPaymentInfo_Edit] = "ویرایش درگاه پرداخت",
        [PermissionEnum.Platform_PanelSettings_View] = "دکمه ایجاد پنل پیامک",
        [PermissionEnum.Platform_PanelSettings_Create] = "صفحه پنل‌های پیامک",
        [PermissionEnum.PanelGlobalSetting_SmsInfo_Edit] = "ویرایش پنل پیامک",
        [PermissionEnum.SmsInfo_Delete] = "حذف پنل پیامک",
        [PermissionEnum.ProductGroup] = "منوی گروه‌های محصول",
        [PermissionEnum.CreateProductGroup] = "ایجاد گروه محصول",
        [PermissionEnum.Product] = "منوی محصولات",
        [PermissionEnum.Product_Index] = "صفحه محصولات",
        [PermissionEnum.Product_Create] = "دکمه ایجاد محصول",
        [PermissionEnum.Product_AddNew] = "ایجاد محصول",
        [PermissionEnum.Product_Edit] = "ویرایش محصول",
        [PermissionEnum.ServiceRequest] = "منوی درخواست‌های خدمات",
        [PermissionEnum.Service_Request_List] = "صفحه درخواست‌های خدمات",
        [PermissionEnum.Service_Request_Create] = "ایجاد درخواست خدمات",
        [PermissionEnum.Need_To_BuildPage_Create] = "ایجاد پنل پیامک",
        [PermissionEnum.Maintenance] = "نگهداری سامانه",
        [PermissionEnum.MaintenanceDownloadFiles] = "دانلود لاگ‌ها و پشتیبان پایگاه داده",
        [PermissionEnum.MaintenanceDownloadImages] = "دانلود پوشه تصاویر",
    };

    public static void MapRoleEndpoints(this RouteGroupBuilder api)
    {
        var roles = api.MapGroup("Role");

        roles.MapGet("GetAllRole", (Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Table("Roles").Select(r => new { Id = Id(r), Name = Name(r) }).ToList());
        });

        roles.MapPost("CreateRole", (JsonObject body, Store store) =>
        {
            var name = body["Name"]?.GetValue<string>()?.Trim();
            lock (store.Lock)
            {
                if (string.IsNullOrEmpty(name) || Find(store, name: name) != null)
                    return Api.Fail("نام نقش خالی است یا نقشی با این نام وجود دارد");
                store.Table("Roles").Add(new JsonObject { ["Id"] = Guid.NewGuid().ToString(), ["Name"] = name, ["Permissions"] = new JsonArray() });
                return Api.Ok(name, "نقش با موفقیت ایجاد شد");
            }
        });

        roles.MapGet("GetThisRoleByID/{id}", (string id, Store store) =>
        {
            lock (store.Lock)
            {
                var role = Find(store, id);
                return role == null ? Api.Fail("نقش یافت نشد") : Api.Ok(new { Id = Id(role), Name = Name(role) });
            }
        });

        // Users hold their roles by name, so a renamed role is renamed in their lists too.
        roles.MapPut("EditRole", (JsonObject body, Store store) =>
        {
            var name = body["Name"]?.GetValue<string>()?.Trim();
            lock (store.Lock)
            {
                var role = Find(store, body["Id"]?.GetValue<string>());
                if (role == null)
                    return Api.Fail("نقش یافت نشد");
                var other = Find(store, name: name);
                if (string.IsNullOrEmpty(name) || (other != null && other != role))
                    return Api.Fail("نام نقش خالی است یا نقشی با این نام وجود دارد");
                var oldName = Name(role);
                foreach (var user in store.Table("Users"))
                    user["Roles"] = new JsonArray(UserEndpoints.RoleNames(user).Select(r => (JsonNode)(r == oldName ? name : r)).ToArray());
                role["Name"] = name;
                return Api.Ok(name, "نقش با موفقیت ویرایش شد");
            }
        });

        roles.MapDelete("HardDeleteRole/{id}", (string id, Store store) =>
        {
            lock (store.Lock)
            {
                var role = Find(store, id);
                if (role == null)
                    return Api.Fail("نقش یافت نشد");
                var name = Name(role);
                store.Table("Roles").Remove(role);
                foreach (var user in store.Table("Users"))
                    user["Roles"] = new JsonArray(UserEndpoints.RoleNames(user).Where(r => r != name).Select(r => (JsonNode)r).ToArray());
                return Api.Ok(id, "نقش با موفقیت حذف شد");
            }
        });

        roles.MapGet("GetAllPermission", () => Api.Ok(Enum.GetValues<PermissionEnum>()
            .Select(p => new { PermissionId = (int)p, PermissionTitle = Titles.GetValueOrDefault(p, p.ToString()), ParentID = (int?)null }).ToList()));

        roles.MapGet("GetAllSelectRolePermissionByRoleID/{roleID}", (string roleID, Store store) =>
        {
            lock (store.Lock)
            {
                var role = Find(store, roleID);
                return role == null
                    ? Api.Fail("نقش یافت نشد")
                    : Api.Ok(new { RoleID = roleID, RolePermissionSelected = role["Permissions"]!.AsArray().Select(p => p!.GetValue<int>()).ToList() });
            }
        });

        roles.MapPost("SelectRolePermission", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var role = Find(store, body["RoleID"]?.GetValue<string>());
                if (role == null)
                    return Api.Fail("نقش یافت نشد");
                var selected = (body["RolePermissionSelected"] as JsonArray ?? new JsonArray()).Select(p => p!.GetValue<int>())
                    .Where(p => Enum.IsDefined(typeof(PermissionEnum), p)).Distinct();
                role["Permissions"] = new JsonArray(selected.Select(p => (JsonNode)p).ToArray());
                return Api.Ok(Name(role), "دسترسی‌های نقش ذخیره شد");
            }
        });
    }

    private static string Id(JsonObject role) => role["Id"]!.GetValue<string>();

    private static string Name(JsonObject role) => role["Name"]!.GetValue<string>();

    public static JsonObject? Find(Store store, string? id = null, string? name = null)
        => store.Table("Roles").FirstOrDefault(r => id != null ? Id(r) == id : string.Equals(Name(r), name, StringComparison.OrdinalIgnoreCase));
}
