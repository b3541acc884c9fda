/*
 * Declares data-access contracts for assessments: per-user summaries and their versions, temporary
 * summaries and answers, questions with options and advanced questions, assessment types, maturity
 * levels and recommendations. A summary is found either by its int id or by the key of user,
 * assessment type id, version and mode, and the summary state changes (draft, unlock, confirm,
 * unconfirm, route change, related basic version) all take that four-part key. Answers use the
 * same key, and the scoring methods take type, mode and a recommendation list and return an
 * AssessmentRecommendationsDTO. The temp contracts mirror the main ones for temp entity types,
 * keyed by user.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.DTOs;

namespace ISOMSightRepositories
{
    public interface IAssessmentSummaryRepository
    {
        /// <summary>
        /// Read-only text exposed beside the bool-returning check methods; the contract gives no
        /// other channel for detail from those calls.
        /// </summary>
        string Message { get; }
        Task<bool> CheckAssessmentsSummaryAsync(Guid pTenantId, Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType);
        /// <summary>
        /// Sync twin of CheckAssessmentsSummaryAsync with the same tenant, user and type list; the
        /// temp repository's sync version drops the tenant argument.
        /// </summary>
        bool CheckAssessmentsSummary(Guid pTenantId, Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType);
        Task<IEnumerable<NS_TblAssessmentSummary>> GetAssessmentsSummaryAsync(Guid pUserId);
        IEnumerable<NS_TblAssessmentSummary> GetAssessmentsSummary(Guid pUserId);
        Task<NS_TblAssessmentSummary> GetAssessmentsSummaryByIdAsync(int pAssessmentSummaryId);
        /// <summary>
        /// Finds one summary by the full four-part key; the same user, type, version and mode
        /// select answers in IAssessmentQuestionRepository.GetAnswersXAssessmentAsync.
        /// </summary>
        Task<NS_TblAssessmentSummary> GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        Task AddAssessmentSummariesAsync(IEnumerable<NS_TblAssessmentSummary> pSummaries);
        /// <summary>
        /// The caller passes no version number, so the version the new summary gets is read from
        /// the returned entity.
        /// </summary>
        Task<NS_TblAssessmentSummary> AddAssessmentsSummaryVersionAsync(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentMode, int pRelatedBasicAssessmentVersion);
        NS_TblAssessmentSummary AddAssessmentsSummaryVersion(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentMode, int pRelatedBasicAssessmentVersion);
        Task MarkAssessmentSummaryAsDraftAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        Task SaveNextStepsAsync(int pAssessmentSummaryId, string pNextSteps);
        /// <summary>
        /// Parameter order differs from the neighbouring methods, with the user last, so a
        /// positional call copied from the draft or confirm methods would put the user id in the
        /// wrong slot.
        /// </summary>
        Task UnlockAssessmentAsync(int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, Guid pUserId);
        Task UpdateRelatedBasicAssessmentVersionAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, int pNewRelatedBasicAssessmentVersion);
        void UpdateRelatedBasicAssessmentVersion(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, int pNewRelatedBasicAssessmentVersion);
        Task ConfirmAssessmentRecommendationsAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        /// <summary>
        /// Counterpart of ConfirmAssessmentRecommendationsAsync, taking the identical key.
        /// </summary>
        Task UnconfirmAssessmentRecommendationsAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        Task ChangeRecommendationsRouteAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
    }

    public interface IAssessmentSummaryTempRepository
    {
        string Message { get; }
        Task<bool> CheckAssessmentsSummaryAsync(Guid pTenantId, Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType);
        bool CheckAssessmentsSummary(Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType);
        Task<IEnumerable<NS_TblAssessmentSummaryTemp>> GetAssessmentsSummaryAsync(Guid pUserId);
        IEnumerable<NS_TblAssessmentSummaryTemp> GetAssessmentsSummary(Guid pUserId);
        Task<NS_TblAssessmentSummaryTemp> GetAssessmentsSummaryByIdAsync(int pAssessmentSummaryId);
        /// <summary>
        /// Looks up by type id and user only, with no version or mode, unlike the main repository's
        /// four-part lookup.
        /// </summary>
        Task<NS_TblAssessmentSummaryTemp> GetAssessmentsSummaryByIdAssessmentTypeAndUserIdAsync(int pAssessmentTypeId, Guid pUserId);
    }

    public interface IAssessmentQuestionTempRepository
    {
        /// <summary>
        /// Returns the user's temp answers with no type, version or mode filter.
        /// </summary>
        Task<IEnumerable<NS_TblAnswerXAssessmentTemp>> GetAnswersXAssessmentAsync(Guid pUserId);
    }

    public interface IAssessmentQuestionRepository
    {
        Task<IEnumerable<NS_TblAssessmentQuestion>> GetAssessmentQuestionsAsync(int pAssessmentTypeId, int pAssessmentMode);
        Task<IEnumerable<NS_TblAssessmentQuestion>> GetAssessmentAdvancedQuestionsAsync(int pAssessmentTypeId);
        Task<IEnumerable<NS_TblAnswerXAssessment>> GetAnswersXAssessmentAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        Task SaveAnswersXAssessmentAsync(IEnumerable<NS_TblAnswerXAssessment> pAnswers);
        Task<IEnumerable<NS_TblRecommendation>> GetAssessmentRecommendationsAsync();
        /// <summary>
        /// Keyed by type, version, mode and user, while AssessmentScoringModelNew below takes only
        /// type and mode; both need the recommendation list passed in, whose type matches what
        /// GetAssessmentRecommendationsAsync returns.
        /// </summary>
        Task<AssessmentRecommendationsDTO> AssessmentScoringModelAsync(int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, Guid pUserId, IEnumerable<NS_TblRecommendation> pRecommendations);
        AssessmentRecommendationsDTO AssessmentScoringModelNew(int pAssessmentTypeId, int pAssessmentMode, IEnumerable<NS_TblRecommendation> pRecommendations);
        /// <summary>
        /// Paged listing whose total comes from GetAllNumberOfItemsAsync, but the count takes a
        /// text string while the listing takes a filter entity, so a caller keeps the two filters
        /// consistent by hand.
        /// </summary>
        Task<List<NS_TblAssessmentQuestion>> GetAssessmentsQuestions(int pPageNumber, int pPageSize, int pAssessmentTypeId, NS_TblAssessmentQuestion pFilterModel);
        Task<int> GetAllNumberOfItemsAsync(int pAssessmentTypeId, string pText);
        Task<List<NS_TblAssessmentQuestion>> SearchAdvanceQUestion(string pTextIdentifier, int pAssessmentTypeId);
        Task<NS_TblAssessmentQuestion> GetAssessmentsQuestionsById(int pAssessmentQuestionId);
        /// <summary>
        /// The maturity level id is a string here and in IRecommendationRepository.
        /// </summary>
        Task<NS_TblAssessmentQuestion> GetAssessmentsQuestionsByRelatedQuestionId(int pRelatedQuestionId, string pMaturityLevelId);
        /// <summary>
        /// The only synchronous option read; SearchAdvanceQUestionOptions is the async one for the
        /// same question id.
        /// </summary>
        List<NS_TblAssessmentQuestionOption> GetOption(int pAssessmentQuestionId);
        Task<List<NS_TblAssessmentQuestionOption>> SearchAdvanceQUestionOptions(int pAssessmentQuestionId);
        /// <summary>
        /// Create and update return bool and take the question with its options and child lists in
        /// one call, so these are passed as one unit rather than saved separately.
        /// </summary>
        Task<bool> CreateAssessmentQuestion(NS_TblAssessmentQuestion pQuestion, List<NS_TblAssessmentQuestionOption> pOptions, List<NS_TblAssessmentQuestion> pAdvancedQuestions);
        Task<bool> CreateAssessmentQuestionAdvance(NS_TblAssessmentQuestion pQuestion, List<NS_TblAssessmentQuestionOption> pOptions, List<NS_TblRecommendation> pRecommendations);
        Task<bool> UpdateAssesstmentQuestion(NS_TblAssessmentQuestion pQuestion, List<NS_TblAssessmentQuestionOption> pOptions, List<NS_TblAssessmentQuestion> pAdvancedQuestions, List<NS_TblRecommendation> pRecommendations);
        Task<bool> DeleteAssementTQuestion(int pAssessmentQuestionId);
    }

    public interface IAssessmentTypeRepository
    {
        Task<IEnumerable<NS_TblAssessmentType>> GetAssessmentTypeAsync();
        IEnumerable<NS_TblAssessmentType> GetAssessmentType();
        Task<IEnumerable<NS_TblAssessmentType>> GetAssessmentTypeAsync(int pPage, int pPageSize, NS_TblAssessmentType pFilterModel);
        Task<int> GetAllNumberOfItemsAsync(NS_TblAssessmentType pFilterModel);
        Task<NS_TblAssessmentType> GetAssessmentTypeByIdAsync(int pId);
        /// <summary>
        /// Despite having no Async suffix this returns a Task, like GetAssessmentTypeByIdAsync
        /// above, so callers must await it too.
        /// </summary>
        Task<NS_TblAssessmentType> GetAssessmentTypeById(int pId);
        Task<NS_TblAssessmentType> GetAssessmentTypeByNameAsync(string pAssessmentName);
        /// <summary>
        /// Returns an int, unlike the bool from update and delete; the creating user's Guid is a
        /// separate argument.
        /// </summary>
        Task<int> AddAssessmentType(NS_TblAssessmentType pAssessmentType, Guid pUserId);
        Task<bool> UpdateAssesstmenType(NS_TblAssessmentType pAssessmentType);
        Task<bool> DeleteAssementType(int pId);
        /// <summary>
        /// Same signature as IMaturityLevelRepository.GetAssessmentsMaturityLevels, so maturity
        /// levels can be read through either contract.
        /// </summary>
        IEnumerable<NS_TblMaturityLevel> GetAssessmentsMaturityLevels();
    }

    public interface IMaturityLevelRepository
    {
        Task<IEnumerable<NS_TblMaturityLevel>> GetAssessmentsMaturityLevelsAsync();
        IEnumerable<NS_TblMaturityLevel> GetAssessmentsMaturityLevels();
    }

    public interface IRecommendationRepository
    {
        Task<NS_TblRecommendation> GetRecommendation_RelatedQuestion(int pAssessmentQuestionId, string pMaturityLevelId);
    }
}
