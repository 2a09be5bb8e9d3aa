/*
 * Declares the product calls to list, fetch by Guid, create and edit, each wrapped in ApiResponse.
 */
using MileDor.ClientSide.Pages.Product.DTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.Product.Repository.Interfaces
{
    public interface IProductRepository
    {
        Task<ApiResponse<List<ProductViewModel>>> GetAllProductAsync();
        Task<ApiResponse<ProductViewModel>> GetThisProductByIDAsync(Guid productID);
        Task<ApiResponse<ProductViewModel>> CreateProductAsync(ProductViewModel_CreateAction productViewModel_CreateAction);
        /// <summary>
        /// Edit takes the full ProductViewModel, while create takes a separate create-action type.
        /// </summary>
        Task<ApiResponse<ProductViewModel>> EditProductAsync(ProductViewModel ProductViewModel);
    }
}
