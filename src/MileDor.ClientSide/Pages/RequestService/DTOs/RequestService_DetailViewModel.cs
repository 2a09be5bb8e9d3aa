/*
 * One row of a service request, a product group and a count. The read model also holds its stored
 * price and row total, and the file adds the row's create and edit forms.
 */
using System.ComponentModel.DataAnnotations;
using MileDor.ClientSide.Pages.ProductGroup.DTOs;

namespace MileDor.ClientSide.Pages.RequestService.DTOs
{
    public class RequestService_DetailViewModel
    {
        public Guid RequestService_DetailID { get; set; }

        /// <summary>
        /// The read row's ProductGroupID is nullable, while the create and edit forms always carry
        /// one.
        /// </summary>
        public Guid? ProductGroupID { get; set; }

        public ProductGroupViewModel ProductGroup { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// The price and the row total come from the server; nothing in this model computes them.
        /// </summary>
        public double ProductRequestServicePrice_Copy { get; set; }

        public double TotalRow_RequestService_Detail { get; set; }
    }

    public class RequestService_DetailViewModel_CreateAction
    {
        public Guid RequestServiceID { get; set; }

        [Display(Name = "گروه محصول")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public Guid ProductGroupID { get; set; }

        [Display(Name = "تعداد")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int Count { get; set; }
    }

    public class RequestService_DetailViewModel_EditAction
    {
        public Guid RequestService_DetailID { get; set; }

        public Guid ProductGroupID { get; set; }

        public int Count { get; set; }
    }
}
