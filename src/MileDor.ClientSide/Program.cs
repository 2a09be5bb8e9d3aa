using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MileDor.ClientSide;
using MileDor.ClientSide.Services;

// Starts the Blazor WebAssembly client: it mounts App at #app and HeadOutlet after head, registers
// services, and sets up two HttpClients on the host's base address.
var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

builder.Services.AddAuthorizationCore();
builder.Services.AddCustomServiceToClient();
// Only this named client passes through AuthorizationHeaderHandler; the plain HttpClient below
// sends no token.
builder.Services.AddHttpClient("DefaultHttpClient", client => client.BaseAddress = new Uri(builder.HostEnvironment.BaseAddress))
    .AddHttpMessageHandler<AuthorizationHeaderHandler>();
builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });

await builder.Build().RunAsync();
