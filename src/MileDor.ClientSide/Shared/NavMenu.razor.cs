/*
 * Builds the side navigation as two full-height paper panels: one holds the menu of links and the
 * other holds the login/logout component. Each link is wrapped in an AuthorizeView, so it appears
 * only for users in the role made from its permission. Links that belong together sit in a
 * collapsible group. OnInitializedAsync reads the authentication state once and stores, for each
 * group, how many of its permissions the user holds. A count of zero stops that group from
 * rendering at all.
 */
#pragma warning disable 1591

namespace MileDor.ClientSide.Shared
{
    using System;
    using System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Authorization;
    using global::Microsoft.AspNetCore.Components.Forms;
    using global::Microsoft.AspNetCore.Components.Rendering;
    using global::Microsoft.AspNetCore.Components.Routing;
    using global::Microsoft.AspNetCore.Components.Web;
    using global::Microsoft.AspNetCore.Components.Web.Virtualization;
    using global::Microsoft.AspNetCore.Components.WebAssembly.Http;
    using global::Microsoft.JSInterop;
    using Solvalix_Shared_FrontAndBack.RolesEnum;
    using MileDor.ClientSide.Shared;
    using MileDor.ClientSide.Resources;
    using System.Net.Http.Json;
    using MudBlazor;
    public class NavMenu : ComponentBase
    {
        [Inject]
        AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        /// <summary>
        /// Never read in this file; the panels take their colours from the surrounding MudBlazor
        /// theme.
        /// </summary>
        MudTheme Theme = new MudTheme();
        /// <summary>
        /// Set once in OnInitializedAsync; checkUserIsInRole returns false while it is still null.
        /// </summary>
        public AuthenticationState authState { get; set; }
        /// <summary>
        /// Starts above zero so the group still renders before OnInitializedAsync finishes and
        /// overwrites it with the real count.
        /// </summary>
        public int Users { get; set; } = 3;
        public int Product { get; set; } = 3;
        public int PanelGlobalSetting { get; set; } = 2;

        /// <summary>
        /// Sequence numbers must stay distinct within each builder. AddPaperParameters takes five
        /// of them, so the first panel uses 1–5 with content at 6, and the second uses 9–13 with
        /// content at 14.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            AddPaperParameters(builder, 1);
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudNavMenu>(0);
                paper.AddComponentParameter(1, "Color", Color.Primary);
                paper.AddComponentParameter(2, "Class", "mud-width-full");
                paper.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildMenuItems);
                paper.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n");
            builder.OpenComponent<MudPaper>(8);
            AddPaperParameters(builder, 9);
            builder.AddComponentParameter(14, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<NavMenu_LoginLogOut>(0);
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Writes five parameters at sequence to sequence+4. Callers must leave that range free and
        /// put their next parameter at sequence+5 or later.
        /// </summary>
        private static void AddPaperParameters(RenderTreeBuilder builder, int sequence)
        {
            builder.AddComponentParameter(sequence, "Width", "350px");
            builder.AddComponentParameter(sequence + 1, "Height", "100%");
            builder.AddComponentParameter(sequence + 2, "Square", true);
            builder.AddComponentParameter(sequence + 3, "Class", "d-inline-flex py-3 z-0");
            builder.AddComponentParameter(sequence + 4, "Elevation", 0);
        }

        /// <summary>
        /// Group and permission-view helpers take whole ranges of sequence numbers. Groups at 10,
        /// 20 and 30 each use six numbers, and the views at 4, 40 and 50 use three each. The start
        /// numbers are spaced so none of these ranges overlap.
        /// </summary>
        private void BuildMenuItems(RenderTreeBuilder menu)
        {
            menu.OpenComponent<MudDivider>(0);
            menu.AddComponentParameter(1, "Class", "my-2");
            menu.CloseComponent();

            menu.AddContent(2, NavLink("/", Icons.Material.Filled.Home, false, Resource.HomePage));
            menu.AddContent(3, NavLink("/clientside_requestservice", Icons.Material.Filled.BorderAll, null, Resource.MyRequestServices));

            AddPermissionView(menu, 4, PermissionEnum.Dashboard,
                NavLink("/Dashbord", Icons.Material.Filled.Dashboard, null, Resource.Dashbord), null);

            // BuildMenuItems runs on every render, so each group is only added while its count
            // from OnInitializedAsync is above zero.
            if (Users > 0)
            {
                AddNavGroup(menu, 10, Resource.Users, group =>
                {
                    // The lambda passed as notAuthorized is never invoked, because
                    // AddPermissionView does not use that argument. The group counts therefore
                    // come only from OnInitializedAsync.
                    AddPermissionView(group, 0, PermissionEnum.ActivatedUsers,
                        NavLink("/users/ActivatedUsers", Icons.Material.Filled.People, false, Resource.ActivatedUsers), () => Users -= 1);
                    AddPermissionView(group, 10, PermissionEnum.InactivatedUsers,
                        NavLink("/users/InactivatedUsers", Icons.Material.Filled.People, false, Resource.InactivatedUsers), () => Users -= 1);
                    AddPermissionView(group, 20, PermissionEnum.Roles,
                        NavLink("/users/Roles", Icons.Material.Filled.People, false, Resource.Roles), () => Users -= 1);
                });
            }

            if (PanelGlobalSetting > 0)
            {
                AddNavGroup(menu, 20, Resource.PanelGlobalSetting, group =>
                {
                    AddPermissionView(group, 0, PermissionEnum.PaymentInfo,
                        NavLink("/paymentInfo", Icons.Material.Filled.BorderAll, false, Resource.PaymentInfoManagement), () => PanelGlobalSetting -= 1);
                    AddPermissionView(group, 10, PermissionEnum.InactivatedUsers,
                        NavLink("/smsInfo", Icons.Material.Filled.BorderAll, false, Resource.SmsInfoManagement), () => PanelGlobalSetting -= 1);
                });
            }

            if (Product > 0)
            {
                AddNavGroup(menu, 30, Resource.ProductManagement, group =>
                {
                    AddPermissionView(group, 0, PermissionEnum.ProductGroup,
                        NavLink("/productgroup", Icons.Material.Filled.BorderAll, null, Resource.Management, Resource.ProductGroup), () => Product -= 1);
                    AddPermissionView(group, 10, PermissionEnum.Product,
                        NavLink("/product", Icons.Material.Filled.BorderAll, null, Resource.Management, Resource.Product), () => Product -= 1);
                });
            }

            AddPermissionView(menu, 40, PermissionEnum.ServiceRequest,
                NavLink("/servicerequest", Icons.Material.Filled.BorderAll, null, Resource.Management, Resource.ServiceRequest), null);

            AddPermissionView(menu, 50, PermissionEnum.Maintenance,
                NavLink("/maintenance", Icons.Material.Filled.Storage, null, Resource.Maintenance), null);

            menu.OpenComponent<MudSpacer>(60);
            menu.CloseComponent();
        }

        private static void AddNavGroup(RenderTreeBuilder builder, int sequence, string title, RenderFragment childContent)
        {
            builder.OpenComponent<MudNavGroup>(sequence);
            builder.AddComponentParameter(sequence + 1, "Title", title);
            builder.AddComponentParameter(sequence + 2, "IconColor", Color.Inherit);
            builder.AddComponentParameter(sequence + 3, "Icon", Icons.Material.Filled.BorderAll);
            builder.AddComponentParameter(sequence + 4, "Expanded", false);
            builder.AddComponentParameter(sequence + 5, "ChildContent", childContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// The Authorized fragment ignores the authentication context it is given and returns the
        /// prebuilt link. Users outside the role get no content, because no NotAuthorized fragment
        /// is set.
        /// </summary>
        private static void AddPermissionView(RenderTreeBuilder builder, int sequence, PermissionEnum permission, RenderFragment authorized, Action notAuthorized)
        {
            builder.OpenComponent<AuthorizeView>(sequence);
            // AuthorizeView treats Roles as a comma-separated list and shows content when the user
            // is in any listed role. Here the list holds just the single string from
            // ToIntAsString.
            builder.AddComponentParameter(sequence + 1, "Roles", permission.ToIntAsString());
            builder.AddComponentParameter(sequence + 2, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized));
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a deferred fragment, so the link is built each time the caller renders it rather
        /// than when NavLink is called.
        /// </summary>
        private static RenderFragment NavLink(string href, string icon, bool? disabled, params string[] texts)
        {
            return builder =>
            {
                builder.OpenComponent<MudNavLink>(0);
                builder.AddComponentParameter(1, "Href", href);
                builder.AddComponentParameter(2, "IconColor", Color.Inherit);
                builder.AddComponentParameter(3, "Icon", icon);
                // When disabled is null, the Disabled parameter is left out and MudNavLink keeps
                // its default. Passing false sets it explicitly.
                if (disabled.HasValue)
                {
                    builder.AddComponentParameter(4, "Disabled", disabled.Value);
                }
                builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
                {
                    // Joins the texts with single spaces. For example, texts of
                    // Resource.Management and Resource.Product render as the Management text, a
                    // space, then the Product text. Repeating sequence numbers 6 and 7 inside the
                    // loop is allowed because Blazor diffs loop output by position.
                    for (int i = 0; i < texts.Length; i++)
                    {
                        if (i > 0)
                        {
                            content.AddMarkupContent(6, " ");
                        }
                        content.AddContent(7, texts[i]);
                    }
                }));
                builder.CloseComponent();
            };
        }

        protected override async Task OnInitializedAsync()
        {
            // The authentication state is read once here, so the counts below reflect the user at
            // first render only.
            authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            // A group shows when the user may see one of its links (counting in NotAuthorized fell again on every render).
            Users = new[] { PermissionEnum.ActivatedUsers, PermissionEnum.InactivatedUsers, PermissionEnum.Roles }.Count(p => checkUserIsInRole(p.ToIntAsString()));
            PanelGlobalSetting = new[] { PermissionEnum.PaymentInfo, PermissionEnum.InactivatedUsers }.Count(p => checkUserIsInRole(p.ToIntAsString()));
            Product = new[] { PermissionEnum.ProductGroup, PermissionEnum.Product }.Count(p => checkUserIsInRole(p.ToIntAsString()));
        }
        /// <summary>
        /// Returns true only when authState is set, the identity is authenticated and the user has
        /// the given role. Every other case, including an anonymous user, returns false.
        /// </summary>
        bool checkUserIsInRole(string role)
        {
            if (authState is not null)
            {
                if (authState?.User?.Identity?.IsAuthenticated == true)
                {
                    if (authState.User.IsInRole(role))
                    {
                        return true;
                    }
                    else return false;
                }
                else return false;
            }
            else
                return false;
        }
    }

}
#pragma warning restore 1591
