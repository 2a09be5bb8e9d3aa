/*
 * Holds one region record for the request pages: a key, a required name of at most 20 characters,
 * a center, coordinates and its nested city entries, validated through data-annotation attributes.
 */
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.RequestService.DTOs
{
    public class Capital_CityViewModel
    {
        /// <summary>
        /// Nullable so an unset value stays null, which Required then rejects.
        /// </summary>
        [Key]
        [Display(Name = " استان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int? CapitalID { get; set; }

        [Display(Name = "نام استان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(20, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        public string? Capital_Value { get; set; }

        public string? Center { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public List<CityViewModel>? Cities { get; set; }

    }
}
