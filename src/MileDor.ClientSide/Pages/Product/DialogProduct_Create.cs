/*
 * Shows a dialog form that creates a product and hands the created record back to whoever opened
 * the dialog. On first render, OnInitializedAsync loads every product group once into
 * ProductGroupList. Both autocompletes filter only that in-memory list: the first offers groups
 * with no parent, and the second offers children of the group chosen in the first. Picking a group
 * or subgroup updates the selectedProductGroup and selectedProductSubGroup fields.
 * ProductGroupChanged and ProductSubGroupChanged then copy their IDs into model when a dropdown
 * opens or closes. An image picked in the file input is checked by content type and stored as a
 * preview string in model.ImageName_Base64. A valid submit sends model to the product repository
 * and reports the outcome in a snackbar.
 */
#pragma warning disable 1591

namespace MileDor.ClientSide.Pages.Product
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Components;
    using System.Net.Http;
    using System.Net.Http.Json;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using static Microsoft.AspNetCore.Components.Web.RenderMode;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.JSInterop;
    using Microsoft.AspNetCore.Components.Authorization;
    using Blazored.LocalStorage;
    using MudBlazor;
    using MileDor.ClientSide;
    using MileDor.ClientSide.Shared;
    using MileDor.ClientSide.Utilities;
    using MileDor.ClientSide.Utilities.CommonDTOs;
    using MileDor.ClientSide.Pages;
    using MileDor.ClientSide.Pages.ProductGroup;
    using MileDor.ClientSide.Pages.ProductGroup.DTOs;
    using MileDor.ClientSide.Pages.Product;

    [global::MileDor.ClientSide.Utilities.CustomAuthorize(global::Solvalix_Shared_FrontAndBack.RolesEnum.PermissionEnum.Product_AddNew)]
    public class DialogProduct_Create : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// Builds the dialog's UI. Each numeric first argument is a fixed sequence number that the
        /// renderer uses to match elements between renders. Numbers must stay unique and rise in
        /// source order within this method, so a new element needs its own literal. The two alert
        /// branches keep separate numbers (161–164 and 165–171) so that switching between them
        /// diffs correctly.
        /// </summary>
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The browser title is the Create resource text, a line break and indent, then the
            // Product resource text.
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Web.PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(2, global::MileDor.ClientSide.Resources.Resource.Create);
                __builder2.AddMarkupContent(3, "\r\n    ");
                __builder2.AddContent(4, global::MileDor.ClientSide.Resources.Resource.Product);
            }
            ));
            __builder.CloseComponent();
            // Whitespace-only markup between blocks; it does not affect layout or behaviour.
            __builder.AddMarkupContent(5, "\r\n\r\n");
            // The whole form sits in the DialogContent slot of MudDialog. The dialog instance
            // reaches this class through the cascading MudDialog property used by Close and
            // Cancel.
            __builder.OpenComponent<global::MudBlazor.MudDialog>(6);
            __builder.AddAttribute(7, "DialogContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(8);
                // The EditForm validates and edits this same model object. Every input below binds
                // to a property of it, and OnValidSubmitAsync sends it as is.
                __builder2.AddComponentParameter(9, "Model", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(model));
                // OnValidSubmitAsync runs only after the form validates successfully; an invalid
                // submit shows messages and never reaches the repository.
                __builder2.AddComponentParameter(10, "OnValidSubmit", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Forms.EditContext>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Forms.EditContext>(this, OnValidSubmitAsync)));
                __builder2.AddAttribute(11, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment<global::Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) => {
                    // Validates model against its data-annotation attributes. Without this
                    // component the form would treat any input as valid, and the ValidationSummary
                    // further down would stay empty.
                    __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(12);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(13, "\r\n            ");
                    // One centred grid item spans all 12 columns at every breakpoint, so the card
                    // always uses the full dialog width.
                    __builder3.OpenComponent<global::MudBlazor.MudGrid>(14);
                    __builder3.AddComponentParameter(15, "Justify", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Justify>(global::MudBlazor.Justify.Center));
                    __builder3.AddAttribute(16, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<global::MudBlazor.MudItem>(17);
                        __builder4.AddComponentParameter(18, "xl", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                        __builder4.AddComponentParameter(19, "xxl", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                        __builder4.AddComponentParameter(20, "lg", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                        __builder4.AddComponentParameter(21, "md", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                        __builder4.AddComponentParameter(22, "sm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                        __builder4.AddComponentParameter(23, "xs", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
                        __builder4.AddAttribute(24, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<global::MudBlazor.MudCard>(25);
                            // Elevation 0 draws the card flat inside the dialog.
                            __builder5.AddComponentParameter(26, "Elevation", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                            __builder5.AddAttribute(27, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenComponent<global::MudBlazor.MudCardContent>(28);
                                __builder6.AddAttribute(29, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                    __builder7.OpenElement(30, "div");
                                    // The Bootstrap row holds field columns that are half width
                                    // from the lg breakpoint up and full width at md and below.
                                    // g-5 sets the gutter between them.
                                    __builder7.AddAttribute(31, "class", "row g-5");
                                    __builder7.OpenElement(32, "div");
                                    __builder7.AddAttribute(33, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Top-level group picker. Its suggestions come from
                                    // Search_PruductGroup and its selection is stored in
                                    // selectedProductGroup, not directly in model.
                                    __builder7.OpenComponent<global::MudBlazor.MudAutocomplete<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>>(34);
                                    __builder7.AddComponentParameter(35, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(global::MileDor.ClientSide.Resources.Resource.SelectProductGroupID));
                                    // Immediate makes the autocomplete search as the user types
                                    // instead of waiting for blur.
                                    __builder7.AddComponentParameter(36, "Immediate", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                    __builder7.AddComponentParameter(37, "SearchFunc", (global::System.Func<string, global::System.Threading.CancellationToken, global::System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>>>)Search_PruductGroup);
                                    // Shows a group by its GroupTitle. A null value renders as an
                                    // empty string, so clearing the selection leaves an empty box
                                    // instead of throwing.
                                    __builder7.AddComponentParameter(38, "ToStringFunc", (global::System.Func<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel, string>)(e => e?.GroupTitle ?? ""));
                                    // Emptying the text also sets the value to null.
                                    // ProductGroupChanged then clears both group IDs on the next
                                    // open/close event.
                                    __builder7.AddComponentParameter(39, "ResetValueOnEmptyText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                    // Runs ProductGroupChanged whenever the dropdown opens or
                                    // closes; the bool open state is ignored. This event, not
                                    // ValueChanged, is what copies the selection into
                                    // model.ProductGroupID and prunes the subgroup.
                                    __builder7.AddComponentParameter(40, "OpenChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, ProductGroupChanged)));
                                    __builder7.AddComponentParameter(41, "AdornmentIcon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(global::MudBlazor.Icons.Material.Filled.Search));
                                    __builder7.AddComponentParameter(42, "AdornmentColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary));
                                    __builder7.AddComponentParameter(43, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>(selectedProductGroup));
                                    // Two-way binding only writes selectedProductGroup. Model IDs
                                    // follow it when OpenChanged next fires.
                                    __builder7.AddComponentParameter(44, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>(this, __value => selectedProductGroup = __value, selectedProductGroup))));
                                    __builder7.CloseComponent();
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(45, "\r\n                                ");
                                    __builder7.OpenElement(46, "div");
                                    __builder7.AddAttribute(47, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Subgroup picker. Its options depend on selectedProductGroup,
                                    // so it returns nothing until a top-level group is chosen.
                                    __builder7.OpenComponent<global::MudBlazor.MudAutocomplete<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>>(48);
                                    __builder7.AddComponentParameter(49, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(global::MileDor.ClientSide.Resources.Resource.SelectProductSubGroupID));
                                    // Search_PruductSubGroup returns null when no parent group is
                                    // selected, which leaves this list without options.
                                    __builder7.AddComponentParameter(50, "SearchFunc", (global::System.Func<string, global::System.Threading.CancellationToken, global::System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>>>)Search_PruductSubGroup);
                                    __builder7.AddComponentParameter(51, "ToStringFunc", (global::System.Func<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel, string>)(e => e?.GroupTitle ?? ""));
                                    __builder7.AddComponentParameter(52, "ResetValueOnEmptyText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                    // Like the group picker, OpenChanged calls
                                    // ProductSubGroupChanged to copy the chosen subgroup's ID into
                                    // model.Sub_ProductGroupID.
                                    __builder7.AddComponentParameter(53, "OpenChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, ProductSubGroupChanged)));
                                    __builder7.AddComponentParameter(54, "AdornmentIcon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(global::MudBlazor.Icons.Material.Filled.Search));
                                    __builder7.AddComponentParameter(55, "AdornmentColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary));
                                    __builder7.AddComponentParameter(56, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>(selectedProductSubGroup));
                                    __builder7.AddComponentParameter(57, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<MileDor.ClientSide.Pages.ProductGroup.DTOs.ProductGroupViewModel>(this, __value => selectedProductSubGroup = __value, selectedProductSubGroup))));
                                    __builder7.CloseComponent();
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(58, "\r\n                                ");
                                    __builder7.OpenElement(59, "div");
                                    __builder7.AddAttribute(60, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Checkbox for model.IsDisabaled. The helper infers its value
                                    // type from the bound bool, and the callback writes the new
                                    // state straight back to model.
                                    __Blazor.MileDor.ClientSide.Pages.Product.DialogProduct_Create.TypeInference.CreateMudCheckBox_0(__builder7, 61, 62, global::MileDor.ClientSide.Resources.Resource.Disabled, 63, model.IsDisabaled, 64, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.Boolean>(this, __value => model.IsDisabaled = __value, model.IsDisabaled)));
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(65, "\r\n                                ");
                                    __builder7.OpenElement(66, "div");
                                    __builder7.AddAttribute(67, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Product title text field with Immediate false, so
                                    // model.ProductTitle updates when the field loses focus rather
                                    // than on every keystroke. The For expression ties validation
                                    // messages to that property.
                                    __Blazor.MileDor.ClientSide.Pages.Product.DialogProduct_Create.TypeInference.CreateMudTextField_1(__builder7, 68, 69, global::MileDor.ClientSide.Resources.Resource.Title, 70, false, 71, global::MudBlazor.Variant.Outlined, 72, () => model.ProductTitle, 73, global::MudBlazor.InputType.Text, 74, model.ProductTitle, 75, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.String>(this, __value => model.ProductTitle = __value, model.ProductTitle)));
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(76, "\r\n\r\n                                ");
                                    __builder7.OpenElement(77, "div");
                                    __builder7.AddAttribute(78, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Price uses a nullable double, so an empty field stores null
                                    // instead of 0.
                                    __builder7.OpenComponent<global::MudBlazor.MudTextField<double?>>(79);
                                    __builder7.AddComponentParameter(80, "Immediate", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                                    // Forces left-to-right direction so the digits and group
                                    // separators of the formatted price read correctly even inside
                                    // a right-to-left page.
                                    __builder7.AddComponentParameter(81, "Style", "direction:ltr;");
                                    __builder7.AddComponentParameter(82, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(global::MileDor.ClientSide.Resources.Resource.Price));
                                    // N0 shows the price with group separators and no decimals in
                                    // the current culture. For example, 1234567.4 displays as
                                    // "1,234,567" under an English culture. Only the display is
                                    // rounded; the bound value is not.
                                    __builder7.AddComponentParameter(83, "Format", "N0");
                                    __builder7.AddComponentParameter(84, "Culture", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Globalization.CultureInfo>(System.Globalization.CultureInfo.CurrentCulture));
                                    __builder7.AddComponentParameter(85, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Outlined));
                                    // Links validation messages for ProductPrice to this field.
                                    __builder7.AddComponentParameter(86, "For", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Nullable<System.Double>>>>(() => model.ProductPrice));
                                    __builder7.AddComponentParameter(87, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Double>>(model.ProductPrice));
                                    __builder7.AddComponentParameter(88, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<System.Nullable<System.Double>>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<System.Double>>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.Nullable<System.Double>>(this, __value => model.ProductPrice = __value, model.ProductPrice))));
                                    __builder7.CloseComponent();
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(89, "\r\n\r\n                                ");
                                    __builder7.OpenElement(90, "div");
                                    __builder7.AddAttribute(91, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Discount binds a non-nullable double through a text-style
                                    // field. An empty entry cannot be stored as null, so the
                                    // field's own conversion rules decide what happens to it.
                                    __Blazor.MileDor.ClientSide.Pages.Product.DialogProduct_Create.TypeInference.CreateMudTextField_2(__builder7, 92, 93, global::MileDor.ClientSide.Resources.Resource.Discount, 94, false, 95, global::MudBlazor.Variant.Outlined, 96, () => model.Discount, 97, global::MudBlazor.InputType.Text, 98, model.Discount, 99, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Double>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.Double>(this, __value => model.Discount = __value, model.Discount)));
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(100, "\r\n                                ");
                                    __builder7.OpenElement(101, "div");
                                    __builder7.AddAttribute(102, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Priority numeric field bound to a nullable double. Min 0
                                    // stops the field's spin controls and value clamping from
                                    // going below zero.
                                    __Blazor.MileDor.ClientSide.Pages.Product.DialogProduct_Create.TypeInference.CreateMudNumericField_3(__builder7, 103, 104, global::MileDor.ClientSide.Resources.Resource.Priority, 105, false, 106, global::MudBlazor.Variant.Outlined, 107, 0, 108, () => model.Priority, 109, model.Priority, 110, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<System.Double>>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.Nullable<System.Double>>(this, __value => model.Priority = __value, model.Priority)));
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(111, "\r\n\r\n                                ");
                                    __builder7.OpenElement(112, "div");
                                    __builder7.AddAttribute(113, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Tax numeric field with Min 0. The literal 0 and the double
                                    // model.Tax together make the helper's type parameter double.
                                    __Blazor.MileDor.ClientSide.Pages.Product.DialogProduct_Create.TypeInference.CreateMudNumericField_4(__builder7, 114, 115, global::MileDor.ClientSide.Resources.Resource.Tax, 116, false, 117, global::MudBlazor.Variant.Outlined, 118, 0, 119, () => model.Tax, 120, model.Tax, 121, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Double>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.Double>(this, __value => model.Tax = __value, model.Tax)));
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(122, "\r\n                                ");
                                    __builder7.OpenElement(123, "div");
                                    __builder7.AddAttribute(124, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Free-text product description, committed on blur like the
                                    // other text fields.
                                    __Blazor.MileDor.ClientSide.Pages.Product.DialogProduct_Create.TypeInference.CreateMudTextField_5(__builder7, 125, 126, global::MileDor.ClientSide.Resources.Resource.Description, 127, false, 128, global::MudBlazor.Variant.Outlined, 129, () => model.ProductDescription, 130, global::MudBlazor.InputType.Text, 131, model.ProductDescription, 132, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.String>(this, __value => model.ProductDescription = __value, model.ProductDescription)));
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(133, "\r\n                                ");
                                    __builder7.OpenElement(134, "div");
                                    __builder7.AddAttribute(135, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Alternative text stored alongside the product image.
                                    __Blazor.MileDor.ClientSide.Pages.Product.DialogProduct_Create.TypeInference.CreateMudTextField_6(__builder7, 136, 137, global::MileDor.ClientSide.Resources.Resource.ImageAlt, 138, false, 139, global::MudBlazor.Variant.Outlined, 140, () => model.ImageAlt, 141, global::MudBlazor.InputType.Text, 142, model.ImageAlt, 143, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.String>(this, __value => model.ImageAlt = __value, model.ImageAlt)));
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(144, "\r\n                                ");
                                    __builder7.OpenElement(145, "div");
                                    // The image block is its own centred row, separate from the
                                    // two-column field grid above.
                                    __builder7.AddAttribute(146, "class", "row my-4 d-flex justify-content-center align-content-center align-items-center");
                                    __builder7.OpenElement(147, "div");
                                    __builder7.AddAttribute(148, "class", "col-6 my-4");
                                    __builder7.OpenComponent<global::MudBlazor.MudText>(149);
                                    // The "Image" caption is right-aligned above the file picker.
                                    __builder7.AddComponentParameter(150, "Align", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Align>(global::MudBlazor.Align.Right));
                                    __builder7.AddComponentParameter(151, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Dark));
                                    __builder7.AddAttribute(152, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                        __builder8.AddContent(153, global::MileDor.ClientSide.Resources.Resource.Image);
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(154, "\r\n                                        ");
                                    __builder7.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputFile>(155);
                                    // Picking a file runs OnInputFileChanged_ImgMain. That handler
                                    // decides between the error alert, the success alert and the
                                    // preview below.
                                    __builder7.AddComponentParameter(156, "OnChange", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Forms.InputFileChangeEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Forms.InputFileChangeEventArgs>(this, OnInputFileChanged_ImgMain)));
                                    __builder7.AddComponentParameter(157, "class", "form-control");
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(158, "\r\n                                        ");
                                    __builder7.OpenElement(159, "div");
                                    __builder7.AddAttribute(160, "class", "my-3");
                                    // The unsupported-type flag takes priority. The success alert
                                    // with the chosen extension appears only when both a preview
                                    // and an extension are present. Before any file is picked,
                                    // neither alert is shown because both values start as null.
                                    if (ThisFileTypeDoesNotSupported_ImgMain)
                                    {
                                        __builder7.OpenComponent<global::MudBlazor.MudAlert>(161);
                                        __builder7.AddComponentParameter(162, "Severity", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Severity>(global::MudBlazor.Severity.Error));
                                        __builder7.AddAttribute(163, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                            __builder8.AddContent(164, global::MileDor.ClientSide.Resources.Resource.FileFormatIsNotCorrect);
                                        }
                                        ));
                                        __builder7.CloseComponent();
                                    }
                                    else if (profilePicDataUrl_ImgMain!= null && fileExtension_ImgMain != null)
                                    {
                                        __builder7.OpenComponent<global::MudBlazor.MudAlert>(165);
                                        __builder7.AddComponentParameter(166, "Severity", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Severity>(global::MudBlazor.Severity.Success));
                                        __builder7.AddAttribute(167, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                            __builder8.AddContent(168, global::MileDor.ClientSide.Resources.Resource.YourFileFormat);
                                            __builder8.AddMarkupContent(169, "\r\n                                                    ");
                                            __builder8.OpenElement(170, "b");
                                            // Shows the extension chosen from the content-type
                                            // switch, for example ".png" for image/png.
                                            __builder8.AddContent(171, fileExtension_ImgMain);
                                            __builder8.CloseElement();
                                        }
                                        ));
                                        __builder7.CloseComponent();
                                    }
                                    __builder7.CloseElement();
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(172, "\r\n                                    ");
                                    __builder7.OpenElement(173, "div");
                                    __builder7.AddAttribute(174, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // A hidden input keeps model.ImageName_Base64 as a bound form
                                    // element. Its onchange binder would write any value change
                                    // back into the model.
                                    __builder7.OpenElement(175, "input");
                                    __builder7.AddAttribute(176, "type", "hidden");
                                    // FormatValue turns the bound string into the attribute text
                                    // that is rendered.
                                    __builder7.AddAttribute(177, "value", global::Microsoft.AspNetCore.Components.BindConverter.FormatValue(model.ImageName_Base64));
                                    __builder7.AddAttribute(178, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => model.ImageName_Base64 = __value, model.ImageName_Base64));
                                    // Tells the renderer that the binder above updates the
                                    // element's value attribute, so the rendered value stays in
                                    // sync with model.ImageName_Base64.
                                    __builder7.SetUpdatesAttributeName("value");
                                    __builder7.CloseElement();
                                    // The preview string is used directly as the img src and is
                                    // capped at 350px in both directions. After an unsupported
                                    // file it is null, so the image disappears.
                                    if (profilePicDataUrl_ImgMain != null)
                                    {
                                        __builder7.OpenElement(179, "img");
                                        __builder7.AddAttribute(180, "src", profilePicDataUrl_ImgMain);
                                        __builder7.AddAttribute(181, "class", "img-thumbnail ");
                                        __builder7.AddAttribute(182, "style", "max-width:350px;max-height:350px");
                                        __builder7.CloseElement();
                                    }
                                    __builder7.CloseElement();
                                    __builder7.CloseElement();
                                    __builder7.CloseElement();
                            }
                            ));
                            __builder6.CloseComponent();
                            __builder6.AddMarkupContent(183, "\r\n                        ");
                            __builder6.OpenComponent<global::MudBlazor.MudCardContent>(184);
                            // A second card section lays out the validation summary and both
                            // buttons in a centred flex row with gaps.
                            __builder6.AddComponentParameter(185, "Class", "d-flex justify-center flex-grow-1 gap-4");
                            __builder6.AddComponentParameter(186, "Elevation", "0");
                            __builder6.AddAttribute(187, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                // Lists every message from DataAnnotationsValidator in one place
                                // after a failed submit.
                                __builder7.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.ValidationSummary>(188);
                                __builder7.CloseComponent();
                                __builder7.AddMarkupContent(189, "\r\n\r\n                            ");
                                __builder7.OpenComponent<global::MudBlazor.MudButton>(190);
                                // Save stays disabled while a create request is in flight. This
                                // blocks a second click from sending a duplicate product.
                                __builder7.AddComponentParameter(191, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_processing));
                                // Submit type lets the EditForm run validation before
                                // OnValidSubmitAsync.
                                __builder7.AddComponentParameter(192, "ButtonType", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.ButtonType>(global::MudBlazor.ButtonType.Submit));
                                __builder7.AddComponentParameter(193, "Width", "64px");
                                __builder7.AddComponentParameter(194, "Height", "64px");
                                __builder7.AddComponentParameter(195, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled));
                                __builder7.AddComponentParameter(196, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary));
                                __builder7.AddComponentParameter(197, "Class", "ml-auto");
                                __builder7.AddAttribute(198, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                    // While _processing is true, the button shows a small
                                    // indeterminate spinner with the Processing text; otherwise it
                                    // shows Save.
                                    if (_processing)
                                    {
                                        __builder8.OpenComponent<global::MudBlazor.MudProgressCircular>(199);
                                        __builder8.AddComponentParameter(200, "Class", "ms-n1");
                                        __builder8.AddComponentParameter(201, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Small));
                                        __builder8.AddComponentParameter(202, "Indeterminate", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                        __builder8.CloseComponent();
                                        __builder8.AddMarkupContent(203, "\r\n                                    ");
                                        __builder8.OpenComponent<global::MudBlazor.MudText>(204);
                                        __builder8.AddComponentParameter(205, "Class", "ms-2");
                                        __builder8.AddAttribute(206, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder9) => {
                                            __builder9.AddContent(207, global::MileDor.ClientSide.Resources.Resource.Processing);
                                        }
                                        ));
                                        __builder8.CloseComponent();
                                    }
                                    else
                                    {
                                        __builder8.OpenComponent<global::MudBlazor.MudText>(208);
                                        __builder8.AddAttribute(209, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder9) => {
                                            __builder9.AddContent(210, global::MileDor.ClientSide.Resources.Resource.Save);
                                        }
                                        ));
                                        __builder8.CloseComponent();
                                    }
                                }
                                ));
                                __builder7.CloseComponent();
                                __builder7.AddMarkupContent(211, "\r\n                            ");
                                __builder7.OpenComponent<global::MudBlazor.MudButton>(212);
                                // Cancel closes the dialog without submitting anything.
                                __builder7.AddComponentParameter(213, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Cancel)));
                                __builder7.AddAttribute(214, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                    __builder8.AddContent(215, global::MileDor.ClientSide.Resources.Resource.Cancell);
                                }
                                ));
                                __builder7.CloseComponent();
                            }
                            ));
                            __builder6.CloseComponent();
                        }
                        ));
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
        #pragma warning restore 1998
        /// <summary>
        /// Supplied by the enclosing MudBlazor dialog host as a cascading value. Close and Cancel
        /// both go through it to end the dialog.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.CascadingParameterAttribute()]
        private MudBlazor.MudDialogInstance MudDialog { get; set; }
        /// <summary>
        /// Holds the preview string produced from the selected file, also copied into
        /// model.ImageName_Base64. It starts as null, which hides the preview and the success
        /// alert.
        /// </summary>
        public string profilePicDataUrl_ImgMain { get; set; } = null!;
        /// <summary>
        /// Extension shown in the success alert, chosen from the file's content type.
        /// </summary>
        private string fileExtension_ImgMain { get; set; } = null!;
        /// <summary>
        /// Validates and previews one chosen file. Only JPEG, PNG, SVG and WebP content types are
        /// accepted, each mapped to an extension; for example, image/webp becomes ".webp". Any
        /// other type sets the error flag, clears the stored image and preview, and returns before
        /// anything is read. For an accepted type, the flag is reset and the file is read into the
        /// preview string, which also becomes the image data sent with model.
        /// </summary>
        public async Task OnInputFileChanged_ImgMain(InputFileChangeEventArgs e)
        {
            var file = e.File;
            // The match uses the content type reported for the file, not its name. A file named
            // photo.jpg reported as some other type is therefore rejected.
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
                    // Clearing the model and preview here means a previously accepted image is not
                    // submitted or shown after the user picks an unsupported file.
                    ThisFileTypeDoesNotSupported_ImgMain = true;
                    model.ImageName_Base64 = null!;
                    profilePicDataUrl_ImgMain = null!;
                    return;
            }
            // Reset before reading so the error alert from an earlier rejected file disappears.
            ThisFileTypeDoesNotSupported_ImgMain = false;

            // PrepareFileUploadExtensions does the reading. The returned string is both rendered
            // as the img src and stored as the payload.
            profilePicDataUrl_ImgMain = await PrepareFileUploadExtensions.ReadFileAsBase64ToPreview(file);
            model.ImageName_Base64 = profilePicDataUrl_ImgMain;
        }
        /// <summary>
        /// Runs once when the dialog first initialises. It starts the image payload as an empty
        /// string rather than null, then loads every product group for both autocompletes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            model.ImageName_Base64 = string.Empty;
            //Load primitive data
            await LoadDataFromServer_ProductGroup((int)ProductGroup_Index.ActiveIndexEnum.AllProductGroup);

        }
        /// <summary>
        /// Sends model to the product repository. On success it shows the returned message, closes
        /// the dialog and returns response.Data to the caller. On failure it shows the message as
        /// an error and leaves the dialog open with the user's input intact.
        /// </summary>
        private async Task OnValidSubmitAsync()
        {
            // Set before the await. The re-render at the first await then disables Save and shows
            // the spinner while the request runs.
            _processing = true;
            var response = await _IProductRepository.CreateProductAsync(model);
            _processing = false;
            if (response.Success == true)
            {
                // Clears earlier snackbars and fixes the position at bottom-start, so only this
                // result's message is visible.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass =
                    Defaults.Classes.Position.BottomStart;
                Snackbar.Add(response.Message, Severity.Success);
                // DialogResult.Ok carries the created product data, so the component that opened
                // the dialog can use it without reloading.
                MudDialog.Close(DialogResult.Ok(response.Data));
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass =
                    Defaults.Classes.Position.BottomStart;
                // The server's message is shown as an error and the dialog remains open, so the
                // user can correct the input and submit again.
                Snackbar.Add(response.Message, Severity.Error);

            }
        }
        private void Cancel()
        {
            // Ends the dialog with a cancelled result; model is discarded.
            MudDialog.Cancel();
        }
        /// <summary>
        /// Fetches product groups with the given filter value. On success it replaces
        /// ProductGroupList wholesale. A failed response or a thrown exception shows an error
        /// snackbar and leaves the list as it was, which starts empty, so the autocompletes then
        /// offer nothing.
        /// </summary>
        private async Task LoadDataFromServer_ProductGroup(int activeIndexEnum)
        {
            try
            {
                var response = await _IProductGroupRepository.GetAllProductGroupAsync(activeIndexEnum);
                if (response.Success == true)
                {
                    ProductGroupList = response.Data;
                }
                else
                {
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass =
                        Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(response.Message, Severity.Error);
                }

            }
            catch (Exception ex)
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass =
                    Defaults.Classes.Position.BottomStart;
                // The exception message is shown directly to the user, and the dialog keeps
                // working without group data.
                Snackbar.Add(ex.Message, Severity.Error);
            }

        }
        /// <summary>
        /// Syncs model.ProductGroupID with the picked group and drops a subgroup that no longer
        /// belongs to it. For example, if group 5 is chosen while the subgroup has ParentId 3, the
        /// subgroup is cleared; a subgroup with ParentId 5 is kept. With no group picked, both IDs
        /// become null.
        /// </summary>
        public void ProductGroupChanged()
        {
            if (selectedProductGroup != null)
            {
                model.ProductGroupID = selectedProductGroup.ProductGroupID;
                // When no subgroup is selected, the ?. yields null, so the assignment is a
                // harmless reset to null.
                if (selectedProductSubGroup?.ParentId != model.ProductGroupID)
                    selectedProductSubGroup = null;
            }
            else
            {
                model.ProductGroupID = null;
                selectedProductSubGroup = null;
            }
            // Called last so model.Sub_ProductGroupID reflects any subgroup cleared above;
            // otherwise it could keep a stale ID.
            ProductSubGroupChanged();
        }
        /// <summary>
        /// Suggests only top-level groups, those with ParentId null, from the preloaded list. Empty
        /// text returns all of them. Otherwise the text must appear anywhere in GroupTitle,
        /// ignoring case: typing "sho" matches "Shoes" and "Workshop". The cancellation token is
        /// not consulted.
        /// </summary>
        private async Task<IEnumerable<ProductGroupViewModel>> Search_PruductGroup(string value, CancellationToken token)
        {

            // The one-millisecond delay makes the method genuinely asynchronous before it returns
            // the filtered list.
            await Task.Delay(1);
            if (string.IsNullOrEmpty(value))
            {
                // Where is lazy, so the filter runs against ProductGroupList when the autocomplete
                // enumerates the result, not at this line.
                return ProductGroupList.Where(x => x.ParentId == null);
            }


            return ProductGroupList.Where(x => x.ParentId == null && x.GroupTitle.Contains($"{value.ToString()}", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Copies the chosen subgroup's ID into model.Sub_ProductGroupID, or null when none is
        /// chosen. ProductGroupChanged also calls it after pruning the subgroup.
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
        /// Suggests children of the selected top-level group, those whose ParentId equals its
        /// ProductGroupID. Text filtering works the same way as for top-level groups. When no group
        /// is selected, the result is null rather than an empty list.
        /// </summary>
        private async Task<IEnumerable<ProductGroupViewModel>?> Search_PruductSubGroup(string value, CancellationToken token)
        {
            await Task.Delay(1);
            if (selectedProductGroup != null)
            {
                if (string.IsNullOrEmpty(value))
                {
                    // With selectedProductGroup.ProductGroupID 5 and empty text, this returns
                    // every group whose ParentId is 5.
                    return ProductGroupList.Where(x => x.ParentId == selectedProductGroup.ProductGroupID);
                }
                return ProductGroupList.Where(x => x.ParentId == selectedProductGroup.ProductGroupID && x.GroupTitle.Contains($"{value.ToString()}", StringComparison.InvariantCultureIgnoreCase));

            }
            return null;
        }
        /// <summary>
        /// Supplies the product group list loaded on initialisation.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces.IProductGroupRepository _IProductGroupRepository { get; set; }
        /// <summary>
        /// Shows every success and error message in this dialog.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private MudBlazor.ISnackbar Snackbar { get; set; }
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private MudBlazor.IDialogService MudDialogService { get; set; }
        /// <summary>
        /// Sends the create request in OnValidSubmitAsync.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private MileDor.ClientSide.Pages.Product.Repository.Interfaces.IProductRepository _IProductRepository { get; set; }
        /// <summary>
        /// The form model. Every input binds to it, the file handler and group handlers write into
        /// it, and it is sent unchanged to CreateProductAsync.
        /// </summary>
        public DTOs.ProductViewModel_CreateAction model = new();

        /// <summary>
        /// A flat list of top-level groups and subgroups, distinguished by ParentId. Both searches
        /// filter it in memory and never call the server.
        /// </summary>
        public List<ProductGroupViewModel> ProductGroupList = new List<ProductGroupViewModel>();
        /// <summary>
        /// True only while a create request is awaited. It disables Save and switches its content
        /// to the spinner.
        /// </summary>
        private bool _processing = false;
        /// <summary>
        /// Set when the last picked file had an unsupported content type; it shows the error alert
        /// instead of the success alert.
        /// </summary>
        private bool ThisFileTypeDoesNotSupported_ImgMain;
        /// <summary>
        /// The top-level group shown in the first autocomplete. Its ProductGroupID also scopes the
        /// subgroup search.
        /// </summary>
        private ProductGroupViewModel? selectedProductGroup;
        /// <summary>
        /// The subgroup shown in the second autocomplete. It is cleared whenever it stops matching
        /// the selected group.
        /// </summary>
        private ProductGroupViewModel? selectedProductSubGroup;
        
    }
}
namespace __Blazor.MileDor.ClientSide.Pages.Product.DialogProduct_Create
{
    /// <summary>
    /// Helper methods that add the checkbox, text and numeric fields. Each is generic so the value
    /// type T comes from the bound model property rather than being written out. Each opens one
    /// component, sets its parameters under the sequence numbers the caller passes, and closes it.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// Adds a MudCheckBox&lt;T&gt; with a label and a two-way bound value; T is bool for
        /// model.IsDisabaled.
        /// </summary>
        public static void CreateMudCheckBox_0<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, T __arg1, int __seq2, global::Microsoft.AspNetCore.Components.EventCallback<T> __arg2)
        {
        __builder.OpenComponent<global::MudBlazor.MudCheckBox<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Label", __arg0);
        __builder.AddComponentParameter(__seq1, "Value", __arg1);
        __builder.AddComponentParameter(__seq2, "ValueChanged", __arg2);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Adds a MudTextField&lt;T&gt; with label, Immediate flag, variant, validation target,
        /// input type and two-way value. It is used for the title, with T as string.
        /// </summary>
        public static void CreateMudTextField_1<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, global::System.Boolean __arg1, int __seq2, global::MudBlazor.Variant __arg2, int __seq3, global::System.Linq.Expressions.Expression<global::System.Func<T>> __arg3, int __seq4, global::MudBlazor.InputType __arg4, int __seq5, T __arg5, int __seq6, global::Microsoft.AspNetCore.Components.EventCallback<T> __arg6)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Label", __arg0);
        __builder.AddComponentParameter(__seq1, "Immediate", __arg1);
        __builder.AddComponentParameter(__seq2, "Variant", __arg2);
        __builder.AddComponentParameter(__seq3, "For", __arg3);
        __builder.AddComponentParameter(__seq4, "InputType", __arg4);
        __builder.AddComponentParameter(__seq5, "Value", __arg5);
        __builder.AddComponentParameter(__seq6, "ValueChanged", __arg6);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same shape as the title helper, used for the discount; T comes from the double
        /// model.Discount.
        /// </summary>
        public static void CreateMudTextField_2<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, global::System.Boolean __arg1, int __seq2, global::MudBlazor.Variant __arg2, int __seq3, global::System.Linq.Expressions.Expression<global::System.Func<T>> __arg3, int __seq4, global::MudBlazor.InputType __arg4, int __seq5, T __arg5, int __seq6, global::Microsoft.AspNetCore.Components.EventCallback<T> __arg6)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Label", __arg0);
        __builder.AddComponentParameter(__seq1, "Immediate", __arg1);
        __builder.AddComponentParameter(__seq2, "Variant", __arg2);
        __builder.AddComponentParameter(__seq3, "For", __arg3);
        __builder.AddComponentParameter(__seq4, "InputType", __arg4);
        __builder.AddComponentParameter(__seq5, "Value", __arg5);
        __builder.AddComponentParameter(__seq6, "ValueChanged", __arg6);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Adds a MudNumericField&lt;T&gt; with a minimum value, used for Priority; T is nullable
        /// double, so the minimum 0 is passed as that type.
        /// </summary>
        public static void CreateMudNumericField_3<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, global::System.Boolean __arg1, int __seq2, global::MudBlazor.Variant __arg2, int __seq3, T __arg3, int __seq4, global::System.Linq.Expressions.Expression<global::System.Func<T>> __arg4, int __seq5, T __arg5, int __seq6, global::Microsoft.AspNetCore.Components.EventCallback<T> __arg6)
        {
        __builder.OpenComponent<global::MudBlazor.MudNumericField<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Label", __arg0);
        __builder.AddComponentParameter(__seq1, "Immediate", __arg1);
        __builder.AddComponentParameter(__seq2, "Variant", __arg2);
        __builder.AddComponentParameter(__seq3, "Min", __arg3);
        __builder.AddComponentParameter(__seq4, "For", __arg4);
        __builder.AddComponentParameter(__seq5, "Value", __arg5);
        __builder.AddComponentParameter(__seq6, "ValueChanged", __arg6);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same numeric-field shape, used for Tax; T is double, so the minimum and value share the
        /// same type.
        /// </summary>
        public static void CreateMudNumericField_4<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, global::System.Boolean __arg1, int __seq2, global::MudBlazor.Variant __arg2, int __seq3, T __arg3, int __seq4, global::System.Linq.Expressions.Expression<global::System.Func<T>> __arg4, int __seq5, T __arg5, int __seq6, global::Microsoft.AspNetCore.Components.EventCallback<T> __arg6)
        {
        __builder.OpenComponent<global::MudBlazor.MudNumericField<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Label", __arg0);
        __builder.AddComponentParameter(__seq1, "Immediate", __arg1);
        __builder.AddComponentParameter(__seq2, "Variant", __arg2);
        __builder.AddComponentParameter(__seq3, "Min", __arg3);
        __builder.AddComponentParameter(__seq4, "For", __arg4);
        __builder.AddComponentParameter(__seq5, "Value", __arg5);
        __builder.AddComponentParameter(__seq6, "ValueChanged", __arg6);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Text-field helper used for the product description, with T as string.
        /// </summary>
        public static void CreateMudTextField_5<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, global::System.Boolean __arg1, int __seq2, global::MudBlazor.Variant __arg2, int __seq3, global::System.Linq.Expressions.Expression<global::System.Func<T>> __arg3, int __seq4, global::MudBlazor.InputType __arg4, int __seq5, T __arg5, int __seq6, global::Microsoft.AspNetCore.Components.EventCallback<T> __arg6)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Label", __arg0);
        __builder.AddComponentParameter(__seq1, "Immediate", __arg1);
        __builder.AddComponentParameter(__seq2, "Variant", __arg2);
        __builder.AddComponentParameter(__seq3, "For", __arg3);
        __builder.AddComponentParameter(__seq4, "InputType", __arg4);
        __builder.AddComponentParameter(__seq5, "Value", __arg5);
        __builder.AddComponentParameter(__seq6, "ValueChanged", __arg6);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Text-field helper used for the image alt text, with T as string.
        /// </summary>
        public static void CreateMudTextField_6<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, global::System.Boolean __arg1, int __seq2, global::MudBlazor.Variant __arg2, int __seq3, global::System.Linq.Expressions.Expression<global::System.Func<T>> __arg3, int __seq4, global::MudBlazor.InputType __arg4, int __seq5, T __arg5, int __seq6, global::Microsoft.AspNetCore.Components.EventCallback<T> __arg6)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Label", __arg0);
        __builder.AddComponentParameter(__seq1, "Immediate", __arg1);
        __builder.AddComponentParameter(__seq2, "Variant", __arg2);
        __builder.AddComponentParameter(__seq3, "For", __arg3);
        __builder.AddComponentParameter(__seq4, "InputType", __arg4);
        __builder.AddComponentParameter(__seq5, "Value", __arg5);
        __builder.AddComponentParameter(__seq6, "ValueChanged", __arg6);
        __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
