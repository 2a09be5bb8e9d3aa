/*
 * Registers the client's services in the dependency-injection container as an extension method on
 * IServiceCollection. The feature repositories, the token service and the token manager are
 * scoped, and the authorization header handler is transient. The handler is built by a factory
 * that pulls the scoped TokenService from the same provider. The framework's
 * AuthenticationStateProvider is mapped to CustomAuthStateProvider, and Blazored local storage and
 * MudBlazor add their own services. Registrations only describe types, so nothing is constructed
 * until something is resolved, and their order here does not matter.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using MileDor.ClientSide.Pages.Maintenance.Repository;
using MileDor.ClientSide.Pages.Maintenance.Repository.Interfaces;
using MileDor.ClientSide.Pages.RequestService.Repository;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
using MileDor.ClientSide.Pages.Users.Repository;
using MileDor.ClientSide.Pages.Users.Repository.Interfaces;
using MileDor.ClientSide.Pages.Users.Roles.Repository;
using MileDor.ClientSide.Pages.Users.Roles.Repository.Interfaces;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Utilities.BaseServices;
using MileDor.ClientSide.Utilities.BaseServices.Interfaces;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.Repository.Interfaces;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.Repository;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.Repository.Interfaces;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.Repository;
using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
using MileDor.ClientSide.Pages.ProductGroup.Repository;
using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
using MileDor.ClientSide.Pages.Product.Repository;
using MileDor.ClientSide.Pages.Account.Repository.Interfaces;
using MileDor.ClientSide.Pages.Account.Repository;

namespace MileDor.ClientSide;

public static class MileDor_ClientSide_ServiceRegistration
{
    /// <summary>
    /// Each call adds another descriptor for every service, and a later duplicate wins when a
    /// single instance is resolved, so this should run once per service collection.
    /// </summary>
    public static void AddCustomServiceToClient(this IServiceCollection services)
    {
        // Scoped means one instance per DI scope, shared by every consumer resolved within that
        // scope.
        services.AddScoped<ISmsInfoRepository, SmsInfoRepository>();
        services.AddScoped<IPaymentInfoRepository, PaymentInfoRepository>();
        services.AddScoped<IProductGroupRepository, ProductGroupRepository>();
        services.AddScoped<IProductRepository, ProductRepository>();
        services.AddScoped<IRequestServiceRepository, RequestServiceRepository>();
        services.AddScoped<IMaintenanceRepository, MaintenanceRepository>();
        services.AddScoped<IAccountRepository, AccountRepository>();
        services.AddScoped<IUsersRepository, UsersRepository>();
        services.AddScoped<IRoleRepository, RoleRepository>();
        services.AddScoped<TokenService>();
        // Transient because HttpClientFactory needs a new handler instance for each pipeline it
        // builds; the lambda passes it the TokenService instance scoped to the resolving provider.
        services.AddTransient<AuthorizationHeaderHandler>(sp =>
            new AuthorizationHeaderHandler(sp.GetRequiredService<TokenService>()));
        services.AddBlazoredLocalStorage();
        // Mapping the abstract provider type makes components and authorization checks use the
        // custom, server-validated authentication state.
        services.AddScoped<AuthenticationStateProvider, CustomAuthStateProvider>();
        services.AddScoped<ITokenManager, TokenManager>();
        services.AddMudServices();
    }
}
