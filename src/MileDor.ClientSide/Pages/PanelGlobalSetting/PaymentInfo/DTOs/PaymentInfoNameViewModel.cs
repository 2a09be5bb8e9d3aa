/*
 * Holds one payment gateway name with optional image fields; data annotations require the name and
 * cap it at 100 characters, with {0} in the error message filled by the Display name.
 */
using MileDor.ClientSide.Utilities.CommonDTOs.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.DTOs
{
    public class PaymentInfoNameViewModel
    {
        public int PaymentInfoNameID { get; set; }

        [Display(Name = "نام درگاه پرداخت")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(100)]
        public string PaymentInfoName_Value { get; set; }
        public string? AltImg { get; set; }
        public string? ImageName { get; set; }
        public string? RelativeImageUrl { get; set; }
    }
}
