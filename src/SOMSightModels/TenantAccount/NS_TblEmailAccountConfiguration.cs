/*
 * Holds one tenant's mail account settings: host, port, SSL flag, user name and Secure, with
 * AccountType limited to the EmailAccountConfigurationType values.
 */
using System;
using SOMSightModels.Shared;

namespace SOMSightModels.TenantAccount
{
    public class NS_TblEmailAccountConfiguration
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public EmailAccountConfigurationType AccountType { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public bool EnableSSL { get; set; }
        public string UserName { get; set; }
        public string Secure { get; set; }
    }
}
