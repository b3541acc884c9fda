/*
 * Adds plans, device ranges, range prices per plan and tenants to the shared context.
 */
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.Tenant;

namespace SOMSightRepositories
{
    public partial class SOMSightContext
    {
        public DbSet<NS_TblSOMSightPlan> Plans { get; set; }
        public DbSet<NS_TblDevicesByRange> DevicesByRanges { get; set; }
        public DbSet<NS_TblRangePriceByPlan> RangePricesByPlan { get; set; }
        public DbSet<NS_TblTenant> Tenants { get; set; }
    }
}
