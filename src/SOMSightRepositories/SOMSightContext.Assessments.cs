/*
 * Adds the assessment tables to the shared context: summaries and answers with their temporary
 * copies, types, questions with their options, maturity levels and recommendations. It also links
 * each question to its options, a configuration applied automatically by the context's assembly
 * scan.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using SOMSightModels;

namespace SOMSightRepositories
{
    public partial class SOMSightContext
    {
        public DbSet<NS_TblAssessmentSummary> AssessmentSummaries { get; set; }
        public DbSet<NS_TblAssessmentSummaryTemp> AssessmentSummariesTemp { get; set; }
        public DbSet<NS_TblAssessmentType> AssessmentTypes { get; set; }
        public DbSet<NS_TblAssessmentQuestion> AssessmentQuestions { get; set; }
        public DbSet<NS_TblAssessmentQuestionOption> AssessmentQuestionOptions { get; set; }
        public DbSet<NS_TblAnswerXAssessment> AnswersXAssessment { get; set; }
        public DbSet<NS_TblAnswerXAssessmentTemp> AnswersXAssessmentTemp { get; set; }
        public DbSet<NS_TblMaturityLevel> MaturityLevels { get; set; }
        public DbSet<NS_TblRecommendation> Recommendations { get; set; }
    }

    public class AssessmentQuestionConfiguration : IEntityTypeConfiguration<NS_TblAssessmentQuestion>
    {
        public void Configure(EntityTypeBuilder<NS_TblAssessmentQuestion> pBuilder)
        {
            // Options point to their question through AssessmentQuestionId; there is no navigation
            // from an option back to its question.
            pBuilder.HasMany(x => x.AssessmentQuestionOptions).WithOne().HasForeignKey(x => x.AssessmentQuestionId);
        }
    }
}
