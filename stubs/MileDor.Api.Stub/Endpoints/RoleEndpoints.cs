// Stand-in for the MileDor backend API server (not in this repository): the Role API the client calls.
namespace MileDor.Api.Stub;

public static class RoleEndpoints
{
    public static void MapRoleEndpoints(this RouteGroupBuilder api)
    {
    }
}
