namespace TELTATRA.Navigation.Strings.Resources {
    public partial class NavigationStringResources {
        
        public static string Documents_StyleFormattingPropertiesDialog_BorderType_BottomBorder {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BorderType_BottomBorder", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BorderType_InnerHorizontalBorder {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BorderType_InnerHorizontalBorder", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BorderType_InnerVerticalBorder {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BorderType_InnerVerticalBorder", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BorderType_InsideBorders {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BorderType_InsideBorders", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BorderType_LeftBorder {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BorderType_LeftBorder", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BorderType_NoBorders {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BorderType_NoBorders", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BorderType_OutsideBorders {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BorderType_OutsideBorders", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BorderType_RightBorder {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BorderType_RightBorder", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BorderType_TopBorder {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BorderType_TopBorder", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BottomLeftCell {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BottomLeftCell", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_BottomRightCell {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_BottomRightCell", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_Character {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_Character", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_CreateStyleHeader {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_CreateStyleHeader", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_DefineNewListStyle {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_DefineNewListStyle", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_DuplicatedStyleName {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_DuplicatedStyleName", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_EmptyStyleName {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_EmptyStyleName", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_EvenColumnBanding {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_EvenColumnBanding", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_EvenRowBanding {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_EvenRowBanding", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_FirstColumn {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_FirstColumn", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_FirstRow {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_FirstRow", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_Format {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_Format", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_Formatting {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_Formatting", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_LastColumn {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_LastColumn", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_LastRow {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_LastRow", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_LinkedStyle {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_LinkedStyle", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_List {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_List", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_ModifyStyleHeader {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_ModifyStyleHeader", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_NoBandingValue {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_NoBandingValue", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_NoStyle {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_NoStyle", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_NotSupportedStyleEditing {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_NotSupportedStyleEditing", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_NotSupportedStyleType {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_NotSupportedStyleType", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_NumberOfColumnsInColumnBand {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_NumberOfColumnsInColumnBand", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_NumberOfRowsInRowBand {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_NumberOfRowsInRowBand", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_OddColumnBanding {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_OddColumnBanding", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_OddRowBanding {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_OddRowBanding", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_Paragraph {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_Paragraph", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_Properties {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_Properties", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_StyleBasedOn {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_StyleBasedOn", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_StyleForFollowingParagraph {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_StyleForFollowingParagraph", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_StyleName {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_StyleName", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_StyleType {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_StyleType", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_Table {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_Table", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_TopLeftCell {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_TopLeftCell", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_TopRightCell {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_TopRightCell", resourceCulture);
            }
        }
        
        public static string Documents_StyleFormattingPropertiesDialog_WholeTable {
            get {
                return ResourceManager.GetString("Documents_StyleFormattingPropertiesDialog_WholeTable", resourceCulture);
            }
        }
        
        public static string Documents_StylesGallery_ScreenTip_Description {
            get {
                return ResourceManager.GetString("Documents_StylesGallery_ScreenTip_Description", resourceCulture);
            }
        }
        
        public static string Documents_StylesGallery_ScreenTip_Title {
            get {
                return ResourceManager.GetString("Documents_StylesGallery_ScreenTip_Title", resourceCulture);
            }
        }
        
        public static string Documents_StylesGallery_Title {
            get {
                return ResourceManager.GetString("Documents_StylesGallery_Title", resourceCulture);
            }
        }
        
        public static string Documents_TableAndCellPadding_AllTheSame {
            get {
                return ResourceManager.GetString("Documents_TableAndCellPadding_AllTheSame", resourceCulture);
            }
        }
        
        public static string Documents_TableAndCellPadding_Bottom {
            get {
                return ResourceManager.GetString("Documents_TableAndCellPadding_Bottom", resourceCulture);
            }
        }
        
        public static string Documents_TableAndCellPadding_Left {
            get {
                return ResourceManager.GetString("Documents_TableAndCellPadding_Left", resourceCulture);
            }
        }
        
        public static string Documents_TableAndCellPadding_Right {
            get {
                return ResourceManager.GetString("Documents_TableAndCellPadding_Right", resourceCulture);
            }
        }
        
        public static string Documents_TableAndCellPadding_Top {
            get {
                return ResourceManager.GetString("Documents_TableAndCellPadding_Top", resourceCulture);
            }
        }
        
        public static string Documents_TableBorders_All {
            get {
                return ResourceManager.GetString("Documents_TableBorders_All", resourceCulture);
            }
        }

        public static string Documents_TableBorders_ApplyBordersText {
            get {
                return ResourceManager.GetString("Documents_TableBorders_ApplyBordersText", resourceCulture);
            }
        }
        
        public static string Documents_TableBorders_Box {
            get {
                return ResourceManager.GetString("Documents_TableBorders_Box", resourceCulture);
            }
        }
        
        public static string Documents_TableBorders_Custom {
            get {
                return ResourceManager.GetString("Documents_TableBorders_Custom", resourceCulture);
            }
        }
        
        public static string Documents_TableBorders_Grid {
            get {
                return ResourceManager.GetString("Documents_TableBorders_Grid", resourceCulture);
            }
        }
        
        public static string Documents_TableBorders_None {
            get {
                return ResourceManager.GetString("Documents_TableBorders_None", resourceCulture);
            }
        }
        
        public static string Documents_TableBorders_Setting {
            get {
                return ResourceManager.GetString("Documents_TableBorders_Setting", resourceCulture);
            }
        }
        
        public static string Documents_TableBordersDialog_CellBorders {
            get {
                return ResourceManager.GetString("Documents_TableBordersDialog_CellBorders", resourceCulture);
            }
        }
        
        public static string Documents_TableBordersDialog_Header {
            get {
                return ResourceManager.GetString("Documents_TableBordersDialog_Header", resourceCulture);
            }
        }
        
        public static string Documents_TableBordersDialog_TableBorders {
            get {
                return ResourceManager.GetString("Documents_TableBordersDialog_TableBorders", resourceCulture);
            }
        }
        
        public static string Documents_TableBorderSelector_AutomaticColorName {
            get {
                return ResourceManager.GetString("Documents_TableBorderSelector_AutomaticColorName", resourceCulture);
            }
        }
        
        public static string Documents_TableBorderSelector_Color {
            get {
                return ResourceManager.GetString("Documents_TableBorderSelector_Color", resourceCulture);
            }
        }
        
        public static string Documents_TableBorderSelector_Preview {
            get {
                return ResourceManager.GetString("Documents_TableBorderSelector_Preview", resourceCulture);
            }
        }
        
        public static string Documents_TableBorderSelector_Style {
            get {
                return ResourceManager.GetString("Documents_TableBorderSelector_Style", resourceCulture);
            }
        }
        
        public static string Documents_TableBorderSelector_Width {
            get {
                return ResourceManager.GetString("Documents_TableBorderSelector_Width", resourceCulture);
            }
        }
        
        public static string Documents_TableCellBorders_ApplyBordersText {
            get {
                return ResourceManager.GetString("Documents_TableCellBorders_ApplyBordersText", resourceCulture);
            }
        }
        
        public static string Documents_TableCellBorders_Box {
            get {
                return ResourceManager.GetString("Documents_TableCellBorders_Box", resourceCulture);
            }
        }
        
        public static string Documents_TableCellBorders_Custom {
            get {
                return ResourceManager.GetString("Documents_TableCellBorders_Custom", resourceCulture);
            }
        }
        
        public static string Documents_TableCellBorders_None {
            get {
                return ResourceManager.GetString("Documents_TableCellBorders_None", resourceCulture);
            }
        }
        
        public static string Documents_TableCellBorders_Setting {
            get {
                return ResourceManager.GetString("Documents_TableCellBorders_Setting", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_Background {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_Background", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_CellPaddings {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_CellPaddings", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_Color {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_Color", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_TextAlignment {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_TextAlignment", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_TextAlignment_Center {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_TextAlignment_Center", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_TextAlignment_Justified {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_TextAlignment_Justified", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_TextAlignment_Left {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_TextAlignment_Left", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_TextAlignment_Right {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_TextAlignment_Right", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_VerticalAlignment {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_VerticalAlignment", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_VerticalAlignment_Bottom {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_VerticalAlignment_Bottom", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_VerticalAlignment_Middle {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_VerticalAlignment_Middle", resourceCulture);
            }
        }
        
        public static string Documents_TableCellProperties_VerticalAlignment_Top {
            get {
                return ResourceManager.GetString("Documents_TableCellProperties_VerticalAlignment_Top", resourceCulture);
            }
        }

        public static string Documents_TableofContentsDialog_CaptionLabel
        {
            get
            {
                return ResourceManager.GetString("Documents_TableofContentsDialog_CaptionLabel", resourceCulture);
            }
        }

        public static string Documents_TableofContentsDialog_General {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_General", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_Header {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_Header", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_PrintPreview {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_PrintPreview", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_PrintPreview_Heading {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_PrintPreview_Heading", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_PrintPreviewEquation {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_PrintPreviewEquation", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_PrintPreviewFigure {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_PrintPreviewFigure", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_PrintPreviewTable {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_PrintPreviewTable", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_RightAlignPageNumbers {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_RightAlignPageNumbers", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_ShowLevels {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_ShowLevels", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_ShowPageNumbers {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_ShowPageNumbers", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_TabLeader {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_TabLeader", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_TabLeaderNone {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_TabLeaderNone", resourceCulture);
            }
        }
        
        public static string Documents_TableofContentsDialog_TOFTabHeader {
            get {
                return ResourceManager.GetString("Documents_TableofContentsDialog_TOFTabHeader", resourceCulture);
            }
        }
        
        public static string Documents_TableProperties_Alignment {
            get {
                return ResourceManager.GetString("Documents_TableProperties_Alignment", resourceCulture);
            }
        }
        
        public static string Documents_TableProperties_DefaultCellPaddings {
            get {
                return ResourceManager.GetString("Documents_TableProperties_DefaultCellPaddings", resourceCulture);
            }
        }
        
        public static string Documents_TableProperties_DefaultCellSpacing {
            get {
                return ResourceManager.GetString("Documents_TableProperties_DefaultCellSpacing", resourceCulture);
            }
        }
        
        public static string Documents_TableProperties_Size {
            get {
                return ResourceManager.GetString("Documents_TableProperties_Size", resourceCulture);
            }
        }
        
        public static string Documents_TableProperties_SpacingBetweenCells {
            get {
                return ResourceManager.GetString("Documents_TableProperties_SpacingBetweenCells", resourceCulture);
            }
        }
        
        public static string Documents_TableProperties_TableDirection {
            get {
                return ResourceManager.GetString("Documents_TableProperties_TableDirection", resourceCulture);
            }
        }
        
        public static string Documents_TableProperties_TableDirection_LeftToRight {
            get {
                return ResourceManager.GetString("Documents_TableProperties_TableDirection_LeftToRight", resourceCulture);
            }
        }
        
        public static string Documents_TableProperties_TableDirection_RightToLeft {
            get {
                return ResourceManager.GetString("Documents_TableProperties_TableDirection_RightToLeft", resourceCulture);
            }
        }
        
        public static string Documents_TableProperties_TableIndent {
            get {
                return ResourceManager.GetString("Documents_TableProperties_TableIndent", resourceCulture);
            }
        }
        
        public static string Documents_TablePropertiesDialog_Cell {
            get {
                return ResourceManager.GetString("Documents_TablePropertiesDialog_Cell", resourceCulture);
            }
        }
        
        public static string Documents_TablePropertiesDialog_Column {
            get {
                return ResourceManager.GetString("Documents_TablePropertiesDialog_Column", resourceCulture);
            }
        }
        
        public static string Documents_TablePropertiesDialog_Header {
            get {
                return ResourceManager.GetString("Documents_TablePropertiesDialog_Header", resourceCulture);
            }
        }

        public static string Documents_TablePropertiesDialog_Row
        {
            get
            {
                return ResourceManager.GetString("Documents_TablePropertiesDialog_Row", resourceCulture);
            }
        }

        public static string Documents_TablePropertiesDialog_Table {
            get {
                return ResourceManager.GetString("Documents_TablePropertiesDialog_Table", resourceCulture);
            }
        }

        public static string Documents_TableSizePicker_InsertTable {
            get {
                return ResourceManager.GetString("Documents_TableSizePicker_InsertTable", resourceCulture);
            }
        }

        public static string Documents_TableSizePicker_TableSize {
            get {
                return ResourceManager.GetString("Documents_TableSizePicker_TableSize", resourceCulture);
            }
        }

        public static string Documents_TableStylesGallery_BuiltInOffice2010TablesHeader {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_BuiltInOffice2010TablesHeader", resourceCulture);
            }
        }
        
        public static string Documents_TableStylesGallery_CustomTablesHeader {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_CustomTablesHeader", resourceCulture);
            }
        }
        
        public static string Documents_TableStylesGallery_DeleteBuiltInStyleDialogText {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_DeleteBuiltInStyleDialogText", resourceCulture);
            }
        }
        
        public static string Documents_TableStylesGallery_DeleteCustomStyleDialogText {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_DeleteCustomStyleDialogText", resourceCulture);
            }
        }
        
        public static string Documents_TableStylesGallery_DeleteStyleDialogCaption {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_DeleteStyleDialogCaption", resourceCulture);
            }
        }
        
        public static string Documents_TableStylesGallery_DeleteTableStylePopupMenuItemHeader {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_DeleteTableStylePopupMenuItemHeader", resourceCulture);
            }
        }
        
        public static string Documents_TableStylesGallery_GridTablesHeader {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_GridTablesHeader", resourceCulture);
            }
        }
        
        public static string Documents_TableStylesGallery_ListTablesHeader {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_ListTablesHeader", resourceCulture);
            }
        }
        
        public static string Documents_TableStylesGallery_ModifyTableStylePopupMenuItemHeader {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_ModifyTableStylePopupMenuItemHeader", resourceCulture);
            }
        }

        public static string Documents_TableStylesGallery_NewTableStylePopupMenuItemHeader {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_NewTableStylePopupMenuItemHeader", resourceCulture);
            }
        }
        
        public static string Documents_TableStylesGallery_PlainTablesHeader {
            get {
                return ResourceManager.GetString("Documents_TableStylesGallery_PlainTablesHeader", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_Alignment {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_Alignment", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_All {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_All", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_Center {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_Center", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_Clear {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_Clear", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_ClearAll {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_ClearAll", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_Decimal {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_Decimal", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_DefaultTabStop {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_DefaultTabStop", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_Header {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_Header", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_InValidTabStop {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_InValidTabStop", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_Leader {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_Leader", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_Left {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_Left", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_None {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_None", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_ProblemRemovingTabStop {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_ProblemRemovingTabStop", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_Right {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_Right", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_Set {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_Set", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_TabsToBeCleared {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_TabsToBeCleared", resourceCulture);
            }
        }
        
        public static string Documents_TabStopsPropertiesDialog_TabStopPosition {
            get {
                return ResourceManager.GetString("Documents_TabStopsPropertiesDialog_TabStopPosition", resourceCulture);
            }
        }
        
        public static string Documents_ThickLineDecoration_ThickLine {
            get {
                return ResourceManager.GetString("Documents_ThickLineDecoration_ThickLine", resourceCulture);
            }
        }
        
        public static string Documents_TrackChanges_ContinueSearchingFromBeginning {
            get {
                return ResourceManager.GetString("Documents_TrackChanges_ContinueSearchingFromBeginning", resourceCulture);
            }
        }
        
        public static string Documents_TrackChanges_ContinueSearchingFromEnd {
            get {
                return ResourceManager.GetString("Documents_TrackChanges_ContinueSearchingFromEnd", resourceCulture);
            }
        }
        
        public static string Documents_TrackChanges_NoChanges {
            get {
                return ResourceManager.GetString("Documents_TrackChanges_NoChanges", resourceCulture);
            }
        }
        
        public static string Documents_TrackChanges_UntrackableChange {
            get {
                return ResourceManager.GetString("Documents_TrackChanges_UntrackableChange", resourceCulture);
            }
        }
        
        public static string Documents_TrackChanges_UntrackableChangeTitle {
            get {
                return ResourceManager.GetString("Documents_TrackChanges_UntrackableChangeTitle", resourceCulture);
            }
        }
        
        public static string Documents_UnprotectDocumentDialog_EnterPassword {
            get {
                return ResourceManager.GetString("Documents_UnprotectDocumentDialog_EnterPassword", resourceCulture);
            }
        }
        
        public static string Documents_UnprotectDocumentDialog_Header {
            get {
                return ResourceManager.GetString("Documents_UnprotectDocumentDialog_Header", resourceCulture);
            }
        }
        
        public static string Documents_UnprotectDocumentDialog_IncorrectPassword {
            get {
                return ResourceManager.GetString("Documents_UnprotectDocumentDialog_IncorrectPassword", resourceCulture);
            }
        }
        
        public static string Documents_WatermarkSettingsDialog_Buttons_InsertPicture {
            get {
                return ResourceManager.GetString("Documents_WatermarkSettingsDialog_Buttons_InsertPicture", resourceCulture);
            }
        }
        
        public static string Documents_WatermarkSettingsDialog_Header {
            get {
                return ResourceManager.GetString("Documents_WatermarkSettingsDialog_Header", resourceCulture);
            }
        }
        
        public static string Documents_WatermarkSettingsDialog_NoWatermark {
            get {
                return ResourceManager.GetString("Documents_WatermarkSettingsDialog_NoWatermark", resourceCulture);
            }
        }
        
        public static string Documents_WatermarkSettingsDialog_PictureWatermark {
            get {
                return ResourceManager.GetString("Documents_WatermarkSettingsDialog_PictureWatermark", resourceCulture);
            }
        }
        
        public static string Documents_WatermarkSettingsDialog_Text {
            get {
                return ResourceManager.GetString("Documents_WatermarkSettingsDialog_Text", resourceCulture);
            }
        }
        
        public static string Documents_WatermarkSettingsDialog_TextSettings_Color {
            get {
                return ResourceManager.GetString("Documents_WatermarkSettingsDialog_TextSettings_Color", resourceCulture);
            }
        }
        
        public static string Documents_WatermarkSettingsDialog_TextSettings_Font {
            get {
                return ResourceManager.GetString("Documents_WatermarkSettingsDialog_TextSettings_Font", resourceCulture);
            }
        }
    }
}
