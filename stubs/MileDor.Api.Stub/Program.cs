// Stand-in for the MileDor backend API server (not in this repository): the API under /api/...,
// and the Blazor WebAssembly client itself, on http://127.0.0.1:5080/.
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;
using MileDor.Api.Stub;

var builder = WebApplication.CreateBuilder(args);

builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
builder.Services.AddSingleton<Store>();
builder.Services.AddSingleton<Tokens>();
builder.Services.AddSingleton<SmsGateway>();
builder.Services.AddSingleton<RecaptchaStandIn>();
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
{
    options.MapInboundClaims = false;
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false,
        ValidateAudience = false,
        ClockSkew = TimeSpan.Zero,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(builder.Configuration["Jwt:Key"]!)),
    };
});
builder.Services.AddAuthorization();

var app = builder.Build();

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();
app.UseAuthentication();
app.UseAuthorization();

app.MapAuthEndpoints();
app.MapRecaptchaEndpoints();

var api = app.MapGroup("/api/v1").RequireAuthorization();
api.MapUserEndpoints();
api.MapRoleEndpoints();
api.MapPaymentInfoEndpoints();
api.MapSmsInfoEndpoints();
api.MapProductGroupEndpoints();
api.MapProductEndpoints();
api.MapRequestServiceEndpoints();
api.MapMaintenanceEndpoints();

app.MapFallbackToFile("index.html");

app.Run();

public partial class Program { }
