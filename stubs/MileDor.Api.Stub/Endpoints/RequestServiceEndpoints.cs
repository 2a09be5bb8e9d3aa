// Stand-in for the MileDor backend API server (not in this repository): the RequestService API the client calls.
namespace MileDor.Api.Stub;

public static class RequestServiceEndpoints
{
    public static void MapRequestServiceEndpoints(this RouteGroupBuilder api)
    {
    }
}
