/*
 * Code-behind for the navigation menu's login and logout area: on initialization it reads the
 * current user's role claims into display-ready role names and assembles a four-part version
 * string. Logout deletes the stored "token" from local storage, queries the authentication state
 * again, then sends the user to the login page.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Threading.Tasks;
using static MudBlazor.CategoryTypes;


namespace MileDor.ClientSide.Shared
{
    public partial class NavMenu_LoginLogOut
    {

        public string Major_Minor_Build_Revision { get; set; }
        public string Major_Minor { get; set; }
        public string Build { get; set; }
        public string Revision { get; set; }

        [Inject]
        private AuthenticationStateProvider AuthStateProvider { get; set; }

        [Inject]
        private ILocalStorageService LocalStorage { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        public IEnumerable<Claim> thisUserRoles = new List<Claim>();
        public IEnumerable<string> characterRoles = new List<string>();


        protected override async Task OnInitializedAsync()
        {
            var authState = await AuthStateProvider.GetAuthenticationStateAsync();
            // Only claims of the role type are kept; characterRoles drops any value containing a
            // digit, strips outer brackets and quotes, and removes duplicates, so ["Admin"]
            // becomes Admin.
            thisUserRoles = authState.User.Claims?.Where(t => t.Type == ClaimTypes.Role);
            characterRoles = thisUserRoles.Where(item => !item.Value.Any(char.IsDigit))
                           .Select(item => item.Value.Trim(new char[] { '[', ']' }).Replace("\"", ""))
                           .Distinct();

           
            // Get the version of the main project
            Major_Minor = Assembly.GetEntryAssembly().GetName().Version.ToString(2);
            // Build and revision come from the executing assembly and Program's assembly, while
            // Major_Minor uses the entry assembly's first two parts.
            Build = Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();
            Revision = typeof(Program).Assembly.GetName().Version.Revision.ToString();

            // For example, 1.2 with build 3 and revision 4 gives 1.2.3.4.
            Major_Minor_Build_Revision = Major_Minor + "." + Build + "." + Revision;
        }

        private void Login()
        {
            // With forceLoad false, navigation stays inside the running app instead of reloading
            // the page.
            NavigationManager.NavigateTo("/Login", forceLoad: false);
        }
        private async Task Logout()
        {
            await LocalStorage.RemoveItemAsync("token");
            // The provider is queried only after the token is removed and before redirecting to
            // login.
            await AuthStateProvider.GetAuthenticationStateAsync();

            Login();
        }
    }
}
