namespace Obrotro.Console.CommonControls.Properties {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Obrotro.DevTools.ResXFileCodeGenerator.ResXFileCodeGeneratorCore", "3.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ControlResources {
        private static global::System.Resources.ResourceManager _resourceManager;
        private static global::System.Globalization.CultureInfo _culture;

        static ControlResources() {
            _resourceManager = new global::System.Resources.ResourceManager("Obrotro.Console.CommonControls.Properties.ControlResources", typeof(ControlResources).Assembly);
        }

        private ControlResources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                return _resourceManager;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _culture;
            }
            set {
                _culture = value;
            }
        }


        public static string BaseFont {
            get {
                return Raw.BaseFont;
            }
        }

        public static string EmptyField {
            get {
                return Raw.EmptyField;
            }
        }

        public static string NodeResultPageViewModel_SelectionDisplayName_SelectedItems(int noItems) {
            return global::System.String.Format(Culture, Raw.NodeResultPageViewModel_SelectionDisplayName_SelectedItems, noItems);
        }

        public static string Button_Cancel {
            get {
                return Raw.Button_Cancel;
            }
        }

        public static string Button_Close {
            get {
                return Raw.Button_Close;
            }
        }

        public static string Button_OK {
            get {
                return Raw.Button_OK;
            }
        }

        public static string Button_Yes {
            get {
                return Raw.Button_Yes;
            }
        }

        public static string Button_No {
            get {
                return Raw.Button_No;
            }
        }

        public static string Button_Retry {
            get {
                return Raw.Button_Retry;
            }
        }

        public static string Button_Apply {
            get {
                return Raw.Button_Apply;
            }
        }

        public static string Button_Select {
            get {
                return Raw.Button_Select;
            }
        }

        public static string Button_AddEllipses {
            get {
                return Raw.Button_AddEllipses;
            }
        }

        public static string Button_ExportEllipses {
            get {
                return Raw.Button_ExportEllipses;
            }
        }

        public static string Button_Remove {
            get {
                return Raw.Button_Remove;
            }
        }

        public static string Button_EditEllipses {
            get {
                return Raw.Button_EditEllipses;
            }
        }

        public static string Button_BrowseEllipses {
            get {
                return Raw.Button_BrowseEllipses;
            }
        }

        public static string Button_Back {
            get {
                return Raw.Button_Back;
            }
        }

        public static string Button_Next {
            get {
                return Raw.Button_Next;
            }
        }

        public static string TreeNode_Expanding {
            get {
                return Raw.TreeNode_Expanding;
            }
        }

        public static string TreeNode_Error {
            get {
                return Raw.TreeNode_Error;
            }
        }

        public static string DeliveryCenterConfiguration_123ConfigureButton_Title {
            get {
                return Raw.DeliveryCenterConfiguration_123ConfigureButton_Title;
            }
        }

        public static string TaskState_Complete {
            get {
                return Raw.TaskState_Complete;
            }
        }

        public static string Button_Save {
            get {
                return Raw.Button_Save;
            }
        }

        public static string TimeGroupHeader_Sunday_Group {
            get {
                return Raw.TimeGroupHeader_Sunday_Group;
            }
        }

        public static string TimeGroupHeader_Monday_Group {
            get {
                return Raw.TimeGroupHeader_Monday_Group;
            }
        }

        public static string TimeGroupHeader_Tuesday_Group {
            get {
                return Raw.TimeGroupHeader_Tuesday_Group;
            }
        }

        public static string TimeGroupHeader_Wednesday_Group {
            get {
                return Raw.TimeGroupHeader_Wednesday_Group;
            }
        }

        public static string TimeGroupHeader_Thursday_Group {
            get {
                return Raw.TimeGroupHeader_Thursday_Group;
            }
        }

        public static string TimeGroupHeader_Friday_Group {
            get {
                return Raw.TimeGroupHeader_Friday_Group;
            }
        }

        public static string TimeGroupHeader_Saturday_Group {
            get {
                return Raw.TimeGroupHeader_Saturday_Group;
            }
        }

        public static string TimeGroupHeader_UnknownDay_Group {
            get {
                return Raw.TimeGroupHeader_UnknownDay_Group;
            }
        }

        public static string TimeGroupHeader_Today_Group {
            get {
                return Raw.TimeGroupHeader_Today_Group;
            }
        }

        public static string TimeGroupHeader_Yesterday_Group {
            get {
                return Raw.TimeGroupHeader_Yesterday_Group;
            }
        }

        public static string TimeGroupHeader_LastWeek_Group {
            get {
                return Raw.TimeGroupHeader_LastWeek_Group;
            }
        }

        public static string TimeGroupHeader_TwoWeeksAgo_Group {
            get {
                return Raw.TimeGroupHeader_TwoWeeksAgo_Group;
            }
        }

        public static string TimeGroupHeader_ThreeWeeksAgo_Group {
            get {
                return Raw.TimeGroupHeader_ThreeWeeksAgo_Group;
            }
        }

        public static string TimeGroupHeader_FourWeeksAgo_Group {
            get {
                return Raw.TimeGroupHeader_FourWeeksAgo_Group;
            }
        }

        public static string TimeGroupHeader_FiveWeeksAgo_Group {
            get {
                return Raw.TimeGroupHeader_FiveWeeksAgo_Group;
            }
        }

        public static string TimeGroupHeader_LastMonth_Group {
            get {
                return Raw.TimeGroupHeader_LastMonth_Group;
            }
        }

        public static string TimeGroupHeader_TwoMonthsAgo_Group {
            get {
                return Raw.TimeGroupHeader_TwoMonthsAgo_Group;
            }
        }

        public static string TimeGroupHeader_ThreeMonthsAgo_Group {
            get {
                return Raw.TimeGroupHeader_ThreeMonthsAgo_Group;
            }
        }

        public static string TimeGroupHeader_Older_Group {
            get {
                return Raw.TimeGroupHeader_Older_Group;
            }
        }

        public static string Error {
            get {
                return Raw.Error;
            }
        }

        public static string Warning {
            get {
                return Raw.Warning;
            }
        }

        public static string Important {
            get {
                return Raw.Important;
            }
        }

        public static string ObjectPickerCaption {
            get {
                return Raw.ObjectPickerCaption;
            }
        }

        public static string ErrorDetailsWindowViewModel_ErrorDetailsWindowViewModel_WindowTitle {
            get {
                return Raw.ErrorDetailsWindowViewModel_ErrorDetailsWindowViewModel_WindowTitle;
            }
        }

        public static string ErrorDetailsWindowViewModel_ErrorReportWindowViewModel_WindowTitle {
            get {
                return Raw.ErrorDetailsWindowViewModel_ErrorReportWindowViewModel_WindowTitle;
            }
        }

        public static string ErrorDisplay_SupportArticleSectionTitle {
            get {
                return Raw.ErrorDisplay_SupportArticleSectionTitle;
            }
        }

        public static string ErrorDisplay_SupportArticleSectionDescription {
            get {
                return Raw.ErrorDisplay_SupportArticleSectionDescription;
            }
        }

        public static string ErrorDisplay_SupportArticleSectionDescriptionText {
            get {
                return Raw.ErrorDisplay_SupportArticleSectionDescriptionText;
            }
        }

        public static string ErrorDisplay_SupportArticleSectionButton {
            get {
                return Raw.ErrorDisplay_SupportArticleSectionButton;
            }
        }

        public static string ErrorDisplay_ErrorDetailsSectionTitle {
            get {
                return Raw.ErrorDisplay_ErrorDetailsSectionTitle;
            }
        }

        public static string ErrorDisplay_ErrorDetailsSectionButton {
            get {
                return Raw.ErrorDisplay_ErrorDetailsSectionButton;
            }
        }

        public static string ErrorDisplay_ReloadPageButton {
            get {
                return Raw.ErrorDisplay_ReloadPageButton;
            }
        }

        public static string ErrorViewModel_LaunchErrorArticle_CouldntLaunchBrowser {
            get {
                return Raw.ErrorViewModel_LaunchErrorArticle_CouldntLaunchBrowser;
            }
        }

        public static string AlternativeFont {
            get {
                return Raw.AlternativeFont;
            }
        }

        public static string ExpandableMessagePanel_ShowDetails {
            get {
                return Raw.ExpandableMessagePanel_ShowDetails;
            }
        }

        public static string ExpandableMessagePanel_HideDetails {
            get {
                return Raw.ExpandableMessagePanel_HideDetails;
            }
        }

        public static string MessageDialog_LearnMore {
            get {
                return Raw.MessageDialog_LearnMore;
            }
        }

        public static string MessageDialog_ViewErrorDetailsHyperlink {
            get {
                return Raw.MessageDialog_ViewErrorDetailsHyperlink;
            }
        }

        public static string InlineErrorControl_Refresh {
            get {
                return Raw.InlineErrorControl_Refresh;
            }
        }

        public static string Error_Box_Panel_ObrotroSupport {
            get {
                return Raw.Error_Box_Panel_ObrotroSupport;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Obrotro.DevTools.ResXFileCodeGenerator.ResXFileCodeGeneratorCore", "3.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Raw {
            private Raw() {
            }

            public static string BaseFont {
                get {
                    return _resourceManager.GetString("BaseFont", _culture);
                }
            }

            public static string EmptyField {
                get {
                    return _resourceManager.GetString("EmptyField", _culture);
                }
            }

            public static string NodeResultPageViewModel_SelectionDisplayName_SelectedItems {
                get {
                    return _resourceManager.GetString("NodeResultPageViewModel_SelectionDisplayName_SelectedItems", _culture);
                }
            }

            public static string Button_Cancel {
                get {
                    return _resourceManager.GetString("Button_Cancel", _culture);
                }
            }

            public static string Button_Close {
                get {
                    return _resourceManager.GetString("Button_Close", _culture);
                }
            }

            public static string Button_OK {
                get {
                    return _resourceManager.GetString("Button_OK", _culture);
                }
            }

            public static string Button_Yes {
                get {
                    return _resourceManager.GetString("Button_Yes", _culture);
                }
            }

            public static string Button_No {
                get {
                    return _resourceManager.GetString("Button_No", _culture);
                }
            }

            public static string Button_Retry {
                get {
                    return _resourceManager.GetString("Button_Retry", _culture);
                }
            }

            public static string Button_Apply {
                get {
                    return _resourceManager.GetString("Button_Apply", _culture);
                }
            }

            public static string Button_Select {
                get {
                    return _resourceManager.GetString("Button_Select", _culture);
                }
            }

            public static string Button_AddEllipses {
                get {
                    return _resourceManager.GetString("Button_AddEllipses", _culture);
                }
            }

            public static string Button_ExportEllipses {
                get {
                    return _resourceManager.GetString("Button_ExportEllipses", _culture);
                }
            }

            public static string Button_Remove {
                get {
                    return _resourceManager.GetString("Button_Remove", _culture);
                }
            }

            public static string Button_EditEllipses {
                get {
                    return _resourceManager.GetString("Button_EditEllipses", _culture);
                }
            }

            public static string Button_BrowseEllipses {
                get {
                    return _resourceManager.GetString("Button_BrowseEllipses", _culture);
                }
            }

            public static string Button_Back {
                get {
                    return _resourceManager.GetString("Button_Back", _culture);
                }
            }

            public static string Button_Next {
                get {
                    return _resourceManager.GetString("Button_Next", _culture);
                }
            }

            public static string TreeNode_Expanding {
                get {
                    return _resourceManager.GetString("TreeNode_Expanding", _culture);
                }
            }

            public static string TreeNode_Error {
                get {
                    return _resourceManager.GetString("TreeNode_Error", _culture);
                }
            }

            public static string DeliveryCenterConfiguration_123ConfigureButton_Title {
                get {
                    return _resourceManager.GetString("DeliveryCenterConfiguration_123ConfigureButton_Title", _culture);
                }
            }

            public static string TaskState_Complete {
                get {
                    return _resourceManager.GetString("TaskState_Complete", _culture);
                }
            }

            public static string Button_Save {
                get {
                    return _resourceManager.GetString("Button_Save", _culture);
                }
            }

            public static string TimeGroupHeader_Sunday_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Sunday_Group", _culture);
                }
            }

            public static string TimeGroupHeader_Monday_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Monday_Group", _culture);
                }
            }

            public static string TimeGroupHeader_Tuesday_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Tuesday_Group", _culture);
                }
            }

            public static string TimeGroupHeader_Wednesday_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Wednesday_Group", _culture);
                }
            }

            public static string TimeGroupHeader_Thursday_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Thursday_Group", _culture);
                }
            }

            public static string TimeGroupHeader_Friday_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Friday_Group", _culture);
                }
            }

            public static string TimeGroupHeader_Saturday_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Saturday_Group", _culture);
                }
            }

            public static string TimeGroupHeader_UnknownDay_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_UnknownDay_Group", _culture);
                }
            }

            public static string TimeGroupHeader_Today_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Today_Group", _culture);
                }
            }

            public static string TimeGroupHeader_Yesterday_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Yesterday_Group", _culture);
                }
            }

            public static string TimeGroupHeader_LastWeek_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_LastWeek_Group", _culture);
                }
            }

            public static string TimeGroupHeader_TwoWeeksAgo_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_TwoWeeksAgo_Group", _culture);
                }
            }

            public static string TimeGroupHeader_ThreeWeeksAgo_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_ThreeWeeksAgo_Group", _culture);
                }
            }

            public static string TimeGroupHeader_FourWeeksAgo_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_FourWeeksAgo_Group", _culture);
                }
            }

            public static string TimeGroupHeader_FiveWeeksAgo_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_FiveWeeksAgo_Group", _culture);
                }
            }

            public static string TimeGroupHeader_LastMonth_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_LastMonth_Group", _culture);
                }
            }

            public static string TimeGroupHeader_TwoMonthsAgo_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_TwoMonthsAgo_Group", _culture);
                }
            }

            public static string TimeGroupHeader_ThreeMonthsAgo_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_ThreeMonthsAgo_Group", _culture);
                }
            }

            public static string TimeGroupHeader_Older_Group {
                get {
                    return _resourceManager.GetString("TimeGroupHeader_Older_Group", _culture);
                }
            }

            public static string Error {
                get {
                    return _resourceManager.GetString("Error", _culture);
                }
            }

            public static string Warning {
                get {
                    return _resourceManager.GetString("Warning", _culture);
                }
            }

            public static string Important {
                get {
                    return _resourceManager.GetString("Important", _culture);
                }
            }

            public static string ObjectPickerCaption {
                get {
                    return _resourceManager.GetString("ObjectPickerCaption", _culture);
                }
            }

            public static string ErrorDetailsWindowViewModel_ErrorDetailsWindowViewModel_WindowTitle {
                get {
                    return _resourceManager.GetString("ErrorDetailsWindowViewModel_ErrorDetailsWindowViewModel_WindowTitle", _culture);
                }
            }

            public static string ErrorDetailsWindowViewModel_ErrorReportWindowViewModel_WindowTitle {
                get {
                    return _resourceManager.GetString("ErrorDetailsWindowViewModel_ErrorReportWindowViewModel_WindowTitle", _culture);
                }
            }

            public static string ErrorDisplay_SupportArticleSectionTitle {
                get {
                    return _resourceManager.GetString("ErrorDisplay_SupportArticleSectionTitle", _culture);
                }
            }

            public static string ErrorDisplay_SupportArticleSectionDescription {
                get {
                    return _resourceManager.GetString("ErrorDisplay_SupportArticleSectionDescription", _culture);
                }
            }

            public static string ErrorDisplay_SupportArticleSectionDescriptionText {
                get {
                    return _resourceManager.GetString("ErrorDisplay_SupportArticleSectionDescriptionText", _culture);
                }
            }

            public static string ErrorDisplay_SupportArticleSectionButton {
                get {
                    return _resourceManager.GetString("ErrorDisplay_SupportArticleSectionButton", _culture);
                }
            }

            public static string ErrorDisplay_ErrorDetailsSectionTitle {
                get {
                    return _resourceManager.GetString("ErrorDisplay_ErrorDetailsSectionTitle", _culture);
                }
            }

            public static string ErrorDisplay_ErrorDetailsSectionButton {
                get {
                    return _resourceManager.GetString("ErrorDisplay_ErrorDetailsSectionButton", _culture);
                }
            }

            public static string ErrorDisplay_ReloadPageButton {
                get {
                    return _resourceManager.GetString("ErrorDisplay_ReloadPageButton", _culture);
                }
            }

            public static string ErrorViewModel_LaunchErrorArticle_CouldntLaunchBrowser {
                get {
                    return _resourceManager.GetString("ErrorViewModel_LaunchErrorArticle_CouldntLaunchBrowser", _culture);
                }
            }

            public static string AlternativeFont {
                get {
                    return _resourceManager.GetString("AlternativeFont", _culture);
                }
            }

            public static string ExpandableMessagePanel_ShowDetails {
                get {
                    return _resourceManager.GetString("ExpandableMessagePanel_ShowDetails", _culture);
                }
            }

            public static string ExpandableMessagePanel_HideDetails {
                get {
                    return _resourceManager.GetString("ExpandableMessagePanel_HideDetails", _culture);
                }
            }

            public static string MessageDialog_LearnMore {
                get {
                    return _resourceManager.GetString("MessageDialog_LearnMore", _culture);
                }
            }

            public static string MessageDialog_ViewErrorDetailsHyperlink {
                get {
                    return _resourceManager.GetString("MessageDialog_ViewErrorDetailsHyperlink", _culture);
                }
            }

            public static string InlineErrorControl_Refresh {
                get {
                    return _resourceManager.GetString("InlineErrorControl_Refresh", _culture);
                }
            }

            public static string Error_Box_Panel_ObrotroSupport {
                get {
                    return _resourceManager.GetString("Error_Box_Panel_ObrotroSupport", _culture);
                }
            }
        }
    }
}
