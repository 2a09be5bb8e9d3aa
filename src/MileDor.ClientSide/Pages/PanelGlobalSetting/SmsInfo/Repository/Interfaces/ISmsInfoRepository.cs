/*
 * Declares create, edit, delete and lookup calls for SMS info records, keyed by int IDs. Every
 * result is wrapped in ApiResponse. Create and edit take their own action types, while reads and
 * deletes return SmsInfoViewModel.
 */
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.DTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.Repository.Interfaces
{
    public interface ISmsInfoRepository
    {
        Task<ApiResponse<SmsInfoViewModel>> CreateSmsInfoAsync(SmsInfoViewModel_CreateAction smsInfoViewModel_CreateAction);
        /// <summary>
        /// Delete returns an SmsInfoViewModel payload, not a bool.
        /// </summary>
        Task<ApiResponse<SmsInfoViewModel>> DeleteSmsInfoAsync(int smsInfoID);
        Task<ApiResponse<SmsInfoViewModel>> EditSmsInfoAsync(SmsInfoViewModel_EditAction smsInfoViewModel_EditAction);
        Task<ApiResponse<List<SmsInfoViewModel>>> GetAllSmsInfoAsync();
        /// <summary>
        /// Returns the name-only type for lists.
        /// </summary>
        Task<ApiResponse<List<SmsInfoNameViewModel>>> GetSmsInfoNameListAsync();
        Task<ApiResponse<SmsInfoViewModel>> GetThisSmsInfoByIDAsync(int smsInfoID);
    }
}
