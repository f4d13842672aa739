/*
 * Serializable Id and Name pair that GetBasicTacticNames returns.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.Dispatcher.Contracts.NotificationSettings
{
    [DataContract]
    public class KeyName
    {
        [DataMember(Order = 1)]
        public Guid Id { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        /// <summary>
        /// Starts Name as an empty string rather than null and leaves Id as Guid.Empty.
        /// </summary>
        public KeyName()
        {
            Name = string.Empty;
        }

        public KeyName(Guid id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
