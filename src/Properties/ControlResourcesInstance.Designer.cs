namespace Obrotro.Console.CommonControls.Properties
{
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCode("Obrotro.DevTools.ResXFileCodeGenerator.ResXFileCodeGeneratorCore", "3.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2231:OverloadOperatorEqualsOnOverridingValueTypeEquals", Justification = "This is auto-generated code.", Scope = "class", Target = "Obrotro.Console.CommonControls.Properties.ControlResourcesInstance")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is auto-generated code.", Scope = "class", Target = "Obrotro.Console.CommonControls.Properties.ControlResourcesInstance")]
    sealed class ControlResourcesInstance
    {
        static System.Resources.ResourceManager _resourceManager;
        System.Globalization.CultureInfo _culture;
        RawInstance _raw;
        
        static ControlResourcesInstance()
        {
            _resourceManager = ControlResources.ResourceManager;
        }

        public ControlResourcesInstance()
        {
            _raw = new RawInstance(this);
        }
        
        /// <summary>
        /// Returns the instantiated class around this design-time generated file.
        /// For internal use only.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                return _resourceManager;
            }
        }
        
        /// <summary>
        /// Sets the culture for all the resource look-ups in this object.
        /// This should not be used in the common case; instead, use CultureInfo.CurrentUICulture.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return _culture;
            }
            set
            {
                _culture = value;
            }
        }

		/// <summary>
        /// Constructs raw `System.String` values, bypassing getters such as `String.Format`. 
        /// For advanced internal use only.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RawInstance Raw
        {
            get
            {
                return _raw;
            }
        }

        /// <summary>
        /// Inconsolata is a font which we included.
        /// </summary>
        public  string            BaseFont
        {
            get
            { 
                return (string)Raw.BaseFont;
            }
        }

        /// <summary>
        /// The text to display when a field is not present
        /// </summary>
        public  string            EmptyField
        {
            get
            { 
                return (string)Raw.EmptyField;
            }
        }

        public  string            NodeResultPageViewModel_SelectionDisplayName_SelectedItems(int noItems)
        {
            return string.Format(Culture, Raw.NodeResultPageViewModel_SelectionDisplayName_SelectedItems, noItems);
        }

        /// <summary>
        /// Used on a button to cancel and close the associated dialog without making any changes.
        /// </summary>
        public  string            Button_Cancel
        {
            get
            { 
                return (string)Raw.Button_Cancel;
            }
        }
        
        /// <summary>
        /// Used on a button to close the associated dialog without making any changes
        /// </summary>
        public  string            Button_Close
        {
            get
            { 
                return (string)Raw.Button_Close;
            }
        }

        /// <summary>
        /// Used on a button to accept any entries into a dialog.
        /// </summary>
        public  string            Button_OK
        {
            get
            { 
                return (string)Raw.Button_OK;
            }
        }
        
		/// <summary>
        /// Used on a button to answer a yes/no question in the affirmative, close dialog, and accept the action.
        /// </summary>
        public  string            Button_Yes
        {
            get
            { 
                return (string)Raw.Button_Yes;
            }
        }
        
        /// <summary>
        /// Used on a button to answer a yes/no question in the negative, close dialog, and cancel the action.
        /// </summary>
        public  string            Button_No
        {
            get
            { 
                return (string)Raw.Button_No;
            }
        }

		/// <summary>
        /// Used on a button to retry a particular entry or operation
        /// </summary>
        public  string            Button_Retry
        {
            get
            { 
                return (string)Raw.Button_Retry;
            }
        }
        
        /// <summary>
        /// Used on a button to process all the pending changes without closing
        /// </summary>
        public  string            Button_Apply
        {
            get
            { 
                return (string)Raw.Button_Apply;
            }
        }

        /// <summary>
        /// Used on a button to proceed with the action and close the dialog
        /// </summary>
        public  string            Button_Select
        {
            get
            { 
                return (string)Raw.Button_Select;
            }
        }

        /// <summary>
        /// Used on a button to add another entry
        /// </summary>
        public  string            Button_AddEllipses
        {
            get
            { 
                return (string)Raw.Button_AddEllipses;
            }
        }
        
        /// <summary>
        /// Used on a button to start process to export to a file path
        /// </summary>
        public  string            Button_ExportEllipses
        {
            get
            { 
                return (string)Raw.Button_ExportEllipses;
            }
        }

        /// <summary>
        /// Used on a button to remove an item.
        /// </summary>
        public  string            Button_Remove
        {
            get
            { 
                return (string)Raw.Button_Remove;
            }
        }
        
        /// <summary>
        /// Used on a button to edit an entry
        /// </summary>
        public  string            Button_EditEllipses
        {
            get
            { 
                return (string)Raw.Button_EditEllipses;
            }
        }

        /// <summary>
        /// Used on a button to browse for text.
        /// </summary>
        public  string            Button_BrowseEllipses
        {
            get
            { 
                return (string)Raw.Button_BrowseEllipses;
            }
        }

        /// <summary>
        /// Used on a button to navigate to a previous step.
        /// </summary>
        public  string            Button_Back
        {
            get
            { 
                return (string)Raw.Button_Back;
            }
        }
        
        /// <summary>
        /// Used on a button to navigate to the next step.
        /// </summary>
        public  string            Button_Next
        {
            get
            { 
                return (string)Raw.Button_Next;
            }
        }

        public  string            TreeNode_Expanding
        {
            get
            { 
                return (string)Raw.TreeNode_Expanding;
            }
        }

        public  string            TreeNode_Error
        {
            get
            { 
                return (string)Raw.TreeNode_Error;
            }
        }

        public  string            DeliveryCenterConfiguration_123ConfigureButton_Title
        {
            get
            { 
                return (string)Raw.DeliveryCenterConfiguration_123ConfigureButton_Title;
            }
        }

        public  string            TaskState_Complete
        {
            get
            { 
                return (string)Raw.TaskState_Complete;
            }
        }

        /// <summary>
        /// Used on a button to Save the associated dialog after making changes.
        /// </summary>
        public  string            Button_Save
        {
            get
            { 
                return (string)Raw.Button_Save;
            }
        }

        public  string            TimeGroupHeader_Sunday_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Sunday_Group;
            }
        }

        public  string            TimeGroupHeader_Monday_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Monday_Group;
            }
        }

        public  string            TimeGroupHeader_Tuesday_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Tuesday_Group;
            }
        }

        public  string            TimeGroupHeader_Wednesday_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Wednesday_Group;
            }
        }

        public  string            TimeGroupHeader_Thursday_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Thursday_Group;
            }
        }

        public  string            TimeGroupHeader_Friday_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Friday_Group;
            }
        }

        public  string            TimeGroupHeader_Saturday_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Saturday_Group;
            }
        }

        public  string            TimeGroupHeader_UnknownDay_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_UnknownDay_Group;
            }
        }

        public  string            TimeGroupHeader_Today_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Today_Group;
            }
        }

        public  string            TimeGroupHeader_Yesterday_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Yesterday_Group;
            }
        }

        public  string            TimeGroupHeader_LastWeek_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_LastWeek_Group;
            }
        }

        public  string            TimeGroupHeader_TwoWeeksAgo_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_TwoWeeksAgo_Group;
            }
        }

        public  string            TimeGroupHeader_ThreeWeeksAgo_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_ThreeWeeksAgo_Group;
            }
        }

        public  string            TimeGroupHeader_FourWeeksAgo_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_FourWeeksAgo_Group;
            }
        }

        public  string            TimeGroupHeader_FiveWeeksAgo_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_FiveWeeksAgo_Group;
            }
        }

        public  string            TimeGroupHeader_LastMonth_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_LastMonth_Group;
            }
        }

        public  string            TimeGroupHeader_TwoMonthsAgo_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_TwoMonthsAgo_Group;
            }
        }

        public  string            TimeGroupHeader_ThreeMonthsAgo_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_ThreeMonthsAgo_Group;
            }
        }

        public  string            TimeGroupHeader_Older_Group
        {
            get
            { 
                return (string)Raw.TimeGroupHeader_Older_Group;
            }
        }

        public  string            Error
        {
            get
            { 
                return (string)Raw.Error;
            }
        }

        public  string            Warning
        {
            get
            { 
                return (string)Raw.Warning;
            }
        }

        public  string            Important
        {
            get
            { 
                return (string)Raw.Important;
            }
        }

        public  string            ObjectPickerCaption
        {
            get
            { 
                return (string)Raw.ObjectPickerCaption;
            }
        }

        public  string            ErrorDetailsWindowViewModel_ErrorDetailsWindowViewModel_WindowTitle
        {
            get
            { 
                return (string)Raw.ErrorDetailsWindowViewModel_ErrorDetailsWindowViewModel_WindowTitle;
            }
        }

        public  string            ErrorDetailsWindowViewModel_ErrorReportWindowViewModel_WindowTitle
        {
            get
            { 
                return (string)Raw.ErrorDetailsWindowViewModel_ErrorReportWindowViewModel_WindowTitle;
            }
        }

        public  string            ErrorDisplay_SupportArticleSectionTitle
        {
            get
            { 
                return (string)Raw.ErrorDisplay_SupportArticleSectionTitle;
            }
        }

        public  string            ErrorDisplay_SupportArticleSectionDescription
        {
            get
            { 
                return (string)Raw.ErrorDisplay_SupportArticleSectionDescription;
            }
        }

        public  string            ErrorDisplay_SupportArticleSectionDescriptionText
        {
            get
            { 
                return (string)Raw.ErrorDisplay_SupportArticleSectionDescriptionText;
            }
        }

        public  string            ErrorDisplay_SupportArticleSectionButton
        {
            get
            { 
                return (string)Raw.ErrorDisplay_SupportArticleSectionButton;
            }
        }

        public  string            ErrorDisplay_ErrorDetailsSectionTitle
        {
            get
            { 
                return (string)Raw.ErrorDisplay_ErrorDetailsSectionTitle;
            }
        }

        public  string            ErrorDisplay_ErrorDetailsSectionButton
        {
            get
            { 
                return (string)Raw.ErrorDisplay_ErrorDetailsSectionButton;
            }
        }

        public  string            ErrorDisplay_ReloadPageButton
        {
            get
            { 
                return (string)Raw.ErrorDisplay_ReloadPageButton;
            }
        }

        public  string            ErrorViewModel_LaunchErrorArticle_CouldntLaunchBrowser
        {
            get
            { 
                return (string)Raw.ErrorViewModel_LaunchErrorArticle_CouldntLaunchBrowser;
            }
        }

        public  string            AlternativeFont
        {
            get
            { 
                return (string)Raw.AlternativeFont;
            }
        }

        public  string            ExpandableMessagePanel_ShowDetails
        {
            get
            { 
                return (string)Raw.ExpandableMessagePanel_ShowDetails;
            }
        }

        public  string            ExpandableMessagePanel_HideDetails
        {
            get
            { 
                return (string)Raw.ExpandableMessagePanel_HideDetails;
            }
        }

        public  string            MessageDialog_LearnMore
        {
            get
            { 
                return (string)Raw.MessageDialog_LearnMore;
            }
        }

        public  string            MessageDialog_ViewErrorDetailsHyperlink
        {
            get
            { 
                return (string)Raw.MessageDialog_ViewErrorDetailsHyperlink;
            }
        }

        public  string            InlineErrorControl_Refresh
        {
            get
            { 
                return (string)Raw.InlineErrorControl_Refresh;
            }
        }

        public  string            Error_Box_Panel_ObrotroSupport
        {
            get
            { 
                return (string)Raw.Error_Box_Panel_ObrotroSupport;
            }
        }

		/// <summary>
        /// Constructs raw `System.String` values, bypassing getters such as `String.Format`. 
        /// For advanced internal use only.
        /// </summary>
        [GeneratedCode("Obrotro.DevTools.ResXFileCodeGenerator.ResXFileCodeGeneratorCore", "3.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2231:OverloadOperatorEqualsOnOverridingValueTypeEquals", Justification = "This is auto-generated code.", Scope = "class", Target = "Obrotro.Console.CommonControls.Properties.ControlResourcesInstance+RawInstance")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is auto-generated code.", Scope = "class", Target = "Obrotro.Console.CommonControls.Properties.ControlResourcesInstance+RawInstance")]
        public sealed class RawInstance
        {
            ControlResourcesInstance _parent;

            public RawInstance(ControlResourcesInstance parent)
            {
                this._parent = parent;
            }
        
        /// <summary>
        /// Inconsolata is a font which we included.
        /// </summary>
        public  string            BaseFont
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("BaseFont", _parent.Culture));
            }
        }

        /// <summary>
        /// The text to display when a field is not present
        /// </summary>
        public  string            EmptyField
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("EmptyField", _parent.Culture));
            }
        }

        public  string            NodeResultPageViewModel_SelectionDisplayName_SelectedItems
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("NodeResultPageViewModel_SelectionDisplayName_SelectedItems", _parent.Culture));
            }
        }

        /// <summary>
        /// Used on a button to cancel and close the associated dialog without making any changes.
        /// </summary>
        public  string            Button_Cancel
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Cancel", _parent.Culture));
            }
        }
        
        /// <summary>
        /// Used on a button to close the associated dialog without making any changes
        /// </summary>
        public  string            Button_Close
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Close", _parent.Culture));
            }
        }

        /// <summary>
        /// Used on a button to accept any entries into a dialog.
        /// </summary>
        public  string            Button_OK
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_OK", _parent.Culture));
            }
        }
        
		/// <summary>
        /// Used on a button to answer a yes/no question in the affirmative, close dialog, and accept the action.
        /// </summary>
        public  string            Button_Yes
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Yes", _parent.Culture));
            }
        }
        
        /// <summary>
        /// Used on a button to answer a yes/no question in the negative, close dialog, and cancel the action.
        /// </summary>
        public  string            Button_No
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_No", _parent.Culture));
            }
        }

		/// <summary>
        /// Used on a button to retry a particular entry or operation
        /// </summary>
        public  string            Button_Retry
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Retry", _parent.Culture));
            }
        }
        
        /// <summary>
        /// Used on a button to process all the pending changes without closing
        /// </summary>
        public  string            Button_Apply
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Apply", _parent.Culture));
            }
        }

        /// <summary>
        /// Used on a button to proceed with the action and close the dialog
        /// </summary>
        public  string            Button_Select
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Select", _parent.Culture));
            }
        }

        /// <summary>
        /// Used on a button to add another entry
        /// </summary>
        public  string            Button_AddEllipses
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_AddEllipses", _parent.Culture));
            }
        }
        
        /// <summary>
        /// Used on a button to start process to export to a file path
        /// </summary>
        public  string            Button_ExportEllipses
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_ExportEllipses", _parent.Culture));
            }
        }

        /// <summary>
        /// Used on a button to remove an item.
        /// </summary>
        public  string            Button_Remove
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Remove", _parent.Culture));
            }
        }
        
        /// <summary>
        /// Used on a button to edit an entry
        /// </summary>
        public  string            Button_EditEllipses
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_EditEllipses", _parent.Culture));
            }
        }

        /// <summary>
        /// Used on a button to browse for text.
        /// </summary>
        public  string            Button_BrowseEllipses
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_BrowseEllipses", _parent.Culture));
            }
        }

        /// <summary>
        /// Used on a button to navigate to a previous step.
        /// </summary>
        public  string            Button_Back
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Back", _parent.Culture));
            }
        }
        
        /// <summary>
        /// Used on a button to navigate to the next step.
        /// </summary>
        public  string            Button_Next
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Next", _parent.Culture));
            }
        }

        public  string            TreeNode_Expanding
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TreeNode_Expanding", _parent.Culture));
            }
        }

        public  string            TreeNode_Error
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TreeNode_Error", _parent.Culture));
            }
        }

        public  string            DeliveryCenterConfiguration_123ConfigureButton_Title
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("DeliveryCenterConfiguration_123ConfigureButton_Title", _parent.Culture));
            }
        }

        public  string            TaskState_Complete
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TaskState_Complete", _parent.Culture));
            }
        }

        /// <summary>
        /// Used on a button to Save the associated dialog after making changes.
        /// </summary>
        public  string            Button_Save
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Button_Save", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Sunday_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Sunday_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Monday_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Monday_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Tuesday_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Tuesday_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Wednesday_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Wednesday_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Thursday_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Thursday_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Friday_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Friday_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Saturday_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Saturday_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_UnknownDay_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_UnknownDay_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Today_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Today_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Yesterday_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Yesterday_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_LastWeek_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_LastWeek_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_TwoWeeksAgo_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_TwoWeeksAgo_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_ThreeWeeksAgo_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_ThreeWeeksAgo_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_FourWeeksAgo_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_FourWeeksAgo_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_FiveWeeksAgo_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_FiveWeeksAgo_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_LastMonth_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_LastMonth_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_TwoMonthsAgo_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_TwoMonthsAgo_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_ThreeMonthsAgo_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_ThreeMonthsAgo_Group", _parent.Culture));
            }
        }

        public  string            TimeGroupHeader_Older_Group
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("TimeGroupHeader_Older_Group", _parent.Culture));
            }
        }

        public  string            Error
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Error", _parent.Culture));
            }
        }

        public  string            Warning
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Warning", _parent.Culture));
            }
        }

        public  string            Important
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Important", _parent.Culture));
            }
        }

        public  string            ObjectPickerCaption
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ObjectPickerCaption", _parent.Culture));
            }
        }

        public  string            ErrorDetailsWindowViewModel_ErrorDetailsWindowViewModel_WindowTitle
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorDetailsWindowViewModel_ErrorDetailsWindowViewModel_WindowTitle", _parent.Culture));
            }
        }

        public  string            ErrorDetailsWindowViewModel_ErrorReportWindowViewModel_WindowTitle
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorDetailsWindowViewModel_ErrorReportWindowViewModel_WindowTitle", _parent.Culture));
            }
        }

        public  string            ErrorDisplay_SupportArticleSectionTitle
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorDisplay_SupportArticleSectionTitle", _parent.Culture));
            }
        }

        public  string            ErrorDisplay_SupportArticleSectionDescription
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorDisplay_SupportArticleSectionDescription", _parent.Culture));
            }
        }

        public  string            ErrorDisplay_SupportArticleSectionDescriptionText
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorDisplay_SupportArticleSectionDescriptionText", _parent.Culture));
            }
        }

        public  string            ErrorDisplay_SupportArticleSectionButton
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorDisplay_SupportArticleSectionButton", _parent.Culture));
            }
        }

        public  string            ErrorDisplay_ErrorDetailsSectionTitle
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorDisplay_ErrorDetailsSectionTitle", _parent.Culture));
            }
        }

        public  string            ErrorDisplay_ErrorDetailsSectionButton
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorDisplay_ErrorDetailsSectionButton", _parent.Culture));
            }
        }

        public  string            ErrorDisplay_ReloadPageButton
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorDisplay_ReloadPageButton", _parent.Culture));
            }
        }

        public  string            ErrorViewModel_LaunchErrorArticle_CouldntLaunchBrowser
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ErrorViewModel_LaunchErrorArticle_CouldntLaunchBrowser", _parent.Culture));
            }
        }

        public  string            AlternativeFont
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("AlternativeFont", _parent.Culture));
            }
        }

        public  string            ExpandableMessagePanel_ShowDetails
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ExpandableMessagePanel_ShowDetails", _parent.Culture));
            }
        }

        public  string            ExpandableMessagePanel_HideDetails
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("ExpandableMessagePanel_HideDetails", _parent.Culture));
            }
        }

        public  string            MessageDialog_LearnMore
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("MessageDialog_LearnMore", _parent.Culture));
            }
        }

        public  string            MessageDialog_ViewErrorDetailsHyperlink
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("MessageDialog_ViewErrorDetailsHyperlink", _parent.Culture));
            }
        }

        public  string            InlineErrorControl_Refresh
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("InlineErrorControl_Refresh", _parent.Culture));
            }
        }

        public  string            Error_Box_Panel_ObrotroSupport
        {
            get
            { 
                return System.Convert.ToString(ControlResourcesInstance.ResourceManager.GetString("Error_Box_Panel_ObrotroSupport", _parent.Culture));
            }
        }
        }
    }
}
