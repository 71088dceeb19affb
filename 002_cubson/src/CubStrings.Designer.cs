namespace cubson {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CubStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CubStrings() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("cubson.CubStrings", typeof(CubStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Added {
            get {
                return ResourceManager.GetString("Added", resourceCulture);
            }
        }
        
        internal static string AddlangArgName {
            get {
                return ResourceManager.GetString("AddlangArgName", resourceCulture);
            }
        }
        
        internal static string AddlangArgType {
            get {
                return ResourceManager.GetString("AddlangArgType", resourceCulture);
            }
        }
        
        internal static string AddLangDescription {
            get {
                return ResourceManager.GetString("AddLangDescription", resourceCulture);
            }
        }
        
        internal static string AddLangHeadline {
            get {
                return ResourceManager.GetString("AddLangHeadline", resourceCulture);
            }
        }
        
        internal static string AddlangHint {
            get {
                return ResourceManager.GetString("AddlangHint", resourceCulture);
            }
        }
        
        internal static string AddlangOptionA {
            get {
                return ResourceManager.GetString("AddlangOptionA", resourceCulture);
            }
        }
        
        internal static string AddlangOptionB {
            get {
                return ResourceManager.GetString("AddlangOptionB", resourceCulture);
            }
        }
        
        internal static string AddlangOptionI {
            get {
                return ResourceManager.GetString("AddlangOptionI", resourceCulture);
            }
        }
        
        internal static string CheckSetup_Headline {
            get {
                return ResourceManager.GetString("CheckSetup_Headline", resourceCulture);
            }
        }
        
        internal static string CommandList {
            get {
                return ResourceManager.GetString("CommandList", resourceCulture);
            }
        }
        
        internal static string CommandNotExist {
            get {
                return ResourceManager.GetString("CommandNotExist", resourceCulture);
            }
        }
        
        internal static string ConstantNotFound {
            get {
                return ResourceManager.GetString("ConstantNotFound", resourceCulture);
            }
        }
        
        internal static string CouldNotOpenWriteFile {
            get {
                return ResourceManager.GetString("CouldNotOpenWriteFile", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Cutorial_announce {
            get {
                object obj = ResourceManager.GetObject("Cutorial_announce", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Cutorial_gbook {
            get {
                object obj = ResourceManager.GetObject("Cutorial_gbook", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Difference {
            get {
                return ResourceManager.GetString("Difference", resourceCulture);
            }
        }
        
        internal static string Dont_Need_Optimize_TemplateList {
            get {
                return ResourceManager.GetString("Dont_Need_Optimize_TemplateList", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string Error_CouldNotCreate {
            get {
                return ResourceManager.GetString("Error_CouldNotCreate", resourceCulture);
            }
        }
        
        internal static string Error_CouldNotCreateTheFileIn {
            get {
                return ResourceManager.GetString("Error_CouldNotCreateTheFileIn", resourceCulture);
            }
        }
        
        internal static string Error_CouldNotLoadFile {
            get {
                return ResourceManager.GetString("Error_CouldNotLoadFile", resourceCulture);
            }
        }
        
        internal static string Error_CouldNotOpenFileToWrite {
            get {
                return ResourceManager.GetString("Error_CouldNotOpenFileToWrite", resourceCulture);
            }
        }
        
        internal static string Error_CouldNotWriteTo {
            get {
                return ResourceManager.GetString("Error_CouldNotWriteTo", resourceCulture);
            }
        }
        
        internal static string Error_XMLFileErrorPosition {
            get {
                return ResourceManager.GetString("Error_XMLFileErrorPosition", resourceCulture);
            }
        }
        
        internal static string Error_XMLFileFormat {
            get {
                return ResourceManager.GetString("Error_XMLFileFormat", resourceCulture);
            }
        }
        
        internal static string Error_YouHaveToSetMODULE_NAME {
            get {
                return ResourceManager.GetString("Error_YouHaveToSetMODULE_NAME", resourceCulture);
            }
        }
        
        internal static string Error_YouHaveToSetXOOPS_ROOT_PATH {
            get {
                return ResourceManager.GetString("Error_YouHaveToSetXOOPS_ROOT_PATH", resourceCulture);
            }
        }
        
        internal static string Error_YouHaveToSetXOOPS_TRUST_PATH {
            get {
                return ResourceManager.GetString("Error_YouHaveToSetXOOPS_TRUST_PATH", resourceCulture);
            }
        }
        
        internal static string ErrorCantCreateLanguage {
            get {
                return ResourceManager.GetString("ErrorCantCreateLanguage", resourceCulture);
            }
        }
        
        internal static string ExportlangHeadline {
            get {
                return ResourceManager.GetString("ExportlangHeadline", resourceCulture);
            }
        }
        
        internal static string ExportlangHint {
            get {
                return ResourceManager.GetString("ExportlangHint", resourceCulture);
            }
        }
        
        internal static string ExtractObject_Message_AbstractTheObject {
            get {
                return ResourceManager.GetString("ExtractObject_Message_AbstractTheObject", resourceCulture);
            }
        }
        
        internal static string ExtractObjectDescription {
            get {
                return ResourceManager.GetString("ExtractObjectDescription", resourceCulture);
            }
        }
        
        internal static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        internal static string FormatFileOpenError {
            get {
                return ResourceManager.GetString("FormatFileOpenError", resourceCulture);
            }
        }
        
        internal static string Generated {
            get {
                return ResourceManager.GetString("Generated", resourceCulture);
            }
        }
        
        internal static string HelpOperation {
            get {
                return ResourceManager.GetString("HelpOperation", resourceCulture);
            }
        }
        
        internal static string Hint {
            get {
                return ResourceManager.GetString("Hint", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Image_Down {
            get {
                object obj = ResourceManager.GetObject("Image_Down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Image_EmptyIcon {
            get {
                object obj = ResourceManager.GetObject("Image_EmptyIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Image_Up {
            get {
                object obj = ResourceManager.GetObject("Image_Up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ImporlangArgFile {
            get {
                return ResourceManager.GetString("ImporlangArgFile", resourceCulture);
            }
        }
        
        internal static string ImportlangHeadline {
            get {
                return ResourceManager.GetString("ImportlangHeadline", resourceCulture);
            }
        }
        
        internal static string ImportlangHint {
            get {
                return ResourceManager.GetString("ImportlangHint", resourceCulture);
            }
        }
        
        internal static string InteractiveModeOperation {
            get {
                return ResourceManager.GetString("InteractiveModeOperation", resourceCulture);
            }
        }
        
        internal static string MakeAction_ArgTable {
            get {
                return ResourceManager.GetString("MakeAction_ArgTable", resourceCulture);
            }
        }
        
        internal static string MakeAction_ArgType {
            get {
                return ResourceManager.GetString("MakeAction_ArgType", resourceCulture);
            }
        }
        
        internal static string MakeAction_Headline {
            get {
                return ResourceManager.GetString("MakeAction_Headline", resourceCulture);
            }
        }
        
        internal static string MakeAction_OptionA {
            get {
                return ResourceManager.GetString("MakeAction_OptionA", resourceCulture);
            }
        }
        
        internal static string MakeAction_OptionS {
            get {
                return ResourceManager.GetString("MakeAction_OptionS", resourceCulture);
            }
        }
        
        internal static string MakeActionDescription {
            get {
                return ResourceManager.GetString("MakeActionDescription", resourceCulture);
            }
        }
        
        internal static string MakeFilter_Headline {
            get {
                return ResourceManager.GetString("MakeFilter_Headline", resourceCulture);
            }
        }
        
        internal static string MakeFilterDescription {
            get {
                return ResourceManager.GetString("MakeFilterDescription", resourceCulture);
            }
        }
        
        internal static string MakeFom_Hint {
            get {
                return ResourceManager.GetString("MakeFom_Hint", resourceCulture);
            }
        }
        
        internal static string MakeForm_Headline {
            get {
                return ResourceManager.GetString("MakeForm_Headline", resourceCulture);
            }
        }
        
        internal static string MakeForm_Hint {
            get {
                return ResourceManager.GetString("MakeForm_Hint", resourceCulture);
            }
        }
        
        internal static string MakeForm_OptionL {
            get {
                return ResourceManager.GetString("MakeForm_OptionL", resourceCulture);
            }
        }
        
        internal static string MakeForm_OptionU {
            get {
                return ResourceManager.GetString("MakeForm_OptionU", resourceCulture);
            }
        }
        
        internal static string MakeFormDescription {
            get {
                return ResourceManager.GetString("MakeFormDescription", resourceCulture);
            }
        }
        
        internal static string MakeFormXML_Headline {
            get {
                return ResourceManager.GetString("MakeFormXML_Headline", resourceCulture);
            }
        }
        
        internal static string MakeFormXmlDescription {
            get {
                return ResourceManager.GetString("MakeFormXmlDescription", resourceCulture);
            }
        }
        
        internal static string MakeModuleDescription {
            get {
                return ResourceManager.GetString("MakeModuleDescription", resourceCulture);
            }
        }
        
        internal static string MakeObjectArgumentTable {
            get {
                return ResourceManager.GetString("MakeObjectArgumentTable", resourceCulture);
            }
        }
        
        internal static string MakeObjectDescription {
            get {
                return ResourceManager.GetString("MakeObjectDescription", resourceCulture);
            }
        }
        
        internal static string MakeObjectOptionS {
            get {
                return ResourceManager.GetString("MakeObjectOptionS", resourceCulture);
            }
        }
        
        internal static string MakeObjectXML_Headline {
            get {
                return ResourceManager.GetString("MakeObjectXML_Headline", resourceCulture);
            }
        }
        
        internal static string MakeObjectXmlDescription {
            get {
                return ResourceManager.GetString("MakeObjectXmlDescription", resourceCulture);
            }
        }
        
        internal static string MakeProject_ArgModulename {
            get {
                return ResourceManager.GetString("MakeProject_ArgModulename", resourceCulture);
            }
        }
        
        internal static string MakeProject_Headline {
            get {
                return ResourceManager.GetString("MakeProject_Headline", resourceCulture);
            }
        }
        
        internal static string MakeProject_Message_SetToMODULE_NAME {
            get {
                return ResourceManager.GetString("MakeProject_Message_SetToMODULE_NAME", resourceCulture);
            }
        }
        
        internal static string MakeProject_Message_Success {
            get {
                return ResourceManager.GetString("MakeProject_Message_Success", resourceCulture);
            }
        }
        
        internal static string MakeTemplate_Headline {
            get {
                return ResourceManager.GetString("MakeTemplate_Headline", resourceCulture);
            }
        }
        
        internal static string MakeTemplateDescription {
            get {
                return ResourceManager.GetString("MakeTemplateDescription", resourceCulture);
            }
        }
        
        internal static string MakeTutorial_Error_notutorial {
            get {
                return ResourceManager.GetString("MakeTutorial_Error_notutorial", resourceCulture);
            }
        }
        
        internal static string MakeTutorial_Headline {
            get {
                return ResourceManager.GetString("MakeTutorial_Headline", resourceCulture);
            }
        }
        
        internal static string Message_CreatedTheFileIn {
            get {
                return ResourceManager.GetString("Message_CreatedTheFileIn", resourceCulture);
            }
        }
        
        internal static string NeedModuleNameVariable {
            get {
                return ResourceManager.GetString("NeedModuleNameVariable", resourceCulture);
            }
        }
        
        internal static string NeedODBC {
            get {
                return ResourceManager.GetString("NeedODBC", resourceCulture);
            }
        }
        
        internal static string NG {
            get {
                return ResourceManager.GetString("NG", resourceCulture);
            }
        }
        
        internal static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        internal static string NotFound {
            get {
                return ResourceManager.GetString("NotFound", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string Optimize_TemplateList_Completed {
            get {
                return ResourceManager.GetString("Optimize_TemplateList_Completed", resourceCulture);
            }
        }
        
        internal static string OptimizeTemplateListHeadline {
            get {
                return ResourceManager.GetString("OptimizeTemplateListHeadline", resourceCulture);
            }
        }
        
        internal static string Removed {
            get {
                return ResourceManager.GetString("Removed", resourceCulture);
            }
        }
        
        internal static string RenameLangDescription {
            get {
                return ResourceManager.GetString("RenameLangDescription", resourceCulture);
            }
        }
        
        internal static string Repetition {
            get {
                return ResourceManager.GetString("Repetition", resourceCulture);
            }
        }
        
        internal static string Report {
            get {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }
        
        internal static string RightSubTitle {
            get {
                return ResourceManager.GetString("RightSubTitle", resourceCulture);
            }
        }
        
        internal static string RmLangDescription {
            get {
                return ResourceManager.GetString("RmLangDescription", resourceCulture);
            }
        }
        
        internal static string RmLangHeadline {
            get {
                return ResourceManager.GetString("RmLangHeadline", resourceCulture);
            }
        }
        
        internal static string Sample {
            get {
                return ResourceManager.GetString("Sample", resourceCulture);
            }
        }
        
        internal static string Saved {
            get {
                return ResourceManager.GetString("Saved", resourceCulture);
            }
        }
        
        internal static string SetModuleNameOperation {
            get {
                return ResourceManager.GetString("SetModuleNameOperation", resourceCulture);
            }
        }
        
        internal static string SimpleFramework {
            get {
                return ResourceManager.GetString("SimpleFramework", resourceCulture);
            }
        }
        
        internal static string SubTitle {
            get {
                return ResourceManager.GetString("SubTitle", resourceCulture);
            }
        }
        
        internal static string UpdateProfileArgumentFilename {
            get {
                return ResourceManager.GetString("UpdateProfileArgumentFilename", resourceCulture);
            }
        }
        
        internal static string UpdateProfileArgumentIDEType {
            get {
                return ResourceManager.GetString("UpdateProfileArgumentIDEType", resourceCulture);
            }
        }
        
        internal static string UpdateProfileOptionR {
            get {
                return ResourceManager.GetString("UpdateProfileOptionR", resourceCulture);
            }
        }
        
        internal static string UpdateProfleDescription {
            get {
                return ResourceManager.GetString("UpdateProfleDescription", resourceCulture);
            }
        }
        
        internal static string Wizard_Headline {
            get {
                return ResourceManager.GetString("Wizard_Headline", resourceCulture);
            }
        }
    }
}
