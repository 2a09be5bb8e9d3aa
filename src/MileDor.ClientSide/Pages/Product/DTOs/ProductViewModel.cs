/*
 * Defines the two product form models used on the client side. ProductViewModel carries a whole
 * product, including its ID and dates, while ProductViewModel_CreateAction carries only what a new
 * product needs. Data annotations supply labels and validation messages, and the repository
 * serializes these objects to and from JSON for the API.
 */
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.Product.DTOs;

/// <summary>
/// Full product shape: the repository deserializes API replies into it and sends it whole on edit,
/// so ProductID identifies the product being changed.
/// </summary>
public class ProductViewModel
{
    public Guid ProductID { get; set; }

    public Guid? ProductGroupID { get; set; }

    public Guid? Sub_ProductGroupID { get; set; }

    [Display(Name = "عنوان محصول")]
    [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
    [MaxLength(300)]
    public string ProductTitle { get; set; }

    [Display(Name = "غیرفعال باشد؟")]
    public bool IsDisabaled { get; set; }

    [Display(Name = "قیمت محصول")]
    public double? ProductPrice { get; set; }

    /// <summary>
    /// The pattern accepts 0 to 100 with at most two decimals, checked against the value's text
    /// form: 12.5 and 100.00 pass, while 100.5, 101 and -1 fail, because the 100 branch allows only
    /// zero decimals and the other branches match at most two integer digits.
    /// </summary>
    [Display(Name = "درصد تخفیف")]
    [RegularExpression(@"^(100(\.0{1,2})?|[1-9]?\d(\.\d{1,2})?|0(\.\d{1,2})?)$",
        ErrorMessage = "تخفیف باید بین صفر تا 100 باشد")]
    public double Discount { get; set; }

	[Display(Name = "اولویت")]
	public double? Priority { get; set; }

	/// <summary>
	/// Same 0 to 100 pattern as Discount, applied to the tax percentage.
	/// </summary>
	[Display(Name = "درصد مالیات")]
    [RegularExpression(@"^(100(\.0{1,2})?|[1-9]?\d(\.\d{1,2})?|0(\.\d{1,2})?)$",
        ErrorMessage = "مالیات باید بین صفر تا 100 باشد")]
    public double Tax { get; set; }

    [Display(Name = " توضیح مختصر")]
    [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
    [DataType(DataType.MultilineText)]
    public string ProductDescription { get; set; }
	

	[Display(Name = "ImageAlt")]
	public string ImageAlt { get; set; }

    public string ImageName_Base64 { get; set; } // برای آپلود تصویر
    public string ImageUrlProduction { get; set; }

    public string ImageUrlDevelopment { get; set; }

	[Display(Name = "تاریخ ایجاد")]
	public DateTime? CreateDate { get; set; }

	[Display(Name = "تاریخ بروز رسانی")]
	public DateTime? UpdateDate { get; set; }
}



/// <summary>
/// Create payload with the same fields as ProductViewModel minus ProductID, CreateDate and
/// UpdateDate, so a new product is posted without an identifier or timestamps.
/// </summary>
public class ProductViewModel_CreateAction
{
    public Guid? ProductGroupID { get; set; }

    public Guid? Sub_ProductGroupID { get; set; }

    [Display(Name = "عنوان محصول")]
    [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
    [MaxLength(300)]
    public string ProductTitle { get; set; }

    [Display(Name = "غیرفعال باشد؟")]
    public bool IsDisabaled { get; set; }

    [Display(Name = "قیمت محصول")]
    public double? ProductPrice { get; set; }

    [Display(Name = "درصد تخفیف")]
    [RegularExpression(@"^(100(\.0{1,2})?|[1-9]?\d(\.\d{1,2})?|0(\.\d{1,2})?)$",
        ErrorMessage = "تخفیف باید بین صفر تا 100 باشد")]
    public double Discount { get; set; }

	[Display(Name = "اولویت")]
	public double? Priority { get; set; }

	[Display(Name = "درصد مالیات")]
    [RegularExpression(@"^(100(\.0{1,2})?|[1-9]?\d(\.\d{1,2})?|0(\.\d{1,2})?)$",
        ErrorMessage = "مالیات باید بین صفر تا 100 باشد")]
    public double Tax { get; set; }

    [Display(Name = " توضیح مختصر")]
    [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
    [DataType(DataType.MultilineText)]
    public string ProductDescription { get; set; }
	
    [Display(Name = "ImageAlt")]
    public string ImageAlt { get; set; }
	public string ImageName_Base64 { get; set; } // برای آپلود تصویر

	public string ImageUrlProduction { get; set; }

	public string ImageUrlDevelopment { get; set; }

}
