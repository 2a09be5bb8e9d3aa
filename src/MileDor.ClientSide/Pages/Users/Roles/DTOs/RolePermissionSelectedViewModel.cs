/*
 * Carries role-to-permission assignments between client pages and the role API. One shape lists
 * the selected permission IDs for a role, and the other carries full permission records with their
 * parent link.
 */
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.Users.Roles.DTOs
{
    public class RolePermissionSelectedViewModel
    {
        public List<int> RolePermissionSelected { get; set; }
        public string RoleID { get; set; }
    }

    public class PermissionViewModel
    {
        [Key]
        public int PermissionId { get; set; }
        public string PermissionTitle { get; set; }
        public int? ParentID { get; set; }

    }

    public class RolePermissionSelected_V2ViewModel
    {
        public List<PermissionViewModel> RolePermissionSelected { get; set; }
        public string RoleID { get; set; }
    }
}
