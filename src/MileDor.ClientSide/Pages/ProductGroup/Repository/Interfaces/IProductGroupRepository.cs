/*
 * Declares the product group calls to list, fetch by Guid, create and edit, each returning its
 * result in ApiResponse.
 */
using MileDor.ClientSide.Pages.ProductGroup.DTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces
{
    public interface IProductGroupRepository
    {
        /// <summary>
        /// The active filter is passed as a plain int; its allowed values are not set here.
        /// </summary>
        Task<ApiResponse<List<ProductGroupViewModel>>> GetAllProductGroupAsync(int activeIndexEnum);
        Task<ApiResponse<ProductGroupViewModel>> GetThisProductGroupByIDAsync(Guid productGroupID);
        Task<ApiResponse<ProductGroupViewModel>> CreateProductGroupAsync(ProductGroupViewModel_CreateAction productGroupViewModel_CreateAction);
        Task<ApiResponse<ProductGroupViewModel>> EditProductGroupAsync(ProductGroupViewModel productGroupViewModel);
    }
}
