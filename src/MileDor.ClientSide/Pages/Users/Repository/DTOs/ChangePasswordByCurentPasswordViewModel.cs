/*
 * A password change checked against the current password; nothing in this class checks that
 * RePassword equals Password.
 */
namespace MileDor.ClientSide.Pages.Users.Repository.DTOs
{
    public class ChangePasswordByCurentPasswordViewModel
    {
        public string Id { get; set; }

        public string CurrentPassword { get; set; }

        public string Password { get; set; }

        public string RePassword { get; set; }
    }
}
