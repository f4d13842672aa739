/*
 * Carries a success flag and an optional message; the parameterless constructor leaves Success
 * false and Message null.
 */
namespace TELTATRA.BackupRestore.Models
{
    public class Result
    {
        public Result() { }

        public Result(bool success)
        {
            Success = success;
        }

        public Result(bool success, string message) : this(success)
        {
            Message = message;
        }

        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
