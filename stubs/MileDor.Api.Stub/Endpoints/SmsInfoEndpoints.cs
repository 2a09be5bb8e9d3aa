// Stand-in for the MileDor backend API server (not in this repository): the SmsInfo API the client calls.
namespace MileDor.Api.Stub;

public static class SmsInfoEndpoints
{
    public static void MapSmsInfoEndpoints(this RouteGroupBuilder api)
    {
    }
}
