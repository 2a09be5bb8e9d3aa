/*
 * Declares the account calls the client pages use: token re-verification, password login, and a
 * first and last login step. Each result comes wrapped in ApiResponse, with a bool payload from
 * the first step and a string payload from the others.
 */
using MileDor.ClientSide.Pages.Account.DTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.Account.Repository.Interfaces
{
    public interface IAccountRepository
    {
        Task<ApiResponse<GoogleREspo>> ReVerifyTokenAsync(TokenViewModel tokenViewModel);
        Task<ApiResponse<string>> LoginWithUserNameByPasswordAsync(LoginViewModelWithUserNameAndPassword loginViewModelWithUserNameAndPassword);
        Task<ApiResponse<bool>> UserLoginFirstStepAsync(UserLoginFirstStep_ViewModel customerLoginFirstStep_ViewModel);
        Task<ApiResponse<string>> UserLoginLastStepAsync(UserLoginLastStep_ViewModel customerLoginLastStep_ViewModel);
    }
}
