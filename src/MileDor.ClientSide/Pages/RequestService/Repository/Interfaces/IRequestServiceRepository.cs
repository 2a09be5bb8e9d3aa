/*
 * Declares the asynchronous client operations for creating a service request, with each result
 * wrapped in an ApiResponse. The steps suffixed 1 to 10 pass IDs from one to the next: a customer
 * found by phone yields the Guid used to list addresses, and request and detail IDs drive the
 * later lookups and finalization.
 */
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Utilities.CommonDTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.RequestService.Repository.Interfaces
{
    public interface IRequestServiceRepository
    {
        /// <summary>
        /// Add and edit both return the whole detail list, not only the changed entry.
        /// </summary>
        Task<ApiResponse<List<RequestService_DetailViewModel>>> AddRequestServiceDetail_Step8Async(RequestService_DetailViewModel_CreateAction requestService_DetailViewModel_CreateAction);
        Task<ApiResponse<CustomerAddressViewModel>> CreateCustomerAddress_Step5Async(CustomerAddressViewModel_CreateAction customerAddressViewModel_CreateAction);
        Task<ApiResponse<CustomerViewModel>> CreateCustomer_Step2Async(CustomerViewModel_CreateAction customerViewModel_CreateAction);
        Task<ApiResponse<RequestServiceViewModel>> CreateRequestService_Step7Async(RequestServiceViewModel_CreateAction requestServiceViewModel_CreateAction);
        Task<ApiResponse<CustomerAddressViewModel>> EditCustomerAddress_Step5_1Async(CustomerAddressViewModel_EditAction customerAddressViewModel_EditAction);
        Task<ApiResponse<CustomerViewModel>> EditCustomer_Step2_1Async(CustomerViewModel_EditAction customerViewModel_EditAction);
        Task<ApiResponse<List<RequestService_DetailViewModel>>> EditRequestServiceDetail_Step8Async(RequestService_DetailViewModel_EditAction requestService_DetailViewModel_EditAction);
        Task<ApiResponse<RequestServiceViewModel>> EditRequestService_Step7_1Async(RequestServiceViewModel_EditAction requestServiceViewModel_EditAction);
        /// <summary>
        /// Takes the same edit DTO as step 7_1 but is a separate operation for changing the
        /// request's address.
        /// </summary>
        Task<ApiResponse<RequestServiceViewModel>> EditRequestServiceAddress_Step7_2Async(RequestServiceViewModel_EditAction requestServiceViewModel_EditAction);
        /// <summary>
        /// Only the request ID is sent; the updated request comes back.
        /// </summary>
        Task<ApiResponse<RequestServiceViewModel>> FinilizeTheRequestByCustomer_Step10Async(Guid requestServiceID);
        Task<ApiResponse<List<CustomerAddressViewModel>>> GetAllCustomerAddressByCustomerID_Step6Async(Guid customerID);
        Task<ApiResponse<List<RequestServiceViewModel>>> GetAllRequestServiceAsync();
        Task<ApiResponse<List<CapitalViewModel>>> GetCapitals_Step3Async();
        /// <summary>
        /// Looks up by capital name string, not ID, and returns one view model.
        /// </summary>
        Task<ApiResponse<Capital_CityViewModel>> GetCityByCapitalName_Step4Async(string capitalname);
        /// <summary>
        /// Takes a detail ID but returns the parent request view model.
        /// </summary>
        Task<ApiResponse<RequestServiceViewModel>> GetRequestServiceDetailByRequestService_DetailID_Step9Async(Guid requestService_DetailID);
        Task<ApiResponse<CustomerViewModel>> GetThisCustomerByPhoneNumber_Step1Async(string phoneNumber);
        Task<ApiResponse<RequestServiceViewModel>> GetThisRequestServiceByIDAsync(Guid requestServiceID);
        Task<ApiResponse<RequestServiceViewModel>> GetRequestServiceByCustomerIDThatIsNotFinalyAsync(Guid customerID);
        /// <summary>
        /// No user identifier is passed; only the date filter object is sent.
        /// </summary>
        Task<ApiResponse<List<RequestServiceViewModel>>> GetAllRequestServiceByUserIDAsync(FilterDateViewModel filterDate);
    }
}
