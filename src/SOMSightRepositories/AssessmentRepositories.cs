/*
 * Reads and writes the assessment tables through Entity Framework Core repositories that share one
 * SOMSightContext. It covers per-user summaries (one row per user, type, version and mode),
 * temporary summaries and answers, questions with their options and recommendations, assessment
 * types and maturity levels. Summary rows are found by the Key expression, which the question
 * repository also uses to read the global maturity level when it builds a user's result. Most
 * write methods only stage changes, so they take effect when a later SaveChanges on that context
 * runs. The creators that need a fresh version number or a database-assigned Id save at once, and
 * so does MarkAssessmentSummaryAsDraftAsync. Read methods mostly use AsNoTracking, so edits to
 * what they return are not saved, while methods that change a loaded row look it up without it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ISOMSightRepositories;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.DTOs;
using SOMSightModels.Shared;
using SOMSightRepositories.Common;
using SOMSightRepositories.Utils;

namespace SOMSightRepositories
{
    /// <summary>
    /// Message is written only when a check finds no assessment types and is never cleared after a
    /// later success.
    /// </summary>
    public class AssessmentSummaryRepository : Repository<NS_TblAssessmentSummary>, IAssessmentSummaryRepository
    {
        public AssessmentSummaryRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public string Message { get; private set; }

        /// <summary>
        /// Built as an expression tree so Entity Framework turns it into a WHERE clause instead of
        /// loading rows. It is internal so AssessmentQuestionRepository can filter the same table
        /// by the same four fields. Matching is exact on all four, so version 2 in advanced mode
        /// and version 2 in basic mode are different rows.
        /// </summary>
        internal static Expression<Func<NS_TblAssessmentSummary, bool>> Key(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            return x => x.UserId == pUserId && x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentVersion == pAssessmentVersion && x.AssessmentMode == pAssessmentMode;
        }

        /// <summary>Adds (unsaved) a first basic summary for each type the user has none of; false when there are no types.</summary>
        private bool AddMissingSummaries(Guid pTenantId, Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType, List<int> pExistingTypeIds)
        {
            // An empty type list fails before any row is added. Any and the Where below each
            // enumerate pAssessmentsType, so a lazy sequence runs twice.
            if (!pAssessmentsType.Any())
            {
                Message = "There are no assessment types.";
                return false;
            }

            // Contains runs in memory on the loaded id list, so a type counts as present once the
            // user has a summary of it in any version or mode. Example: types 1, 2 and 3 with
            // existing ids [1, 1, 3] add one row, for type 2. A type listed twice in
            // pAssessmentsType and not yet present gets two rows.
            foreach (var _type in pAssessmentsType.Where(x => !pExistingTypeIds.Contains(x.Id)))
            {
                // Only tenant, user, type and creation time are set, so version, mode and the
                // other fields keep the entity's defaults.
                Set.Add(new NS_TblAssessmentSummary { TenantId = pTenantId, UserId = pUserId, AssessmentTypeId = _type.Id, CreatedDate = DateTime.UtcNow });
            }
            return true;
        }

        public async Task<bool> CheckAssessmentsSummaryAsync(Guid pTenantId, Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType)
        {
            // The id query runs in the database before AddMissingSummaries is called. Nothing is
            // saved, so the new rows need a later SaveChanges.
            return AddMissingSummaries(pTenantId, pUserId, pAssessmentsType, await Set.Where(x => x.UserId == pUserId).Select(x => x.AssessmentTypeId).ToListAsync());
        }

        public bool CheckAssessmentsSummary(Guid pTenantId, Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType)
        {
            // Blocking form of CheckAssessmentsSummaryAsync, with the same rules.
            return AddMissingSummaries(pTenantId, pUserId, pAssessmentsType, Set.Where(x => x.UserId == pUserId).Select(x => x.AssessmentTypeId).ToList());
        }

        public async Task<IEnumerable<NS_TblAssessmentSummary>> GetAssessmentsSummaryAsync(Guid pUserId)
        {
            // Ordered by Id to give a stable order between calls. The rows are untracked, so
            // changes to them are not saved.
            return await Set.AsNoTracking().Where(x => x.UserId == pUserId).OrderBy(x => x.Id).ToListAsync();
        }

        public IEnumerable<NS_TblAssessmentSummary> GetAssessmentsSummary(Guid pUserId)
        {
            return Set.AsNoTracking().Where(x => x.UserId == pUserId).OrderBy(x => x.Id).ToList();
        }

        /// <summary>
        /// Null when no summary has that id.
        /// </summary>
        public async Task<NS_TblAssessmentSummary> GetAssessmentsSummaryByIdAsync(int pAssessmentSummaryId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.Id == pAssessmentSummaryId);
        }

        /// <summary>
        /// Null when no row matches all four key fields.
        /// </summary>
        public async Task<NS_TblAssessmentSummary> GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(Key(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode));
        }

        /// <summary>
        /// Stages the rows only; they are written by the next SaveChanges on the shared context.
        /// </summary>
        public async Task AddAssessmentSummariesAsync(IEnumerable<NS_TblAssessmentSummary> pSummaries)
        {
            await Set.AddRangeAsync(pSummaries);
        }

        /// <summary>
        /// The cast to int? makes Max return null on an empty set instead of throwing, and
        /// NewVersion turns that null into version 1.
        /// </summary>
        private IQueryable<int?> Versions(Guid pUserId, int pAssessmentTypeId, int pAssessmentMode)
        {
            return Set.Where(x => x.UserId == pUserId && x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentMode == pAssessmentMode).Select(x => (int?)x.AssessmentVersion);
        }

        /// <summary>
        /// Example: no earlier row gives 0 + 1 = 1, and existing versions 1 and 3 give 4. The
        /// counter is per user, type and mode, so basic and advanced modes number separately. The
        /// row is added here but not saved.
        /// </summary>
        private NS_TblAssessmentSummary NewVersion(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentMode, int pRelatedBasicAssessmentVersion, int? pLastVersion)
        {
            var _summary = new NS_TblAssessmentSummary
            {
                UserId = pUserId,
                TenantId = pTenantId,
                AssessmentTypeId = pAssessmentTypeId,
                AssessmentMode = pAssessmentMode,
                AssessmentVersion = (pLastVersion ?? 0) + 1,
                RelatedBasicAssessmentVersion = pRelatedBasicAssessmentVersion,
                CreatedDate = DateTime.UtcNow
            };
            Set.Add(_summary);
            return _summary;
        }

        /// <summary>Adds and saves the next version of the user's assessment of that type and mode.</summary>
        public async Task<NS_TblAssessmentSummary> AddAssessmentsSummaryVersionAsync(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentMode, int pRelatedBasicAssessmentVersion)
        {
            // The highest version is read before the new row is added, so the new row is not part
            // of the Max.
            var _summary = NewVersion(pUserId, pTenantId, pAssessmentTypeId, pAssessmentMode, pRelatedBasicAssessmentVersion, await Versions(pUserId, pAssessmentTypeId, pAssessmentMode).MaxAsync());
            // Saving here lets the next call's Max see this version and gives the returned row its
            // stored id.
            await Context.SaveChangesAsync();
            return _summary;
        }

        public NS_TblAssessmentSummary AddAssessmentsSummaryVersion(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentMode, int pRelatedBasicAssessmentVersion)
        {
            // Blocking form, with the same numbering.
            var _summary = NewVersion(pUserId, pTenantId, pAssessmentTypeId, pAssessmentMode, pRelatedBasicAssessmentVersion, Versions(pUserId, pAssessmentTypeId, pAssessmentMode).Max());
            Context.SaveChanges();
            return _summary;
        }

        /// <summary>Marks the summary as started and not finished, and saves.</summary>
        public async Task MarkAssessmentSummaryAsDraftAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            // FirstAsync throws InvalidOperationException when no row matches. The row is tracked,
            // so the changes below are written by the save.
            var _summary = await Set.FirstAsync(Key(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode));
            // An existing start date is kept, so reopening a draft does not reset when answering
            // began.
            _summary.ResponseStartDate = _summary.ResponseStartDate ?? DateTime.UtcNow;
            // A null end date is what marks the assessment unfinished; UnlockAssessmentAsync
            // clears it the same way but leaves the start date alone.
            _summary.ResponseEndDate = null;
            await Context.SaveChangesAsync();
        }

        /// <summary>
        /// FindAsync returns null for an unknown id, and setting the property then throws
        /// NullReferenceException. The change is not saved here.
        /// </summary>
        public async Task SaveNextStepsAsync(int pAssessmentSummaryId, string pNextSteps)
        {
            (await Set.FindAsync(pAssessmentSummaryId)).NextSteps = pNextSteps;
        }

        /// <summary>Opens a finished assessment again.</summary>
        public async Task UnlockAssessmentAsync(int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, Guid pUserId)
        {
            (await Set.FirstAsync(Key(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode))).ResponseEndDate = null;
        }

        /// <summary>
        /// Like the other setters below, it throws InvalidOperationException when no row matches
        /// the key and leaves saving to the caller.
        /// </summary>
        public async Task UpdateRelatedBasicAssessmentVersionAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, int pNewRelatedBasicAssessmentVersion)
        {
            (await Set.FirstAsync(Key(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode))).RelatedBasicAssessmentVersion = pNewRelatedBasicAssessmentVersion;
        }

        /// <summary>
        /// Blocking form; First throws the same way when nothing matches.
        /// </summary>
        public void UpdateRelatedBasicAssessmentVersion(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, int pNewRelatedBasicAssessmentVersion)
        {
            Set.First(Key(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode)).RelatedBasicAssessmentVersion = pNewRelatedBasicAssessmentVersion;
        }

        /// <summary>
        /// Sets the flag on the tracked row without saving.
        /// </summary>
        public async Task ConfirmAssessmentRecommendationsAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            (await Set.FirstAsync(Key(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode))).HasAdvancedRecommendations = true;
        }

        /// <summary>
        /// Clears the flag that ConfirmAssessmentRecommendationsAsync sets, also without saving.
        /// </summary>
        public async Task UnconfirmAssessmentRecommendationsAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            (await Set.FirstAsync(Key(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode))).HasAdvancedRecommendations = false;
        }

        /// <summary>Switches the summary's recommendations to the other route.</summary>
        public async Task ChangeRecommendationsRouteAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            var _summary = await Set.FirstAsync(Key(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode));
            // A toggle, so two calls restore the first value. Not saved.
            _summary.RecommendationsRoute = !_summary.RecommendationsRoute;
        }
    }

    /// <summary>
    /// Temporary summaries are looked up here by user and type only, and the rows added carry no
    /// tenant id.
    /// </summary>
    public class AssessmentSummaryTempRepository : Repository<NS_TblAssessmentSummaryTemp>, IAssessmentSummaryTempRepository
    {
        public AssessmentSummaryTempRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public string Message { get; private set; }

        /// <summary>Adds (unsaved) a summary for each type the temporary user has none of; false when there are no types.</summary>
        private bool AddMissingSummaries(Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType, List<int> pExistingTypeIds)
        {
            // Same empty-list rule as the main repository, with Message likewise never cleared.
            if (!pAssessmentsType.Any())
            {
                Message = "There are no assessment types.";
                return false;
            }

            // Any existing temporary summary of a type counts as present, as in the main
            // repository.
            foreach (var _type in pAssessmentsType.Where(x => !pExistingTypeIds.Contains(x.Id)))
            {
                Set.Add(new NS_TblAssessmentSummaryTemp { UserId = pUserId, AssessmentTypeId = _type.Id, CreatedDate = DateTime.UtcNow });
            }
            return true;
        }

        public async Task<bool> CheckAssessmentsSummaryAsync(Guid pTenantId, Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType)
        {
            // New rows are only staged and need a later SaveChanges.
            return AddMissingSummaries(pUserId, pAssessmentsType, await Set.Where(x => x.UserId == pUserId).Select(x => x.AssessmentTypeId).ToListAsync());
        }

        public bool CheckAssessmentsSummary(Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType)
        {
            // Blocking form of the check.
            return AddMissingSummaries(pUserId, pAssessmentsType, Set.Where(x => x.UserId == pUserId).Select(x => x.AssessmentTypeId).ToList());
        }

        public async Task<IEnumerable<NS_TblAssessmentSummaryTemp>> GetAssessmentsSummaryAsync(Guid pUserId)
        {
            // Untracked and ordered by Id.
            return await Set.AsNoTracking().Where(x => x.UserId == pUserId).OrderBy(x => x.Id).ToListAsync();
        }

        public IEnumerable<NS_TblAssessmentSummaryTemp> GetAssessmentsSummary(Guid pUserId)
        {
            return Set.AsNoTracking().Where(x => x.UserId == pUserId).OrderBy(x => x.Id).ToList();
        }

        public async Task<NS_TblAssessmentSummaryTemp> GetAssessmentsSummaryByIdAsync(int pAssessmentSummaryId)
        {
            // Null when no temporary summary has that id.
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.Id == pAssessmentSummaryId);
        }

        public async Task<NS_TblAssessmentSummaryTemp> GetAssessmentsSummaryByIdAssessmentTypeAndUserIdAsync(int pAssessmentTypeId, Guid pUserId)
        {
            // Null when the user has no row of that type. With several rows, FirstOrDefault
            // returns one of them with no order given.
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.AssessmentTypeId == pAssessmentTypeId && x.UserId == pUserId);
        }
    }

    /// <summary>
    /// Temporary answers are read by user id only, with no type, version or mode filter.
    /// </summary>
    public class AssessmentQuestionTempRepository : Repository<NS_TblAnswerXAssessmentTemp>, IAssessmentQuestionTempRepository
    {
        public AssessmentQuestionTempRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_TblAnswerXAssessmentTemp>> GetAnswersXAssessmentAsync(Guid pUserId)
        {
            return await Set.AsNoTracking().Where(x => x.UserId == pUserId).OrderBy(x => x.Id).ToListAsync();
        }
    }

    /// <summary>
    /// Questions come in two modes, 0 basic and 1 advanced. An advanced question hangs on a basic
    /// one through RelatedQuestionId and RelatedQuestionOption. Recommendations are keyed by
    /// question id and maturity level id, and that level id is also the value an answer's Response
    /// is compared with.
    /// </summary>
    public class AssessmentQuestionRepository : Repository<NS_TblAssessmentQuestion>, IAssessmentQuestionRepository
    {
        public AssessmentQuestionRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        /// <summary>The question mode (0 basic, 1 advanced) of a summary's mode.</summary>
        private static int QuestionMode(int pAssessmentMode)
        {
            // Any mode value other than Advanced, including unknown ones, maps to basic.
            return pAssessmentMode == (int)AssessmentMode.Advanced ? 1 : 0;
        }

        /// <summary>
        /// Each access asks the same context for its set, so rows added through these properties
        /// are committed by the same SaveChanges as Set.
        /// </summary>
        private DbSet<NS_TblAnswerXAssessment> Answers => Context.Set<NS_TblAnswerXAssessment>();

        private DbSet<NS_TblAssessmentQuestionOption> Options => Context.Set<NS_TblAssessmentQuestionOption>();

        private DbSet<NS_TblRecommendation> Recommendations => Context.Set<NS_TblRecommendation>();

        /// <summary>The active questions of the type in the summary mode, with their options; advanced ones only when linked to a basic question's option.</summary>
        public async Task<IEnumerable<NS_TblAssessmentQuestion>> GetAssessmentQuestionsAsync(int pAssessmentTypeId, int pAssessmentMode)
        {
            int _mode = QuestionMode(pAssessmentMode);
            // Include loads each question's options in the same query. The OR lets basic questions
            // through unconditionally, while an advanced question needs a RelatedQuestionId.
            // Inactive questions (Status false) are left out in both modes, and ThenBy Id breaks
            // ties in DisplayOrder.
            return await Set.AsNoTracking().Include(x => x.AssessmentQuestionOptions)
                .Where(x => x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentMode == _mode && x.Status && (_mode == 0 || x.RelatedQuestionId != null))
                .OrderBy(x => x.DisplayOrder).ThenBy(x => x.Id).ToListAsync();
        }

        public Task<IEnumerable<NS_TblAssessmentQuestion>> GetAssessmentAdvancedQuestionsAsync(int pAssessmentTypeId)
        {
            // Passes the Advanced value so QuestionMode picks 1.
            return GetAssessmentQuestionsAsync(pAssessmentTypeId, (int)AssessmentMode.Advanced);
        }

        /// <summary>The user's answers to the questions of the type and version that belong to the summary mode.</summary>
        public async Task<IEnumerable<NS_TblAnswerXAssessment>> GetAnswersXAssessmentAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            int _mode = QuestionMode(pAssessmentMode);
            // The Any subquery runs in the database and keeps answers whose AssessmentId is the id
            // of a question in the wanted mode. That splits one version's basic and advanced
            // answers without loading the questions, and it drops answers whose question no longer
            // exists.
            return await Answers.AsNoTracking()
                .Where(a => a.UserId == pUserId && a.AssessmentTypeId == pAssessmentTypeId && a.AssessmentVersion == pAssessmentVersion
                    && Set.Any(q => q.Id == a.AssessmentId && q.AssessmentMode == _mode))
                .OrderBy(x => x.Id).ToListAsync();
        }

        public async Task SaveAnswersXAssessmentAsync(IEnumerable<NS_TblAnswerXAssessment> pAnswers)
        {
            // Staged only.
            await Answers.AddRangeAsync(pAnswers);
        }

        public async Task<IEnumerable<NS_TblRecommendation>> GetAssessmentRecommendationsAsync()
        {
            // Loads every recommendation of every type; the scoring methods take such a list as
            // pRecommendations and filter it in memory.
            return await Recommendations.AsNoTracking().OrderBy(x => x.Id).ToListAsync();
        }

        private static List<AssessmentRecommendationTextDTO> Texts(IEnumerable<NS_TblRecommendation> pRecommendations)
        {
            // Keeps each recommendation's question, level and text; runs in memory.
            return pRecommendations.Select(x => new AssessmentRecommendationTextDTO { AssessmentQuestionId = x.AssessmentQuestionId, MaturityLevelId = x.MaturityLevelId, TextTranslationsTI = x.TranslatorAdministratorText }).ToList();
        }

        /// <summary>
        /// The user's result: titled by the summary's global maturity level, with the recommendations of the options the user chose; null without answers.
        /// </summary>
        public async Task<AssessmentRecommendationsDTO> AssessmentScoringModelAsync(int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, Guid pUserId, IEnumerable<NS_TblRecommendation> pRecommendations)
        {
            // Reuses the mode-filtered answer query, so only answers of the requested mode are
            // scored.
            var _answers = (await GetAnswersXAssessmentAsync(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode)).ToList();
            // No answers gives no result at all rather than an empty one.
            if (_answers.Count == 0)
            {
                return null;
            }

            // Reads only the level id of the matching summary. The title lookup below is null when
            // no maturity level has that id.
            var _levelId = await Context.Set<NS_TblAssessmentSummary>().Where(AssessmentSummaryRepository.Key(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode))
                .Select(x => x.GlobalMaturityLevelId).FirstOrDefaultAsync();
            return new AssessmentRecommendationsDTO
            {
                TitleTranslationTI = await Context.Set<NS_TblMaturityLevel>().Where(x => x.MaturityLevelId == _levelId).Select(x => x.TranslatorAdministratorTI).FirstOrDefaultAsync(),
                TextTranslationsIds = Texts(pRecommendations.Where(r => _answers.Any(a => a.AssessmentId == r.AssessmentQuestionId && a.Response == r.MaturityLevelId)))
            };
        }

        /// <summary>The recommendations of every question of the type in the summary mode.</summary>
        public AssessmentRecommendationsDTO AssessmentScoringModelNew(int pAssessmentTypeId, int pAssessmentMode, IEnumerable<NS_TblRecommendation> pRecommendations)
        {
            // Unlike GetAssessmentQuestionsAsync, this takes inactive questions and unlinked
            // advanced ones, needs no user or answers, and sets no title.
            int _mode = QuestionMode(pAssessmentMode);
            // Only ids are selected, so nothing is tracked, and Contains then runs on this list in
            // memory.
            var _questionIds = Set.Where(x => x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentMode == _mode).Select(x => x.Id).ToList();
            return new AssessmentRecommendationsDTO { TextTranslationsIds = Texts(pRecommendations.Where(x => _questionIds.Contains(x.AssessmentQuestionId))) };
        }

        private IQueryable<NS_TblAssessmentQuestion> WithText(IQueryable<NS_TblAssessmentQuestion> pQuery, string pText)
        {
            // ILike is the Npgsql case-insensitive LIKE for PostgreSQL. The text is wrapped in %
            // for a substring match, so % or _ inside it act as wildcards. Null or empty text
            // leaves the query unfiltered.
            return string.IsNullOrEmpty(pText) ? pQuery : pQuery.Where(x => EF.Functions.ILike(x.TranslatorAdministratorText, "%" + pText + "%"));
        }

        public async Task<List<NS_TblAssessmentQuestion>> GetAssessmentsQuestions(int pPageNumber, int pPageSize, int pAssessmentTypeId, NS_TblAssessmentQuestion pFilterModel)
        {
            // pFilterModel must not be null, and only its TranslatorAdministratorText is used.
            // Sorting before Page gives each page a fixed order.
            return await WithText(Set.AsNoTracking().Where(x => x.AssessmentTypeId == pAssessmentTypeId), pFilterModel.TranslatorAdministratorText)
                .OrderBy(x => x.DisplayOrder).ThenBy(x => x.Id).Page(pPageNumber, pPageSize).ToListAsync();
        }

        public async Task<int> GetAllNumberOfItemsAsync(int pAssessmentTypeId, string pText)
        {
            // Applies the same type and text filters as GetAssessmentsQuestions, so the count
            // matches its pages.
            return await WithText(Set.Where(x => x.AssessmentTypeId == pAssessmentTypeId), pText).CountAsync();
        }

        /// <summary>The advanced questions of the type whose text identifier holds the text.</summary>
        public async Task<List<NS_TblAssessmentQuestion>> SearchAdvanceQUestion(string pTextIdentifier, int pAssessmentTypeId)
        {
            // Mode 1 is the advanced value that QuestionMode returns.
            return await WithText(Set.AsNoTracking().Where(x => x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentMode == 1), pTextIdentifier)
                .OrderBy(x => x.DisplayOrder).ThenBy(x => x.Id).ToListAsync();
        }

        /// <summary>The question, tracked, so that the caller's changes are saved by the next commit.</summary>
        public async Task<NS_TblAssessmentQuestion> GetAssessmentsQuestionsById(int pAssessmentQuestionId)
        {
            // FindAsync returns a tracked entity, taken from the context first if already loaded,
            // or null when missing.
            return await Set.FindAsync(pAssessmentQuestionId);
        }

        public async Task<NS_TblAssessmentQuestion> GetAssessmentsQuestionsByRelatedQuestionId(int pRelatedQuestionId, string pMaturityLevelId)
        {
            // Finds the advanced question shown for one option of a basic question, where
            // RelatedQuestionOption holds that option's maturity level id. Null if there is none.
            return await Set.AsNoTracking().Include(x => x.AssessmentQuestionOptions).FirstOrDefaultAsync(x => x.RelatedQuestionId == pRelatedQuestionId && x.RelatedQuestionOption == pMaturityLevelId);
        }

        public List<NS_TblAssessmentQuestionOption> GetOption(int pAssessmentQuestionId)
        {
            // Options are ordered by maturity level id, the same key recommendations pair with.
            return Options.AsNoTracking().Where(x => x.AssessmentQuestionId == pAssessmentQuestionId).OrderBy(x => x.MaturityLevelId).ToList();
        }

        public async Task<List<NS_TblAssessmentQuestionOption>> SearchAdvanceQUestionOptions(int pAssessmentQuestionId)
        {
            // Async form of GetOption, with the same order.
            return await Options.AsNoTracking().Where(x => x.AssessmentQuestionId == pAssessmentQuestionId).OrderBy(x => x.MaturityLevelId).ToListAsync();
        }

        /// <summary>Saves the question with its options; the advanced questions (tracked) now follow from it.</summary>
        public async Task<bool> CreateAssessmentQuestion(NS_TblAssessmentQuestion pQuestion, List<NS_TblAssessmentQuestionOption> pOptions, List<NS_TblAssessmentQuestion> pAdvancedQuestions)
        {
            // The question is saved first so the Id it gets from the database is known for the
            // links below.
            Set.Add(pQuestion);
            await Context.SaveChangesAsync();
            // These links are set after the save, so only a later SaveChanges writes them.
            pAdvancedQuestions.ForEach(x => x.RelatedQuestionId = pQuestion.Id);
            return true;
        }

        /// <summary>Saves the advanced question with its options; recommendation i is for option i.</summary>
        public async Task<bool> CreateAssessmentQuestionAdvance(NS_TblAssessmentQuestion pQuestion, List<NS_TblAssessmentQuestionOption> pOptions, List<NS_TblRecommendation> pRecommendations)
        {
            // Saved first for the same reason as in CreateAssessmentQuestion: the recommendations
            // below need its Id.
            Set.Add(pQuestion);
            await Context.SaveChangesAsync();
            // Pairs by position, so recommendation i takes the maturity level of option i.
            // pOptions therefore needs at least as many entries as pRecommendations, or the
            // indexer throws ArgumentOutOfRangeException. Example: options A, B, C with two
            // recommendations give (Id, A) and (Id, B).
            for (int i = 0; i < pRecommendations.Count; i++)
            {
                pRecommendations[i].AssessmentQuestionId = pQuestion.Id;
                pRecommendations[i].MaturityLevelId = pOptions[i].MaturityLevelId;
            }
            // Staged, not saved.
            Recommendations.AddRange(pRecommendations);
            return true;
        }

        /// <summary>The question is tracked; options and recommendations with an id are updated, the others added; the advanced questions now follow from it.</summary>
        public async Task<bool> UpdateAssesstmentQuestion(NS_TblAssessmentQuestion pQuestion, List<NS_TblAssessmentQuestionOption> pOptions, List<NS_TblAssessmentQuestion> pAdvancedQuestions, List<NS_TblRecommendation> pRecommendations)
        {
            // A null options list is treated as empty.
            foreach (var _option in pOptions ?? new List<NS_TblAssessmentQuestionOption>())
            {
                // Id 0 marks an option not yet stored.
                if (_option.Id == 0)
                {
                    Options.Add(_option);
                    continue;
                }
                // FindAsync returns null for an unknown id, which makes the next line throw
                // NullReferenceException.
                var _stored = await Options.FindAsync(_option.Id);
                // The stored creator and date are copied onto the incoming option first, so
                // SetValues, which copies each matching property, keeps them.
                _option.CreatedById = _stored.CreatedById;
                _option.CreatedDate = _stored.CreatedDate;
                Context.Entry(_stored).CurrentValues.SetValues(_option);
            }

            // pAdvancedQuestions is not null-coalesced like the other lists, so it must not be
            // null.
            pAdvancedQuestions.ForEach(x => x.RelatedQuestionId = pQuestion.Id);

            // Existing recommendations only get their text replaced; their question and level stay
            // as stored.
            foreach (var _recommendation in pRecommendations ?? new List<NS_TblRecommendation>())
            {
                if (_recommendation.Id == 0)
                {
                    // A new recommendation takes the question's id, but its maturity level comes
                    // from the caller.
                    _recommendation.AssessmentQuestionId = pQuestion.Id;
                    Recommendations.Add(_recommendation);
                    continue;
                }
                (await Recommendations.FindAsync(_recommendation.Id)).TranslatorAdministratorText = _recommendation.TranslatorAdministratorText;
            }
            // Nothing is saved here; all changes wait for the caller's SaveChanges.
            return true;
        }

        /// <summary>Removes the question (its options go with it) and its recommendations; false when there is no such question.</summary>
        public async Task<bool> DeleteAssementTQuestion(int pAssessmentQuestionId)
        {
            var _question = await Set.FindAsync(pAssessmentQuestionId);
            if (_question == null)
            {
                return false;
            }
            // RemoveRange enumerates the query, loading the question's recommendations before
            // marking them deleted.
            Recommendations.RemoveRange(Recommendations.Where(x => x.AssessmentQuestionId == pAssessmentQuestionId));
            Set.Remove(_question);
            // Deletions are staged only.
            return true;
        }
    }

    public class AssessmentTypeRepository : Repository<NS_TblAssessmentType>, IAssessmentTypeRepository
    {
        public AssessmentTypeRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_TblAssessmentType>> GetAssessmentTypeAsync()
        {
            return await Set.AsNoTracking().OrderBy(x => x.Id).ToListAsync();
        }

        public IEnumerable<NS_TblAssessmentType> GetAssessmentType()
        {
            return Set.AsNoTracking().OrderBy(x => x.Id).ToList();
        }

        /// <summary>The page of types whose description and name identifier hold the filter's.</summary>
        public async Task<IEnumerable<NS_TblAssessmentType>> GetAssessmentTypeAsync(int pPage, int pPageSize, NS_TblAssessmentType pFilterModel)
        {
            // Ordering by Id before Page keeps pages stable.
            return await Filtered(pFilterModel).OrderBy(x => x.Id).Page(pPage, pPageSize).ToListAsync();
        }

        public async Task<int> GetAllNumberOfItemsAsync(NS_TblAssessmentType pFilterModel)
        {
            // Counts with the same filter as the page query, so the total matches the pages.
            return await Filtered(pFilterModel).CountAsync();
        }

        /// <summary>
        /// Each non-empty field adds a case-insensitive substring condition, and both must hold
        /// when both are set. With both empty, every type matches. pFilterModel must not be null.
        /// </summary>
        private IQueryable<NS_TblAssessmentType> Filtered(NS_TblAssessmentType pFilterModel)
        {
            var _query = Set.AsNoTracking();
            if (!string.IsNullOrEmpty(pFilterModel.Description))
            {
                _query = _query.Where(x => EF.Functions.ILike(x.Description, "%" + pFilterModel.Description + "%"));
            }
            if (!string.IsNullOrEmpty(pFilterModel.TranslatorAdministratorTI))
            {
                _query = _query.Where(x => EF.Functions.ILike(x.TranslatorAdministratorTI, "%" + pFilterModel.TranslatorAdministratorTI + "%"));
            }
            return _query;
        }

        public async Task<NS_TblAssessmentType> GetAssessmentTypeByIdAsync(int pId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.Id == pId);
        }

        public Task<NS_TblAssessmentType> GetAssessmentTypeById(int pId)
        {
            // Runs the same untracked lookup, which is null when missing.
            return GetAssessmentTypeByIdAsync(pId);
        }

        /// <summary>The type whose name identifier is the given one.</summary>
        public async Task<NS_TblAssessmentType> GetAssessmentTypeByNameAsync(string pAssessmentName)
        {
            // An exact comparison, unlike the ILike filter; null when no type has that name
            // identifier.
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.TranslatorAdministratorTI == pAssessmentName);
        }

        /// <summary>Saves the new type and returns its id.</summary>
        public async Task<int> AddAssessmentType(NS_TblAssessmentType pAssessmentType, Guid pUserId)
        {
            // The creator comes from the argument and overrides any value on the model.
            pAssessmentType.CreatedById = pUserId;
            Set.Add(pAssessmentType);
            // Saved at once so the generated Id can be returned.
            await Context.SaveChangesAsync();
            return pAssessmentType.Id;
        }

        public Task<bool> UpdateAssesstmenType(NS_TblAssessmentType pAssessmentType)
        {
            // The result is true in every case.
            UpdateValues(pAssessmentType, pAssessmentType.Id);
            return Task.FromResult(true);
        }

        public async Task<bool> DeleteAssementType(int pId)
        {
            // False for an unknown id; otherwise the removal is staged, not saved.
            var _type = await Set.FindAsync(pId);
            if (_type == null)
            {
                return false;
            }
            Set.Remove(_type);
            return true;
        }

        public IEnumerable<NS_TblMaturityLevel> GetAssessmentsMaturityLevels()
        {
            // Reads the maturity level table through the shared context, sorted like
            // MaturityLevelRepository.
            return Context.Set<NS_TblMaturityLevel>().AsNoTracking().OrderBy(x => x.MaturityLevelId).ToList();
        }
    }

    public class MaturityLevelRepository : Repository<NS_TblMaturityLevel>, IMaturityLevelRepository
    {
        public MaturityLevelRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_TblMaturityLevel>> GetAssessmentsMaturityLevelsAsync()
        {
            // Sorted by level id.
            return await Set.AsNoTracking().OrderBy(x => x.MaturityLevelId).ToListAsync();
        }

        public IEnumerable<NS_TblMaturityLevel> GetAssessmentsMaturityLevels()
        {
            return Set.AsNoTracking().OrderBy(x => x.MaturityLevelId).ToList();
        }
    }

    public class RecommendationRepository : Repository<NS_TblRecommendation>, IRecommendationRepository
    {
        public RecommendationRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<NS_TblRecommendation> GetRecommendation_RelatedQuestion(int pAssessmentQuestionId, string pMaturityLevelId)
        {
            // Returns the recommendation for one option of a question, or null if there is none.
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.AssessmentQuestionId == pAssessmentQuestionId && x.MaturityLevelId == pMaturityLevelId);
        }
    }
}
