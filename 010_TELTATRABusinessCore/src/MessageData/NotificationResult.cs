/*
 * States how a notification attempt ended, as an outcome plus optional detail text that is omitted
 * when null; it can be built directly or from a GenericResult.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class NotificationResult
    {
        [DataMember(Order = 1)]
        public NotificationOutcome Outcome { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string Details { get; set; }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        public NotificationResult()
        { }

        /// <summary>
        /// Construct the class by passing in the outcome and details.
        /// </summary>
        /// <param name="outcome">Outcome type.</param>
        /// <param name="details">Detail string.</param>
        public NotificationResult(NotificationOutcome outcome, string details)
        {
            Outcome = outcome;
            Details = details;
        }

        /// <summary>
        /// Construct the class based on a genericResult.
        /// </summary>
        /// <param name="genericResult">Result to convert.</param>
        public NotificationResult(GenericResult genericResult)
        {
            // Success maps to Successful and anything else to Failed; Error is copied into Details
            // either way, so a success carrying text keeps it.
            if (genericResult.Succeeded)
            {
                Outcome = NotificationOutcome.Successful;
            }
            else
            {
                Outcome = NotificationOutcome.Failed;
            }
            Details = genericResult.Error;
        }
    }
}
