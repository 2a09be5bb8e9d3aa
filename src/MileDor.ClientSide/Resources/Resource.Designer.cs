namespace MileDor.ClientSide.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MileDor.ClientSide.Resources.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        public static string ActivatedUsers {
            get {
                return ResourceManager.GetString("ActivatedUsers", resourceCulture);
            }
        }
        
        public static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddMainGroup {
            get {
                return ResourceManager.GetString("AddMainGroup", resourceCulture);
            }
        }
        
        public static string AddRequestService {
            get {
                return ResourceManager.GetString("AddRequestService", resourceCulture);
            }
        }
        
        public static string AddRequestServiceDetail {
            get {
                return ResourceManager.GetString("AddRequestServiceDetail", resourceCulture);
            }
        }
        
        public static string AdminIndex {
            get {
                return ResourceManager.GetString("AdminIndex", resourceCulture);
            }
        }
        
        public static string Alert_FileFormatIsNotCorrect {
            get {
                return ResourceManager.GetString("Alert_FileFormatIsNotCorrect", resourceCulture);
            }
        }
        
        public static string Alert_FileSizeIsmoreThan10M {
            get {
                return ResourceManager.GetString("Alert_FileSizeIsmoreThan10M", resourceCulture);
            }
        }
        
        public static string Alert_YourFileFormat {
            get {
                return ResourceManager.GetString("Alert_YourFileFormat", resourceCulture);
            }
        }
        
        public static string AllDownloads {
            get {
                return ResourceManager.GetString("AllDownloads", resourceCulture);
            }
        }
        
        public static string AllMessage {
            get {
                return ResourceManager.GetString("AllMessage", resourceCulture);
            }
        }
        
        public static string AllProductGroup {
            get {
                return ResourceManager.GetString("AllProductGroup", resourceCulture);
            }
        }
        
        public static string AltImgIcon {
            get {
                return ResourceManager.GetString("AltImgIcon", resourceCulture);
            }
        }
        
        public static string ApiBaseUrl {
            get {
                return ResourceManager.GetString("ApiBaseUrl", resourceCulture);
            }
        }
        
        public static string AwaitingFollowup {
            get {
                return ResourceManager.GetString("AwaitingFollowup", resourceCulture);
            }
        }
        
        public static string BeforeStep {
            get {
                return ResourceManager.GetString("BeforeStep", resourceCulture);
            }
        }
        
        public static string CallBackUrl {
            get {
                return ResourceManager.GetString("CallBackUrl", resourceCulture);
            }
        }
        
        public static string Cancell {
            get {
                return ResourceManager.GetString("Cancell", resourceCulture);
            }
        }
        
        public static string CatalogName {
            get {
                return ResourceManager.GetString("CatalogName", resourceCulture);
            }
        }
        
        public static string ChangePasswordByCurrentPassword {
            get {
                return ResourceManager.GetString("ChangePasswordByCurrentPassword", resourceCulture);
            }
        }
        
        public static string ChooseGroupTitle {
            get {
                return ResourceManager.GetString("ChooseGroupTitle", resourceCulture);
            }
        }
        
        public static string ChooseInputChannel {
            get {
                return ResourceManager.GetString("ChooseInputChannel", resourceCulture);
            }
        }
        
        public static string ChooseInstaltionService {
            get {
                return ResourceManager.GetString("ChooseInstaltionService", resourceCulture);
            }
        }
        
        public static string ChoseCount {
            get {
                return ResourceManager.GetString("ChoseCount", resourceCulture);
            }
        }
        
        public static string ChoseGroup {
            get {
                return ResourceManager.GetString("ChoseGroup", resourceCulture);
            }
        }
        
        public static string ChoseProduct {
            get {
                return ResourceManager.GetString("ChoseProduct", resourceCulture);
            }
        }
        
        public static string ChoseSubGroup {
            get {
                return ResourceManager.GetString("ChoseSubGroup", resourceCulture);
            }
        }
        
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        public static string CommissionPercent {
            get {
                return ResourceManager.GetString("CommissionPercent", resourceCulture);
            }
        }
        
        public static string ConnectionWay {
            get {
                return ResourceManager.GetString("ConnectionWay", resourceCulture);
            }
        }
        
        public static string ControlPanel {
            get {
                return ResourceManager.GetString("ControlPanel", resourceCulture);
            }
        }
        
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        public static string CountOfAllRecord {
            get {
                return ResourceManager.GetString("CountOfAllRecord", resourceCulture);
            }
        }
        
        public static string CountOfRecord {
            get {
                return ResourceManager.GetString("CountOfRecord", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateDate {
            get {
                return ResourceManager.GetString("CreateDate", resourceCulture);
            }
        }
        
        public static string CreateSubGroup {
            get {
                return ResourceManager.GetString("CreateSubGroup", resourceCulture);
            }
        }
        
        public static string CurrentPassword {
            get {
                return ResourceManager.GetString("CurrentPassword", resourceCulture);
            }
        }
        
        public static string Customer_FirstNameAndLastName {
            get {
                return ResourceManager.GetString("Customer_FirstNameAndLastName", resourceCulture);
            }
        }
        
        public static string DarkMode {
            get {
                return ResourceManager.GetString("DarkMode", resourceCulture);
            }
        }
        
        public static string Dashbord {
            get {
                return ResourceManager.GetString("Dashbord", resourceCulture);
            }
        }
        
        public static string DateRegistered {
            get {
                return ResourceManager.GetString("DateRegistered", resourceCulture);
            }
        }
        
        public static string DateRequested {
            get {
                return ResourceManager.GetString("DateRequested", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteOperation {
            get {
                return ResourceManager.GetString("DeleteOperation", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string DisabaledProductGroup {
            get {
                return ResourceManager.GetString("DisabaledProductGroup", resourceCulture);
            }
        }
        
        public static string Disable {
            get {
                return ResourceManager.GetString("Disable", resourceCulture);
            }
        }
        
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        public static string Discount {
            get {
                return ResourceManager.GetString("Discount", resourceCulture);
            }
        }
        
        public static string DoFilter {
            get {
                return ResourceManager.GetString("DoFilter", resourceCulture);
            }
        }
        
        public static string DownloadImagesFolder {
            get {
                return ResourceManager.GetString("DownloadImagesFolder", resourceCulture);
            }
        }
        
        public static string DownloadLogFile {
            get {
                return ResourceManager.GetString("DownloadLogFile", resourceCulture);
            }
        }
        
        public static string DownloadReporting {
            get {
                return ResourceManager.GetString("DownloadReporting", resourceCulture);
            }
        }
        
        public static string DownloadSqlBackUpFile {
            get {
                return ResourceManager.GetString("DownloadSqlBackUpFile", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditActionSucceded {
            get {
                return ResourceManager.GetString("EditActionSucceded", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        
        public static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        public static string FetchData {
            get {
                return ResourceManager.GetString("FetchData", resourceCulture);
            }
        }
        
        public static string FileFormatIsNotCorrect {
            get {
                return ResourceManager.GetString("FileFormatIsNotCorrect", resourceCulture);
            }
        }
        
        public static string FilterByDateRange {
            get {
                return ResourceManager.GetString("FilterByDateRange", resourceCulture);
            }
        }
        
        public static string Finilized {
            get {
                return ResourceManager.GetString("Finilized", resourceCulture);
            }
        }
        
        public static string FinilizeRequest {
            get {
                return ResourceManager.GetString("FinilizeRequest", resourceCulture);
            }
        }
        
        public static string FirstNameAndLastName {
            get {
                return ResourceManager.GetString("FirstNameAndLastName", resourceCulture);
            }
        }
        
        public static string Followedup {
            get {
                return ResourceManager.GetString("Followedup", resourceCulture);
            }
        }
        
        public static string GoogleCaptchaFailed {
            get {
                return ResourceManager.GetString("GoogleCaptchaFailed", resourceCulture);
            }
        }
        
        public static string GotoMainWebsite {
            get {
                return ResourceManager.GetString("GotoMainWebsite", resourceCulture);
            }
        }
        
        public static string GroupTitle {
            get {
                return ResourceManager.GetString("GroupTitle", resourceCulture);
            }
        }
        
        public static string HasBeenReadBy {
            get {
                return ResourceManager.GetString("HasBeenReadBy", resourceCulture);
            }
        }
        
        public static string HasEmail {
            get {
                return ResourceManager.GetString("HasEmail", resourceCulture);
            }
        }
        
        public static string HasPhoneNumber {
            get {
                return ResourceManager.GetString("HasPhoneNumber", resourceCulture);
            }
        }
        
        public static string HomePage {
            get {
                return ResourceManager.GetString("HomePage", resourceCulture);
            }
        }
        
        public static string HouseNumber {
            get {
                return ResourceManager.GetString("HouseNumber", resourceCulture);
            }
        }
        
        public static string IconImage {
            get {
                return ResourceManager.GetString("IconImage", resourceCulture);
            }
        }
        
        public static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        public static string ImageAlt {
            get {
                return ResourceManager.GetString("ImageAlt", resourceCulture);
            }
        }
        
        public static string InactivatedUsers {
            get {
                return ResourceManager.GetString("InactivatedUsers", resourceCulture);
            }
        }
        
        public static string InputChannel {
            get {
                return ResourceManager.GetString("InputChannel", resourceCulture);
            }
        }
        
        public static string IpAddress {
            get {
                return ResourceManager.GetString("IpAddress", resourceCulture);
            }
        }
        
        public static string IsChecked {
            get {
                return ResourceManager.GetString("IsChecked", resourceCulture);
            }
        }
        
        public static string IsDeletedProductGroup {
            get {
                return ResourceManager.GetString("IsDeletedProductGroup", resourceCulture);
            }
        }
        
        public static string IsDisabled {
            get {
                return ResourceManager.GetString("IsDisabled", resourceCulture);
            }
        }
        
        public static string IsDone {
            get {
                return ResourceManager.GetString("IsDone", resourceCulture);
            }
        }
        
        public static string IsEnabaled {
            get {
                return ResourceManager.GetString("IsEnabaled", resourceCulture);
            }
        }
        
        public static string IsNotCheckedYet {
            get {
                return ResourceManager.GetString("IsNotCheckedYet", resourceCulture);
            }
        }
        
        public static string IsThispaymentTheDefaultOne {
            get {
                return ResourceManager.GetString("IsThispaymentTheDefaultOne", resourceCulture);
            }
        }
        
        public static string IsThisSMSPanelTheDefaultOne {
            get {
                return ResourceManager.GetString("IsThisSMSPanelTheDefaultOne", resourceCulture);
            }
        }
        
        public static string LightModel {
            get {
                return ResourceManager.GetString("LightModel", resourceCulture);
            }
        }
        
        public static string ListFilters {
            get {
                return ResourceManager.GetString("ListFilters", resourceCulture);
            }
        }
        
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        public static string Login_Step1 {
            get {
                return ResourceManager.GetString("Login_Step1", resourceCulture);
            }
        }
        
        public static string LoginFooter {
            get {
                return ResourceManager.GetString("LoginFooter", resourceCulture);
            }
        }
        
        public static string loginFooter2 {
            get {
                return ResourceManager.GetString("loginFooter2", resourceCulture);
            }
        }
        
        public static string LoginSuccesssFully {
            get {
                return ResourceManager.GetString("LoginSuccesssFully", resourceCulture);
            }
        }
        
        public static string LoginTitle {
            get {
                return ResourceManager.GetString("LoginTitle", resourceCulture);
            }
        }
        
        public static string MainAddress {
            get {
                return ResourceManager.GetString("MainAddress", resourceCulture);
            }
        }
        
        public static string MainAddress_Title {
            get {
                return ResourceManager.GetString("MainAddress_Title", resourceCulture);
            }
        }
        
        public static string Maintenance {
            get {
                return ResourceManager.GetString("Maintenance", resourceCulture);
            }
        }
        
        public static string Management {
            get {
                return ResourceManager.GetString("Management", resourceCulture);
            }
        }
        
        public static string MerchantIdOrTerminalID {
            get {
                return ResourceManager.GetString("MerchantIdOrTerminalID", resourceCulture);
            }
        }
        
        public static string MessageDetail {
            get {
                return ResourceManager.GetString("MessageDetail", resourceCulture);
            }
        }
        
        public static string MyRequestServices {
            get {
                return ResourceManager.GetString("MyRequestServices", resourceCulture);
            }
        }
        
        public static string Solvalix {
            get {
                return ResourceManager.GetString("Solvalix", resourceCulture);
            }
        }
        
        public static string SolvalixNewInstalation {
            get {
                return ResourceManager.GetString("SolvalixNewInstalation", resourceCulture);
            }
        }
        
        public static string NatinalCode {
            get {
                return ResourceManager.GetString("NatinalCode", resourceCulture);
            }
        }
        
        public static string NationalCode {
            get {
                return ResourceManager.GetString("NationalCode", resourceCulture);
            }
        }
        
        public static string NewPassword {
            get {
                return ResourceManager.GetString("NewPassword", resourceCulture);
            }
        }
        
        public static string NewRePassword {
            get {
                return ResourceManager.GetString("NewRePassword", resourceCulture);
            }
        }
        
        public static string NextStep {
            get {
                return ResourceManager.GetString("NextStep", resourceCulture);
            }
        }
        
        public static string NotConfirmed {
            get {
                return ResourceManager.GetString("NotConfirmed", resourceCulture);
            }
        }
        
        public static string NotReaded {
            get {
                return ResourceManager.GetString("NotReaded", resourceCulture);
            }
        }
        
        public static string OrderByPlaceHolder {
            get {
                return ResourceManager.GetString("OrderByPlaceHolder", resourceCulture);
            }
        }
        
        public static string PageEntry {
            get {
                return ResourceManager.GetString("PageEntry", resourceCulture);
            }
        }
        
        public static string PanelGlobalSetting {
            get {
                return ResourceManager.GetString("PanelGlobalSetting", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PatternCode_Auth_OneVariable_AfterRegistration {
            get {
                return ResourceManager.GetString("PatternCode_Auth_OneVariable_AfterRegistration", resourceCulture);
            }
        }
        
        public static string PatternCode_Auth_OneVariable_Authentication {
            get {
                return ResourceManager.GetString("PatternCode_Auth_OneVariable_Authentication", resourceCulture);
            }
        }
        
        public static string PaymentInfo {
            get {
                return ResourceManager.GetString("PaymentInfo", resourceCulture);
            }
        }
        
        public static string PaymentInfoManagement {
            get {
                return ResourceManager.GetString("PaymentInfoManagement", resourceCulture);
            }
        }
        
        public static string PaymentInfoName {
            get {
                return ResourceManager.GetString("PaymentInfoName", resourceCulture);
            }
        }
        
        public static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        public static string PostalCode {
            get {
                return ResourceManager.GetString("PostalCode", resourceCulture);
            }
        }
        
        public static string PreOrder {
            get {
                return ResourceManager.GetString("PreOrder", resourceCulture);
            }
        }
        
        public static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
        
        public static string PrimaryKey {
            get {
                return ResourceManager.GetString("PrimaryKey", resourceCulture);
            }
        }
        
        public static string Priority {
            get {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }
        
        public static string PrivateApiKey {
            get {
                return ResourceManager.GetString("PrivateApiKey", resourceCulture);
            }
        }
        
        public static string Processing {
            get {
                return ResourceManager.GetString("Processing", resourceCulture);
            }
        }
        
        public static string Product {
            get {
                return ResourceManager.GetString("Product", resourceCulture);
            }
        }
        
        public static string ProductCountToInstall {
            get {
                return ResourceManager.GetString("ProductCountToInstall", resourceCulture);
            }
        }
        
        public static string ProductGroup {
            get {
                return ResourceManager.GetString("ProductGroup", resourceCulture);
            }
        }
        
        public static string ProductManagement {
            get {
                return ResourceManager.GetString("ProductManagement", resourceCulture);
            }
        }
        
        public static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        public static string ProductNameToInstall {
            get {
                return ResourceManager.GetString("ProductNameToInstall", resourceCulture);
            }
        }
        
        public static string ProductRequestServicePrice {
            get {
                return ResourceManager.GetString("ProductRequestServicePrice", resourceCulture);
            }
        }
        
        public static string Record {
            get {
                return ResourceManager.GetString("Record", resourceCulture);
            }
        }
        
        public static string RememberMe {
            get {
                return ResourceManager.GetString("RememberMe", resourceCulture);
            }
        }
        
        public static string RePassword {
            get {
                return ResourceManager.GetString("RePassword", resourceCulture);
            }
        }
        
        public static string RequestServiceManagement {
            get {
                return ResourceManager.GetString("RequestServiceManagement", resourceCulture);
            }
        }
        
        public static string RequestToJoin {
            get {
                return ResourceManager.GetString("RequestToJoin", resourceCulture);
            }
        }
        
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        public static string ResetFilter {
            get {
                return ResourceManager.GetString("ResetFilter", resourceCulture);
            }
        }
        
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        public static string Reward {
            get {
                return ResourceManager.GetString("Reward", resourceCulture);
            }
        }
        
        public static string RoleName {
            get {
                return ResourceManager.GetString("RoleName", resourceCulture);
            }
        }
        
        public static string Roles {
            get {
                return ResourceManager.GetString("Roles", resourceCulture);
            }
        }
        
        public static string Row {
            get {
                return ResourceManager.GetString("Row", resourceCulture);
            }
        }
        
        public static string RowsPerPageString {
            get {
                return ResourceManager.GetString("RowsPerPageString", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SearchBox_Name_Email_Number {
            get {
                return ResourceManager.GetString("SearchBox_Name_Email_Number", resourceCulture);
            }
        }
        
        public static string SearchPlaceHolder {
            get {
                return ResourceManager.GetString("SearchPlaceHolder", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectCapital {
            get {
                return ResourceManager.GetString("SelectCapital", resourceCulture);
            }
        }
        
        public static string SelectCity {
            get {
                return ResourceManager.GetString("SelectCity", resourceCulture);
            }
        }
        
        public static string Selected {
            get {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }
        
        public static string SelectPage {
            get {
                return ResourceManager.GetString("SelectPage", resourceCulture);
            }
        }
        
        public static string SelectProductGroupID {
            get {
                return ResourceManager.GetString("SelectProductGroupID", resourceCulture);
            }
        }
        
        public static string SelectProductSubGroupID {
            get {
                return ResourceManager.GetString("SelectProductSubGroupID", resourceCulture);
            }
        }
        
        public static string SelectThisAddress {
            get {
                return ResourceManager.GetString("SelectThisAddress", resourceCulture);
            }
        }
        
        public static string SelectYourProductGroupToInstall {
            get {
                return ResourceManager.GetString("SelectYourProductGroupToInstall", resourceCulture);
            }
        }
        
        public static string SenderNumber {
            get {
                return ResourceManager.GetString("SenderNumber", resourceCulture);
            }
        }
        
        public static string ServiceRequest {
            get {
                return ResourceManager.GetString("ServiceRequest", resourceCulture);
            }
        }
        
        public static string SetRole {
            get {
                return ResourceManager.GetString("SetRole", resourceCulture);
            }
        }
        
        public static string SetRolePermission {
            get {
                return ResourceManager.GetString("SetRolePermission", resourceCulture);
            }
        }
        
        public static string SmsInfoManagement {
            get {
                return ResourceManager.GetString("SmsInfoManagement", resourceCulture);
            }
        }
        
        public static string SMSPanelName {
            get {
                return ResourceManager.GetString("SMSPanelName", resourceCulture);
            }
        }
        
        public static string SoftDelete {
            get {
                return ResourceManager.GetString("SoftDelete", resourceCulture);
            }
        }
        
        public static string SortBy {
            get {
                return ResourceManager.GetString("SortBy", resourceCulture);
            }
        }
        
        public static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        
        public static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        public static string Step {
            get {
                return ResourceManager.GetString("Step", resourceCulture);
            }
        }
        
        public static string SubGroup {
            get {
                return ResourceManager.GetString("SubGroup", resourceCulture);
            }
        }
        
        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        
        public static string Succeded {
            get {
                return ResourceManager.GetString("Succeded", resourceCulture);
            }
        }
        
        public static string Tax {
            get {
                return ResourceManager.GetString("Tax", resourceCulture);
            }
        }
        
        public static string TimeRequested {
            get {
                return ResourceManager.GetString("TimeRequested", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string Total_Final {
            get {
                return ResourceManager.GetString("Total_Final", resourceCulture);
            }
        }
        
        public static string Total_ProductSold {
            get {
                return ResourceManager.GetString("Total_ProductSold", resourceCulture);
            }
        }
        
        public static string Total_Service {
            get {
                return ResourceManager.GetString("Total_Service", resourceCulture);
            }
        }
        
        public static string TotalPrice {
            get {
                return ResourceManager.GetString("TotalPrice", resourceCulture);
            }
        }
        
        public static string TotalPriceForThisRow_Service {
            get {
                return ResourceManager.GetString("TotalPriceForThisRow_Service", resourceCulture);
            }
        }
        
        public static string UID {
            get {
                return ResourceManager.GetString("UID", resourceCulture);
            }
        }
        
        public static string UniqPrice {
            get {
                return ResourceManager.GetString("UniqPrice", resourceCulture);
            }
        }
        
        public static string UniqPriceToInstallThisProduct {
            get {
                return ResourceManager.GetString("UniqPriceToInstallThisProduct", resourceCulture);
            }
        }
        
        public static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        public static string UpdateDate {
            get {
                return ResourceManager.GetString("UpdateDate", resourceCulture);
            }
        }
        
        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }
        
        public static string Users {
            get {
                return ResourceManager.GetString("Users", resourceCulture);
            }
        }
        
        public static string UserTellNumber {
            get {
                return ResourceManager.GetString("UserTellNumber", resourceCulture);
            }
        }
        
        public static string Waiting {
            get {
                return ResourceManager.GetString("Waiting", resourceCulture);
            }
        }
        
        public static string Wellcome {
            get {
                return ResourceManager.GetString("Wellcome", resourceCulture);
            }
        }
        
        public static string YourFileFormat {
            get {
                return ResourceManager.GetString("YourFileFormat", resourceCulture);
            }
        }
        
        public static string YourRequestFinilizedSusccessfully {
            get {
                return ResourceManager.GetString("YourRequestFinilizedSusccessfully", resourceCulture);
            }
        }
    }
}
