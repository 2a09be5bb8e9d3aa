/*
 * Renders a confirmation dialog: a borderless MudDialog card whose header shows the localized
 * success text in an h6 MudText and whose body centers an animated check image. The render tree is
 * built by hand from nested RenderFragment lambdas, each passed as a parameter to the component
 * that encloses it, so the innermost fragments are declared first and captured by the outer ones.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Net.Http;
using System.Net.Http.Json;

namespace MileDor.ClientSide.Pages.ClientSide_RequestService
{
    public class RequestService_Create_Final : ComponentBase
    {
        [CascadingParameter] MudDialogInstance? MudDialog { get; set; }
        /// <summary>
        /// Closes the hosting dialog through the cascaded instance; when the component is rendered
        /// outside a dialog, MudDialog is null and the call does nothing.
        /// </summary>
        void Cancel() => MudDialog?.Cancel();

        [Inject] private ISnackbar? Snackbar { get; set; }

        [Inject] private IDialogService? MudDialogService { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals per call site so Blazor's diff can match frames
        /// across renders; a new call needs its own unused number rather than renumbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            RenderFragment titleText = title =>
                title.AddContent(10, MileDor.ClientSide.Resources.Resource.YourRequestFinilizedSusccessfully);

            RenderFragment headerContent = header =>
            {
                header.OpenComponent<MudText>(7);
                header.AddComponentParameter(8, "Typo", Typo.h6);
                header.AddAttribute(9, "ChildContent", titleText);
                header.CloseComponent();
            };

            RenderFragment imageContent = content =>
            {
                content.OpenComponent<MudImage>(15);
                content.AddComponentParameter(16, "Src", "/Gif/icons8-check.gif");
                content.CloseComponent();
            };

            RenderFragment cardContent = card =>
            {
                card.OpenComponent<MudCardHeader>(5);
                card.AddAttribute(6, "CardHeaderContent", headerContent);
                card.CloseComponent();
                card.AddMarkupContent(11, "\r\n        ");
                card.OpenComponent<MudCardContent>(12);
                card.AddComponentParameter(13, "Class", "d-flex justify-content-center justify-center");
                card.AddAttribute(14, "ChildContent", imageContent);
                card.CloseComponent();
            };

            RenderFragment dialogContent = dialog =>
            {
                dialog.OpenComponent<MudCard>(2);
                dialog.AddComponentParameter(3, "Elevation", 0);
                dialog.AddAttribute(4, "ChildContent", cardContent);
                dialog.CloseComponent();
            };

            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", dialogContent);
            builder.CloseComponent();
        }
    }
}
