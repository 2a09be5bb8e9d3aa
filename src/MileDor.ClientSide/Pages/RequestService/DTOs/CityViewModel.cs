/*
 * Holds one city entry with its key, the parent region's CapitalID, a required name of at most 20
 * characters and coordinates; Capital_CityViewModel gathers these in Cities.
 */
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.RequestService.DTOs
{
    public class CityViewModel
    {
        [Key]
        public int CityID { get; set; }

        [Display(Name = "کد استان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int CapitalID { get; set; }

        [Display(Name = "نام شهر")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(20, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        public string? City_Value { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
