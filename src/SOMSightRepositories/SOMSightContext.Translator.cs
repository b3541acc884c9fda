/*
 * Adds the translator language table to the shared context.
 */
using Microsoft.EntityFrameworkCore;
using SOMSightModels;

namespace SOMSightRepositories
{
    public partial class SOMSightContext
    {
        public DbSet<NS_tblTranslatorLanguage> TranslatorLanguages { get; set; }
    }
}
