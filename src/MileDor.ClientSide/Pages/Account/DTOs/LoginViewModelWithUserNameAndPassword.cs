/*
 * Carries the fields of a username-and-password login form; its attributes supply the label text
 * and the validation rules checked before the values are used.
 */
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.Account.DTOs
{
    public class LoginViewModelWithUserNameAndPassword
    {

        /// <summary>
        /// In the error messages, {0} is filled with the Display name; the name may have at most
        /// 256 characters.
        /// </summary>
        [Display(Name =  " نام کاربری")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(256, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        [DataType(DataType.Text)]
        public string UserName { get; set; }

        [Display(Name = "کلمه عبور")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(200, ErrorMessage = "{0} نمی تواند بیشتر از {1} کاراکتر باشد .")]
        public string Password { get; set; }

        [Display(Name = "مرا به خاطر بسپار")]
        public bool RememberMe { get; set; }=false;
    }


}
