/*
 * Adds countries, states, campaigns, users and roles to the shared context; their relationships
 * are set in the user configuration classes.
 */
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.Users;

namespace SOMSightRepositories
{
    public partial class SOMSightContext
    {
        public DbSet<NS_TblCountry> Countries { get; set; }
        public DbSet<NS_TblStates> States { get; set; }
        public DbSet<NS_TblCampaign> Campaigns { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Role> Roles { get; set; }
    }
}
