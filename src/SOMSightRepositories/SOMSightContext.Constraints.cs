/*
 * Adds the module and submodule constraint, support ticket and social-listening script tables to
 * the shared context.
 */
using Microsoft.EntityFrameworkCore;
using SOMSightModels;

namespace SOMSightRepositories
{
    public partial class SOMSightContext
    {
        public DbSet<NS_tblModuleConstraint> ModuleConstraints { get; set; }
        public DbSet<NS_tblSubmoduleConstraint> SubModuleConstraints { get; set; }
        public DbSet<NS_TblSupportTickets> SupportTickets { get; set; }
        public DbSet<NS_TblScriptsSocialListening> ScriptsSocialListening { get; set; }
    }
}
