/*
 * Defines a field-only description attribute and two data-contract throttling settings types.
 * ClientThrottlingInfo holds per-account session and request limits plus a list of per-method
 * limits. Both types clone through copy constructors, and the info clones each method entry, so
 * the clone's list can be edited without touching the source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Usable only on fields. Because it derives from DescriptionAttribute, lookups for
    /// DescriptionAttribute also find it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ExtraDescriptionAttribute : DescriptionAttribute
    {
        public ExtraDescriptionAttribute(string description) : base(description)
        {

        }
    }

    [Serializable]
    [DataContract]
    public class ClientThrottlingMethodInfo : ICloneable
    {
        [DataMember]
        public ClientThrottlingMethod Method { get; set; }
        [DataMember]
        public int? RequestsPerSecond { get; set; }

        public ClientThrottlingMethodInfo() { }

        /// <summary>
        /// The copy constructor reads from mi without a check, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public ClientThrottlingMethodInfo(ClientThrottlingMethodInfo mi)
        {
            Method = mi.Method;
            RequestsPerSecond = mi.RequestsPerSecond;
        }

        public object Clone()
        {
            return new ClientThrottlingMethodInfo(this);
        }
    }

    [Serializable]
    [DataContract]
    public class ClientThrottlingInfo : ICloneable
    {
        public ClientThrottlingInfo() { }

        public ClientThrottlingInfo(ClientThrottlingInfo throttlingInfo)
        {
            SessionsPerAccount = throttlingInfo.SessionsPerAccount;
            RequestsPerSecond = throttlingInfo.RequestsPerSecond;

            // A null method list stays null in the copy, and an empty list becomes a new empty
            // list.
            if (throttlingInfo.ThrottlingMethods != null)
            {
                ThrottlingMethods = new List<ClientThrottlingMethodInfo>();

                foreach (var item in throttlingInfo.ThrottlingMethods)
                {
                    // Each entry is cloned, so later edits to the copy's entries leave the source
                    // untouched.
                    ThrottlingMethods.Add((ClientThrottlingMethodInfo)item.Clone());
                }
            }
        }

        [DataMember]
        public int? SessionsPerAccount { get; set; }
        [DataMember]
        public int? RequestsPerSecond { get; set; }
        [DataMember]
        public List<ClientThrottlingMethodInfo> ThrottlingMethods { get; set; }

        public object Clone()
        {
            return new ClientThrottlingInfo(this);
        }
    }
}
