/*
 * Holds a role's identifier and name for role forms, with Name required and capped at 200
 * characters.
 */
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.Users.Roles.DTOs
{
    public class RoleViewModel
    {

        public string? Id { get; set; }

        [Display(Name = "نام نقش")]
        [MaxLength(200)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Name { get; set; }
    }
}
