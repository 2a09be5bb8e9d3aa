/*
 * Form and read models for a customer's address. CustomerAddressViewModel is the address as read
 * back, and RequestService_Create_Step4 attaches its CustomerAddressID to the request. The create
 * model ties a new address to a customer by CustomerID. The edit model names the address by
 * CustomerAddressID. Each Display name fills the {0} in its Required message.
 */
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.RequestService.DTOs
{
    public class CustomerAddressViewModel
    {
        public Guid CustomerAddressID { get; set; }

        public int? CapitalID { get; set; }

        public int CityID { get; set; }

        public string MainAddress_Title { get; set; }

        public string MainAddress { get; set; }

        public string HouseNumber { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// Latitude and Longitude are plain doubles, so an address read without coordinates holds 0
        /// for both.
        /// </summary>
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public class CustomerAddressViewModel_CreateAction
    {
        public Guid CustomerID { get; set; }

        /// <summary>
        /// CapitalID is nullable, so Required rejects a form where no province value was chosen.
        /// </summary>
        [Display(Name = " استان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int? CapitalID { get; set; }

        [Display(Name = "شهر")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int CityID { get; set; }

        [Display(Name = "عنوان آدرس")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string MainAddress_Title { get; set; }

        /// <summary>
        /// MultilineText only marks the field as longer text for the form; it adds no length limit
        /// or other check.
        /// </summary>
        [Display(Name = "آدرس")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [DataType(DataType.MultilineText)]
        public string MainAddress { get; set; }

        [Display(Name = "پلاک")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string HouseNumber { get; set; }

        [Display(Name = "واحد")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Unit { get; set; }
    }

    public class CustomerAddressViewModel_EditAction
    {
        public Guid CustomerAddressID { get; set; }

        [Display(Name = " استان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int? CapitalID { get; set; }

        [Display(Name = "شهر")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int CityID { get; set; }

        [Display(Name = "عنوان آدرس")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string MainAddress_Title { get; set; }

        [Display(Name = "آدرس")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [DataType(DataType.MultilineText)]
        public string MainAddress { get; set; }

        [Display(Name = "پلاک")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string HouseNumber { get; set; }

        [Display(Name = "واحد")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Unit { get; set; }

        /// <summary>
        /// Only the edit model carries Latitude and Longitude; the create model posts the address
        /// without them.
        /// </summary>
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
