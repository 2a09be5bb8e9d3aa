/*
 * Form model for creating a user, with roles, an optional profile image as Base64 text and an
 * optional commission. A null value passes every RegularExpression and EmailAddress check here, so
 * only the fields marked Required must be filled.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.Users.Repository.DTOs
{
    public class CreateUserViewModel
    {
        /// <summary>
        /// The user name starts with a Latin letter and goes on with letters or digits: ali2
        /// passes, while 2ali and ali_2 fail.
        /// </summary>
        [Display(Name = "نام کاربری")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [RegularExpression("^[A-Za-z][A-Za-z0-9]*$", ErrorMessage = "نام کاربری میتواند فقط شامل حروف انگلیسی باشد و نمیتواند با عدد شروع شود")]
        public string UserName { get; set; }

        [Display(Name = "ایمیل")]
        [MaxLength(200, ErrorMessage = "{0} نمی تواند بیشتر از {1} کاراکتر باشد .")]
        [EmailAddress(ErrorMessage = "ایمیل وارد شده معتبر نمی باشد")]
        public string Email { get; set; }

        public string FirstNameAndLastName { get; set; }

        [RegularExpression(@"^[0-9]{10}$", ErrorMessage = "کد ملی وارد شده نامعتبر است")]
        public string? NationalCode { get; set; }

        [Display(Name = "تلفن همراه ")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(11, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        [DataType(DataType.PhoneNumber)]
        [RegularExpression(@"^\(?([0-0]{1})\)??([0-9]{3})?([0-9]{7})$", ErrorMessage = "شماره تماس وارد شده نا معتبر می باشد")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// A leading 0 followed by up to 14 more digits, so 1 to 15 characters in all; "0" alone
        /// passes.
        /// </summary>
        [Display(Name ="تلفن ثابت کاربر")]
        [MaxLength(20)]
        [RegularExpression(@"^0[0-9]{0,14}$", ErrorMessage = "تلفن ثابت باید با صفر شروع گردد و حداکثر  طول شماره 15 می تواند باشد.")]
        public string? UserTellNumber { get; set; }

        public string Password { get; set; }

        public string RePassword { get; set; }

        public string? UserProfielImageBase64 { get; set; }

        /// <summary>
        /// The pattern is checked on the number's text: 0 to 100 with at most two decimals. So 12.5
        /// and 100 pass, while 100.5 and 12.345 fail.
        /// </summary>
        [Display(Name = "درصد کمسیون")]
        [RegularExpression(@"^(100(\.0{1,2})?|[1-9]?\d(\.\d{1,2})?|0(\.\d{1,2})?)$", ErrorMessage = "کمیسیون باید بین صفر تا 100 باشد")]
        public double? CommissionPercent { get; set; }

        public List<string> selectedRoles { get; set; }
    }
}
