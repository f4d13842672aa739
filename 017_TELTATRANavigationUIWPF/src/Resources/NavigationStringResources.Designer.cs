namespace TELTATRA.Navigation.UI.WPF.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class NavigationStringResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Month.
        /// </summary>
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monthly.
        /// </summary>
        public static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Months.
        /// </summary>
        public static string Months {
            get {
                return ResourceManager.GetString("Months", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No end date.
        /// </summary>
        public static string NoEndDate {
            get {
                return ResourceManager.GetString("NoEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to occurences.
        /// </summary>
        public static string Occurences {
            get {
                return ResourceManager.GetString("Occurences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to occurrences.
        /// </summary>
        public static string Occurrences {
            get {
                return ResourceManager.GetString("Occurrences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to of.
        /// </summary>
        public static string Of {
            get {
                return ResourceManager.GetString("Of", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to of every.
        /// </summary>
        public static string OfEvery {
            get {
                return ResourceManager.GetString("OfEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Occurrence.
        /// </summary>
        public static string OpenOccurrence {
            get {
                return ResourceManager.GetString("OpenOccurrence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Series.
        /// </summary>
        public static string OpenSeries {
            get {
                return ResourceManager.GetString("OpenSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range of recurrence.
        /// </summary>
        public static string RangeOfRecurrence {
            get {
                return ResourceManager.GetString("RangeOfRecurrence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recur every.
        /// </summary>
        public static string RecurEvery {
            get {
                return ResourceManager.GetString("RecurEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recurrence pattern.
        /// </summary>
        public static string RecurrencePattern {
            get {
                return ResourceManager.GetString("RecurrencePattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Recurrence.
        /// </summary>
        public static string RemoveRecurrence {
            get {
                return ResourceManager.GetString("RemoveRecurrence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset All.
        /// </summary>
        public static string ResetAll {
            get {
                return ResourceManager.GetString("ResetAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore.
        /// </summary>
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save &amp; Close.
        /// </summary>
        public static string SaveAndClose {
            get {
                return ResourceManager.GetString("SaveAndClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Second.
        /// </summary>
        public static string Second {
            get {
                return ResourceManager.GetString("Second", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start:.
        /// </summary>
        public static string StartColon {
            get {
                return ResourceManager.GetString("StartColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Time.
        /// </summary>
        public static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String.
        /// </summary>
        public static string String {
            get {
                return ResourceManager.GetString("String", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject.
        /// </summary>
        public static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find....
        /// </summary>
        public static string SyntaxEditor_Find {
            get {
                return ResourceManager.GetString("SyntaxEditor_Find", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find All.
        /// </summary>
        public static string SyntaxEditor_FindAll {
            get {
                return ResourceManager.GetString("SyntaxEditor_FindAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Next.
        /// </summary>
        public static string SyntaxEditor_FindNext {
            get {
                return ResourceManager.GetString("SyntaxEditor_FindNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Previous.
        /// </summary>
        public static string SyntaxEditor_FindPrevious {
            get {
                return ResourceManager.GetString("SyntaxEditor_FindPrevious", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace....
        /// </summary>
        public static string SyntaxEditor_Replace {
            get {
                return ResourceManager.GetString("SyntaxEditor_Replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace All.
        /// </summary>
        public static string SyntaxEditor_ReplaceAll {
            get {
                return ResourceManager.GetString("SyntaxEditor_ReplaceAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace With.
        /// </summary>
        public static string SyntaxEditor_ReplaceWith {
            get {
                return ResourceManager.GetString("SyntaxEditor_ReplaceWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced.
        /// </summary>
        public static string Text_Advanced {
            get {
                return ResourceManager.GetString("Text_Advanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to demo.
        /// </summary>
        public static string Text_Demo {
            get {
                return ResourceManager.GetString("Text_Demo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to expired.
        /// </summary>
        public static string Text_Expired {
            get {
                return ResourceManager.GetString("Text_Expired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to expires.
        /// </summary>
        public static string Text_Expires {
            get {
                return ResourceManager.GetString("Text_Expires", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to expires in.
        /// </summary>
        public static string Text_ExpiresIn {
            get {
                return ResourceManager.GetString("Text_ExpiresIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interactive.
        /// </summary>
        public static string Text_Interactive {
            get {
                return ResourceManager.GetString("Text_Interactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not licensed.
        /// </summary>
        public static string Text_NotLicensed {
            get {
                return ResourceManager.GetString("Text_NotLicensed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard.
        /// </summary>
        public static string Text_Standard {
            get {
                return ResourceManager.GetString("Text_Standard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The.
        /// </summary>
        public static string The {
            get {
                return ResourceManager.GetString("The", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Third.
        /// </summary>
        public static string Third {
            get {
                return ResourceManager.GetString("Third", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit CultureInfo.
        /// </summary>
        public static string Tooltip_EditCultureInfoButton {
            get {
                return ResourceManager.GetString("Tooltip_EditCultureInfoButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support code can only contain alpha-numeric characters..
        /// </summary>
        public static string ToolTip_EditSupportCode {
            get {
                return ResourceManager.GetString("ToolTip_EditSupportCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View online help.
        /// </summary>
        public static string Tooltip_HelpButton {
            get {
                return ResourceManager.GetString("Tooltip_HelpButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save CultureInfo..
        /// </summary>
        public static string Tooltip_SaveCultureInfo {
            get {
                return ResourceManager.GetString("Tooltip_SaveCultureInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save changes to database.
        /// </summary>
        public static string Tooltip_SupportCodeSave {
            get {
                return ResourceManager.GetString("Tooltip_SupportCodeSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Untitled.
        /// </summary>
        public static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to week.
        /// </summary>
        public static string Week {
            get {
                return ResourceManager.GetString("Week", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to week day.
        /// </summary>
        public static string WeekDays {
            get {
                return ResourceManager.GetString("WeekDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to weekend day.
        /// </summary>
        public static string WeekendDays {
            get {
                return ResourceManager.GetString("WeekendDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weekly.
        /// </summary>
        public static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to week(s) on.
        /// </summary>
        public static string WeeksOn {
            get {
                return ResourceManager.GetString("WeeksOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yearly.
        /// </summary>
        public static string Yearly {
            get {
                return ResourceManager.GetString("Yearly", resourceCulture);
            }
        }
    }
}
