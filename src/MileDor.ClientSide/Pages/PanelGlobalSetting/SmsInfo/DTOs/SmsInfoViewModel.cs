/*
 * Defines the data shapes for SMS panel settings that the client sends to and receives from the
 * settings API, with DataAnnotations attributes that supply form labels and validation.
 * SmsInfoViewModel is the full record read back from the server, and it carries its panel-name
 * lookup as a nested SmsInfoNameViewModel. SmsInfoViewModel_CreateAction and
 * SmsInfoViewModel_EditAction repeat the same editable fields for outgoing requests. The edit
 * shape adds the record ID, and the create shape leaves it out so the server assigns it.
 */
using MileDor.ClientSide.Utilities.CommonDTOs.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.DTOs
{
    /// <summary>
    /// Full SMS panel record as returned by the API; it inherits whatever shared fields BaseEntity
    /// declares, so its serialized form also includes those fields alongside the ones listed here.
    /// </summary>
    public class SmsInfoViewModel :BaseEntity 
    {
        /// <summary>
        /// Record key. It is absent from the create shape and required in the edit shape, which is
        /// how the two request types differ.
        /// </summary>
        public int SmsInfoID { get; set; }

        /// <summary>
        /// Links the record to an entry in the panel-name list; its value should match an
        /// SmsInfoNameID from SmsInfoNameViewModel.
        /// </summary>
        [Display(Name = "نام پنل اس ام اس")]
        [Required(ErrorMessage = "لطفا {0} را انتخاب کنید")]
        public int SmsInfoNameID { get; set; }


        /// <summary>
        /// Optional flag; a bool defaults to false, so a panel counts as enabled unless this is
        /// set.
        /// </summary>
        [Display(Name = "آیا  پنل اس ام اس غیر فعال است؟")]
        public bool IsDisable { get; set; }

        /// <summary>
        /// Validation rejects a value that is missing or longer than 100 characters.
        /// </summary>
        [Display(Name = "لینک ابتدایی پنل را وارد نمایید")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(100)]
        public string ApiBaseUrl { get; set; }

        [Display(Name = "؟آیا این پنل به عنوان پنل پیش فرض باشد")]
        public bool IsThisPanelTheDefaultOne { get; set; }

        /// <summary>
        /// MultilineText asks form scaffolding to render a multi-line text area instead of a
        /// single-line input; the value is still capped at 50 characters.
        /// </summary>
        [Display(Name = "کد پترن  تک متغییر، بعد از ثبت نام")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(50)]
        public string PatternCode_Auth_OneVariable_AfterRegistration { get; set; }

        [Display(Name = " کد پترن احراز هویت  تک متغییر")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(50)]
        public string PatternCode_Auth_OneVariable_Authentication { get; set; }

        /// <summary>
        /// UserName and Password carry no Required attribute, so validation accepts them left
        /// empty, within the 50-character limit.
        /// </summary>
        [Display(Name = "نام کاربری")]
        [MaxLength(50)]
        public string UserName { get; set; }

        [Display(Name = "رمز عبور")]
        [MaxLength(50)]
        public string Password { get; set; }

        /// <summary>
        /// Required key field, accepting up to 200 characters, the longest limit in this class.
        /// </summary>
        [Display(Name = "apiKey ارسال کننده پیام")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(200)]
        public string PrivateApiKey { get; set; }

        /// <summary>
        /// The initializer applies whenever an instance is constructed without this value,
        /// including JSON that omits the field; a value that is present replaces it.
        /// </summary>
        [Display(Name = "شماره ارسال کننده پیام")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(20)]
        public string SenderNumber { get; set; } = "+983000505";

        /// <summary>
        /// Tells Entity Framework-style mapping that this navigation property is keyed by
        /// SmsInfoNameID; in responses it holds the resolved panel name.
        /// </summary>
        [ForeignKey("SmsInfoNameID")]
        public SmsInfoNameViewModel SmsInfoName { get; set; }

    }

    /// <summary>
    /// Request body for creating a panel; it has the same editable fields and limits as
    /// SmsInfoViewModel but no ID and no nested name object.
    /// </summary>
    public class SmsInfoViewModel_CreateAction
    {
        [Display(Name = "نام پنل اس ام اس")]
        [Required(ErrorMessage = "لطفا {0} را انتخاب کنید")]
        public int SmsInfoNameID { get; set; }


        [Display(Name = "آیا  پنل اس ام اس غیر فعال است؟")]
        public bool IsDisable { get; set; }

        [Display(Name = "لینک ابتدایی پنل را وارد نمایید")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(100)]
        public string ApiBaseUrl { get; set; }

        [Display(Name = "؟آیا این پنل به عنوان پنل پیش فرض باشد")]
        public bool IsThisPanelTheDefaultOne { get; set; }

        [Display(Name = "کد پترن  تک متغییر، بعد از ثبت نام")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(50)]
        public string PatternCode_Auth_OneVariable_AfterRegistration { get; set; }

        [Display(Name = " کد پترن احراز هویت  تک متغییر")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(50)]
        public string PatternCode_Auth_OneVariable_Authentication { get; set; }

        [Display(Name = "نام کاربری")]
        [MaxLength(50)]
        public string UserName { get; set; }

        [Display(Name = "رمز عبور")]
        [MaxLength(50)]
        public string Password { get; set; }

        [Display(Name = "کلید خصوصی API")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(200)]
        public string PrivateApiKey { get; set; }

        [Display(Name = "شماره ارسال کننده پیام")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(20)]
        public string SenderNumber { get; set; } = "+983000505";


    }

    /// <summary>
    /// Request body for updating a panel; SmsInfoID identifies the record to change, and the
    /// remaining fields mirror the create shape.
    /// </summary>
    public class SmsInfoViewModel_EditAction
    {
        [Required]
        public int SmsInfoID { get; set; }

        [Display(Name = "نام پنل اس ام اس")]
        [Required(ErrorMessage = "لطفا {0} را انتخاب کنید")]
        public int SmsInfoNameID { get; set; }


        [Display(Name = "آیا  پنل اس ام اس غیر فعال است؟")]
        public bool IsDisable { get; set; }

        [Display(Name = "لینک ابتدایی پنل را وارد نمایید")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(100)]
        public string ApiBaseUrl { get; set; }

        [Display(Name = "؟آیا این پنل به عنوان پنل پیش فرض باشد")]
        public bool IsThisPanelTheDefaultOne { get; set; }

        [Display(Name = "کد پترن  تک متغییر، بعد از ثبت نام")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(50)]
        public string PatternCode_Auth_OneVariable_AfterRegistration { get; set; }

        [Display(Name = " کد پترن احراز هویت  تک متغییر")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(50)]
        public string PatternCode_Auth_OneVariable_Authentication { get; set; }

        [Display(Name = "نام کاربری")]
        [MaxLength(50)]
        public string UserName { get; set; }

        [Display(Name = "رمز عبور")]
        [MaxLength(50)]
        public string Password { get; set; }

        [Display(Name = "کلید خصوصی API")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(200)]
        public string PrivateApiKey { get; set; }

        [Display(Name = "شماره ارسال کننده پیام")]
        [DataType(DataType.MultilineText)]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(20)]
        public string SenderNumber { get; set; } = "+983000505";
    }

    /// <summary>
    /// Lookup entry pairing a panel ID with its display name. The ID is nullable here, so Required
    /// rejects a missing value instead of accepting a default of 0.
    /// </summary>
    public class SmsInfoNameViewModel
    {
        [Display(Name = "کد پنل اس ام اس")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int? SmsInfoNameID { get; set; }


        [Display(Name = "نام پنل اس ام اس")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [MaxLength(20)]
        public string SMSPanelName { get; set; }
    }
}
