/*
 * A service request as read from the server, with its customer and detail rows. Two forms go with
 * it: one creates a request for a customer and address, and the other moves a request to another
 * address, which Step4 uses.
 */
namespace MileDor.ClientSide.Pages.RequestService.DTOs
{
    public class RequestServiceViewModel
    {
        public Guid RequestServiceID { get; set; }

        public Guid CustomerID { get; set; }

        /// <summary>
        /// Customer must be filled for every listed request, since RequestService_Index's search
        /// reads its name and phone without a null check.
        /// </summary>
        public CustomerViewModel Customer { get; set; }

        public Guid CustomerAddressID { get; set; }

        public bool IsDone { get; set; }

        public bool IsFinalyAndCheckedByCustomerThenCheckedByMainCustomer { get; set; }

        public DateTime RequestServiceDateTIme { get; set; }

        public double Total_Service { get; set; }

        public double Total_ProductSold { get; set; }

        public double Total_Final { get; set; }

        public double CommissionPercent_Copy { get; set; }

        public List<RequestService_DetailViewModel> RequestService_Details { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }
    }

    public class RequestServiceViewModel_CreateAction
    {
        public Guid CustomerID { get; set; }

        public Guid CustomerAddressID { get; set; }
    }

    public class RequestServiceViewModel_EditAction
    {
        public Guid RequestServiceID { get; set; }

        public Guid CustomerAddressID { get; set; }
    }
}
