/*
 * Builds the advanced-mode questions for a user's assessment by following up on the answers they
 * gave in the related basic assessment. It loads the user's saved advanced answers. It then finds
 * the basic summary of the same type whose version matches RelatedBasicAssessmentVersion and loads
 * that summary's answered questions. It keeps each advanced question tied to a basic question and
 * the option chosen there. Kept questions inherit context from their basic question, and saved
 * answers are then laid over them as selections. Private helpers turn answer details into scored
 * answer rows and wrap repository reads.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using SOMSightModels;
using SOMSightModels.DTOs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Runtime.CompilerServices;
namespace BelleTix
{
    public class AssessmentQuestionAdvancedService : IAssessmentQuestionAdvancedService
    {
        private readonly IAssessmentQuestionRepository assessmentQuestionRepository;
        private readonly IAssessmentSummaryRepository assessmentSummaryRepository;
        private readonly IAssessmentService assessmentSummaryService;
        private readonly IAssessmentQuestionService assessmentQuestionService;

        protected IUnitOfWork unitOfWork;
        IEmailService emailService;


        public AssessmentQuestionAdvancedService(IAssessmentQuestionRepository pAssessmentQuestionRepository, IUnitOfWork pUnitOfWork, IAssessmentSummaryRepository pAssessmentSummaryRepository, IEmailService pEmailService, IAssessmentService pAssessmentSummaryService
            , IAssessmentQuestionService pAssessmentQuestionService)
        {
            assessmentQuestionRepository = pAssessmentQuestionRepository;
            assessmentSummaryRepository = pAssessmentSummaryRepository;
            assessmentSummaryService = pAssessmentSummaryService;
            assessmentQuestionService = pAssessmentQuestionService;
            unitOfWork = pUnitOfWork;
            emailService = pEmailService;

        }

        /// <summary>
        /// Returns an empty list when no basic question's chosen option matches any advanced
        /// question. The saved answers are applied only after the list is built, so they overwrite
        /// selections on the returned DTOs.
        /// </summary>
        public async Task<IEnumerable<AssessmentQuestionDTO>> GetAssessmentQuestionsAdvancedAsync(AssessmentSummaryDTO pAssessmentSummary)
        {
            List<AssessmentQuestionDTO> _data = new List<AssessmentQuestionDTO>();

            // Loaded by user, type, version and mode of the requested summary, so only answers
            // given in this assessment are overlaid at the end.
            var _clientAnswers = await assessmentQuestionRepository.GetAnswersXAssessmentAsync(pAssessmentSummary.UserId,
                pAssessmentSummary.AssessmentTypeId, pAssessmentSummary.AssessmentVersion, pAssessmentSummary.AssessmentMode);

            // Picks the basic-mode summary of the same assessment type whose version equals the
            // summary's RelatedBasicAssessmentVersion; when several match, the first returned is
            // used.
            var _relatedBasicAssessmentSummary = (await assessmentSummaryService.GetAssessmentsSummaryAsync(pAssessmentSummary.TenantId, pAssessmentSummary.UserId, false))
                .Where(x => x.AssessmentTypeId == pAssessmentSummary.AssessmentTypeId 
                && x.AssessmentVersion == pAssessmentSummary.RelatedBasicAssessmentVersion
                && x.AssessmentMode == (int)EAssessmentMode.Basic).FirstOrDefault();

            // Each basic question carries SelectedMaturityLevelId, the option the user picked,
            // which drives the match below.
            var _currentBasicAssessmentQuestionXAnswer = (await assessmentQuestionService.GetAssessmentQuestionsAsync(_relatedBasicAssessmentSummary, false)).ToList();

            // Calls the private int overload, so every advanced question of this type is loaded
            // and mapped to DTOs before filtering.
            var _advancedAssessmentQuestion = Mapper.Map<IEnumerable<NS_TblAssessmentQuestion>, IEnumerable<AssessmentQuestionDTO>>(await GetAssessmentQuestionsAdvancedAsync(pAssessmentSummary.AssessmentTypeId));

            foreach (AssessmentQuestionDTO _questionXAnswer in _currentBasicAssessmentQuestionXAnswer)
            {
                // An advanced question belongs to one basic question and one option of it. For
                // example, basic question 12 answered with maturity level 3 pulls in each advanced
                // question with RelatedQuestionId 12 and RelatedQuestionOption 3.
                var _relatedAdvancedQuestionSelectedOption = _advancedAssessmentQuestion
                .Where(x => x.RelatedQuestionOption.Equals(_questionXAnswer.SelectedMaturityLevelId) && x.RelatedQuestionId.Equals(_questionXAnswer.Id));
                if (_relatedAdvancedQuestionSelectedOption != null && _relatedAdvancedQuestionSelectedOption.Count() > 0)
                {
                    foreach (var item in _relatedAdvancedQuestionSelectedOption)
                    {
                        item.UserId = pAssessmentSummary.UserId;
                        item.QuestionTranslatorAdministratorTI = _questionXAnswer.TranslatorAdministratorText;
                        // The response text comes from the basic question's option whose
                        // MaturityLevelId equals the level the user selected.
                        item.ResponseTranslatorAdministratorTI = _questionXAnswer.AssessmentQuestionOptions.Where(x => x.MaturityLevelId.Equals(_questionXAnswer.SelectedMaturityLevelId)).FirstOrDefault().TranslatorAdministratorText;
                        item.QuestionImage = _questionXAnswer.QuestionImage;
                    }

                    // Matches are appended in the order of the basic questions.
                    _data.AddRange(_relatedAdvancedQuestionSelectedOption);
                }
            }

            if (_clientAnswers != null && _clientAnswers.Count() != 0)
            {
                foreach (var _clientAnswersItem in _clientAnswers)
                {
                    try
                    {
                        // Each saved answer sets the selection on the advanced question whose Id
                        // equals the answer's AssessmentId. When no question matches,
                        // FirstOrDefault yields null, the resulting exception is caught, and that
                        // answer is ignored.
                        _data.Where(x => x.Id == _clientAnswersItem.AssessmentId).FirstOrDefault().SelectedMaturityLevelId = _clientAnswersItem.Response;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return _data;
        }

        /// <summary>
        /// Builds persisted answer rows stamped with the current UTC time, skipping entries without
        /// a SelectedOption. Because of that filter, ValidateAnswerPoints never receives null from
        /// here.
        /// </summary>
        private List<NS_TblAnswerXAssessment> GetAnswerQuestionsList(IEnumerable<AssessmentQuestionAnswerDetailsDTO> pData, int pAssessmentTypeId, int pAssessmentVersion)
        {
            List<NS_TblAnswerXAssessment> _response = new List<NS_TblAnswerXAssessment>();

            foreach (var item in pData.Where(x => x.SelectedOption != null))
            {
                _response.Add(new NS_TblAnswerXAssessment
                {
                    AssessmentId = item.AssessmentId,
                    UserId = item.UserId,
                    UpdatedDate = DateTime.UtcNow,
                    Response = item.SelectedOption,
                    Points = ValidateAnswerPoints(item.SelectedOption),
                    AssessmentTypeId = pAssessmentTypeId,
                    AssessmentVersion = pAssessmentVersion
                });
            }


            return _response;
        }

        /// <summary>
        /// Same as GetAnswerQuestionsList but builds temp rows, which carry no AssessmentVersion.
        /// </summary>
        private List<NS_TblAnswerXAssessmentTemp> GetAnswerQuestionsTempList(IEnumerable<AssessmentQuestionAnswerDetailsDTO> pData, int pAssessmentTypeId)
        {
            List<NS_TblAnswerXAssessmentTemp> _response = new List<NS_TblAnswerXAssessmentTemp>();

            foreach (var item in pData.Where(x => x.SelectedOption != null))
            {
                _response.Add(new NS_TblAnswerXAssessmentTemp
                {
                    AssessmentId = item.AssessmentId,
                    UserId = item.UserId,
                    UpdatedDate = DateTime.UtcNow,
                    Response = item.SelectedOption,
                    Points = ValidateAnswerPoints(item.SelectedOption),
                    AssessmentTypeId = pAssessmentTypeId,
                });
            }


            return _response;
        }
        /// <summary>
        /// Scores a letter answer case-insensitively: "a" or "A" gives 1, "B" 2, "C" 3, "D" 4. Any
        /// other text, such as "E", scores 0. The value must not be null, because ToUpper is called
        /// on it.
        /// </summary>
        private int ValidateAnswerPoints(string pSelectedAnswer)
        {
            var _data = 0;

            switch (pSelectedAnswer.ToUpper())
            {
                case "A":
                    _data = 1;
                    break;
                case "B":
                    _data = 2;
                    break;
                case "C":
                    _data = 3;
                    break;
                case "D":
                    _data = 4;
                    break;
                default:
                    break;
            }

            return _data;
        }

        /// <summary>
        /// Repository passthrough for all advanced questions of one assessment type; the public
        /// method maps the result to DTOs.
        /// </summary>
        private async Task<IEnumerable<NS_TblAssessmentQuestion>> GetAssessmentQuestionsAdvancedAsync(int pAssessmentTypeId)
        {
            return await assessmentQuestionRepository.GetAssessmentAdvancedQuestionsAsync(pAssessmentTypeId);
        }

        private async Task<IEnumerable<NS_TblRecommendation>> GetAssessmentRecommendationsAsync()
        {
            return await assessmentQuestionRepository.GetAssessmentRecommendationsAsync();
        }
    }
}
