/*
 * Sets the entity relationships and keys of the user model that conventions alone do not give.
 * These classes are found and applied by SOMSightContext.OnModelCreating, which scans the assembly
 * for configuration classes, so none is registered by hand.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using SOMSightModels;
using SOMSightModels.Users;

namespace SOMSightRepositories.Configurations
{
    public class UserConfiguration : IEntityTypeConfiguration<User>
    {
        public void Configure(EntityTypeBuilder<User> pBuilder)
        {
            // The role links of a user point back to it through UserId; there is no navigation
            // from the link back to the user.
            pBuilder.HasMany(u => u.Roles).WithOne().HasForeignKey(r => r.UserId);
            // Not the inverse of NS_TblCampaign.CreatedBy.
            pBuilder.HasOne(u => u.Campaign).WithMany().HasForeignKey(u => u.CampaignId);
            // A removed user leaves the promotional codes assigned to it unassigned.
            pBuilder.HasMany<NS_TblPromoCodes>().WithOne(p => p.AssignedTo).HasForeignKey(p => p.AssignedToId).OnDelete(DeleteBehavior.SetNull);
        }
    }

    public class RoleConfiguration : IEntityTypeConfiguration<Role>
    {
        public void Configure(EntityTypeBuilder<Role> pBuilder)
        {
            // The same link rows are reached from the role side through RoleId.
            pBuilder.HasMany(r => r.Users).WithOne().HasForeignKey(r => r.RoleId);
        }
    }

    public class UserRoleConfiguration : IEntityTypeConfiguration<UserRole>
    {
        public void Configure(EntityTypeBuilder<UserRole> pBuilder)
        {
            // The link is keyed by the user and role pair together, so one user can hold a given
            // role at most once.
            pBuilder.HasKey(r => new { r.UserId, r.RoleId });
        }
    }

    public class UserLoginConfiguration : IEntityTypeConfiguration<UserLogin>
    {
        public void Configure(EntityTypeBuilder<UserLogin> pBuilder)
        {
            // A login is identified by provider, provider key and user together.
            pBuilder.HasKey(l => new { l.LoginProvider, l.ProviderKey, l.UserId });
        }
    }
}
