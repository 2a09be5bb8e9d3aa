/*
 * Numbered permissions and their claim text. CustomAuthorize joins the ToIntAsString values into
 * Roles, so Service_Request_List becomes "71" and two permissions together become "71,72".
 */
namespace Solvalix_Shared_FrontAndBack.RolesEnum
{
    // Permissions travel as numeric role claims; the number is the claim's value.
    public enum PermissionEnum
    {
        /// <summary>
        /// Values are grouped by tens per area, leaving gaps such as 3 to 10. A number, once used,
        /// must keep its member, because the claim holds only the number.
        /// </summary>
        Admin = 1,
        Dashboard = 2,

        ActivatedUsers = 11,
        ListUsersActive = 12,
        CreateUser = 13,
        EditUser = 14,
        UsersUserEdit = 15,
        UsersUserDelete = 16,
        DeleteuserAccess = 17,
        InactivatedUsers = 18,
        ShowInactivatedUsers = 19,
        RestoreUser = 20,

        Roles = 30,
        RolesRead = 31,
        RolesCreate = 32,
        AddRole = 33,
        EditRole = 34,
        ROLE_EDIT = 35,
        DeleteRole = 36,

        PaymentInfo = 40,
        PaymentInfoManagement = 41,
        PaymentInfoCreate = 42,
        CreatePaymentInfo = 43,
        Management_SettingPaymentInfo_Edit = 44,

        Platform_PanelSettings_View = 50,
        Platform_PanelSettings_Create = 51,
        PanelGlobalSetting_SmsInfo_Edit = 52,
        SmsInfo_Delete = 53,

        ProductGroup = 60,
        CreateProductGroup = 61,
        Product = 62,
        Product_Index = 63,
        Product_Create = 64,
        Product_AddNew = 65,
        Product_Edit = 66,

        ServiceRequest = 70,
        Service_Request_List = 71,
        Service_Request_Create = 72,
        Need_To_BuildPage_Create = 73,

        Maintenance = 80,
        MaintenanceDownloadFiles = 81,
        MaintenanceDownloadImages = 82,
    }

    public static class RolePermissionExtensions
    {
        public static string ToIntAsString(this PermissionEnum permission)
        {
            // Plain digits with no prefix or padding: Maintenance gives "80".
            return ((int)permission).ToString();
        }
    }
}
