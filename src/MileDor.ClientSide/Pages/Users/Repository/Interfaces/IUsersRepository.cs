/*
 * Declares the user management calls: listing active and inactive users, soft delete and restore,
 * create and edit, role lookups and password change. Users are keyed by string IDs, and each
 * result comes wrapped in ApiResponse.
 */
using MileDor.ClientSide.Pages.Users.Repository.DTOs;
using MileDor.ClientSide.Pages.Users.Roles.DTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.Users.Repository.Interfaces
{
    public interface IUsersRepository
    {

        Task<ApiResponse<List<User_ViewModel>>> GetListInactivatedUsersAsync();
        Task<ApiResponse<List<User_ViewModel>>> GetListActivatedUsersAsync();
        /// <summary>
        /// Soft delete and RestoreDeletedUserByIdAsync form a pair on the same string ID, each with
        /// a bool payload.
        /// </summary>
        Task<ApiResponse<bool>> SoftDeleteUserByIdAsync(string id);
        Task<ApiResponse<bool>> RestoreDeletedUserByIdAsync(string id);
        Task<ApiResponse<string>> CreateUserAsync(CreateUserViewModel user);
        Task<ApiResponse<List<RoleViewModel>>> GetAllRolesAsync();
        /// <summary>
        /// Returns a user's selected roles as plain strings, unlike GetAllRolesAsync, which returns
        /// RoleViewModel items.
        /// </summary>
        Task<ApiResponse<List<string>>> GetAllSelectedRolesAsync(string id);
        Task<ApiResponse<UserViewModel>> GetThisUserByIDAsync(string id);
        /// <summary>
        /// Edit takes UserViewModel, while create takes the separate CreateUserViewModel.
        /// </summary>
        Task<ApiResponse<string>> EditUserAsync(UserViewModel userViewModel);
        Task<ApiResponse<bool>> ChangePasswordByCurrentPassWordAsync(ChangePasswordByCurentPasswordViewModel CurentPasswordViewModel);
    }
}
