// Stand-in for Google reCAPTCHA v3: wwwroot/recaptcha/api.js asks /recaptcha/token for a token, and
// ReVerifyToken scores the token it is sent: one this stand-in issued in the last two minutes passes, any other fails.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace MileDor.Api.Stub;

public class RecaptchaStandIn
{
    private readonly ConcurrentDictionary<string, (string Action, DateTime Issued)> _issued = new();

    public string Issue(string action)
    {
        var token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()) + Convert.ToBase64String(Guid.NewGuid().ToByteArray());
        _issued[token] = (action, DateTime.UtcNow);
        return token;
    }

    public (bool Valid, string Action, DateTime Issued) Verify(string? token)
    {
        // A token passes again on each later check within two minutes; reCAPTCHA verifies a token
        // only once.
        if (token != null && _issued.TryGetValue(token, out var issued) && DateTime.UtcNow - issued.Issued < TimeSpan.FromMinutes(2))
            return (true, issued.Action, issued.Issued);
        return (false, "", DateTime.UtcNow);
    }
}

public static class RecaptchaEndpoints
{
    public static void MapRecaptchaEndpoints(this WebApplication app)
    {
        app.MapPost("/recaptcha/token", (string? action, RecaptchaStandIn recaptcha) => Results.Text(recaptcha.Issue(action ?? "")));

        app.MapPost("/api/v1/GoogleCaptchaClientSide/ReVerifyToken", (JsonObject body, RecaptchaStandIn recaptcha, HttpContext context) =>
        {
            var (valid, action, issued) = recaptcha.Verify(body["Token"]?.GetValue<string>());
            // The score is fixed, unlike reCAPTCHA's risk-based score.
            var answer = new { success = valid, score = valid ? 0.9 : 0.0, action, challenge_ts = issued, hostname = context.Request.Host.Host };
            return valid ? Api.Ok(answer) : Api.Fail("اعتبارسنجی کپچا ناموفق بود، صفحه را دوباره بارگذاری کنید", answer);
        });
    }
}
