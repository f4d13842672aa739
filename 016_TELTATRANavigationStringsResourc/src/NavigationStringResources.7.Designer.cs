namespace TELTATRA.Navigation.Strings.Resources {
    using System;
    public partial class NavigationStringResources {
        public static string Minimize {
            get {
                return ResourceManager.GetString("Minimize", resourceCulture);
            }
        }
        public static string ModuleInfo_ModuleFriendlyName_Navigation {
            get {
                return ResourceManager.GetString("ModuleInfo_ModuleFriendlyName_Navigation", resourceCulture);
            }
        }
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        public static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        public static string Months {
            get {
                return ResourceManager.GetString("Months", resourceCulture);
            }
        }
        public static string NavLink_Contact_Formats_ShortTitle {
            get {
                return ResourceManager.GetString("NavLink_Contact_Formats_ShortTitle", resourceCulture);
            }
        }
        public static string NoEndDate {
            get {
                return ResourceManager.GetString("NoEndDate", resourceCulture);
            }
        }
        public static string Occurences {
            get {
                return ResourceManager.GetString("Occurences", resourceCulture);
            }
        }
        public static string Occurrences {
            get {
                return ResourceManager.GetString("Occurrences", resourceCulture);
            }
        }
        public static string Of {
            get {
                return ResourceManager.GetString("Of", resourceCulture);
            }
        }
        public static string OfEvery {
            get {
                return ResourceManager.GetString("OfEvery", resourceCulture);
            }
        }
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        public static string OpenOccurrence {
            get {
                return ResourceManager.GetString("OpenOccurrence", resourceCulture);
            }
        }
        public static string OpenSeries {
            get {
                return ResourceManager.GetString("OpenSeries", resourceCulture);
            }
        }
        public static string RangeOfRecurrence {
            get {
                return ResourceManager.GetString("RangeOfRecurrence", resourceCulture);
            }
        }
        public static string RecurEvery {
            get {
                return ResourceManager.GetString("RecurEvery", resourceCulture);
            }
        }
        public static string RecurrencePattern {
            get {
                return ResourceManager.GetString("RecurrencePattern", resourceCulture);
            }
        }
        public static string RemoveRecurrence {
            get {
                return ResourceManager.GetString("RemoveRecurrence", resourceCulture);
            }
        }
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        public static string ResetAll {
            get {
                return ResourceManager.GetString("ResetAll", resourceCulture);
            }
        }
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        public static string SaveAndClose {
            get {
                return ResourceManager.GetString("SaveAndClose", resourceCulture);
            }
        }
        public static string Second {
            get {
                return ResourceManager.GetString("Second", resourceCulture);
            }
        }
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        public static string StartColon {
            get {
                return ResourceManager.GetString("StartColon", resourceCulture);
            }
        }
        public static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        public static string String {
            get {
                return ResourceManager.GetString("String", resourceCulture);
            }
        }
        public static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        public static string SyntaxEditor_Find {
            get {
                return ResourceManager.GetString("SyntaxEditor_Find", resourceCulture);
            }
        }
        public static string SyntaxEditor_FindAll {
            get {
                return ResourceManager.GetString("SyntaxEditor_FindAll", resourceCulture);
            }
        }
        public static string SyntaxEditor_FindNext {
            get {
                return ResourceManager.GetString("SyntaxEditor_FindNext", resourceCulture);
            }
        }
        public static string SyntaxEditor_FindPrevious {
            get {
                return ResourceManager.GetString("SyntaxEditor_FindPrevious", resourceCulture);
            }
        }
        public static string SyntaxEditor_Replace {
            get {
                return ResourceManager.GetString("SyntaxEditor_Replace", resourceCulture);
            }
        }
        public static string SyntaxEditor_ReplaceAll {
            get {
                return ResourceManager.GetString("SyntaxEditor_ReplaceAll", resourceCulture);
            }
        }
        public static string SyntaxEditor_ReplaceWith {
            get {
                return ResourceManager.GetString("SyntaxEditor_ReplaceWith", resourceCulture);
            }
        }
        public static string Text_Advanced {
            get {
                return ResourceManager.GetString("Text_Advanced", resourceCulture);
            }
        }
        public static string Text_Demo {
            get {
                return ResourceManager.GetString("Text_Demo", resourceCulture);
            }
        }
        public static string Text_Expired {
            get {
                return ResourceManager.GetString("Text_Expired", resourceCulture);
            }
        }
        public static string Text_Expires {
            get {
                return ResourceManager.GetString("Text_Expires", resourceCulture);
            }
        }
        public static string Text_ExpiresIn {
            get {
                return ResourceManager.GetString("Text_ExpiresIn", resourceCulture);
            }
        }
        public static string Text_Interactive {
            get {
                return ResourceManager.GetString("Text_Interactive", resourceCulture);
            }
        }
        public static string Text_NotLicensed {
            get {
                return ResourceManager.GetString("Text_NotLicensed", resourceCulture);
            }
        }
        public static string Text_Standard {
            get {
                return ResourceManager.GetString("Text_Standard", resourceCulture);
            }
        }
        public static string The {
            get {
                return ResourceManager.GetString("The", resourceCulture);
            }
        }
        public static string Third {
            get {
                return ResourceManager.GetString("Third", resourceCulture);
            }
        }
        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        public static string Tooltip_EditCultureInfoButton {
            get {
                return ResourceManager.GetString("Tooltip_EditCultureInfoButton", resourceCulture);
            }
        }
        public static string ToolTip_EditSupportCode {
            get {
                return ResourceManager.GetString("ToolTip_EditSupportCode", resourceCulture);
            }
        }
        public static string Tooltip_HelpButton {
            get {
                return ResourceManager.GetString("Tooltip_HelpButton", resourceCulture);
            }
        }
        public static string Tooltip_SaveCultureInfo {
            get {
                return ResourceManager.GetString("Tooltip_SaveCultureInfo", resourceCulture);
            }
        }
        public static string Tooltip_SupportCodeSave {
            get {
                return ResourceManager.GetString("Tooltip_SupportCodeSave", resourceCulture);
            }
        }
        public static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", resourceCulture);
            }
        }
        public static string Week {
            get {
                return ResourceManager.GetString("Week", resourceCulture);
            }
        }
        public static string WeekDays {
            get {
                return ResourceManager.GetString("WeekDays", resourceCulture);
            }
        }
        public static string WeekendDays {
            get {
                return ResourceManager.GetString("WeekendDays", resourceCulture);
            }
        }
        public static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }
        public static string WeeksOn {
            get {
                return ResourceManager.GetString("WeeksOn", resourceCulture);
            }
        }
        public static string Yearly {
            get {
                return ResourceManager.GetString("Yearly", resourceCulture);
            }
        }
    }
}
