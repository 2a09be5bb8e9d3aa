/*
 * Loads one product into an edit dialog, lets the user change its image, group and sub-group, and
 * sends the edited model back to the server. On start it fetches the whole product group list
 * first and then the product, so that the product's saved group and sub-group IDs can be matched
 * to entries in that list. The chosen group and sub-group are held in two selection fields, and
 * the change handlers copy them into the model's ID properties. A successful save closes the
 * dialog with the returned data, and failures are shown as error snackbars.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MileDor.ClientSide.Pages.Product.DTOs;
using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
using MileDor.ClientSide.Pages.ProductGroup;
using MileDor.ClientSide.Pages.ProductGroup.DTOs;
using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using System.Linq;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;


namespace MileDor.ClientSide.Pages.Product;   

   [CustomAuthorize(PermissionEnum.Product_Edit)]
    public partial class DialogProduct_Edit
    {
       #region Dialog's Property

    [CascadingParameter]
        MudDialogInstance MudDialog { set; get; }

        [Inject]
        IProductGroupRepository _IProductGroupRepository { set; get; }

        [Inject]
        ISnackbar Snackbar { set; get; }

        [Inject]
        IDialogService MudDialogService { set; get; }

        [Inject]
        IProductRepository _IProductRepository { set; get; }

        [Parameter]
        public Guid ProductID { set; get; }


 #endregion
       #region Property Of page

        /// <summary>
        /// Starts as an empty instance so form bindings have an object before loading, then is
        /// replaced by the server's copy in OnInitializedAsync.
        /// </summary>
        public ProductViewModel model = new ProductViewModel();

       #endregion

       #region ImageProperty


       public string profilePicDataUrl_ImgMain { set; get; }

       private string fileExtension_ImgMain { get; set; }

       private bool ThisFileTypeDoesNotSupported_ImgMain = false;
   

       /// <summary>
       /// The content type picks the extension, e.g. "image/png" gives ".png". Any other type sets
       /// the unsupported flag, nulls the model's Base64 image and returns, leaving the preview
       /// string as it was.
       /// </summary>
       public async Task OnInputFileChanged_ImgMain(InputFileChangeEventArgs e)
       {

           var file = e.File;

           switch (file.ContentType)
           {

               case "image/jpeg":
                   fileExtension_ImgMain = ".jpg";
                   break;

               case "image/png":
                   fileExtension_ImgMain = ".png";
                   break;

               case "image/svg+xml":
                   fileExtension_ImgMain = ".svg";
                   break;

               case "image/webp":
                   fileExtension_ImgMain = ".webp";
                   break;

               default:
                   ThisFileTypeDoesNotSupported_ImgMain = true;
                   model.ImageName_Base64 = null;
                   return;
           }


           // Reset only once a supported type is seen, so an earlier rejection no longer counts
           // after a valid pick.
           ThisFileTypeDoesNotSupported_ImgMain = false;
           profilePicDataUrl_ImgMain =  await PrepareFileUploadExtensions.ReadFileAsBase64ToPreview(file);
           model.ImageName_Base64 = profilePicDataUrl_ImgMain;

       }

       #endregion

       #region OnInitialize

    protected override async Task OnInitializedAsync()
    {
        model.ImageName_Base64 = string.Empty;

        // The group list must be loaded before the product, because the group and sub-group
        // lookups below search it. If that load fails, the list stays empty and both selections
        // stay null.
        await LoadDataFromServer_ProductGroup((int)ProductGroup_Index.ActiveIndexEnum.AllProductGroup);

        var result = await _IProductRepository.GetThisProductByIDAsync(ProductID);

            if (result.Success)
            {
                model = result.Data;
                // The preview shows the image already stored on the product until a new file is
                // chosen.
                profilePicDataUrl_ImgMain = model.ImageName_Base64;

             
                #region Product group Edit

                if (model.ProductGroupID.HasValue)
                {
                    // SingleOrDefault throws if two entries share the same ProductGroupID.
                    var productGroup = ProductGroupList.SingleOrDefault((ProductGroupViewModel p) => p.ProductGroupID == model.ProductGroupID.Value);
                if (productGroup != null)
                {
                    selectedProductGroup = productGroup;
                }
            }

             #endregion



             #region Product Sub group group Edit

             if (model.Sub_ProductGroupID.HasValue)
                {
                    // Sub-groups are entries in the same flat list, so the sub-group ID is looked
                    // up there too.
                    var productGroup = ProductGroupList.SingleOrDefault((ProductGroupViewModel p) => p.ProductGroupID == model.Sub_ProductGroupID.Value);
                if (productGroup != null)
                {
                    selectedProductSubGroup = productGroup;
                }
            }

             #endregion


             }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Error);
            }

            
    }

    #endregion

       #region OnValidateform

       bool _processing;


        async Task OnValidSubmitAsync()
    {

            // The flag stays true while the server call is awaited, so the form can show that a
            // save is in progress.
            _processing = true;

            var result = await _IProductRepository.EditProductAsync(model);

            _processing = false;

            if(result.Success)
            {

            Snackbar.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            Snackbar.Add(result.Message, Severity.Success);

            // Hands the server's returned data to whoever opened the dialog.
            MudDialog.Close(DialogResult.Ok(result.Data));

            }
            else
            {

            Snackbar.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            Snackbar.Add(result.Message, Severity.Error);

            }
           
            

    }

    void Cancel()
    {
        MudDialog.Cancel();
    }


        #endregion

       #region for ProductGroup

        /// <summary>
        /// Errors and exceptions are only reported in a snackbar. ProductGroupList is replaced only
        /// on success and otherwise keeps its previous contents.
        /// </summary>
        private async Task LoadDataFromServer_ProductGroup(int activeIndexEnum)
    {


            try
            {

                ApiResponse<List<ProductGroupViewModel>> result = await _IProductGroupRepository.GetAllProductGroupAsync(activeIndexEnum);
                   

            if (result.Success)
                {
                     ProductGroupList = result.Data; 
                    



                }
                    

           

            else
            {

                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(result.Message, Severity.Error);



                }


            }
            catch (Exception ex)
            {

            Snackbar.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            Snackbar.Add(ex.Message, Severity.Error);

                }





        }



     public List<ProductGroupViewModel> ProductGroupList = new List<ProductGroupViewModel>();


    private ProductGroupViewModel selectedProductGroup;

    /// <summary>
    /// A selected sub-group is kept only if its ParentId matches the new group. For example, if the
    /// user picks group A while the sub-group belongs to group B, the sub-group is cleared. Calling
    /// ProductSubGroupChanged afterwards keeps Sub_ProductGroupID in step with that result.
    /// </summary>
    public void ProductGroupChanged()
    {
        if (selectedProductGroup != null)
        {
            model.ProductGroupID = selectedProductGroup.ProductGroupID;
            if (selectedProductSubGroup?.ParentId != model.ProductGroupID)
                selectedProductSubGroup = null;
        }
        else
        {
            model.ProductGroupID = null;
            selectedProductSubGroup = null;
        }
        ProductSubGroupChanged();
    }

    /// <summary>
    /// Offers only top-level groups, those with no ParentId, matching the typed text anywhere in
    /// the title without regard to case. The one-millisecond delay makes the method truly await,
    /// and the token is not used.
    /// </summary>
    private async Task<IEnumerable<ProductGroupViewModel>> Search_PruductGroup(string value, CancellationToken token)
    {

        await Task.Delay(1);

        if (string.IsNullOrEmpty(value))
            return ProductGroupList.Where((ProductGroupViewModel x) => !x.ParentId.HasValue);
        return ProductGroupList.Where((ProductGroupViewModel x) =>   !x.ParentId.HasValue && x.GroupTitle.Contains(value.ToString(), StringComparison.InvariantCultureIgnoreCase));

    }

    #endregion

        #region For ProductSubGroup

    private ProductGroupViewModel selectedProductSubGroup;

    /// <summary>
    /// Copies the current sub-group selection into the model, or clears the ID when nothing is
    /// selected.
    /// </summary>
    public void ProductSubGroupChanged()
    {
        if (selectedProductSubGroup != null)
        {
            model.Sub_ProductGroupID = selectedProductSubGroup.ProductGroupID;
        }
        else
        {
            model.Sub_ProductGroupID = null;
        }
    }

    /// <summary>
    /// Offers only children of the selected group, filtered by title in the same way as the group
    /// search. When no group is selected, it returns null instead of a list.
    /// </summary>
    private async Task<IEnumerable<ProductGroupViewModel>> Search_PruductSubGroup(string value, CancellationToken token)
    {

        await Task.Delay(1);

        if (selectedProductGroup is not null)
        {

            if (string.IsNullOrEmpty(value))
                return ProductGroupList.Where((ProductGroupViewModel x) =>  x.ParentId == selectedProductGroup.ProductGroupID);
            return ProductGroupList.Where((ProductGroupViewModel x) => x.ParentId == selectedProductGroup.ProductGroupID && x.GroupTitle.Contains(value.ToString(), StringComparison.InvariantCultureIgnoreCase));
                
        }
        return null;
    }

    #endregion


  
    
    }
