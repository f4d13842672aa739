namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>Parts of the product that write log entries (named in the entry).</summary>
    public enum Module
    {
        PresentationCore
    }

    /// <summary>Event ids of errors a module logs.</summary>
    public enum Error
    {
        CurrentProcessDoesNotHaveUiThread = 1,
        UnableToStoreSelectedFilters = 2
    }

    /// <summary>Event ids of entries written by a component.</summary>
    public enum LogCategory
    {
        Win911CollectionSelector = 1
    }

    /// <summary>Event ids of logged exceptions by their reason.</summary>
    public enum WIN911ExceptionReason
    {
        Unknown = 0
    }

    /// <summary>Severity an exception is logged with.</summary>
    public enum LogLevel
    {
        Error = LogType.Error
    }

    /// <summary>Event ids of entries written without a category.</summary>
    public enum LoggingEventId
    {
        None = 0
    }
}
