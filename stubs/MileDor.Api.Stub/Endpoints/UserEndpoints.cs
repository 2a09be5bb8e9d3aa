// Stand-in for the MileDor backend API server (not in this repository): the User API the client calls.
namespace MileDor.Api.Stub;

public static class UserEndpoints
{
    public static void MapUserEndpoints(this RouteGroupBuilder api)
    {
    }
}
