/*
 * Coordinates assessment data between callers and the assessment repositories. It reads assessment
 * summaries for permanent and temporary users and adds display data to them: type translator
 * identifiers, icons and maturity-level translator identifiers. It decides when a new basic or
 * advanced assessment version may be created for a user. It copies a temporary user's answers to a
 * real user and emails a consultant about finished assessments. It also runs the administrator
 * create, update and delete operations for assessment types and questions. Write paths first stage
 * work through a repository and then save it with a commit on the shared unitOfWork. Many
 * operations exist as both async and synchronous variants with the same logic.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using IBelleTix.Assessments;
using IBelleTix.Users;
using SOMSightModels;
using SOMSightModels.Assessments;
using SOMSightModels.DTOs;
using SOMSightModels.Email;
using SOMSightModels.Shared;
using SOMSightModels.Users;
using SOMSightModels.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace BelleTix
{
    /// <summary>
    /// Every public read that enriches a summary reloads the assessment types and maturity levels
    /// on each call, with no caching between calls.
    /// </summary>
    public class AssessmenstService : IAssessmentService
    {

        /// <summary>
        /// Holds the repository's Message after an availability check fails, so it reflects the
        /// most recent failed check of either the permanent or the temporary repository.
        /// </summary>
        private string _message;

        /// <summary>
        /// Read for the "SELECTED_LANGUAGE_ID" entry when translating assessment names for
        /// notification emails.
        /// </summary>
        private ISessionState _sessionState;

        /// <summary>
        /// Shared commit point; the methods in this class stage changes through repositories and
        /// then call Commit or CommitAsync on this object to save them.
        /// </summary>
        protected IUnitOfWork unitOfWork;
        private readonly IAssessmentSummaryRepository assessmentSummeryRepository;
        private readonly IAssessmentSummaryTempRepository assessmentSummeryTempRepository;
        private readonly IAssessmentQuestionTempRepository assessmentQuestionTempRepository;
        private readonly IAssessmentQuestionRepository assessmentQuestionRepository;
        private IUserService userService;
        private readonly IConfigUtility configUtility;
        private ITranslatorUtility translatorUtility;
        private IEmailService emailService;
        private readonly IAssessmentTypeRepository assessmentTypeRepository;
        private readonly IMaturityLevelRepository maturityLevelRepository;
        private readonly IAssessmentQuestionService assessmentQuestionService;
        private readonly IAssessmentFileService assessmentFileService;
        private readonly IModuleRepository moduleRepository;
        private readonly ISOMSightOfferedModuleRepository offeredModuleRespository;
        private readonly IRecommendationRepository recomendationRepository;




        /// <summary>
        /// Stores each injected dependency unchanged; the constructor does no work and does not
        /// check any argument for null.
        /// </summary>
        public AssessmenstService(IUnitOfWork pUnitOfWork,
            IAssessmentSummaryRepository pAssessmentSummeryRepository,
            IAssessmentSummaryTempRepository pAssessmentSummeryTempRepository,
            IAssessmentQuestionTempRepository pAssessmentQuestionTempRepository,
            IAssessmentQuestionRepository pAssessmentQuestionRepository,
            IUserService pUserService,
            IConfigUtility pConfigUtility,
            ITranslatorUtility pTranslatorUtility,
            IEmailService pEmailService,
            IAssessmentTypeRepository pAssessmentTypeRepository,
            IMaturityLevelRepository pMaturityLevelRepository,
            IAssessmentQuestionService pAssessmentQuestionService, 
            IAssessmentFileService pAssessmentFileService,
            IModuleRepository pModuleRepository,
            ISOMSightOfferedModuleRepository pOfferedModuleRespository,
            IRecommendationRepository pRecommendationRepository, ISessionState pSessionState)
        {
            this.unitOfWork = pUnitOfWork;
            this.assessmentSummeryRepository = pAssessmentSummeryRepository;
            this.assessmentSummeryTempRepository = pAssessmentSummeryTempRepository;
            this.assessmentQuestionTempRepository = pAssessmentQuestionTempRepository;
            this.assessmentQuestionRepository = pAssessmentQuestionRepository;
            this.userService = pUserService;
            this.configUtility = pConfigUtility;
            this.translatorUtility = pTranslatorUtility;
            this.emailService = pEmailService;
            this.assessmentTypeRepository = pAssessmentTypeRepository;
            this.maturityLevelRepository = pMaturityLevelRepository;
            this.assessmentQuestionService = pAssessmentQuestionService;
            this.assessmentFileService = pAssessmentFileService;
            this.moduleRepository = pModuleRepository;
            this.offeredModuleRespository = pOfferedModuleRespository;
            this.recomendationRepository = pRecommendationRepository;
            _sessionState = pSessionState;
        }

        /// <summary>
        /// Returns the user's summaries joined with their assessment types, or null when the
        /// availability check fails, so callers must handle a null result. IsTemp selects the
        /// temporary-user tables instead of the permanent ones.
        /// </summary>
        public async Task<IEnumerable<AssessmentSummaryDTO>> GetAssessmentsSummaryAsync(Guid tenantId,Guid pUserId, bool IsTemp = false)
        {
            // Types and maturity levels are loaded before the check because the check takes the
            // type list and the later join and projection use both lists.
            var _assessmensType = await GetAssessmentTypeAsync();
            var _maturityLevels = await GetAssessmentMaturityLevelsAsync();
            if (await CheckAssessmentsAsync(tenantId,pUserId, _assessmensType, IsTemp))
            {
                // The commit runs only after a successful check and before the summaries are read.
                await unitOfWork.CommitAsync();

                IEnumerable<AssessmentSummaryDTO> assessmentsSummary = null;

                if (!IsTemp)
                {
                    // Summaries are first mapped to DTOs and then rebuilt through the join so that
                    // type-level fields come from the type list.
                    assessmentsSummary = Mapper.Map<IEnumerable<NS_TblAssessmentSummary>, IEnumerable<AssessmentSummaryDTO>>(await assessmentSummeryRepository.GetAssessmentsSummaryAsync(pUserId));

                    // This is an inner join, so a summary whose AssessmentTypeId has no matching
                    // type is dropped from the result. Join is deferred, so the projection runs,
                    // and the maturity-level lookup is called, each time the returned sequence is
                    // enumerated.
                    assessmentsSummary = assessmentsSummary.Join(_assessmensType, data => data.AssessmentTypeId, assessmentType => assessmentType.Id, (data, assessmentType) => new AssessmentSummaryDTO
                    {
                        Id = data.Id,
                        AssessmentTypeId = data.AssessmentTypeId,
                        AssessmentVersion = data.AssessmentVersion,
                        AssessmentMode = data.AssessmentMode,
                        HasAdvancedRecommendations = data.HasAdvancedRecommendations,
                        RecommendationsRoute = data.RecommendationsRoute,
                        RelatedBasicAssessmentVersion = data.RelatedBasicAssessmentVersion,
                        AssessmentTypeTraslatorTI = assessmentType.TranslatorAdministratorTI,
                        AssessmentDescriptionTranslatorTI = assessmentType.TranslatorAdministratorDescriptionTI,
                        UserId = data.UserId,
                        CreatedDate = data.CreatedDate,
                        GlobalMaturityLevelId = data.GlobalMaturityLevelId,
                        ResponseEndDate = data.ResponseEndDate,
                        ResponseStartDate = data.ResponseStartDate,
                        IconName = assessmentType.IconName,
                        GlobalMaturityLevelTranslatorTI = GetMaturityLevelTranslatorId(data.GlobalMaturityLevelId, _maturityLevels),
                        IsIndustryInsights = assessmentType.IsIndustryInsights
                    });
                }
                else
                {
                    // Temporary summaries take the same path, but the projection below copies
                    // fewer fields.
                    assessmentsSummary = Mapper.Map<IEnumerable<NS_TblAssessmentSummaryTemp>, IEnumerable<AssessmentSummaryDTO>>(await assessmentSummeryTempRepository.GetAssessmentsSummaryAsync(pUserId));

                    // AssessmentVersion, AssessmentMode, HasAdvancedRecommendations,
                    // RecommendationsRoute and RelatedBasicAssessmentVersion are not set here, so
                    // temporary summaries keep those properties at their default values.
                    assessmentsSummary = assessmentsSummary.Join(_assessmensType, data => data.AssessmentTypeId, assessmentType => assessmentType.Id, (data, assessmentType) => new AssessmentSummaryDTO
                    {
                        Id = data.Id,
                        AssessmentTypeId = data.AssessmentTypeId,
                        AssessmentTypeTraslatorTI = assessmentType.TranslatorAdministratorTI,
                        AssessmentDescriptionTranslatorTI = assessmentType.TranslatorAdministratorDescriptionTI,
                        UserId = data.UserId,
                        CreatedDate = data.CreatedDate,
                        GlobalMaturityLevelId = data.GlobalMaturityLevelId,
                        ResponseEndDate = data.ResponseEndDate,
                        ResponseStartDate = data.ResponseStartDate,
                        IconName = assessmentType.IconName,
                        GlobalMaturityLevelTranslatorTI = GetMaturityLevelTranslatorId(data.GlobalMaturityLevelId, _maturityLevels),
                        IsIndustryInsights = assessmentType.IsIndustryInsights
                    });
                }
                // Still a lazy LINQ sequence; the caller triggers evaluation by enumerating it.
                return assessmentsSummary;
            }

            return null;
        }

        /// <summary>
        /// Asks the permanent or temporary summary repository whether the user has assessments for
        /// the given types. On failure it copies that repository's Message into _message and
        /// returns false.
        /// </summary>
        private async Task<bool> CheckAssessmentsAsync(Guid tenantId,Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType, bool IsTemp)
        {
            var thereAreAssessments = false;

            if (!IsTemp)
                thereAreAssessments = await assessmentSummeryRepository.CheckAssessmentsSummaryAsync(tenantId,pUserId, pAssessmentsType);
            else
                thereAreAssessments = await assessmentSummeryTempRepository.CheckAssessmentsSummaryAsync(tenantId,pUserId, pAssessmentsType);


            // On success, _message is left untouched and may still hold text from an earlier
            // failed check.
            if (thereAreAssessments) return true;

            if (!IsTemp)
                _message = assessmentSummeryRepository.Message;
            else
                _message = assessmentSummeryTempRepository.Message;
            return false;
        }


        /// <summary>
        /// Loads one summary by its id from the permanent or temporary table and fills in its type
        /// translator identifier and icon. The id must exist and its type must be among the loaded
        /// types, because both results are read without a null check.
        /// </summary>
        public async Task<AssessmentSummaryDTO> GetAssessmentsSummaryByIdAsync(int pAssessmentSummaryId, bool IsTemp = false)
        {
            AssessmentSummaryDTO _summaryDTO = null;
            int AssessmentTypeId = 0;

            if (!IsTemp)
            {
                // The entity is kept as well as the DTO so that AssessmentTypeId can be read from
                // the entity itself.
                var _summary = await assessmentSummeryRepository.GetAssessmentsSummaryByIdAsync(pAssessmentSummaryId);
                _summaryDTO = Mapper.Map<NS_TblAssessmentSummary, AssessmentSummaryDTO>(_summary);

                AssessmentTypeId = _summary.AssessmentTypeId;
            }
            else
            {
                var _summary = await assessmentSummeryTempRepository.GetAssessmentsSummaryByIdAsync(pAssessmentSummaryId);
                _summaryDTO = Mapper.Map<NS_TblAssessmentSummaryTemp, AssessmentSummaryDTO>(_summary);

                AssessmentTypeId = _summary.AssessmentTypeId;
            }

            // Loads the full type list and filters it in memory to the summary's type.
            var _assessmensType = (await GetAssessmentTypeAsync()).Where(x => x.Id == AssessmentTypeId).FirstOrDefault();
            var _maturityLevels = await GetAssessmentMaturityLevelsAsync();

            _summaryDTO.AssessmentTypeTraslatorTI = _assessmensType.TranslatorAdministratorTI;
            _summaryDTO.IconName = _assessmensType.IconName;

            // The maturity translator identifier is set only when the summary has a level id. When
            // it is set, that id must match a loaded level, because the first match is read
            // directly.
            if (_summaryDTO.GlobalMaturityLevelId != null)
            {
                _summaryDTO.GlobalMaturityLevelTranslatorTI = _maturityLevels.Where(x => x.MaturityLevelId == _summaryDTO.GlobalMaturityLevelId).FirstOrDefault().TranslatorAdministratorTI;
            }
            return _summaryDTO;
        }

        /// <summary>
        /// Maps the type entities from the repository to DTOs. Most summary methods in this class
        /// use this list as the source of type display data.
        /// </summary>
        public async Task<IEnumerable<NS_TblAssessmentTypeDTO>> GetAssessmentTypeAsync()
        {
            return Mapper.Map<IEnumerable<NS_TblAssessmentType>, IEnumerable<NS_TblAssessmentTypeDTO>>(await assessmentTypeRepository.GetAssessmentTypeAsync());

        }

        private async Task<IEnumerable<NS_TblMaturityLevel>> GetAssessmentMaturityLevelsAsync()
        {
            return await maturityLevelRepository.GetAssessmentsMaturityLevelsAsync();
        }

        /// <summary>
        /// Returns the translator identifier of the first maturity level whose id equals the given
        /// string, or null when none matches. For example, with levels "A" and "B" and an input of
        /// "B", it returns B's TranslatorAdministratorTI; with "C" it returns null.
        /// </summary>
        private string GetMaturityLevelTranslatorId(string pGlobalMaturityLevel, IEnumerable<NS_TblMaturityLevel> pMaturityLevelList)
        {
            // Plain string equality, so a null input matches only levels whose MaturityLevelId is
            // also null.
            var _maturityLevel = pMaturityLevelList.Where(x => x.MaturityLevelId == pGlobalMaturityLevel);
            return _maturityLevel != null && _maturityLevel.Count() > 0 ? _maturityLevel.First().TranslatorAdministratorTI : null;
        }
       

        /// <summary>
        /// Gets a single temporary summary for one assessment type and user. It returns null when
        /// the type id is unknown or the availability check fails. pAssessmentId is used as an
        /// assessment type id throughout.
        /// </summary>
        public async Task<AssessmentSummaryDTO> GetAssessmentsSummaryTempByUserAndAssessmentAsync(Guid tenantId,int pAssessmentId, Guid pUserId)
        {
            // SingleOrDefault throws if two loaded types share the same Id. It returns null when
            // no type has that Id.
            var assessmentsType = (await GetAssessmentTypeAsync()).SingleOrDefault(d => d.Id == pAssessmentId);
            if (assessmentsType != null)
            {
                // The check is limited to this one type by wrapping it in a single-element list.
                var _assessmensType = new List<NS_TblAssessmentTypeDTO> { assessmentsType };
                var _maturityLevels = await GetAssessmentMaturityLevelsAsync();

                if (await CheckAssessmentsAsync(tenantId,pUserId, _assessmensType, true))
                {
                    // The synchronous Commit is used here even though the method is async.
                    unitOfWork.Commit();

                    // The type fields are set on the mapped DTO one by one instead of through a
                    // join, because only one type is involved.
                    var assessmentummary = Mapper.Map<NS_TblAssessmentSummaryTemp, AssessmentSummaryDTO>(await assessmentSummeryTempRepository.GetAssessmentsSummaryByIdAssessmentTypeAndUserIdAsync(pAssessmentId, pUserId));
                    assessmentummary.AssessmentTypeId = pAssessmentId;
                    assessmentummary.AssessmentTypeTraslatorTI = assessmentsType.TranslatorAdministratorTI;
                    assessmentummary.AssessmentDescriptionTranslatorTI = assessmentsType.TranslatorAdministratorDescriptionTI;
                    assessmentummary.IconName = assessmentsType.IconName;
                    assessmentummary.GlobalMaturityLevelTranslatorTI = GetMaturityLevelTranslatorId(assessmentummary.GlobalMaturityLevelId, _maturityLevels);

                    return assessmentummary;
                }

                return null;
            }

            return null;
        }

        public async Task<NS_TblAssessmentTypeDTO> GetAssessmentTypeByNameAsync(string pAssessmentName)
        {
            return Mapper.Map<NS_TblAssessmentType, NS_TblAssessmentTypeDTO>(await assessmentTypeRepository.GetAssessmentTypeByNameAsync(pAssessmentName));
        }

        public async Task<NS_TblAssessmentTypeDTO> GetAssessmentTypeByIdAsync(int Id)
        {
            return Mapper.Map<NS_TblAssessmentType, NS_TblAssessmentTypeDTO>(await assessmentTypeRepository.GetAssessmentTypeByIdAsync(Id));
        }

        /// <summary>
        /// Copies a temporary user's summaries and answers to a permanent user, saves them in one
        /// commit, and then emails the consultant once for each of the target user's finished
        /// summaries.
        /// </summary>
        public async Task MigrateFreeAssessmentDataAsync(Guid pTenantId, Guid pTempUserIdFrom, Guid pUserIdTo)
        {
            #region Assement Summary

            // Reads the source user's summaries from the temporary table; the new rows are built
            // from these.
            var summaries = await assessmentSummeryTempRepository.GetAssessmentsSummaryAsync(pTempUserIdFrom);

            var summariesUserTo = new List<NS_TblAssessmentSummary>();

            foreach (var s in summaries)
            {
                // Each copy omits Id and carries over only the listed fields, so
                // AssessmentVersion, AssessmentMode and similar properties take their defaults on
                // the new row.
                summariesUserTo.Add(new NS_TblAssessmentSummary
                {
                    AssessmentTypeId = s.AssessmentTypeId,
                    Code = s.Code,
                    CreatedDate = s.CreatedDate,
                    GlobalMaturityLevelId = s.GlobalMaturityLevelId,
                    ResponseEndDate = s.ResponseEndDate,
                    ResponseStartDate = s.ResponseStartDate,
                    UserId = pUserIdTo
                });
            }

            await assessmentSummeryRepository.AddAssessmentSummariesAsync(summariesUserTo);

            #endregion

            #region Assement Responses

            // Answers are read from the temporary question repository and re-owned by the target
            // user the same way.
            var answeredAssessment = await assessmentQuestionTempRepository.GetAnswersXAssessmentAsync(pTempUserIdFrom);

            var answeredAssessmentUserTo = new List<NS_TblAnswerXAssessment>();

            foreach (var s in answeredAssessment)
            {
                answeredAssessmentUserTo.Add(new NS_TblAnswerXAssessment
                {
                    AssessmentId = s.AssessmentId,
                    AssessmentTypeId = s.AssessmentTypeId,
                    Points = s.Points,
                    Response = s.Response,
                    UpdatedDate = s.UpdatedDate,
                    UserId = pUserIdTo
                });
            }

            // Both additions are staged and nothing is saved until the commit below, so the
            // summaries and answers are written together.
            await assessmentQuestionRepository.SaveAnswersXAssessmentAsync(answeredAssessmentUserTo);

            #endregion

            #region Send email to notify free assessment was finished

            // The commit must come before the reload below so that the copied rows are included in
            // what it returns.
            unitOfWork.Commit();

            // This reload runs the availability check and its commit again. A null result would
            // make the Where below throw, so the target user is expected to have assessments after
            // the migration.
            var _summaries = await GetAssessmentsSummaryAsync(pTenantId, pUserIdTo);

            UserDTO _userSession = await userService.GetbyUserIdAsync(pUserIdTo);

            // The filter covers every summary of the target user that has a ResponseEndDate,
            // including any finished summaries the user had before this migration.
            foreach (var _summary in _summaries.Where(x=>x.ResponseEndDate.HasValue))
            {
                // The body is HTML. The assessment name is translated using the language id stored
                // in session state, so that session entry must exist, because ToString is called
                // on it directly.
                var emailBody = $"Hi {configUtility.GetAssignedConsultant()}, <br/> <br/> The company <b> " + _userSession.CompanyName
                       + " </b> has submitted the <b> " + translatorUtility.TranslateTextByIdentifier(_summary.AssessmentTypeTraslatorTI, _sessionState.Get("SELECTED_LANGUAGE_ID").ToString())
                       + " </b> Assessment. <br/><br/> Regards, <br/><br/> " + _userSession.TenantName + "/SOMSight.";

                // The subject repeats the same translation call as the body.
                var subject = translatorUtility.TranslateTextByIdentifier(_summary.AssessmentTypeTraslatorTI, _sessionState.Get("SELECTED_LANGUAGE_ID").ToString())
                              + " Assessment has been Finalized by " + _userSession.CompanyName;

                var emailTo = configUtility.GetConsultantEmail();

                // The email is sent to the consultant address with the configured CC, under the
                // AppFakeSender account configuration type. The sends are awaited one at a time,
                // one per finished summary.
                await emailService.SendEmailAsync(new Email
                {
                    Body = emailBody,
                    EmailTo = emailTo,
                    Subject = subject,
                    TenantId = pTenantId,
                    EmailCC = configUtility.GetConsultantEmailCCo()
                }, pTenantId, EmailAccountConfigurationType.AppFakeSender);
            }
            #endregion
        }


        /// <summary>
        /// Delegates to the repository; no commit happens here, so the caller must commit the unit
        /// of work for the change to be saved.
        /// </summary>
        public async Task MarkAssessmentSummaryAsDraftAsync(Guid pUserId, Int32 pAssessmentTypeId, Int32 pAssessmentVersion, Int32 pAssessmentMode)
        {
            await assessmentSummeryRepository.MarkAssessmentSummaryAsDraftAsync(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode);
        }


        #region Save Assessment Extension Properties
        /// <summary>
        /// Stores the next-steps text for a summary and commits immediately.
        /// </summary>
        public async Task SaveNextStepsAsync(Int32 pAssessmentSummaryId, String pNextSteps)
        {
            await assessmentSummeryRepository.SaveNextStepsAsync(pAssessmentSummaryId, pNextSteps);
            await unitOfWork.CommitAsync();
        }
        #endregion



        /// <summary>
        /// Unlocks the summary matching the type, version, mode and user, then commits.
        /// </summary>
        public async Task UnlockAssessmentAsync(Int32 pAssessmentTypeId, Int32 pAssessmentVersion, Int32 pAssessmentMode, Guid pUserId)
        {
            await assessmentSummeryRepository.UnlockAssessmentAsync(pAssessmentTypeId, pAssessmentVersion, pAssessmentMode, pUserId);
            await unitOfWork.CommitAsync();
        }


        /// <summary>
        /// Produces the Word download for one summary. Questions are loaded only when a summary
        /// comes back; otherwise null is returned.
        /// </summary>
        public async Task<DownloadAssessmentWordDTO> DownloadAssessmentsWordAsync(Guid pUserId, Guid pTenantId, Int32 pAssessmentTypeId, Int32 pAssessmentVersion, Int32 pAssessmentMode, String pServerBasePath, string pLanguageId)
        {
            DownloadAssessmentWordDTO _assessmentdownloadFileInfo = null;

            var _summary = await GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode);

            if (_summary != null)
            {
                // Passes false as the second argument of the question service call. The questions
                // and all request values then go to the file service, which builds the download.
                var _questions = await assessmentQuestionService.GetAssessmentQuestionsAsync(_summary, false);

                _assessmentdownloadFileInfo = await assessmentFileService.DownloadAssessmentsWordAsync(_questions, _summary, pUserId, pTenantId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode, pServerBasePath,pLanguageId);
            }

            return _assessmentdownloadFileInfo;
        }


        /// <summary>
        /// Asks the repository to create a new summary version and maps the returned entity. The
        /// mapping happens before the commit, and the commit is synchronous even in this async
        /// variant.
        /// </summary>
        public async Task<AssessmentSummaryDTO> AddAssessmentsSummaryVersionAsync(Guid pUSerId, Guid pTenantId, Int32 pAssessmentTypeId, Int32 pAssessmentMode, int pRelatedBasicAssessmentVersion = 0)
        {
            var _newSummary = Mapper.Map<NS_TblAssessmentSummary, AssessmentSummaryDTO>(await assessmentSummeryRepository.AddAssessmentsSummaryVersionAsync(pUSerId, pTenantId, pAssessmentTypeId, pAssessmentMode, pRelatedBasicAssessmentVersion));

            // Saves the new version immediately, so it exists even if the caller later decides not
            // to use it.
            unitOfWork.Commit();

            return _newSummary;
        }

        /// <summary>
        /// Synchronous twin of the method above, used by the version-selection logic in
        /// GetAssessmentsAdvanced and GetAssessmentsBasic.
        /// </summary>
        public AssessmentSummaryDTO AddAssessmentsSummaryVersion(Guid pUSerId, Guid pTenantId, Int32 pAssessmentTypeId, Int32 pAssessmentMode, int pRelatedBasicAssessmentVersion = 0)
        {
            var _newSummary = Mapper.Map<NS_TblAssessmentSummary, AssessmentSummaryDTO>(assessmentSummeryRepository.AddAssessmentsSummaryVersion(pUSerId, pTenantId, pAssessmentTypeId, pAssessmentMode, pRelatedBasicAssessmentVersion));

            unitOfWork.Commit();

            return _newSummary;
        }




        #region Assessment Summary

        /// <summary>
        /// Loads the permanent summary for an exact user, type, version and mode and adds the
        /// type's translator identifier and icon. The repository must return a row, because
        /// AssessmentTypeId is read from it directly.
        /// </summary>
        public async Task<AssessmentSummaryDTO> GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(Guid pUserId, Int32 pAssessmentTypeId, Int32 pAssessmentVersion, Int32 pAssessmentMode)
        {
            AssessmentSummaryDTO _summaryDTO = null;
            int AssessmentTypeId = 0;
           
            // Returns at most one row, matched on all four keys.
            var _summary = await assessmentSummeryRepository.GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode);
            _summaryDTO = Mapper.Map<NS_TblAssessmentSummary, AssessmentSummaryDTO>(_summary);
            AssessmentTypeId = _summary.AssessmentTypeId;

            var _assessmensType = (await GetAssessmentTypeAsync()).Where(x => x.Id == AssessmentTypeId).FirstOrDefault();
            var _maturityLevels = await GetAssessmentMaturityLevelsAsync();

            _summaryDTO.AssessmentTypeTraslatorTI = _assessmensType.TranslatorAdministratorTI;
            _summaryDTO.IconName = _assessmensType.IconName;

            // Same rule as in GetAssessmentsSummaryByIdAsync: a non-null level id must match a
            // loaded maturity level.
            if (_summaryDTO.GlobalMaturityLevelId != null)
            {
                _summaryDTO.GlobalMaturityLevelTranslatorTI = _maturityLevels.Where(x => x.MaturityLevelId == _summaryDTO.GlobalMaturityLevelId).FirstOrDefault().TranslatorAdministratorTI;
            }
            return _summaryDTO;
        }

        #endregion

        #region "Handle Assessment Version"

        /// <summary>
        /// Returns true when the repository returns a non-null, non-empty set of advanced questions
        /// for the type, and false otherwise.
        /// </summary>
        public async Task<bool> HasAssessmentAvancedAsync(int pAssessmentTypeId)
        {
            var _AdvancedQuestions = await assessmentQuestionRepository.GetAssessmentAdvancedQuestionsAsync(pAssessmentTypeId);
            return _AdvancedQuestions != null && _AdvancedQuestions.Count() > 0 ? true : false;
        }

        /// <summary>
        /// Returns the advanced summary for the requested version, creating it when the rules
        /// allow, or null. A new version is created only when the latest basic assessment is not in
        /// progress. It is also created only when either no advanced summary exists yet or the
        /// latest one is finished and the request is exactly one version higher.
        /// </summary>
        public AssessmentSummaryDTO GetAssessmentsAdvanced(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentVersion)
        {
            // Synchronous load of all permanent summaries for the user; the result must not be
            // null, because Where is called on it.
            var _summaries = GetAssessmentsSummary(pTenantId, pUserId);

            // Looks for an exact match on type, requested version and Advanced mode.
            var _advancedSummary = _summaries.Where(x => x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentVersion == pAssessmentVersion && x.AssessmentMode == (int)AssessmentMode.Advanced).FirstOrDefault();
            if (_advancedSummary == null)
            {
                // Despite its name, this holds the last Basic summary of the type in the order the
                // repository returns, with no sort applied. At least one basic summary must exist,
                // because its fields are read below.
                var _lastsummaryAdvanced = GetAssessmentsSummary(pTenantId, pUserId).Where(x => x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentMode == (int)AssessmentMode.Basic).LastOrDefault();

                // A basic assessment that is started but not finished blocks the advanced one, so
                // the method returns null.
                if (_lastsummaryAdvanced.ResponseStartDate != null && _lastsummaryAdvanced.ResponseEndDate == null)
                    return null;

                // The highest-version advanced summary of this type, or null when the user has
                // none.
                var _lastAdvancedSumary = _summaries.Where(x => x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentMode == (int)AssessmentMode.Advanced).OrderBy(x => x.AssessmentVersion).LastOrDefault();

                // For a first advanced assessment, the related basic version depends on the latest
                // basic. If that basic is untouched (no start, no end), the previous version is
                // used; otherwise its own version is used. For example, with basic 1 finished and
                // basic 2 untouched, the related version is 1; with basic 2 finished, it is 2.
                if (_lastAdvancedSumary == null)
                {
                    if (_lastsummaryAdvanced.ResponseStartDate == null && _lastsummaryAdvanced.ResponseEndDate == null)
                        _advancedSummary = AddAssessmentsSummaryVersion(pUserId, pTenantId, pAssessmentTypeId, (int)AssessmentMode.Advanced, _lastsummaryAdvanced.AssessmentVersion - 1);
                    else
                        _advancedSummary = AddAssessmentsSummaryVersion(pUserId, pTenantId, pAssessmentTypeId, (int)AssessmentMode.Advanced, _lastsummaryAdvanced.AssessmentVersion);
                }
                else if (_lastAdvancedSumary.ResponseStartDate != null && _lastAdvancedSumary.ResponseEndDate != null)
                {
                    // A new advanced version is created only for the next number. For example, if
                    // advanced version 3 is finished, a request for 4 creates it, while a request
                    // for 5 leaves the summary null and the method returns null.
                    if (_lastAdvancedSumary.AssessmentVersion + 1 == pAssessmentVersion)
                    {
                        if (_lastsummaryAdvanced.ResponseStartDate == null && _lastsummaryAdvanced.ResponseEndDate == null)
                            _advancedSummary = AddAssessmentsSummaryVersion(pUserId, pTenantId, pAssessmentTypeId, (int)AssessmentMode.Advanced, _lastsummaryAdvanced.AssessmentVersion - 1);
                        else
                            _advancedSummary = AddAssessmentsSummaryVersion(pUserId, pTenantId, pAssessmentTypeId, (int)AssessmentMode.Advanced, _lastsummaryAdvanced.AssessmentVersion);
                    }
                }
                else
                    return null;

                // Reached when no creation rule applied.
                if (_advancedSummary == null)
                    return null;

                // Null is also returned when the created version does not equal the requested one.
                if (_advancedSummary.AssessmentVersion != pAssessmentVersion)
                    return null;
            }
            else
            {
                // for this cases:
                // 1 - user filled basic asessment, ex. 2016 and got advanced recommendations (approved or not)
                // 2 - user started another basic assessment, ex. 2017 but not finished it (no response end date)
                // 3 - user now is starting advanced assessment, ex. 2016 as well
                // 4 - BUT, since hes all ready started another asissment (2017), when loading 2016 advanced, related basic asessment have to be changed from 2016 to 2017
                if (_advancedSummary.ResponseStartDate == null && _advancedSummary.ResponseEndDate == null)
                {
                    // The latest basic summary that has both a start and an end date. At least one
                    // must exist, because its version is read directly.
                    var _relatedSummary = GetAssessmentsSummary(pTenantId, pUserId).Where(x => x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentMode == (int)AssessmentMode.Basic && x.ResponseStartDate != null && x.ResponseEndDate != null).LastOrDefault();
                    // A changed related version is written back through the synchronous update,
                    // which commits right away.
                    if (_advancedSummary.RelatedBasicAssessmentVersion != _relatedSummary.AssessmentVersion)
                    {
                        _advancedSummary.RelatedBasicAssessmentVersion = _relatedSummary.AssessmentVersion;
                        UpdateRelatedBasicAssessmentVersion(pUserId, pAssessmentTypeId, _advancedSummary.AssessmentVersion, (int)AssessmentMode.Advanced, _advancedSummary.RelatedBasicAssessmentVersion);
                    }
                }
            }
            return _advancedSummary;
        }

        /// <summary>
        /// Returns the basic summary for the requested version, or creates the next version when
        /// the latest basic one is finished. Otherwise it returns null.
        /// </summary>
        public AssessmentSummaryDTO GetAssessmentsBasic(Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentVersion)
        {
            var _summaries = GetAssessmentsSummary(pTenantId, pUserId);

            // Exact match on type, version and Basic mode.
            var _basicSummary = _summaries.Where(x => x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentVersion == pAssessmentVersion && x.AssessmentMode == (int)AssessmentMode.Basic).FirstOrDefault();
            if (_basicSummary == null)
            {
                // The highest-version basic summary of this type. At least one must exist, because
                // its dates are read directly.
                var _lastsummaryBasic = _summaries.Where(x => x.AssessmentTypeId == pAssessmentTypeId && x.AssessmentMode == (int)AssessmentMode.Basic).OrderBy(x => x.AssessmentVersion).LastOrDefault();

                // A new version is allowed only after the latest one has both a start and an end
                // date. For example, if version 2 is finished, a request for 3 creates it, while a
                // request for 4 returns null. New basic summaries always relate to basic version
                // 0.
                if (_lastsummaryBasic.ResponseStartDate != null && _lastsummaryBasic.ResponseEndDate != null)
                {
                    // +1 because won`t be able to jum any version between started and finished assessments
                    if (_lastsummaryBasic.AssessmentVersion + 1 == pAssessmentVersion)
                        _basicSummary = AddAssessmentsSummaryVersion(pUserId, pTenantId, pAssessmentTypeId, (int)AssessmentMode.Basic, 0);
                }
                else
                    return null;

                // No creation rule applied, so nothing is returned.
                if (_basicSummary == null)
                    return null;

                // Guards against the repository returning a version number other than the one
                // requested.
                if (_basicSummary.AssessmentVersion != pAssessmentVersion)
                    return null;
            }
            return _basicSummary;
        }


        private async Task UpdateRelatedBasicAssessmentVersionAsync(Guid pUSerId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, int pNewRelatedBasicAssessmentVersion)
        {
            await assessmentSummeryRepository.UpdateRelatedBasicAssessmentVersionAsync(pUSerId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode, pNewRelatedBasicAssessmentVersion);

            await unitOfWork.CommitAsync();
        }

        /// <summary>
        /// Writes the new related basic version for one summary and commits synchronously.
        /// GetAssessmentsAdvanced calls it while building its result.
        /// </summary>
        private void UpdateRelatedBasicAssessmentVersion(Guid pUSerId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, int pNewRelatedBasicAssessmentVersion)
        {
            assessmentSummeryRepository.UpdateRelatedBasicAssessmentVersion(pUSerId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode, pNewRelatedBasicAssessmentVersion);

            unitOfWork.Commit();
        }

        /// <summary>
        /// Marks the matching summary's recommendations as confirmed in the repository and commits.
        /// </summary>
        public async Task ConfirmAssessmentRecommendationsAsync(Guid pUSerId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            await assessmentSummeryRepository.ConfirmAssessmentRecommendationsAsync(pUSerId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode);
            await unitOfWork.CommitAsync();
        }

        public async Task UnconfirmAssessmentRecommendationsAsync(Guid pUSerId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            await assessmentSummeryRepository.UnconfirmAssessmentRecommendationsAsync(pUSerId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode);
            await unitOfWork.CommitAsync();
        }

        public async Task ChangeRecommendationsRouteAsync(Guid pUSerId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode)
        {
            await assessmentSummeryRepository.ChangeRecommendationsRouteAsync(pUSerId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode);
            await unitOfWork.CommitAsync();
        }
        #endregion




        #region Administrator
        /// <summary>
        /// Synchronous mirror of GetAssessmentsSummaryAsync, with the same null return on a failed
        /// check, the same inner join and the same reduced temporary projection.
        /// </summary>
        public IEnumerable<AssessmentSummaryDTO> GetAssessmentsSummary(Guid tenantId,Guid pUserId, bool IsTemp = false)
        {
            var _assessmensType = GetAssessmentType();
            var _maturityLevels = GetAssessmentMaturityLevels();
            // The synchronous temporary check does not receive tenantId (see CheckAssessments).
            if (CheckAssessments(tenantId,pUserId, _assessmensType, IsTemp))
            {
                unitOfWork.Commit();

                IEnumerable<AssessmentSummaryDTO> assessmentsSummary = null;

                if (!IsTemp)
                {
                    assessmentsSummary = Mapper.Map<IEnumerable<NS_TblAssessmentSummary>, IEnumerable<AssessmentSummaryDTO>>(assessmentSummeryRepository.GetAssessmentsSummary(pUserId));

                    assessmentsSummary = assessmentsSummary.Join(_assessmensType, data => data.AssessmentTypeId, assessmentType => assessmentType.Id, (data, assessmentType) => new AssessmentSummaryDTO
                    {
                        Id = data.Id,
                        AssessmentTypeId = data.AssessmentTypeId,
                        AssessmentVersion = data.AssessmentVersion,
                        AssessmentMode = data.AssessmentMode,
                        HasAdvancedRecommendations = data.HasAdvancedRecommendations,
                        RecommendationsRoute = data.RecommendationsRoute,
                        RelatedBasicAssessmentVersion = data.RelatedBasicAssessmentVersion,
                        AssessmentTypeTraslatorTI = assessmentType.TranslatorAdministratorTI,
                        AssessmentDescriptionTranslatorTI = assessmentType.TranslatorAdministratorDescriptionTI,
                        UserId = data.UserId,
                        CreatedDate = data.CreatedDate,
                        GlobalMaturityLevelId = data.GlobalMaturityLevelId,
                        ResponseEndDate = data.ResponseEndDate,
                        ResponseStartDate = data.ResponseStartDate,
                        IconName = assessmentType.IconName,
                        GlobalMaturityLevelTranslatorTI = GetMaturityLevelTranslatorId(data.GlobalMaturityLevelId, _maturityLevels),
                        IsIndustryInsights = assessmentType.IsIndustryInsights
                    });
                }
                else
                {
                    // Same reduced field set as the async temporary branch.
                    assessmentsSummary = Mapper.Map<IEnumerable<NS_TblAssessmentSummaryTemp>, IEnumerable<AssessmentSummaryDTO>>(assessmentSummeryTempRepository.GetAssessmentsSummary(pUserId));

                    assessmentsSummary = assessmentsSummary.Join(_assessmensType, data => data.AssessmentTypeId, assessmentType => assessmentType.Id, (data, assessmentType) => new AssessmentSummaryDTO
                    {
                        Id = data.Id,
                        AssessmentTypeId = data.AssessmentTypeId,
                        AssessmentTypeTraslatorTI = assessmentType.TranslatorAdministratorTI,
                        AssessmentDescriptionTranslatorTI = assessmentType.TranslatorAdministratorDescriptionTI,
                        UserId = data.UserId,
                        CreatedDate = data.CreatedDate,
                        GlobalMaturityLevelId = data.GlobalMaturityLevelId,
                        ResponseEndDate = data.ResponseEndDate,
                        ResponseStartDate = data.ResponseStartDate,
                        IconName = assessmentType.IconName,
                        GlobalMaturityLevelTranslatorTI = GetMaturityLevelTranslatorId(data.GlobalMaturityLevelId, _maturityLevels),
                        IsIndustryInsights = assessmentType.IsIndustryInsights
                    });
                }
                return assessmentsSummary;
            }

            return null;
        }


        public IEnumerable<NS_TblAssessmentTypeDTO> GetAssessmentType()
        {
            return Mapper.Map<IEnumerable<NS_TblAssessmentType>, IEnumerable<NS_TblAssessmentTypeDTO>>(assessmentTypeRepository.GetAssessmentType());
        }

        private IEnumerable<NS_TblMaturityLevel> GetAssessmentMaturityLevels()
        {
            return maturityLevelRepository.GetAssessmentsMaturityLevels();
        }


        /// <summary>
        /// Creates an assessment type together with its module entry and two offered-module
        /// entries, one Basic and one Advanced, and saves everything in one commit. Any exception
        /// makes it return false.
        /// </summary>
        public async Task<Boolean> AddAssessmentType(NS_TblAssessmentType _AssessmentType, Guid IdUser, String ModuleTIName, String ModuleDescriptionTI, String TIBasic, String TIAdvanced)
        {
            try
            {
                _AssessmentType.CreatedById = IdUser;
                _AssessmentType.CreatedDate = DateTime.UtcNow;
                // The repository returns the new type's id, which links the module below to this
                // type.
                var Assesmentid = await assessmentTypeRepository.AddAssessmentType(_AssessmentType, IdUser);
                // The module routes to the AssessmentBoard controller's Index action and is
                // flagged as an assessment module, not a measure-my-platform module.
                var modulo = new NS_tblModule();
                modulo.TraslatorAdministrator_NameTextIdent = ModuleTIName;
                modulo.TraslatorAdministrator_DescriptionTextIdent = ModuleDescriptionTI;
                modulo.Controller = "AssessmentBoard";
                modulo.Action = "Index";
                modulo.IsMeasureMyPlatform = false;
                modulo.IsAssessment = true;
                modulo.AssessmentTypeId = Assesmentid;
                // The entity returned by AddReturnEntity is kept so that its Id can be set as
                // ReferedModuleId on both offered modules.
                modulo = moduleRepository.AddReturnEntity(modulo);

                //Basic
                var offered = new NS_TblSOMSightOfferedModule();
                // Each offered module gets its own translator identifier: TIBasic for Basic mode
                // and TIAdvanced for Advanced mode.
                offered.TraslatorAdministrator_NameTextIdent = TIBasic;
                offered.ReferedModuleId = modulo.Id;
                offered.AssessmentModeId = AssessmentMode.Basic;
                offeredModuleRespository.Add(offered);

                //Advance
                var offered2 = new NS_TblSOMSightOfferedModule();
                offered2.TraslatorAdministrator_NameTextIdent = TIAdvanced;
                offered2.ReferedModuleId = modulo.Id;
                offered2.AssessmentModeId = AssessmentMode.Advanced;
                offeredModuleRespository.Add(offered2);
                

                // A single commit covers the module and both offered modules.
                await unitOfWork.CommitAsync();
                return true;
            }
            catch
            {
                // All exceptions are caught without details and reported as false.
                return false;
            }
          

        }

        /// <summary>
        /// Synchronous variant of CheckAssessmentsAsync with the same _message handling.
        /// </summary>
        private bool CheckAssessments(Guid tenantId,Guid pUserId, IEnumerable<NS_TblAssessmentTypeDTO> pAssessmentsType, bool IsTemp)
        {
            var thereAreAssessments = false;

            // The permanent check takes the tenant id; the temporary check takes only the user id
            // and the types.
            if (!IsTemp)
                thereAreAssessments = assessmentSummeryRepository.CheckAssessmentsSummary(tenantId,pUserId, pAssessmentsType);
            else
                thereAreAssessments = assessmentSummeryTempRepository.CheckAssessmentsSummary(pUserId, pAssessmentsType);


            if (thereAreAssessments) return true;

            if (!IsTemp)
                _message = assessmentSummeryRepository.Message;
            else
                _message = assessmentSummeryTempRepository.Message;
            return false;
        }

        public async Task<IEnumerable<NS_TblAssessmentType>> GetAssessmentTypeAsync(int pPage, int pPageSize, NS_TblAssessmentType pFilterModel)
        {
            return await assessmentTypeRepository.GetAssessmentTypeAsync(pPage, pPageSize, pFilterModel);
        }

        public async Task<int> GetAllNumberOfItemsAsync(NS_TblAssessmentType pFilterModel)
        {
            return await assessmentTypeRepository.GetAllNumberOfItemsAsync(pFilterModel);
        }

        /// <summary>
        /// Commits only when the repository reports success. The result stays false on any
        /// exception.
        /// </summary>
        public async Task<Boolean> DeleteAssementType(int id)
        {
            bool result = false;
            try
            {
                result = await assessmentTypeRepository.DeleteAssementType(id);
                if (result)
                {
                    await unitOfWork.CommitAsync();
                }
                return result;
            }
            catch (Exception)
            {
                return result = false;
            }
        }

        public async Task<NS_TblAssessmentType> GetAssessmentTypeById(int id)
        {
            return await assessmentTypeRepository.GetAssessmentTypeById(id);
        }

        /// <summary>
        /// Updates an assessment type while keeping its creator and creation date from the stored
        /// row. Any exception yields false.
        /// </summary>
        public async Task<bool> UpdateAssesstmenType(Guid UserId, NS_TblAssessmentType record, string  extension)
        {
            bool result = false;
            try {

                // The stored row must exist, because its fields are read without a null check.
                var recordDatabse = await GetAssessmentTypeById(record.Id);
                record.CreatedById = recordDatabse.CreatedById;
                record.CreatedDate = recordDatabse.CreatedDate;
                // When the request carries any image name, it is treated as an image update. The
                // stored text, status and flag fields are then restored, so only images and audit
                // fields change.
                if (record.IconName != null || record.BackgroudImage!=null || record.IconLanding!=null)
                {
                    record.Description = recordDatabse.Description;
                    record.Status = recordDatabse.Status;
                    record.IsFree = recordDatabse.IsFree;
                    record.IsIndustryInsights = recordDatabse.IsIndustryInsights;
                    record.TranslatorAdministratorTI = recordDatabse.TranslatorAdministratorTI;
                    record.TranslatorAdministratorDescriptionTI = recordDatabse.TranslatorAdministratorDescriptionTI;
                    record.TranslatorAdministratorLandingText1TI = recordDatabse.TranslatorAdministratorLandingText1TI;
                    record.TranslatorAdministratorLandingText2TI = recordDatabse.TranslatorAdministratorLandingText2TI;
                    record.TranslatorAdministratorLandingText3TI = recordDatabse.TranslatorAdministratorLandingText3TI;

                    
                }

                // A provided image name is stored as name + Id + "." + extension. For example,
                // "icon" for type 7 with the extension "png" becomes "icon7.png". A missing name
                // keeps the stored value. All three image fields share the same extension.
                record.IconName = record.IconName!=null ? record.IconName + record.Id.ToString() + "." + extension : recordDatabse.IconName;
                record.IconLanding = record.IconLanding != null ? record.IconLanding + record.Id.ToString() + "." + extension : recordDatabse.IconLanding;
                record.BackgroudImage = record.BackgroudImage != null ? record.BackgroudImage + record.Id.ToString() + "." + extension : recordDatabse.BackgroudImage;
                record.UpdatedById = UserId;
                record.UpdatedDate = DateTime.Now;
                // The result of the repository update is returned, but the commit runs whatever
                // that result is.
                result = await assessmentTypeRepository.UpdateAssesstmenType(record);
                await unitOfWork.CommitAsync();
            } catch (Exception ex)
            {
                var message = ex.InnerException?.Message;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Reads maturity levels through the assessment type repository and passes them through
        /// Mapper with the same source and destination type.
        /// </summary>
        public IEnumerable<NS_TblMaturityLevel> GetAssessmentsMaturityLevels()
        {
            return Mapper.Map<IEnumerable<NS_TblMaturityLevel>, IEnumerable<NS_TblMaturityLevel>>(assessmentTypeRepository.GetAssessmentsMaturityLevels());
        }

        #region "Assessment Question"

        public async Task<List<NS_TblAssessmentQuestion>> GetAssessmentsQuestions(int _pageNumber, int _pageSize, int pidAssessmentTypeId, NS_TblAssessmentQuestion pFilterModel)
        {
            return await assessmentQuestionRepository.GetAssessmentsQuestions(_pageNumber, _pageSize, pidAssessmentTypeId, pFilterModel);
        }

        public async Task<int> GetAllNumberOfItemsAsync(int pidAssessmentTypeId, NS_TblAssessmentQuestion pFilterModel)
        {
            // Only the filter's TranslatorAdministratorText is used; a null filter yields a null
            // text through the ?. operator.
            return await assessmentQuestionRepository.GetAllNumberOfItemsAsync(pidAssessmentTypeId, pFilterModel?.TranslatorAdministratorText);
        }
        public async Task<List<NS_TblAssessmentQuestion>> SearchAdvanceQUestion(string TextIdentifier, int AssessmentTypeId)
        {
            return await assessmentQuestionRepository.SearchAdvanceQUestion(TextIdentifier, AssessmentTypeId);
        }



        /// <summary>
        /// Creates a basic question with its options and links existing questions to it as advanced
        /// follow-ups. Both lists may be null. Any exception makes it return false.
        /// </summary>
        public async Task<bool> CreateAssessmentQuestion(Guid pUserId, NS_TblAssessmentQuestion objQuestion, List<NS_TblAssessmentQuestionOption> ListObjOptions, List<NS_TblAssessmentQuestionOption> ListObjAdvance)
        {
            bool resultado = false;
            try
            {
                var ListAdvanceQuestion = new List<NS_TblAssessmentQuestion>();
                objQuestion.CreatedById = pUserId;
                objQuestion.CreatedDate = DateTime.UtcNow;

                if (ListObjOptions != null)
                {
                    for (int i = 0; i < ListObjOptions.Count; i++)
                    {
                        ListObjOptions[i].CreatedById = pUserId;
                        ListObjOptions[i].CreatedDate = DateTime.UtcNow;
                    }

                }

                // Each advanced entry names an existing question through AssessmentQuestionId.
                // That question is loaded, and its RelatedQuestionOption is set to the entry's
                // MaturityLevelId, which ties the follow-up to one option level.
                if (ListObjAdvance != null)
                {
                    for (int i = 0; i < ListObjAdvance.Count; i++)
                    {
                        // Each id must exist, because the loaded question is used without a null
                        // check.
                        var Question = await assessmentQuestionRepository.GetAssessmentsQuestionsById(ListObjAdvance[i].AssessmentQuestionId);
                        Question.RelatedQuestionOption = ListObjAdvance[i].MaturityLevelId;
                        ListAdvanceQuestion.Add(Question);
                    }
                }


                // The options are also attached to the question's navigation collection before it
                // is handed to the repository.
                objQuestion.AssessmentQuestionOptions = ListObjOptions;
                resultado = await assessmentQuestionRepository.CreateAssessmentQuestion(objQuestion, ListObjOptions, ListAdvanceQuestion);


                await unitOfWork.CommitAsync();

            }
            catch (Exception ex)
            {
                resultado = false;
            }

            return resultado;
        }

        public async Task<NS_TblAssessmentQuestion> GetAssessmentsQuestionsById(int AssessmentQuestionId)
        {
            return await assessmentQuestionRepository.GetAssessmentsQuestionsById(AssessmentQuestionId);
        }

        /// <summary>
        /// Converts the question's option entities into view models field by field. The list is
        /// empty when the question has no options.
        /// </summary>
        public List<AssessmentOptionsVM> GetOption(int AssessmentQuestionId)
        {

            var opciones = new List<AssessmentOptionsVM>();
            var entity = assessmentQuestionRepository.GetOption(AssessmentQuestionId);

            if (entity.Any())
            {
                for(int i=0;i<entity.Count;i++)
                {
                    opciones.Add(new AssessmentOptionsVM()
                    {
                        Id = entity[i].Id,
                        AssessmentQuestionId=entity[i].AssessmentQuestionId,
                        Description=entity[i].Description,
                        MaturityLevelId=entity[i].MaturityLevelId,
                        Status=entity[i].Status,
                        TranslatorAdministratorText=entity[i].TranslatorAdministratorText
                });
                }
            }

            return opciones;


        }

        /// <summary>
        /// Updates a question's editable fields, reconciles its options by maturity level and
        /// relinks advanced follow-up questions. Any exception, including a missing question, makes
        /// it return false.
        /// </summary>
        public async Task<bool> UpdateAssessmentQuestion(Guid pUserId, NS_TblAssessmentQuestion objQuestion, List<NS_TblAssessmentQuestionOption> ListObjOptions, List<NS_TblAssessmentQuestionOption> ListObjAdvance, List<NS_TblRecommendation> ListRecomendation)
        {
            bool resultado = false;
            try
            {
                var AssessmentQuestion = await assessmentQuestionRepository.GetAssessmentsQuestionsById(objQuestion.Id);//Traemos el registro a editar


                AssessmentQuestion.TranslatorAdministratorText = objQuestion.TranslatorAdministratorText;
                AssessmentQuestion.UpdatedById = pUserId;
                AssessmentQuestion.UpdatedDate = DateTime.Now;
                AssessmentQuestion.Status = objQuestion.Status;
                AssessmentQuestion.DisplayOrder = objQuestion.DisplayOrder;
                AssessmentQuestion.QuestionImage = objQuestion.QuestionImage;


                var ListAdvanceQuestion = new List<NS_TblAssessmentQuestion>();



                // Options are matched and stamped only when a list is supplied.
                if (ListObjOptions!=null)
                {

                    // The stored options of the question are the reference for deciding which
                    // incoming options are updates.
                    var OpcionesRespuesta = assessmentQuestionRepository.GetOption(AssessmentQuestion.Id);

                    foreach (var item in OpcionesRespuesta)
                    {
                        // An incoming option with the same MaturityLevelId as a stored one takes
                        // over the stored Id. If two incoming options share a level,
                        // SingleOrDefault throws and the method returns false.
                        var encontrar_opcion = ListObjOptions.SingleOrDefault(d => d.MaturityLevelId == item.MaturityLevelId);

                        if (encontrar_opcion != null)
                        {
                            encontrar_opcion.AssessmentQuestionId = AssessmentQuestion.Id;
                            // Setting the stored Id marks the incoming option as an update of the
                            // existing row.
                            encontrar_opcion.Id = item.Id;
                            encontrar_opcion.UpdatedById = pUserId;
                            encontrar_opcion.UpdatedDate = DateTime.UtcNow;
                        }


                    }

                    // Any option still at Id 0 matched no stored option, so it gets the question
                    // id and creation stamps as a new option.
                    foreach (var item in ListObjOptions)
                    {
                        if (item.Id == 0)
                        {
                            item.AssessmentQuestionId = AssessmentQuestion.Id;
                            item.CreatedById = pUserId;
                            item.CreatedDate = DateTime.UtcNow;
                        }
                    }
                    

                }


                // Advanced follow-ups are relinked exactly as in CreateAssessmentQuestion.
                if (ListObjAdvance != null)
                {
                    for (int i = 0; i < ListObjAdvance.Count; i++)
                    {
                        var RelationedQuestions = await assessmentQuestionRepository.GetAssessmentsQuestionsById(ListObjAdvance[i].AssessmentQuestionId);
                        RelationedQuestions.RelatedQuestionOption = ListObjAdvance[i].MaturityLevelId;
                        ListAdvanceQuestion.Add(RelationedQuestions);
                    }
                }


                

                // The reconciled options, follow-ups and recommendations all go to one repository
                // call, followed by one commit.
                resultado = await assessmentQuestionRepository.UpdateAssesstmentQuestion(AssessmentQuestion, ListObjOptions, ListAdvanceQuestion, ListRecomendation);

                await unitOfWork.CommitAsync();

            }
            catch (Exception ex)
            {
                resultado = false;
            }

            return resultado;
        }

        /// <summary>
        /// The commit runs whatever the delete result is, and exceptions are not caught here.
        /// </summary>
        public async Task<bool> DeleteAssementTQuestion(int Id)
        {
            bool Resultado = await assessmentQuestionRepository.DeleteAssementTQuestion(Id);
            await unitOfWork.CommitAsync();
            return Resultado;
        }

        /// <summary>
        /// Creates an advanced question with its options and recommendations. The two lists are
        /// stamped pairwise by index.
        /// </summary>
        public async Task<bool> CreateAssessmentQuestionAdvance(Guid pUserId, NS_TblAssessmentQuestion objQuestion, List<NS_TblAssessmentQuestionOption> ListObjOptions, List<NS_TblRecommendation> ListRecomendation)
        {
            bool resultado = false;
            try
            {
                objQuestion.CreatedById = pUserId;
                objQuestion.CreatedDate = DateTime.UtcNow;

                // ListRecomendation must have at least as many items as ListObjOptions. Otherwise,
                // indexing throws and the method returns false. A null options list also ends in
                // false.
                for (int i = 0; i < ListObjOptions.Count; i++)
                {
                    ListObjOptions[i].CreatedById = pUserId;
                    ListObjOptions[i].CreatedDate = DateTime.UtcNow;
                    ListRecomendation[i].CreatedById = pUserId;
                    ListRecomendation[i].CreatedDate = DateTime.UtcNow;
                }

                objQuestion.AssessmentQuestionOptions = ListObjOptions;
                // The question's AssessmentMode is set to 1 before it is saved.
                objQuestion.AssessmentMode = 1;
                resultado = await assessmentQuestionRepository.CreateAssessmentQuestionAdvance(objQuestion, ListObjOptions, ListRecomendation);


                await unitOfWork.CommitAsync();

            }
            catch (Exception ex)
            {
                resultado = false;
            }

            return resultado;
        }

        /// <summary>
        /// Loads the options of the given question through the repository.
        /// </summary>
        public async Task<List<NS_TblAssessmentQuestionOption>> SearchAdvanceQUestionOptions(int question)
        {
            return await assessmentQuestionRepository.SearchAdvanceQUestionOptions(question);
        }

        #endregion

        #region "Assement Recommendation"

        /// <summary>
        /// Loads the question related to id at the given maturity level.
        /// </summary>
        public async Task<NS_TblAssessmentQuestion> GetAssessmentsQuestionsByRelatedQuestionId(int id, string MaturityLevel)
        {
            return await assessmentQuestionRepository.GetAssessmentsQuestionsByRelatedQuestionId(id, MaturityLevel);
        }

        /// <summary>
        /// Loads the recommendation tied to the related question and maturity level.
        /// </summary>
        public async Task<NS_TblRecommendation> GetRecommendation_RelatedQuestion(int id, string maturityLevelId)
        {
            return await recomendationRepository.GetRecommendation_RelatedQuestion(id, maturityLevelId);
        }

        #endregion

        #endregion
    }
}
