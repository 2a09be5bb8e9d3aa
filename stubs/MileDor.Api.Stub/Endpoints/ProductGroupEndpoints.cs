// Stand-in for the MileDor backend API server (not in this repository): the ProductGroup API the client calls.
// Groups are kept flat in the shape of the client's ProductGroupViewModel; ParentId makes the tree.
using System.Text.Json.Nodes;

namespace MileDor.Api.Stub;

public static class ProductGroupEndpoints
{
    public static void MapProductGroupEndpoints(this RouteGroupBuilder api)
    {
        var groups = api.MapGroup("ProductGroup");

        // 0: every group that is not soft-deleted, 1: the disabled ones, 2: the soft-deleted ones.
        groups.MapGet("GetAllProductGroupAsync/{activeIndexEnum:int}", (int activeIndexEnum, Store store) =>
        {
            lock (store.Lock)
            {
                var list = store.Table("ProductGroups").Where(g => activeIndexEnum switch
                {
                    1 => g["IsDisabled"]!.GetValue<bool>() && !g["IsDelete"]!.GetValue<bool>(),
                    2 => g["IsDelete"]!.GetValue<bool>(),
                    _ => !g["IsDelete"]!.GetValue<bool>(),
                });
                return Api.Ok(list.Select(g => g.DeepClone()).ToList());
            }
        });

        groups.MapGet("GetThisProductGroupByIDAsync/{productGroupID:guid}", (Guid productGroupID, Store store) =>
        {
            lock (store.Lock)
            {
                var group = Find(store, productGroupID);
                return group == null ? Api.Fail("گروه محصول یافت نشد") : Api.Ok(group.DeepClone());
            }
        });

        groups.MapPost("CreateProductGroupAsync", (JsonObject body, Store store) =>
        {
            var id = Guid.NewGuid();
            body["ProductGroupID"] = id;
            body["IsDelete"] ??= false;
            body["IsDisabled"] ??= false;
            lock (store.Lock)
            {
                SaveImages(store, body, id);
                store.Table("ProductGroups").Add(body);
                return Api.Ok(body.DeepClone(), "گروه محصول با موفقیت ایجاد شد");
            }
        });

        groups.MapPut("EditProductGroupAsync", (JsonObject body, Store store) =>
        {
            var id = body["ProductGroupID"]!.GetValue<Guid>();
            body.Remove("ProductGroups");
            lock (store.Lock)
            {
                var table = store.Table("ProductGroups");
                var index = table.FindIndex(g => g["ProductGroupID"]!.GetValue<Guid>() == id);
                if (index < 0)
                    return Api.Fail("گروه محصول یافت نشد");
                SaveImages(store, body, id);
                table[index] = body;
                return Api.Ok(body.DeepClone(), "گروه محصول با موفقیت ویرایش شد");
            }
        });
    }

    public static JsonObject? Find(Store store, Guid productGroupID)
        => store.Table("ProductGroups").FirstOrDefault(g => g["ProductGroupID"]!.GetValue<Guid>() == productGroupID);

    private static void SaveImages(Store store, JsonObject group, Guid id)
    {
        store.SaveImage(group["ImageName_Base64"]?.GetValue<string>(), $"productgroup-{id}");
        store.SaveImage(group["ImageNameIcon_Base64"]?.GetValue<string>(), $"productgroup-{id}-icon");
    }
}
