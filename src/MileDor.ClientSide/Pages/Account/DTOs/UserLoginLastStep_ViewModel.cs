/*
 * Carries the final login step's phone number, a UID of at most six characters and the caller's IP
 * address, each bounded by data-annotation rules.
 */
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.Account.DTOs
{
    public class UserLoginLastStep_ViewModel
    {

        [Display(Name = "تلفن همراه  ")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(11, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        [DataType(DataType.PhoneNumber)]
        [RegularExpression(@"^\(?([0-0]{1})\)??([0-9]{3})?([0-9]{7})$", ErrorMessage = "شماره تماس وارد شده نا معتبر می باشد")]
        public string? PhoneNumber { get; set; }

        [Required]
        [MaxLength(6, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        public string UID { get; set; }

        /// <summary>
        /// 39 characters fits the longest textual IPv6 address.
        /// </summary>
        [MaxLength(39, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        public string IpAddress { get; set; }

    }
}
