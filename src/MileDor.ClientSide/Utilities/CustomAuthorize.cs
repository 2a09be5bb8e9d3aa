using Microsoft.AspNetCore.Authorization;
using Solvalix_Shared_FrontAndBack.RolesEnum;

namespace MileDor.ClientSide.Utilities
{
    // The user needs one of the permissions; they travel as numeric role claims.
    public class CustomAuthorize : AuthorizeAttribute
    {
        public CustomAuthorize(params PermissionEnum[] permissions)
        {
            Roles = string.Join(",", permissions.Select(p => p.ToIntAsString()));
        }
    }
}
