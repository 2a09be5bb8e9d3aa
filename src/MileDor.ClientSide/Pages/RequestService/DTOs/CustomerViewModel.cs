/*
 * Customer models. The read model's CustomerID lets Step4 find or create the request, and the
 * request list searches its name and phone. The create, edit and phone-only check forms share the
 * same validation rules.
 */
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.RequestService.DTOs
{
    public class CustomerViewModel
    {
        public Guid CustomerID { get; set; }

        public string FirstNameAndLastName { get; set; }

        public string NationalCode { get; set; }

        public string PhoneNumber { get; set; }
    }

    public class CustomerViewModel_CreateAction
    {
        [Display(Name = "نام و نام خانوادگی")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string FirstNameAndLastName { get; set; }

        /// <summary>
        /// RegularExpression passes a null or empty value, and there is no Required here, so the
        /// national code is optional. When given, it must be exactly ten digits: 0012345678 passes
        /// and 12345 fails.
        /// </summary>
        [Display(Name = "کد ملی")]
        [RegularExpression(@"^[0-9]{10}$", ErrorMessage = "کد ملی وارد شده نامعتبر است")]
        public string NationalCode { get; set; }

        /// <summary>
        /// The phone is a literal 0, optionally in parentheses, then an optional three digits and
        /// then seven digits. 09121234567 (11 characters) passes, and so does 01234567.
        /// (0)9121234567 matches the pattern, but MaxLength 11 rejects it.
        /// </summary>
        [Display(Name = "تلفن همراه ")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(11, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        [DataType(DataType.PhoneNumber)]
        [RegularExpression(@"^\(?([0-0]{1})\)??([0-9]{3})?([0-9]{7})$", ErrorMessage = "شماره تماس وارد شده نا معتبر می باشد")]
        public string PhoneNumber { get; set; }
    }

    public class CustomerViewModel_EditAction
    {
        public Guid CustomerID { get; set; }

        [Display(Name = "نام و نام خانوادگی")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string FirstNameAndLastName { get; set; }

        [Display(Name = "کد ملی")]
        [RegularExpression(@"^[0-9]{10}$", ErrorMessage = "کد ملی وارد شده نامعتبر است")]
        public string NationalCode { get; set; }

        [Display(Name = "تلفن همراه ")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(11, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        [DataType(DataType.PhoneNumber)]
        [RegularExpression(@"^\(?([0-0]{1})\)??([0-9]{3})?([0-9]{7})$", ErrorMessage = "شماره تماس وارد شده نا معتبر می باشد")]
        public string PhoneNumber { get; set; }
    }

    /// <summary>
    /// Validates only the phone number, with the same rules as the create and edit forms.
    /// </summary>
    public class CustomerViewModel_MobileCheck
    {
        [Display(Name = "تلفن همراه ")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(11, ErrorMessage = "تعداد ارقام بیش از حد مجاز است")]
        [DataType(DataType.PhoneNumber)]
        [RegularExpression(@"^\(?([0-0]{1})\)??([0-9]{3})?([0-9]{7})$", ErrorMessage = "شماره تماس وارد شده نا معتبر می باشد")]
        public string PhoneNumber { get; set; }
    }
}
