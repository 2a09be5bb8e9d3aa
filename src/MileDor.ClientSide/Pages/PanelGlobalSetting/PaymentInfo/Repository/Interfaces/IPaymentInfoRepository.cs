/*
 * Declares create, edit, delete and lookup calls for payment info records, keyed by int IDs. Every
 * result is wrapped in ApiResponse. Create and edit take their own action types, while reads and
 * deletes return PaymentInfoViewModel.
 */
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.DTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.Repository.Interfaces
{
    public interface IPaymentInfoRepository
    {
        Task<ApiResponse<PaymentInfoViewModel>> CreatePaymentInfoAsync(PaymentInfoViewModel_CreateAction paymentInfo_CreateAction);
        /// <summary>
        /// Delete returns a PaymentInfoViewModel payload, not a bool.
        /// </summary>
        Task<ApiResponse<PaymentInfoViewModel>> DeletePaymentInfoAsync(int paymentInfoID);
        Task<ApiResponse<PaymentInfoViewModel>> EditPaymentInfoAsync(PaymentInfoViewModel_EditAction paymentInfo_EditAction);
        Task<ApiResponse<List<PaymentInfoViewModel>>> GetAllPaymentInfoAsync();
        /// <summary>
        /// Returns the lighter name-only type, not the full view model.
        /// </summary>
        Task<ApiResponse<List<PaymentInfoNameViewModel>>> GetAllPaymentInfoNameAsync();
        Task<ApiResponse<PaymentInfoViewModel>> GetThisPaymentInfoByIDAsync(int paymentInfoID);
    }
}
