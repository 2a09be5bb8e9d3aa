/*
 * Declares the role calls: list, add, fetch, edit and hard delete by string ID, plus the
 * permission lookups and assignment. Each result comes wrapped in ApiResponse, with a string
 * payload from the write calls.
 */
using MileDor.ClientSide.Pages.Users.Roles.DTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.Users.Roles.Repository.Interfaces
{
    public interface IRoleRepository
    {
        Task<ApiResponse<List<RoleViewModel>>> GetListRoleAsync();
        Task<ApiResponse<string>> HardDeleteRoleAsync(string id);

        Task<ApiResponse<string>> AddRoleAsync(RoleViewModel role);

        Task<ApiResponse<RoleViewModel>> GetThisRoleByIDAsync(string id);
        Task<ApiResponse<string>> EditRoleAsync(RoleViewModel role);

        Task<ApiResponse<List<PermissionViewModel>>> GetAllPermissionAsync();
        /// <summary>
        /// Two assignment calls exist: this one takes RolePermissionSelectedViewModel, and the V2
        /// call takes RolePermissionSelected_V2ViewModel.
        /// </summary>
        Task<ApiResponse<string>> SelectRolePermissionAsync(RolePermissionSelectedViewModel rolePermissionSelectedViewModel);
        Task<ApiResponse<string >> SelectRolePermission_V2Async(RolePermissionSelected_V2ViewModel rolePermissionSelectedViewModel);
        /// <summary>
        /// Returns the selection as a RolePermissionSelectedViewModel, while the V2 call returns a
        /// list of PermissionViewModel.
        /// </summary>
        Task<ApiResponse<RolePermissionSelectedViewModel>> GetAllSelectRolePermissionByRoleIDAsync(string roleID);
        Task<ApiResponse<List<PermissionViewModel>>> GetAllSelectRolePermissionByRoleID_V2Async(string roleID);

    }
}
