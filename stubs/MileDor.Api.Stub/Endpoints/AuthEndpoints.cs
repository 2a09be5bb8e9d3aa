// Stand-in for the MileDor backend API server (not in this repository): log-in with a password or a
// one-time code sent by SMS, and the Heartbeat that checks the token.
using System.Text.Json.Nodes;

namespace MileDor.Api.Stub;

public static class AuthEndpoints
{
    private static JsonObject? ActiveUser(Store store, string field, string? value)
        => store.Table("Users").FirstOrDefault(u => u[field]?.GetValue<string>() == value && u["IsDeleted"]?.GetValue<bool>() != true);

    public static void MapAuthEndpoints(this WebApplication app)
    {
        var auth = app.MapGroup("/api/v1/Auth");

        auth.MapPost("LoginWithUserNameByPasswordAsync", (JsonObject body, Store store, Tokens tokens) =>
        {
            lock (store.Lock)
            {
                var user = ActiveUser(store, "UserName", body["UserName"]?.GetValue<string>());
                if (user == null || user["Password"]?.GetValue<string>() != body["Password"]?.GetValue<string>())
                    return Api.Fail("نام کاربری یا کلمه عبور اشتباه است");
                return Api.Ok(tokens.Create(user));
            }
        });

        auth.MapPost("UserLoginFirstStepAsync", (JsonObject body, Store store, SmsGateway sms) =>
        {
            var phoneNumber = body["PhoneNumber"]?.GetValue<string>();
            lock (store.Lock)
                if (ActiveUser(store, "PhoneNumber", phoneNumber) == null)
                    return Api.Fail("کاربری با این شماره همراه یافت نشد", false);
            var code = Random.Shared.Next(100000, 1000000).ToString();
            store.OneTimeCodes[phoneNumber!] = (code, DateTime.UtcNow.AddMinutes(2));
            sms.Send(phoneNumber!, $"کد ورود شما: {code}");
            return Api.Ok(true, "کد ورود به شماره همراه شما پیامک شد");
        });

        auth.MapPost("UserLoginLastStepAsync", (JsonObject body, Store store, Tokens tokens) =>
        {
            var phoneNumber = body["PhoneNumber"]?.GetValue<string>() ?? "";
            if (!store.OneTimeCodes.TryGetValue(phoneNumber, out var sent) || sent.Expires < DateTime.UtcNow || sent.Code != body["UID"]?.GetValue<string>())
                return Api.Fail("کد وارد شده اشتباه است یا منقضی شده است");
            store.OneTimeCodes.TryRemove(phoneNumber, out _);
            lock (store.Lock)
            {
                var user = ActiveUser(store, "PhoneNumber", phoneNumber);
                return user == null ? Api.Fail("کاربری با این شماره همراه یافت نشد") : Api.Ok(tokens.Create(user));
            }
        });

        auth.MapGet("Heartbeat", () => Results.Ok()).RequireAuthorization();
    }
}
