// Stand-in for the MileDor backend API server (not in this repository): the PaymentInfo API the client calls.
namespace MileDor.Api.Stub;

public static class PaymentInfoEndpoints
{
    public static void MapPaymentInfoEndpoints(this RouteGroupBuilder api)
    {
    }
}
