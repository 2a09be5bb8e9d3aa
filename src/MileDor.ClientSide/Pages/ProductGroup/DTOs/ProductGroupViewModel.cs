using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MileDor.ClientSide.Pages.ProductGroup.DTOs;


/// <summary>
/// Form model for one product group that also carries its child groups, so one instance can
/// describe a whole subtree; each Display name becomes the {0} in that property's validation
/// messages.
/// </summary>
public class ProductGroupViewModel
{
    public Guid ProductGroupID { get; set; }

    /// <summary>
    /// Both flags start false, so a freshly built model is neither deleted nor disabled unless the
    /// form sets them.
    /// </summary>
    [Display(Name = "حذف موقت")]
    public bool IsDelete { get; set; } = false;

    [Display(Name = "غیرفعال")]
    public bool IsDisabled { get; set; } = false;

    /// <summary>
    /// Validation replaces {0} with this Display name and {1} with 200, and rejects an empty or
    /// missing title.
    /// </summary>
    [Display(Name = "عنوان گروه")]
    [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
    [MaxLength(200, ErrorMessage = "{0} نمی تواند بیشتر از {1} کاراکتر باشد .")]
    public string GroupTitle { get; set; } = null!;
    [Display(Name = "گروه اصلی")]
    public Guid? ParentId { get; set; }

    [Display(Name = "قیمت نصب محصول")]
    public double ProductRequestServicePrice { get; set; }


    [Display(Name = "ImageAlt")]
    public string? ImageAlt { get; set; }

    [Display(Name = "نام تصویر")]
    public string? ImageName_Base64 { get; set; }

    public string? ImageUrlProduction { get; set; }


    public string? ImageUrlDevelopment { get; set; }

    [Display(Name = "ImageAltIcon")]
    public string? ImageAltIcon { get; set; }


    [Display(Name = "نام تصویرIcon")]
    public string? ImageNameIcon_Base64 { get; set; }

    public string? ImageUrlIconProduction { get; set; }

    public string? ImageUrlIconDevelopment { get; set; }


    /// <summary>
    /// ForeignKey points at the children's ParentId, so each child's ParentId holds this group's
    /// ProductGroupID.
    /// </summary>
    [ForeignKey("ParentId")]
    public List<ProductGroupViewModel>? ProductGroups { get; set; }

}


/// <summary>
/// Create-form counterpart with the same validation, but with no ID and no child list.
/// </summary>
public class ProductGroupViewModel_CreateAction
{

    [Display(Name = "حذف موقت")]
    public bool IsDelete { get; set; } = false;

    [Display(Name = "غیرفعال")]
    public bool IsDisabled { get; set; } = false;

    [Display(Name = "عنوان گروه")]
    [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
    [MaxLength(200, ErrorMessage = "{0} نمی تواند بیشتر از {1} کاراکتر باشد .")]
    public string GroupTitle { get; set; } = null!;
    [Display(Name = "گروه اصلی")]
    public Guid? ParentId { get; set; }

    [Display(Name = "قیمت نصب محصول")]
    public double ProductRequestServicePrice { get; set; }


    [Display(Name = "ImageAlt")]
    public string? ImageAlt { get; set; }


    public string? ImageName_Base64 { get; set; }

    public string? ImageUrlProduction { get; set; }


    public string? ImageUrlDevelopment { get; set; }

    [Display(Name = "ImageAltIcon")]
    public string? ImageAltIcon { get; set; }

    public string? ImageNameIcon_Base64 { get; set; }

    public string? ImageUrlIconProduction { get; set; }

    public string? ImageUrlIconDevelopment { get; set; }


}
