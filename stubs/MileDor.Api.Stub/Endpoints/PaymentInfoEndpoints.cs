// Stand-in for the MileDor backend API server (not in this repository): the PaymentInfo API the client calls.
// Gateways are kept in the shape of the client's PaymentInfoViewModel; the nested PaymentInfoName is filled in
// from the seeded gateway names on every answer.
using System.Text.Json.Nodes;

namespace MileDor.Api.Stub;

public static class PaymentInfoEndpoints
{
    private static readonly string[] GatewayNames = ["زرین‌پال", "به‌پرداخت ملت", "سامان کیش (سپ)", "تجارت الکترونیک پارسیان", "آیدی‌پی", "پی (Pay.ir)"];

    public static void MapPaymentInfoEndpoints(this RouteGroupBuilder api)
    {
        var seedStore = ((IEndpointRouteBuilder)api).ServiceProvider.GetRequiredService<Store>();
        lock (seedStore.Lock)
        {
            var names = seedStore.Table("PaymentInfoNames");
            if (names.Count == 0)
                names.AddRange(GatewayNames.Select((name, i) => new JsonObject { ["PaymentInfoNameID"] = i + 1, ["PaymentInfoName_Value"] = name }));
        }

        var payments = api.MapGroup("PaymentInfo");

        payments.MapGet("GetAllPaymentInfoAsync", (Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Table("PaymentInfos").Select(p => WithName(store, p)).ToList());
        });

        payments.MapGet("GetAllPaymentInfoNameAsync", (Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Table("PaymentInfoNames").Select(n => n.DeepClone()).ToList());
        });

        payments.MapGet("GetThisPaymentInfoByIDAsync/{paymentInfoID:int}", (int paymentInfoID, Store store) =>
        {
            lock (store.Lock)
            {
                var payment = Find(store, paymentInfoID);
                return payment == null ? Api.Fail("درگاه پرداخت یافت نشد") : Api.Ok(WithName(store, payment));
            }
        });

        payments.MapPost("CreatePaymentInfoAsync", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                if (Name(store, body) == null)
                    return Api.Fail("نام درگاه پرداخت را از فهرست انتخاب کنید");
                var table = store.Table("PaymentInfos");
                body["PaymentInfoID"] = table.Select(p => p["PaymentInfoID"]!.GetValue<int>()).DefaultIfEmpty().Max() + 1;
                body["CreateDate"] = DateTime.Now;
                body["UpdateDate"] = DateTime.Now;
                table.Add(body);
                return Api.Ok(WithName(store, body), "درگاه پرداخت با موفقیت ایجاد شد");
            }
        });

        payments.MapPut("EditPaymentInfoAsync", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var table = store.Table("PaymentInfos");
                var old = Find(store, body["PaymentInfoID"]?.GetValue<int>() ?? 0);
                if (old == null)
                    return Api.Fail("درگاه پرداخت یافت نشد");
                if (Name(store, body) == null)
                    return Api.Fail("نام درگاه پرداخت را از فهرست انتخاب کنید");
                body["CreateDate"] = old["CreateDate"]!.DeepClone();
                body["UpdateDate"] = DateTime.Now;
                table[table.IndexOf(old)] = body;
                return Api.Ok(WithName(store, body), "درگاه پرداخت با موفقیت ویرایش شد");
            }
        });

        payments.MapDelete("DeletePaymentInfoAsync/{paymentInfoID:int}", (int paymentInfoID, Store store) =>
        {
            lock (store.Lock)
            {
                var payment = Find(store, paymentInfoID);
                if (payment == null)
                    return Api.Fail("درگاه پرداخت یافت نشد");
                store.Table("PaymentInfos").Remove(payment);
                return Api.Ok(WithName(store, payment), "درگاه پرداخت با موفقیت حذف شد");
            }
        });
    }

    private static JsonObject? Find(Store store, int paymentInfoID)
        => store.Table("PaymentInfos").FirstOrDefault(p => p["PaymentInfoID"]!.GetValue<int>() == paymentInfoID);

    private static JsonObject? Name(Store store, JsonObject payment)
        => store.Table("PaymentInfoNames").FirstOrDefault(n => n["PaymentInfoNameID"]!.GetValue<int>() == (payment["PaymentInfoNameID"]?.GetValue<int>() ?? 0));

    private static JsonNode WithName(Store store, JsonObject payment)
    {
        var copy = payment.DeepClone();
        copy["PaymentInfoName"] = Name(store, payment)!.DeepClone();
        return copy;
    }
}
