/*
 * Describes one payment gateway setup as sent to and received from the API. It records which
 * gateway name it uses, whether it is disabled or the default, the callback link and transaction
 * description, the merchant or terminal code, and optional user name and password. Data
 * annotations mark required fields and maximum lengths, and each error message gets its Display
 * name in place of {0}. PaymentInfoNameID also links to the nested PaymentInfoName record.
 */
using MileDor.ClientSide.Utilities.CommonDTOs.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using MileDor.ClientSide.Resources;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.DTOs
{
    public class PaymentInfoViewModel : BaseEntity
    {
        public int PaymentInfoID { get; set; }

        [Display(Name = "نام درگاه پرداخت")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int PaymentInfoNameID { get; set; }

        [Display(Name = "آیا درگاه پرداخت غیر فعال است؟")]
        public bool IsDisable { get; set; }

        [Display(Name = "؟آیا این درگاه به عنوان درگاه پیش فرض باشد")]
        public bool IsThispaymentTheDefaultOne { get; set; }

        [Display(Name = "لینک بازگشت کاربر بعد از پرداخت")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(350)]
        public string CallBackUrl { get; set; }

        [Display(Name = "توضیحات تراکنش")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(350)]
        public string Description { get; set; }

        [Display(Name = " كد ۳۶ كاراكتری اختصاصی پذیرنده یا همان کد ترمینال")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(36)]
        public string MerchantIdOrTerminalID { get; set; }

        [Display(Name = " نام کاربری(اختیاری)")]
        [MaxLength(100)]
        public string? UserName { get; set; }

        [Display(Name = "رمز عبور(اختیاری)")]
        [MaxLength(100)]
        public string? Password { get; set; }



        /// <summary>
        /// The attribute ties this navigation to PaymentInfoNameID above, so the ID and the nested
        /// object refer to the same gateway name.
        /// </summary>
        [ForeignKey("PaymentInfoNameID")]
        public PaymentInfoNameViewModel PaymentInfoName { get; set; }
    }
}
