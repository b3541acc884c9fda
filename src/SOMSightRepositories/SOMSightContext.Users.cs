/*
 * Adds user plans, payment plans, promotional codes and industries to the shared context.
 */
using Microsoft.EntityFrameworkCore;
using SOMSightModels;

namespace SOMSightRepositories
{
    public partial class SOMSightContext
    {
        public DbSet<NS_TblUserPlan> UserPlans { get; set; }
        public DbSet<NS_TblPaypalPlan> PaypalPlans { get; set; }
        public DbSet<NS_TblPromoCodes> PromoCodes { get; set; }
        public DbSet<NS_tblIndustry> Industries { get; set; }
    }
}
