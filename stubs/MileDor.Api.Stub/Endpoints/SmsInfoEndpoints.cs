// Stand-in for the MileDor backend API server (not in this repository): the SmsInfo API the client calls.
// Panels are kept in the shape of the client's SmsInfoViewModel; the nested SmsInfoName is filled in
// from the seeded panel names on every answer.
using System.Text.Json.Nodes;

namespace MileDor.Api.Stub;

public static class SmsInfoEndpoints
{
    private static readonly string[] PanelNames = ["کاوه‌نگار", "ملی پیامک", "فراز اس‌ام‌اس", "اس‌ام‌اس‌دات‌آی‌آر", "قاصدک"];

    public static void MapSmsInfoEndpoints(this RouteGroupBuilder api)
    {
        var seedStore = ((IEndpointRouteBuilder)api).ServiceProvider.GetRequiredService<Store>();
        lock (seedStore.Lock)
        {
            var names = seedStore.Table("SmsInfoNames");
            if (names.Count == 0)
                names.AddRange(PanelNames.Select((name, i) => new JsonObject { ["SmsInfoNameID"] = i + 1, ["SMSPanelName"] = name }));
        }

        var panels = api.MapGroup("SmsInfo");

        panels.MapGet("GetAllSmsInfoAsync", (Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Table("SmsInfos").Select(s => WithName(store, s)).ToList());
        });

        panels.MapGet("GetSmsInfoNameListAsync", (Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Table("SmsInfoNames").Select(n => n.DeepClone()).ToList());
        });

        panels.MapGet("GetThisSmsInfoByIDAsync/{smsInfoID:int}", (int smsInfoID, Store store) =>
        {
            lock (store.Lock)
            {
                var panel = Find(store, smsInfoID);
                return panel == null ? Api.Fail("پنل پیامک یافت نشد") : Api.Ok(WithName(store, panel));
            }
        });

        panels.MapPost("CreateSmsInfoAsync", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                if (Name(store, body) == null)
                    return Api.Fail("نام پنل پیامک را از فهرست انتخاب کنید");
                var table = store.Table("SmsInfos");
                body["SmsInfoID"] = table.Select(s => s["SmsInfoID"]!.GetValue<int>()).DefaultIfEmpty().Max() + 1;
                body["CreateDate"] = DateTime.Now;
                body["UpdateDate"] = DateTime.Now;
                table.Add(body);
                return Api.Ok(WithName(store, body), "پنل پیامک با موفقیت ایجاد شد");
            }
        });

        panels.MapPut("EditSmsInfoAsync", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var table = store.Table("SmsInfos");
                var old = Find(store, body["SmsInfoID"]?.GetValue<int>() ?? 0);
                if (old == null)
                    return Api.Fail("پنل پیامک یافت نشد");
                if (Name(store, body) == null)
                    return Api.Fail("نام پنل پیامک را از فهرست انتخاب کنید");
                body["CreateDate"] = old["CreateDate"]!.DeepClone();
                body["UpdateDate"] = DateTime.Now;
                table[table.IndexOf(old)] = body;
                return Api.Ok(WithName(store, body), "پنل پیامک با موفقیت ویرایش شد");
            }
        });

        panels.MapDelete("DeleteSmsInfoAsync/{smsInfoID:int}", (int smsInfoID, Store store) =>
        {
            lock (store.Lock)
            {
                var panel = Find(store, smsInfoID);
                if (panel == null)
                    return Api.Fail("پنل پیامک یافت نشد");
                store.Table("SmsInfos").Remove(panel);
                return Api.Ok(WithName(store, panel), "پنل پیامک با موفقیت حذف شد");
            }
        });
    }

    private static JsonObject? Find(Store store, int smsInfoID)
        => store.Table("SmsInfos").FirstOrDefault(s => s["SmsInfoID"]!.GetValue<int>() == smsInfoID);

    private static JsonObject? Name(Store store, JsonObject panel)
        => store.Table("SmsInfoNames").FirstOrDefault(n => n["SmsInfoNameID"]!.GetValue<int>() == (panel["SmsInfoNameID"]?.GetValue<int>() ?? 0));

    private static JsonNode WithName(Store store, JsonObject panel)
    {
        var copy = panel.DeepClone();
        copy["SmsInfoName"] = Name(store, panel)!.DeepClone();
        return copy;
    }
}
