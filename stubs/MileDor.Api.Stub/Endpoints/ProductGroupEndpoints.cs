// Stand-in for the MileDor backend API server (not in this repository): the ProductGroup API the client calls.
namespace MileDor.Api.Stub;

public static class ProductGroupEndpoints
{
    public static void MapProductGroupEndpoints(this RouteGroupBuilder api)
    {
    }
}
