// Stand-in for the MileDor backend API server (not in this repository): the Product API the client calls.
namespace MileDor.Api.Stub;

public static class ProductEndpoints
{
    public static void MapProductEndpoints(this RouteGroupBuilder api)
    {
    }
}
