/*
 * Defines the database context that every repository shares, split across partial files that each
 * add table sets. It connects to PostgreSQL using a connection string from the application
 * configuration and builds its model from all configuration classes in this assembly. A static
 * constructor prepares the object mapping before the type is first used, and CreateSchema builds
 * the database from the model.
 */
using System.Configuration;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.Users;

namespace SOMSightRepositories
{
    public partial class SOMSightContext : DbContext
    {
        static SOMSightContext()
        {
            // A static constructor runs once per process, before the first context is created.
            BelleTix.Mapping.MappingConfig.Initialize();
        }

        public DbSet<NS_tblModule> Modules { get; set; }
        public DbSet<NS_tblSubModule> SubModules { get; set; }
        public DbSet<NS_tblModuleOrder> ModuleOrders { get; set; }
        public DbSet<NS_tblModuleDefaultSubModule> ModuleDefaultSubModules { get; set; }
        public DbSet<NS_TblSOMSightOfferedModule> OfferedModules { get; set; }
        public DbSet<NS_TblSOMSightOfferedModuleOrder> OfferedModuleOrders { get; set; }
        public DbSet<NS_TblSOMSightPlanModularity> PlanModularities { get; set; }
        public DbSet<NS_TblTranslationClassification> TranslationClassifications { get; set; }
        public DbSet<NS_TblCRMQueue> CRMQueue { get; set; }
        public DbSet<NS_TblUsersTemp> UsersTemp { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Reads the connection string named "SOMSightContext" from the configuration file, so
            // a context created with no options, as in CreateSchema, still connects.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["SOMSightContext"].ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Applies every configuration class in this assembly by reflection, so a new one takes
            // effect without being listed here.
            modelBuilder.ApplyConfigurationsFromAssembly(typeof(SOMSightContext).Assembly);
        }

        /// <summary>
        /// Creates the schema from the model when the database does not have it yet.
        /// </summary>
        public static void CreateSchema()
        {
            using (var context = new SOMSightContext())
            {
                // EnsureCreated does nothing when the database already exists and does not apply
                // migrations.
                context.Database.EnsureCreated();
            }
        }
    }
}
