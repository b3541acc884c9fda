/*
 * AutoMapper maps assessment entities to their DTOs and view model in one direction only.
 */
using AutoMapper;
using SOMSightModels;
using SOMSightModels.Assessments;
using SOMSightModels.DTOs;

namespace BelleTix.Mapping
{
    public class AssessmentsProfile : Profile
    {
        public AssessmentsProfile()
        {
            CreateMap<NS_TblAssessmentSummary, AssessmentSummaryDTO>();
            // The temporary summary maps to the same AssessmentSummaryDTO as the permanent one.
            CreateMap<NS_TblAssessmentSummaryTemp, AssessmentSummaryDTO>();
            CreateMap<NS_TblAssessmentType, NS_TblAssessmentTypeDTO>();
            CreateMap<NS_TblAssessmentQuestion, AssessmentQuestionDTO>();
            CreateMap<NS_TblAssessmentQuestionOption, AssessmentOptionsVM>();
        }
    }
}
