/*
 * Result envelope; the pages read Data only after Success is true.
 */
namespace MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel
{
    public class ApiResponse<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
