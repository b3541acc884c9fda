/*
 * Adds the outgoing email queue and the tenants' email account settings to the shared context.
 */
using Microsoft.EntityFrameworkCore;
using SOMSightModels.Email;
using SOMSightModels.TenantAccount;

namespace SOMSightRepositories
{
    public partial class SOMSightContext
    {
        public DbSet<NS_TblEmailQueue> EmailQueue { get; set; }
        public DbSet<NS_TblEmailAccountConfiguration> EmailAccountConfigurations { get; set; }
    }
}
