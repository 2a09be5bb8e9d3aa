/*
 * Builds the app's root render tree in code: authentication state is cascaded to a Router that
 * scans this assembly for routes, renders matched pages through AuthorizeRouteView with
 * MainLayout, and moves focus to the page's h1 after each navigation. A visitor who is not signed
 * in is sent to /login when a page refuses them or no route matches, while a signed-in user sees
 * an inline message. OnInitializedAsync reads the starting authentication state, keeps
 * IsUserAuthenticated updated from AuthenticationStateChanged, and redirects to /login when nobody
 * is signed in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace MileDor.ClientSide;

public class App : ComponentBase
{
    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

    [Inject]
    private NavigationManager _navigationManager { get; set; }

    private bool IsUserAuthenticated { get; set; }

    /// <summary>
    /// Sequence numbers 0 to 18 are fixed per call site so render diffing can match frames between
    /// renders; keep them unique and unchanged when editing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingAuthenticationState>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(routerBuilder =>
        {
            routerBuilder.OpenComponent<Router>(2);
            routerBuilder.AddComponentParameter(3, "AppAssembly", typeof(App).Assembly);
            routerBuilder.AddAttribute(4, "Found", (RenderFragment<RouteData>)(routeData => foundBuilder =>
            {
                foundBuilder.OpenComponent<AuthorizeRouteView>(5);
                foundBuilder.AddComponentParameter(6, "RouteData", routeData);
                foundBuilder.AddComponentParameter(7, "DefaultLayout", typeof(Shared.MainLayout));
                foundBuilder.AddAttribute(8, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorizedBuilder =>
                {
                    // A signed-in user who fails authorization gets a message; an anonymous user
                    // gets no markup and is navigated to /login.
                    if (context.User.Identity.IsAuthenticated)
                    {
                        notAuthorizedBuilder.AddMarkupContent(9, "<p>\r\n    دسترسی ندارید!\r\n</p>");
                        return;
                    }
                    // forceLoad false keeps navigation inside the running app, and replace false
                    // adds a history entry.
                    _navigationManager.NavigateTo("/login", false, false);
                }));
                foundBuilder.CloseComponent();
                foundBuilder.AddMarkupContent(10, "\r\n\r\n");
                foundBuilder.OpenComponent<FocusOnNavigate>(11);
                foundBuilder.AddComponentParameter(12, "RouteData", routeData);
                foundBuilder.AddComponentParameter(13, "Selector", "h1");
                foundBuilder.CloseComponent();
            }));
            routerBuilder.AddAttribute(14, "NotFound", (RenderFragment)(notFoundBuilder =>
            {
                notFoundBuilder.OpenComponent<PageTitle>(15);
                notFoundBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(titleBuilder =>
                {
                    titleBuilder.AddContent(17, "Not found");
                }));
                notFoundBuilder.CloseComponent();
                // Reads the cached flag rather than the cascaded state; the change handler sets it
                // without calling StateHasChanged, so a new value shows only on the next render.
                if (IsUserAuthenticated)
                {
                    notFoundBuilder.AddMarkupContent(18, "<p>\r\n    صفحه مورد نظر یافت نشد\r\n</p>");
                    return;
                }
                _navigationManager.NavigateTo("/login", false, false);
            }));
            routerBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        IsUserAuthenticated = authState?.User?.Identity?.IsAuthenticated ?? false;
        // The handler is subscribed each time the component initializes and is never removed.
        AuthenticationStateProvider.AuthenticationStateChanged += async state => IsUserAuthenticated = (await state).User.Identity?.IsAuthenticated ?? false;

        // The redirect happens for every route, including pages that allow anonymous access.
        if (!IsUserAuthenticated)
        {
            RedirectToLogin();
        }
    }

    private void RedirectToLogin()
    {
        _navigationManager.NavigateTo("/login", false, false);
    }
}
