// Stand-in for the MileDor backend API server (not in this repository): the RequestService API the client calls.
// Customers, their addresses, the seeded provinces ("Capitals") with their cities, and the service requests with their
// lines. A request records the user who made it, copies his commission percent, and each line copies the product
// group's install price; the row totals and the request's totals are computed from the lines.
using System.Globalization;
using System.Security.Claims;
using System.Text.Json.Nodes;

namespace MileDor.Api.Stub;

public static class RequestServiceEndpoints
{
    // A few provinces, their centres and some of their cities, with coordinates.
    private static readonly (string Capital, (string City, double Lat, double Lng)[] Cities)[] Provinces =
    [
        ("تهران", [("تهران", 35.6892, 51.3890), ("ری", 35.5950, 51.4350), ("اسلامشهر", 35.5521, 51.2350), ("شهریار", 35.6596, 51.0592), ("دماوند", 35.7186, 52.0653)]),
        ("اصفهان", [("اصفهان", 32.6546, 51.6680), ("کاشان", 33.9850, 51.4100), ("نجف‌آباد", 32.6324, 51.3650), ("شاهین‌شهر", 32.8578, 51.5529)]),
        ("فارس", [("شیراز", 29.5918, 52.5837), ("مرودشت", 29.8742, 52.8025), ("کازرون", 29.6195, 51.6540), ("جهرم", 28.5000, 53.5605)]),
        ("خراسان رضوی", [("مشهد", 36.2605, 59.6168), ("نیشابور", 36.2133, 58.7958), ("سبزوار", 36.2126, 57.6819), ("تربت حیدریه", 35.2740, 59.2195)]),
        ("آذربایجان شرقی", [("تبریز", 38.0800, 46.2919), ("مراغه", 37.3917, 46.2398), ("مرند", 38.4329, 45.7749), ("میانه", 37.4211, 47.7150)]),
        ("گیلان", [("رشت", 37.2808, 49.5832), ("بندر انزلی", 37.4727, 49.4622), ("لاهیجان", 37.2071, 50.0039), ("لنگرود", 37.1970, 50.1535)]),
    ];

    public static void MapRequestServiceEndpoints(this RouteGroupBuilder api)
    {
        Seed(((IEndpointRouteBuilder)api).ServiceProvider.GetRequiredService<Store>());
        var rs = api.MapGroup("RequestService");

        // Step 1: the customer with this mobile number; Success = false sends the wizard to the create form.
        rs.MapGet("GetThisCustomerByPhoneNumber_Step1Async/{phoneNumber}", (string phoneNumber, Store store) =>
        {
            lock (store.Lock)
            {
                var customer = store.Table("Customers").FirstOrDefault(c => Str(c["PhoneNumber"]) == phoneNumber);
                return customer == null ? Api.Fail("مشتری با این شماره همراه یافت نشد") : Api.Ok(customer.DeepClone(), "مشتری یافت شد");
            }
        });

        rs.MapPost("CreateCustomer_Step2Async", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var customers = store.Table("Customers");
                if (customers.Any(c => Str(c["PhoneNumber"]) == Str(body["PhoneNumber"])))
                    return Api.Fail("مشتری دیگری با این شماره همراه ثبت شده است");
                var customer = new JsonObject
                {
                    ["CustomerID"] = Guid.NewGuid(),
                    ["FirstNameAndLastName"] = Str(body["FirstNameAndLastName"]),
                    ["NationalCode"] = Str(body["NationalCode"]),
                    ["PhoneNumber"] = Str(body["PhoneNumber"]),
                    ["CreateDate"] = DateTime.Now,
                    ["UpdateDate"] = DateTime.Now,
                };
                customers.Add(customer);
                return Api.Ok(customer.DeepClone(), "مشتری با موفقیت ثبت شد");
            }
        });

        rs.MapPut("EditCustomer_Step2_1Async", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var customers = store.Table("Customers");
                var customer = customers.FirstOrDefault(c => Id(c["CustomerID"]) == Id(body["CustomerID"]));
                if (customer == null)
                    return Api.Fail("مشتری یافت نشد");
                if (customers.Any(c => c != customer && Str(c["PhoneNumber"]) == Str(body["PhoneNumber"])))
                    return Api.Fail("مشتری دیگری با این شماره همراه ثبت شده است");
                foreach (var field in new[] { "FirstNameAndLastName", "NationalCode", "PhoneNumber" })
                    customer[field] = Str(body[field]);
                customer["UpdateDate"] = DateTime.Now;
                return Api.Ok(customer.DeepClone(), "مشخصات مشتری با موفقیت ویرایش شد");
            }
        });

        rs.MapGet("GetCapitals_Step3Async", (Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Table("Capitals").Select(c => c.DeepClone()).ToList());
        });

        // The province by its (Persian) name, with its cities.
        rs.MapGet("GetCityByCapitalName_Step4Async/{capitalname}", (string capitalname, Store store) =>
        {
            lock (store.Lock)
            {
                var capital = store.Table("Capitals").FirstOrDefault(c => Str(c["Capital_Value"]) == capitalname);
                if (capital == null)
                    return Api.Fail("استان یافت نشد");
                var view = (JsonObject)capital.DeepClone();
                view["Cities"] = new JsonArray(store.Table("Cities").Where(c => Int(c["CapitalID"]) == Int(capital["CapitalID"])).Select(c => c.DeepClone()).ToArray());
                return Api.Ok(view);
            }
        });

        rs.MapGet("GetAllCustomerAddressByCustomerID_Step6Async/{customerID:guid}", (Guid customerID, Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Table("CustomerAddresses").Where(a => Id(a["CustomerID"]) == customerID).Select(a => a.DeepClone()).ToList());
        });

        rs.MapPost("CreateCustomerAddress_Step5Async", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                if (!store.Table("Customers").Any(c => Id(c["CustomerID"]) == Id(body["CustomerID"])))
                    return Api.Fail("مشتری یافت نشد");
                var address = new JsonObject { ["CustomerAddressID"] = Guid.NewGuid(), ["CustomerID"] = Id(body["CustomerID"]), ["CreateDate"] = DateTime.Now };
                var refusal = FillAddress(store, address, body);
                if (refusal != null)
                    return Api.Fail(refusal);
                store.Table("CustomerAddresses").Add(address);
                return Api.Ok(address.DeepClone(), "آدرس با موفقیت ثبت شد");
            }
        });

        rs.MapPut("EditCustomerAddress_Step5_1Async", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var address = store.Table("CustomerAddresses").FirstOrDefault(a => Id(a["CustomerAddressID"]) == Id(body["CustomerAddressID"]));
                if (address == null)
                    return Api.Fail("آدرس یافت نشد");
                var refusal = FillAddress(store, address, body);
                return refusal != null ? Api.Fail(refusal) : Api.Ok(address.DeepClone(), "آدرس با موفقیت ویرایش شد");
            }
        });

        // Step 4: a new request of the current user for the customer at the address.
        rs.MapPost("CreateRequestService_Step7Async", (JsonObject body, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var customerID = Id(body["CustomerID"]);
                if (!store.Table("Customers").Any(c => Id(c["CustomerID"]) == customerID))
                    return Api.Fail("مشتری یافت نشد");
                if (!AddressOf(store, customerID, Id(body["CustomerAddressID"])))
                    return Api.Fail("آدرس انتخاب شده متعلق به این مشتری نیست");
                if (NotFinaly(store, customerID) != null)
                    return Api.Fail("این مشتری یک درخواست نهایی نشده دارد");
                var userId = user.FindFirstValue(ClaimTypes.NameIdentifier);
                var commission = store.Table("Users").FirstOrDefault(u => Str(u["Id"]) == userId)?["CommissionPercent"];
                var request = new JsonObject
                {
                    ["RequestServiceID"] = Guid.NewGuid(),
                    ["CustomerID"] = customerID,
                    ["CustomerAddressID"] = Id(body["CustomerAddressID"]),
                    ["UserId"] = userId,
                    ["IsDone"] = false,
                    ["IsFinalyAndCheckedByCustomerThenCheckedByMainCustomer"] = false,
                    ["CommissionPercent_Copy"] = Num(commission),
                    ["RequestServiceDateTIme"] = DateTime.Now,
                    ["CreateDate"] = DateTime.Now,
                    ["UpdateDate"] = DateTime.Now,
                    ["RequestService_Details"] = new JsonArray(),
                };
                ComputeTotals(request);
                store.Table("RequestServices").Add(request);
                return Api.Ok(View(store, request), "درخواست خدمات ثبت شد");
            }
        });

        // Step 4 again: the customer's request that is not final yet moves to another of his addresses.
        rs.MapPut("EditRequestServiceAddress_Step7_2Async", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var request = Request(store, Id(body["RequestServiceID"]));
                if (request == null)
                    return Api.Fail("درخواست یافت نشد");
                if (IsFinaly(request))
                    return Api.Fail("این درخواست نهایی شده است و قابل ویرایش نیست");
                if (!AddressOf(store, Id(request["CustomerID"]), Id(body["CustomerAddressID"])))
                    return Api.Fail("آدرس انتخاب شده متعلق به این مشتری نیست");
                request["CustomerAddressID"] = Id(body["CustomerAddressID"]);
                request["UpdateDate"] = DateTime.Now;
                return Api.Ok(View(store, request), "آدرس درخواست به روز شد");
            }
        });

        rs.MapGet("GetRequestServiceByCustomerIDThatIsNotFinalyAsync/{customerID:guid}", (Guid customerID, Store store) =>
        {
            lock (store.Lock)
            {
                var request = NotFinaly(store, customerID);
                return request == null ? Api.Fail("درخواست نهایی نشده‌ای برای این مشتری یافت نشد") : Api.Ok(View(store, request));
            }
        });

        rs.MapGet("GetThisRequestServiceByIDAsync/{requestServiceID:guid}", (Guid requestServiceID, Store store) =>
        {
            lock (store.Lock)
            {
                var request = Request(store, requestServiceID);
                return request == null ? Api.Fail("درخواست یافت نشد") : Api.Ok(View(store, request));
            }
        });

        // Step 5: a line (a product sub-group and a count) added to a request, or edited.
        rs.MapPost("AddRequestServiceDetail_Step8Async", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var request = Request(store, Id(body["RequestServiceID"]));
                if (request == null)
                    return Api.Fail("درخواست یافت نشد");
                var line = new JsonObject { ["RequestService_DetailID"] = Guid.NewGuid(), ["RequestServiceID"] = Id(request["RequestServiceID"]) };
                var refusal = FillLine(store, request, line, body);
                if (refusal != null)
                    return Api.Fail(refusal);
                request["RequestService_Details"]!.AsArray().Add(line);
                ComputeTotals(request);
                return Api.Ok(View(store, request)["RequestService_Details"], "خدمت به درخواست اضافه شد");
            }
        });

        rs.MapPut("EditRequestServiceDetail_Step8Async", (JsonObject body, Store store) =>
        {
            lock (store.Lock)
            {
                var detailID = Id(body["RequestService_DetailID"]);
                var request = store.Table("RequestServices").FirstOrDefault(r => r["RequestService_Details"]!.AsArray().Any(d => Id(d!["RequestService_DetailID"]) == detailID));
                if (request == null)
                    return Api.Fail("ردیف درخواست یافت نشد");
                var line = request["RequestService_Details"]!.AsArray().First(d => Id(d!["RequestService_DetailID"]) == detailID)!.AsObject();
                var refusal = FillLine(store, request, line, body);
                if (refusal != null)
                    return Api.Fail(refusal);
                ComputeTotals(request);
                return Api.Ok(View(store, request)["RequestService_Details"], "ردیف درخواست با موفقیت ویرایش شد");
            }
        });

        // Step 6: the customer has checked the request; it now waits for the main customer.
        rs.MapGet("FinilizeTheRequestByCustomer_Step10Async/{requestServiceID:guid}", (Guid requestServiceID, Store store) =>
        {
            lock (store.Lock)
            {
                var request = Request(store, requestServiceID);
                if (request == null)
                    return Api.Fail("درخواست یافت نشد");
                if (IsFinaly(request))
                    return Api.Fail("این درخواست قبلا نهایی شده است");
                if (request["RequestService_Details"]!.AsArray().Count == 0)
                    return Api.Fail("درخواست بدون خدمت قابل نهایی شدن نیست؛ ابتدا خدمات را انتخاب کنید");
                request["IsFinalyAndCheckedByCustomerThenCheckedByMainCustomer"] = true;
                request["UpdateDate"] = DateTime.Now;
                return Api.Ok(View(store, request), "درخواست شما با موفقیت نهایی شد");
            }
        });

        rs.MapGet("GetAllRequestServiceAsync", (Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Table("RequestServices").Select(r => View(store, r)).ToList());
        });

        // The current user's requests (the client sends the body null: no date filter).
        rs.MapPost("GetAllRequestServiceByUserIDAsync", (Store store, ClaimsPrincipal user) =>
        {
            var userId = user.FindFirstValue(ClaimTypes.NameIdentifier);
            lock (store.Lock)
                return Api.Ok(store.Table("RequestServices").Where(r => Str(r["UserId"]) == userId).Select(r => View(store, r)).ToList());
        });
    }

    private static void Seed(Store store)
    {
        lock (store.Lock)
        {
            if (store.Table("Capitals").Count > 0)
                return;
            int cityID = 0;
            for (int i = 0; i < Provinces.Length; i++)
            {
                var (capital, cities) = Provinces[i];
                store.Table("Capitals").Add(new JsonObject
                {
                    ["CapitalID"] = i + 1, ["Capital_Value"] = capital, ["Center"] = cities[0].City,
                    ["Latitude"] = cities[0].Lat, ["Longitude"] = cities[0].Lng,
                });
                foreach (var (city, lat, lng) in cities)
                    store.Table("Cities").Add(new JsonObject
                    {
                        ["CityID"] = ++cityID, ["CapitalID"] = i + 1, ["City_Value"] = city, ["Latitude"] = lat, ["Longitude"] = lng,
                    });
            }
        }
    }

    private static string? Str(JsonNode? node) => node?.GetValue<string>();
    private static Guid Id(JsonNode? node) => node == null ? Guid.Empty : node.GetValue<Guid>();
    private static int? Int(JsonNode? node) => node?.GetValue<int>();
    // A number however it was stored (an int, a double, a JSON number or its text); absent: 0.
    private static double Num(JsonNode? node) => double.TryParse(node?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
    private static bool IsFinaly(JsonObject request) => request["IsFinalyAndCheckedByCustomerThenCheckedByMainCustomer"]!.GetValue<bool>();

    private static JsonObject? Request(Store store, Guid requestServiceID)
        => store.Table("RequestServices").FirstOrDefault(r => Id(r["RequestServiceID"]) == requestServiceID);

    private static JsonObject? NotFinaly(Store store, Guid customerID)
        => store.Table("RequestServices").FirstOrDefault(r => Id(r["CustomerID"]) == customerID && !IsFinaly(r));

    private static bool AddressOf(Store store, Guid customerID, Guid customerAddressID)
        => store.Table("CustomerAddresses").Any(a => Id(a["CustomerAddressID"]) == customerAddressID && Id(a["CustomerID"]) == customerID);

    // Copies the address fields; the city must be one of the province's. Returns the refusal, if any.
    private static string? FillAddress(Store store, JsonObject address, JsonObject body)
    {
        var city = store.Table("Cities").FirstOrDefault(c => Int(c["CityID"]) == Int(body["CityID"]) && Int(c["CapitalID"]) == Int(body["CapitalID"]));
        if (city == null)
            return "لطفا استان و سپس شهر آدرس را انتخاب کنید";
        foreach (var field in new[] { "MainAddress_Title", "MainAddress", "HouseNumber", "Unit" })
            address[field] = Str(body[field]);
        address["CapitalID"] = Int(city["CapitalID"]);
        address["CityID"] = Int(city["CityID"]);
        address["Latitude"] = city["Latitude"]!.GetValue<double>();
        address["Longitude"] = city["Longitude"]!.GetValue<double>();
        address["UpdateDate"] = DateTime.Now;
        return null;
    }

    // Copies a line's group, count and the group's install price. Returns the refusal, if any.
    private static string? FillLine(Store store, JsonObject request, JsonObject line, JsonObject body)
    {
        if (IsFinaly(request))
            return "این درخواست نهایی شده است و قابل ویرایش نیست";
        var group = ProductGroupEndpoints.Find(store, Id(body["ProductGroupID"]));
        if (group == null || group["IsDelete"]?.GetValue<bool>() == true)
            return "لطفا محصول را انتخاب کنید";
        var count = Int(body["Count"]) ?? 0;
        if (count < 1)
            return "تعداد باید دست کم ۱ باشد";
        var price = Num(group["ProductRequestServicePrice"]);
        line["ProductGroupID"] = Id(group["ProductGroupID"]);
        line["Count"] = count;
        line["ProductRequestServicePrice_Copy"] = price;
        line["TotalRow_RequestService_Detail"] = price * count;
        request["UpdateDate"] = DateTime.Now;
        return null;
    }

    // Total_Service is the sum of the line totals; no products are sold through a request here.
    private static void ComputeTotals(JsonObject request)
    {
        var service = request["RequestService_Details"]!.AsArray().Sum(d => Num(d!["TotalRow_RequestService_Detail"]));
        request["Total_Service"] = service;
        request["Total_ProductSold"] = 0.0;
        request["Total_Final"] = service;
    }

    // The request as the client reads it: with its customer and each line's product group.
    private static JsonObject View(Store store, JsonObject request)
    {
        var view = (JsonObject)request.DeepClone();
        view["Customer"] = store.Table("Customers").FirstOrDefault(c => Id(c["CustomerID"]) == Id(request["CustomerID"]))?.DeepClone();
        foreach (var line in view["RequestService_Details"]!.AsArray())
            line!["ProductGroup"] = ProductGroupEndpoints.Find(store, Id(line["ProductGroupID"]))?.DeepClone();
        return view;
    }
}
