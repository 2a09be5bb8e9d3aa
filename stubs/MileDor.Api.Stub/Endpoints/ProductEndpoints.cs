// Stand-in for the MileDor backend API server (not in this repository): the Product API the client calls.
// Products are kept in the shape of the client's ProductViewModel; there is no delete.
using System.Text.Json.Nodes;

namespace MileDor.Api.Stub;

public static class ProductEndpoints
{
    public static void MapProductEndpoints(this RouteGroupBuilder api)
    {
        var products = api.MapGroup("Product");

        products.MapGet("GetAllProductAsync", (Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Table("Products").Select(p => p.DeepClone()).ToList());
        });

        products.MapGet("GetThisProductByIDAsync/{productID:guid}", (Guid productID, Store store) =>
        {
            lock (store.Lock)
            {
                var product = Find(store, productID);
                return product == null ? Api.Fail("محصول یافت نشد") : Api.Ok(product.DeepClone());
            }
        });

        products.MapPost("CreateProductAsync", (JsonObject body, Store store) =>
        {
            var id = Guid.NewGuid();
            body["ProductID"] = id;
            body["CreateDate"] = DateTime.Now;
            body["UpdateDate"] = DateTime.Now;
            lock (store.Lock)
            {
                store.SaveImage(body["ImageName_Base64"]?.GetValue<string>(), $"product-{id}");
                store.Table("Products").Add(body);
                return Api.Ok(body.DeepClone(), "محصول با موفقیت ایجاد شد");
            }
        });

        products.MapPut("EditProductAsync", (JsonObject body, Store store) =>
        {
            var id = body["ProductID"]!.GetValue<Guid>();
            lock (store.Lock)
            {
                var table = store.Table("Products");
                var index = table.FindIndex(p => p["ProductID"]!.GetValue<Guid>() == id);
                if (index < 0)
                    return Api.Fail("محصول یافت نشد");
                body["CreateDate"] = table[index]["CreateDate"]?.DeepClone();
                body["UpdateDate"] = DateTime.Now;
                store.SaveImage(body["ImageName_Base64"]?.GetValue<string>(), $"product-{id}");
                table[index] = body;
                return Api.Ok(body.DeepClone(), "محصول با موفقیت ویرایش شد");
            }
        });
    }

    public static JsonObject? Find(Store store, Guid productID)
        => store.Table("Products").FirstOrDefault(p => p["ProductID"]!.GetValue<Guid>() == productID);
}
