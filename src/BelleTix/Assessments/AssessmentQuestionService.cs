/*
 * Loads an assessment's questions and fills each one with the user's chosen answer. Questions come
 * from one repository; answers come from the temporary or the permanent repository, depending on a
 * flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using IBelleTix;
using ISOMSightRepositories;
using SOMSightModels;
using SOMSightModels.DTOs;

namespace BelleTix
{
    public class AssessmentQuestionService : IAssessmentQuestionService
    {
        private readonly IAssessmentQuestionRepository assessmentQuestionRepository;
        private readonly IAssessmentQuestionTempRepository assessmentQuestionTempRepository;

        public AssessmentQuestionService(IAssessmentQuestionRepository pAssessmentQuestionRepository, IAssessmentQuestionTempRepository pAssessmentQuestionTempRepository)
        {
            assessmentQuestionRepository = pAssessmentQuestionRepository;
            assessmentQuestionTempRepository = pAssessmentQuestionTempRepository;
        }

        /// <summary>
        /// The questions of the summary's assessment with the option the user chose (a temporary user's answers when pIsTemp);
        /// of an advanced assessment only those the user was led to and answered.
        /// </summary>
        public async Task<IEnumerable<AssessmentQuestionDTO>> GetAssessmentQuestionsAsync(AssessmentSummaryDTO pAssessmentSummary, bool pIsTemp)
        {
            // ToList keeps one set of DTO objects, so the values the loop sets stay on the objects
            // that are returned.
            var _questions = Mapper.Map<IEnumerable<NS_TblAssessmentQuestion>, IEnumerable<AssessmentQuestionDTO>>(
                await assessmentQuestionRepository.GetAssessmentQuestionsAsync(pAssessmentSummary.AssessmentTypeId, pAssessmentSummary.AssessmentMode)).ToList();

            // Temporary answers are looked up by UserId alone; permanent ones also by type,
            // version and mode. Both are projected to the same anonymous shape so the two branches
            // have one type.
            var _answers = pIsTemp
                ? (await assessmentQuestionTempRepository.GetAnswersXAssessmentAsync(pAssessmentSummary.UserId)).Select(x => new { x.AssessmentId, x.Response })
                : (await assessmentQuestionRepository.GetAnswersXAssessmentAsync(pAssessmentSummary.UserId, pAssessmentSummary.AssessmentTypeId,
                    pAssessmentSummary.AssessmentVersion, pAssessmentSummary.AssessmentMode)).Select(x => new { x.AssessmentId, x.Response });

            foreach (var _question in _questions)
            {
                _question.UserId = pAssessmentSummary.UserId;
                // When several answers share the question's Id, the last one wins; for example,
                // responses 2 then 3 give 3. No answer leaves the default value.
                _question.SelectedMaturityLevelId = _answers.Where(x => x.AssessmentId == _question.Id).Select(x => x.Response).LastOrDefault();
            }

            // Advanced mode drops questions that were not answered; every other mode returns all
            // of them.
            return pAssessmentSummary.AssessmentMode == (int)EAssessmentMode.Advanced ? _questions.Where(x => x.SelectedMaturityLevelId != null).ToList() : _questions;
        }
    }
}
