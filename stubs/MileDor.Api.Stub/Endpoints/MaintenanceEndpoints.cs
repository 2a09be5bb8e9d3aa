// Stand-in for the MileDor backend API server (not in this repository): the Maintenance API the client calls.
namespace MileDor.Api.Stub;

public static class MaintenanceEndpoints
{
    public static void MapMaintenanceEndpoints(this RouteGroupBuilder api)
    {
    }
}
