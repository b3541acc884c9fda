/*
 * Contracts for the assessment features. IAssessmentService covers summaries, versions,
 * recommendations, assessment types and questions. The AssessmentSummaryDTO it returns is the
 * input of the two question services, and the question lists those services yield go, together
 * with that summary, into IAssessmentFileService, which builds a DownloadAssessmentWordDTO. A
 * summary is found either by its integer id or by the set of user, type id, version and mode. That
 * set is what the draft, unlock, confirm, unconfirm and route-change methods take. Several
 * operations come as an async method paired with a blocking twin that has the same parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.Assessments;
using SOMSightModels.DTOs;

namespace IBelleTix
{
    public interface IAssessmentService
    {
        /// <summary>
        /// IsTemp defaults to false, so callers who want the temporary summaries must pass true.
        /// GetAssessmentsSummary below is the blocking twin, with the same default.
        /// </summary>
        Task<IEnumerable<AssessmentSummaryDTO>> GetAssessmentsSummaryAsync(Guid tenantId, Guid pUserId, bool IsTemp = false);
        IEnumerable<AssessmentSummaryDTO> GetAssessmentsSummary(Guid tenantId, Guid pUserId, bool IsTemp = false);
        Task<AssessmentSummaryDTO> GetAssessmentsSummaryByIdAsync(int pAssessmentSummaryId, bool IsTemp = false);
        Task<AssessmentSummaryDTO> GetAssessmentsSummaryTempByUserAndAssessmentAsync(Guid tenantId, int pAssessmentId, Guid pUserId);
        /// <summary>
        /// Looks a summary up by user, type id, version and mode together; the same four values key
        /// the draft, unlock and recommendation calls below.
        /// </summary>
        Task<AssessmentSummaryDTO> GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        /// <summary>
        /// The two user ids are separate parameters of the same type, so their order matters: the
        /// first names the temporary source and the second the target, within the tenant given
        /// first.
        /// </summary>
        Task MigrateFreeAssessmentDataAsync(Guid pTenantId, Guid pTempUserIdFrom, Guid pUserIdTo);
        Task MarkAssessmentSummaryAsDraftAsync(Guid pUserId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        Task SaveNextStepsAsync(int pAssessmentSummaryId, string pNextSteps);
        Task UnlockAssessmentAsync(int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, Guid pUserId);
        Task<DownloadAssessmentWordDTO> DownloadAssessmentsWordAsync(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, string pServerBasePath, string pLanguageId);
        /// <summary>
        /// The related basic version defaults to 0 when omitted; the synchronous twin below has the
        /// same default.
        /// </summary>
        Task<AssessmentSummaryDTO> AddAssessmentsSummaryVersionAsync(Guid pUSerId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentMode, int pRelatedBasicAssessmentVersion = 0);
        AssessmentSummaryDTO AddAssessmentsSummaryVersion(Guid pUSerId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentMode, int pRelatedBasicAssessmentVersion = 0);
        Task<bool> HasAssessmentAvancedAsync(int pAssessmentTypeId);
        AssessmentSummaryDTO GetAssessmentsAdvanced(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentVersion);
        AssessmentSummaryDTO GetAssessmentsBasic(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentVersion);
        Task ConfirmAssessmentRecommendationsAsync(Guid pUSerId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        Task UnconfirmAssessmentRecommendationsAsync(Guid pUSerId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        Task ChangeRecommendationsRouteAsync(Guid pUSerId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode);
        Task<IEnumerable<NS_TblAssessmentTypeDTO>> GetAssessmentTypeAsync();
        IEnumerable<NS_TblAssessmentTypeDTO> GetAssessmentType();
        /// <summary>
        /// An overload of GetAssessmentTypeAsync chosen by its parameters. Given page, page size
        /// and a filter, it returns entity rows rather than DTOs.
        /// </summary>
        Task<IEnumerable<NS_TblAssessmentType>> GetAssessmentTypeAsync(int pPage, int pPageSize, NS_TblAssessmentType pFilterModel);
        /// <summary>
        /// Count for the same filter, meant to pair with the paged query above. The overload
        /// further down that takes a type id and a question filter counts questions instead.
        /// </summary>
        Task<int> GetAllNumberOfItemsAsync(NS_TblAssessmentType pFilterModel);
        Task<NS_TblAssessmentTypeDTO> GetAssessmentTypeByNameAsync(string pAssessmentName);
        Task<NS_TblAssessmentTypeDTO> GetAssessmentTypeByIdAsync(int Id);
        /// <summary>
        /// Returns a Task despite lacking the Async suffix, so callers must await it like the
        /// others.
        /// </summary>
        Task<NS_TblAssessmentType> GetAssessmentTypeById(int id);
        Task<bool> AddAssessmentType(NS_TblAssessmentType _AssessmentType, Guid IdUser, string ModuleTIName, string ModuleDescriptionTI, string TIBasic, string TIAdvanced);
        Task<bool> UpdateAssesstmenType(Guid UserId, NS_TblAssessmentType record, string extension);
        Task<bool> DeleteAssementType(int id);
        IEnumerable<NS_TblMaturityLevel> GetAssessmentsMaturityLevels();
        Task<List<NS_TblAssessmentQuestion>> GetAssessmentsQuestions(int _pageNumber, int _pageSize, int pidAssessmentTypeId, NS_TblAssessmentQuestion pFilterModel);
        Task<int> GetAllNumberOfItemsAsync(int pidAssessmentTypeId, NS_TblAssessmentQuestion pFilterModel);
        Task<List<NS_TblAssessmentQuestion>> SearchAdvanceQUestion(string TextIdentifier, int AssessmentTypeId);
        Task<bool> CreateAssessmentQuestion(Guid pUserId, NS_TblAssessmentQuestion objQuestion, List<NS_TblAssessmentQuestionOption> ListObjOptions, List<NS_TblAssessmentQuestionOption> ListObjAdvance);
        Task<bool> CreateAssessmentQuestionAdvance(Guid pUserId, NS_TblAssessmentQuestion objQuestion, List<NS_TblAssessmentQuestionOption> ListObjOptions, List<NS_TblRecommendation> ListRecomendation);
        Task<NS_TblAssessmentQuestion> GetAssessmentsQuestionsById(int AssessmentQuestionId);
        List<AssessmentOptionsVM> GetOption(int AssessmentQuestionId);
        Task<bool> UpdateAssessmentQuestion(Guid pUserId, NS_TblAssessmentQuestion objQuestion, List<NS_TblAssessmentQuestionOption> ListObjOptions, List<NS_TblAssessmentQuestionOption> ListObjAdvance, List<NS_TblRecommendation> ListRecomendation);
        Task<bool> DeleteAssementTQuestion(int Id);
        Task<List<NS_TblAssessmentQuestionOption>> SearchAdvanceQUestionOptions(int question);
        Task<NS_TblAssessmentQuestion> GetAssessmentsQuestionsByRelatedQuestionId(int id, string MaturityLevel);
        Task<NS_TblRecommendation> GetRecommendation_RelatedQuestion(int id, string maturityLevelId);
    }

    /// <summary>
    /// Takes a summary from IAssessmentService plus a temporary flag and returns that summary's
    /// questions.
    /// </summary>
    public interface IAssessmentQuestionService
    {
        Task<IEnumerable<AssessmentQuestionDTO>> GetAssessmentQuestionsAsync(AssessmentSummaryDTO pAssessmentSummary, bool pIsTemp);
    }

    /// <summary>
    /// Advanced counterpart of IAssessmentQuestionService; it takes only the summary, with no
    /// temporary flag.
    /// </summary>
    public interface IAssessmentQuestionAdvancedService
    {
        Task<IEnumerable<AssessmentQuestionDTO>> GetAssessmentQuestionsAdvancedAsync(AssessmentSummaryDTO pAssessmentSummary);
    }
}

namespace IBelleTix.Assessments
{
    /// <summary>
    /// Both methods take identical parameters; the questions and summary they receive come from the
    /// services above.
    /// </summary>
    public interface IAssessmentFileService
    {
        Task<DownloadAssessmentWordDTO> DownloadAssessmentsWordAsync(IEnumerable<AssessmentQuestionDTO> _assessmentQA, AssessmentSummaryDTO _summary, Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, string pServerBasePath, string pLanguageId);
        Task<DownloadAssessmentWordDTO> DownloadAssessmentsWordNewAsync(IEnumerable<AssessmentQuestionDTO> _assessmentQA, AssessmentSummaryDTO _summary, Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, string pServerBasePath, string pLanguageId);
    }
}

namespace IBelleTix.Users
{
    /// <summary>
    /// A single operation, driven only by a language string.
    /// </summary>
    public interface IUserMigrationService
    {
        Task UpdateLeads(string pLanguage);
    }
}
