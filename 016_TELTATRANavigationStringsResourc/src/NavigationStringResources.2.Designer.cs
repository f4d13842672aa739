#pragma warning disable
namespace TELTATRA.Navigation.Strings.Resources {
    public partial class NavigationStringResources {

        public static string Documents_Commands_ClearAllCellBordersInTableCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ClearAllCellBordersInTableCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ClearAllFormattingCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ClearAllFormattingCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ClearFormattingCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ClearFormattingCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ClearSelectedCellBordersCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ClearSelectedCellBordersCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ContinueNumberingCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ContinueNumberingCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DecrementFontSizeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DecrementFontSizeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DecrementParagraphLeftIndentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DecrementParagraphLeftIndentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DeleteAllCommentsCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DeleteAllCommentsCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DeleteBookmarkCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DeleteBookmarkCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DeleteCodeBlockCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DeleteCodeBlockCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DeleteCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DeleteCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DeleteCommentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DeleteCommentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DeletePermissionRangeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DeletePermissionRangeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DeleteReadOnlyRangeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DeleteReadOnlyRangeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DeleteTableColumnCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DeleteTableColumnCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_DeleteTableCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_DeleteTableCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_EndnoteCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_EndnoteCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_FontFamilyCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_FontFamilyCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_FontSizeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_FontSizeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_FootnoteCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_FootnoteCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ImageResizeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ImageResizeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ImageRotateCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ImageRotateCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_IncrementFontSizeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_IncrementFontSizeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_IncrementParagraphLeftIndentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_IncrementParagraphLeftIndentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertBookmarkCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertBookmarkCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertCaptionCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertCaptionCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertCodeBlockCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertCodeBlockCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertCommentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertCommentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertCrossReferenceCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertCrossReferenceCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertCustomAnnotationRangeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertCustomAnnotationRangeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertEndnoteCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertEndnoteCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertFieldCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertFieldCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertFootnoteCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertFootnoteCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertHyperlinkCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertHyperlinkCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertionCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertionCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertPageBreak_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertPageBreak_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertPermissionRangeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertPermissionRangeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertSectionBreak_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertSectionBreak_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertSubDocumentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertSubDocumentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertTableColumnCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertTableColumnCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertTableColumnToTheLeftCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertTableColumnToTheLeftCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertTableColumnToTheRightCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertTableColumnToTheRightCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertTableCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertTableCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertTableRowAboveCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertTableRowAboveCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertTableRowBelowCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertTableRowBelowCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertTableRowCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertTableRowCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_InsertTextCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_InsertTextCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ItalicCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ItalicCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_LinkFooterCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_LinkFooterCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_LinkHeaderCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_LinkHeaderCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ListCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ListCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_MergeTableCellsCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_MergeTableCellsCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_MoveSelectionCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_MoveSelectionCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphAutomaticSpacingAfterCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphAutomaticSpacingAfterCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphAutomaticSpacingBeforeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphAutomaticSpacingBeforeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphBackgroundCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphBackgroundCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphChangeStyleCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphChangeStyleCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphFirstLineIndentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphFirstLineIndentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphFormattingCompositeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphFormattingCompositeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphHangingIndentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphHangingIndentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphIsLineBreakingRuleEnabledCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphIsLineBreakingRuleEnabledCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphLeftIndentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphLeftIndentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphLineSpacingCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphLineSpacingCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphLineSpacingTypeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphLineSpacingTypeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphRightIndentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphRightIndentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphSpacingAfterCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphSpacingAfterCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_ParagraphSpacingBeforeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_ParagraphSpacingBeforeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_RejectAllRevisionsCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_RejectAllRevisionsCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_RejectRevisionCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_RejectRevisionCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_RemoveHyperlinkCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_RemoveHyperlinkCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_RestartNumberingCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_RestartNumberingCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_SectionChangeDifferentEvenAndOddPagesHeaderFooterCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_SectionChangeDifferentEvenAndOddPagesHeaderFooterCommand_Name" +
                        "", resourceCulture);
            }
        }

        public static string Documents_Commands_SectionChangeDifferentFirstPageHeaderFooterCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_SectionChangeDifferentFirstPageHeaderFooterCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_SectionChangeFirstPageNumberCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_SectionChangeFirstPageNumberCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_SectionChangeFooterBottomMarginCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_SectionChangeFooterBottomMarginCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_SectionChangeHeaderTopMarginCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_SectionChangeHeaderTopMarginCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_SectionChangeMarginCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_SectionChangeMarginCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_SectionChangePageOrientationCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_SectionChangePageOrientationCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_SectionChangePageSizeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_SectionChangePageSizeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_SetNumberingValueCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_SetNumberingValueCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_StrikethroughCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_StrikethroughCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_StyleNameCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_StyleNameCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TableCellBackgroundCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TableCellBackgroundCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TableCellBordersCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TableCellBordersCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TableCellContentAlignmentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TableCellContentAlignmentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TableCellPaddingCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TableCellPaddingCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TableCellSpacingCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TableCellSpacingCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TableDefaultCellPaddingCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TableDefaultCellPaddingCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TablePropertiesCompositeCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TablePropertiesCompositeCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TabStopsCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TabStopsCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TextAlignmentCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TextAlignmentCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TextBackColorCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TextBackColorCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_TextForeColorCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_TextForeColorCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_UnderlineColorCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_UnderlineColorCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_UnderlineCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_UnderlineCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_UnmergeTableCellsCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_UnmergeTableCellsCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_UpdateAllCaptionsCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_UpdateAllCaptionsCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_UpdateAllFieldsCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_UpdateAllFieldsCommand_Name", resourceCulture);
            }
        }

        public static string Documents_Commands_UpdateFieldCommand_Name {
            get {
                return ResourceManager.GetString("Documents_Commands_UpdateFieldCommand_Name", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_AddModifySection_AddChoiceTitle {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_AddModifySection_AddChoiceTitle", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_AddModifySection_DisplayName {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_AddModifySection_DisplayName", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_AddModifySection_DisplayNameAlreadyUsed {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_AddModifySection_DisplayNameAlreadyUsed", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_AddModifySection_DisplayNameEmptyMessage {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_AddModifySection_DisplayNameEmptyMessage", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_AddModifySection_ModifyChoiceTitle {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_AddModifySection_ModifyChoiceTitle", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_AddModifySection_Value {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_AddModifySection_Value", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_AddModifySection_ValueAlreadyUsed {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_AddModifySection_ValueAlreadyUsed", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_CheckBoxSection_Change {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_CheckBoxSection_Change", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_CheckBoxSection_CheckBoxProperties {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_CheckBoxSection_CheckBoxProperties", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_CheckBoxSection_CheckedSymbol {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_CheckBoxSection_CheckedSymbol", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_CheckBoxSection_UncheckedSymbol {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_CheckBoxSection_UncheckedSymbol", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_ContentControlProperties {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_ContentControlProperties", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DatePickerSection_CalendarType {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DatePickerSection_CalendarType", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DatePickerSection_DatePickerProperties {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DatePickerSection_DatePickerProperties", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DatePickerSection_DisplayLikeThis {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DatePickerSection_DisplayLikeThis", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DatePickerSection_Locale {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DatePickerSection_Locale", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DatePickerSection_StoreXmlContents {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DatePickerSection_StoreXmlContents", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DatePickerSection_StoreXmlContents_Date {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DatePickerSection_StoreXmlContents_Date", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DatePickerSection_StoreXmlContents_DateAndTime {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DatePickerSection_StoreXmlContents_DateAndTime", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DatePickerSection_StoreXmlContents_Text {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DatePickerSection_StoreXmlContents_Text", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DropDownListSection_Add {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DropDownListSection_Add", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DropDownListSection_DisplayName {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DropDownListSection_DisplayName", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DropDownListSection_DropDownListProperties {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DropDownListSection_DropDownListProperties", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DropDownListSection_Modify {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DropDownListSection_Modify", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DropDownListSection_MoveDown {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DropDownListSection_MoveDown", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DropDownListSection_MoveUp {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DropDownListSection_MoveUp", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DropDownListSection_Remove {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DropDownListSection_Remove", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_DropDownListSection_Value {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_DropDownListSection_Value", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_Color {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_Color", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_General {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_General", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_NewStyle {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_NewStyle", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_RemoveContentControl {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_RemoveContentControl", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_ShowAs {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_ShowAs", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_ShowAs_BoundingBox {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_ShowAs_BoundingBox", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_ShowAs_None {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_ShowAs_None", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_ShowAs_StartEndTag {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_ShowAs_StartEndTag", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_Style {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_Style", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_Tag {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_Tag", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_Title {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_Title", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_GeneralSection_UseStyle {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_GeneralSection_UseStyle", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_LockingSection_Deleted {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_LockingSection_Deleted", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_LockingSection_Edited {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_LockingSection_Edited", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_LockingSection_Locking {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_LockingSection_Locking", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_PlainTextSection_AllowCarriageReturns {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_PlainTextSection_AllowCarriageReturns", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_PlainTextSection_PlainTextProperties {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_PlainTextSection_PlainTextProperties", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_RepeatingSection_AllowUsers {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_RepeatingSection_AllowUsers", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_RepeatingSection_RepeatingSectionProperties {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_RepeatingSection_RepeatingSectionProperties", resourceCulture);
            }
        }

        public static string Documents_ContentControlsDialogs_RepeatingSection_SectionTitle {
            get {
                return ResourceManager.GetString("Documents_ContentControlsDialogs_RepeatingSection_SectionTitle", resourceCulture);
            }
        }

        public static string Documents_ContentControlsGenerator_Date {
            get {
                return ResourceManager.GetString("Documents_ContentControlsGenerator_Date", resourceCulture);
            }
        }
    }
}
#pragma warning restore
