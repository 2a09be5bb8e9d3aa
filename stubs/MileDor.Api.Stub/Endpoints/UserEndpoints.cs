// Stand-in for the MileDor backend API server (not in this repository): the User API the client calls.
// Users are kept in the "Users" table; they hold their roles by name. A disabled user has IsDeleted = true.
using System.Text.Json.Nodes;

namespace MileDor.Api.Stub;

public static class UserEndpoints
{
    public static void MapUserEndpoints(this RouteGroupBuilder api)
    {
        var users = api.MapGroup("user");

        users.MapGet("GetListActivatedUsersAsync", (Store store) => List(store, deleted: false));
        users.MapGet("GetListInActivatedUsersAsync", (Store store) => List(store, deleted: true));

        users.MapDelete("SoftDeleteUserByIdAsync/{id}", (string id, Store store) => SetDeleted(store, id, true, "کاربر غیرفعال شد"));

        users.MapPut("RestoreDeletedUserByIdAsync/{id}", (string id, Store store) => SetDeleted(store, id, false, "کاربر بازگردانی شد"));

        users.MapPost("CreateUserAsync", (JsonObject body, Store store) =>
        {
            var password = Text(body, "Password");
            if (string.IsNullOrEmpty(password) || password != Text(body, "RePassword"))
                return Api.Fail("کلمه عبور خالی است یا با تکرار آن یکسان نیست");
            lock (store.Lock)
            {
                var user = new JsonObject { ["Id"] = Guid.NewGuid().ToString(), ["Password"] = password, ["IsDeleted"] = false, ["CreateDate"] = DateTime.Now };
                var refusal = Fill(store, user, body);
                if (refusal != null)
                    return Api.Fail(refusal);
                store.Table("Users").Add(user);
                return Api.Ok(Text(user, "Id"), "کاربر با موفقیت ایجاد شد");
            }
        });

        users.MapGet("GetAllSelectedRolesAsync/{id}", (string id, Store store) =>
        {
            lock (store.Lock)
            {
                var user = Find(store, id);
                return user == null ? Api.Fail("کاربر یافت نشد") : Api.Ok(RoleNames(user));
            }
        });

        // In the shape of the client's UserViewModel.
        users.MapGet("GetThisUserByIDAsync/{id}", (string id, Store store) =>
        {
            lock (store.Lock)
            {
                var user = Find(store, id);
                if (user == null)
                    return Api.Fail("کاربر یافت نشد");
                var model = new JsonObject { ["selectedRoles"] = new JsonArray(RoleNames(user).Select(r => (JsonNode)r).ToArray()), ["PhoneNumberConfirmed"] = true };
                foreach (var field in new[] { "Id", "UserName", "Email", "PhoneNumber", "FirstNameAndLastName", "NationalCode", "UserTellNumber", "CommissionPercent", "UserProfielImageBase64", "UpdateDate" })
                    model[field] = user[field]?.DeepClone();
                return Api.Ok(model);
            }
        });

        users.MapPut("EditUserAsync", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var user = Find(store, Text(body, "Id"));
                if (user == null)
                    return Api.Fail("کاربر یافت نشد");
                var refusal = Fill(store, user, body);
                return refusal == null ? Api.Ok(Text(user, "Id"), "کاربر با موفقیت ویرایش شد") : Api.Fail(refusal);
            }
        });

        users.MapPost("ChangePassWordByCurrentPasswordAsync", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var user = Find(store, Text(body, "Id"));
                if (user == null)
                    return Api.Fail("کاربر یافت نشد", false);
                if (Text(user, "Password") != Text(body, "CurrentPassword"))
                    return Api.Fail("کلمه عبور فعلی اشتباه است", false);
                var password = Text(body, "Password");
                if (string.IsNullOrEmpty(password) || password != Text(body, "RePassword"))
                    return Api.Fail("کلمه عبور جدید خالی است یا با تکرار آن یکسان نیست", false);
                user["Password"] = password;
                user["UpdateDate"] = DateTime.Now;
                return Api.Ok(true, "کلمه عبور با موفقیت تغییر کرد");
            }
        });
    }

    public static List<string> RoleNames(JsonObject user)
        => (user["Roles"] as JsonArray ?? new JsonArray()).Select(r => r!.GetValue<string>()).ToList();

    private static string? Text(JsonObject item, string field) => item[field]?.GetValue<string>();

    private static JsonObject? Find(Store store, string? id) => store.Table("Users").FirstOrDefault(u => Text(u, "Id") == id);

    // The list rows are the client's camelCase User_ViewModel; its search reads every text field, so none is null.
    private static IResult List(Store store, bool deleted)
    {
        lock (store.Lock)
            return Api.Ok(store.Table("Users").Where(u => u["IsDeleted"]!.GetValue<bool>() == deleted).Select(u => new
            {
                id = Text(u, "Id"),
                userName = Text(u, "UserName") ?? "",
                email = Text(u, "Email") ?? "",
                phoneNumber = Text(u, "PhoneNumber") ?? "",
                firstNameAndLastName = Text(u, "FirstNameAndLastName") ?? "",
                userTellNumber = Text(u, "UserTellNumber") ?? "",
                updateDate = u["UpdateDate"]!.GetValue<DateTime>(),
            }).ToList());
    }

    private static IResult SetDeleted(Store store, string id, bool deleted, string message)
    {
        lock (store.Lock)
        {
            var user = Find(store, id);
            if (user == null)
                return Api.Fail("کاربر یافت نشد", false);
            user["IsDeleted"] = deleted;
            user["UpdateDate"] = DateTime.Now;
            return Api.Ok(true, message);
        }
    }

    // Copies the form's fields onto the user; the user name and the mobile number (the two-step login's key) stay unique.
    private static string? Fill(Store store, JsonObject user, JsonObject body)
    {
        var userName = Text(body, "UserName")?.Trim();
        var phoneNumber = Text(body, "PhoneNumber")?.Trim();
        if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(phoneNumber))
            return "نام کاربری و تلفن همراه الزامی است";
        var others = store.Table("Users").Where(u => u != user).ToList();
        if (others.Any(u => string.Equals(Text(u, "UserName"), userName, StringComparison.OrdinalIgnoreCase)))
            return "این نام کاربری قبلا ثبت شده است";
        if (others.Any(u => Text(u, "PhoneNumber") == phoneNumber))
            return "این شماره همراه قبلا ثبت شده است";

        user["UserName"] = userName;
        user["PhoneNumber"] = phoneNumber;
        foreach (var field in new[] { "Email", "FirstNameAndLastName", "NationalCode", "UserTellNumber", "CommissionPercent" })
            user[field] = body[field]?.DeepClone();
        var image = Text(body, "UserProfielImageBase64");
        if (image != null)
        {
            store.SaveImage(image, $"user-{Text(user, "Id")}");
            user["UserProfielImageBase64"] = image;
        }
        var roleNames = (body["selectedRoles"] as JsonArray ?? new JsonArray()).Select(r => r!.GetValue<string>());
        user["Roles"] = new JsonArray(roleNames.Select(r => RoleEndpoints.Find(store, name: r)).OfType<JsonObject>()
            .Select(r => r["Name"]!.GetValue<string>()).Distinct().Select(r => (JsonNode)r).ToArray());
        user["UpdateDate"] = DateTime.Now;
        return null;
    }
}
