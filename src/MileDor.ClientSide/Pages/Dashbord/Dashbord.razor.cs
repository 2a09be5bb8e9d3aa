namespace MileDor.ClientSide.Pages.Dashbord;

using Microsoft.AspNetCore.Components;

[Route("/Dashbord")]
public partial class Dashbord : ComponentBase {
}
