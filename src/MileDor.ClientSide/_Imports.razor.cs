global using System.Net.Http.Json;
global using Microsoft.AspNetCore.Components.Routing;
global using Microsoft.AspNetCore.Components.Web;
global using Microsoft.JSInterop;
global using MileDor.ClientSide;
global using MileDor.ClientSide.Components;
global using MileDor.ClientSide.Services;
global using MudBlazor;
global using System;
global using MudBlazor.Services;
global using MileDor.ClientSide.Helper.EnumsResource;
global using MileDor.ClientSide.Helper;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MileDor.ClientSide;

public class _Imports : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }
}
