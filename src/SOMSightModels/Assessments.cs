/*
 * Defines the assessment data: types, questions with their options, maturity levels, per-user
 * answers and summaries, recommendations, and the DTOs and enums built on them. A question belongs
 * to an assessment type and holds options, and each option names a MaturityLevelId string. An
 * answer and a recommendation are both keyed by a question plus that same maturity-level string,
 * so an answer can be matched to the recommendation for that question and level. Summaries and
 * answers both default AssessmentVersion to 1. The Temp classes repeat the answer and summary
 * fields but leave out version, and for the summary also tenant, mode and the recommendation
 * flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SOMSightModels.Assessments;
using SOMSightModels.Shared;

namespace SOMSightModels
{
    /// <summary>The mode of an assessment summary (the values of Shared.AssessmentMode).</summary>
    public enum EAssessmentMode
    {
        /// <summary>
        /// The values are fixed at 1 and 2, so there is no zero member; default(EAssessmentMode) is
        /// 0 and matches neither name.
        /// </summary>
        Basic = 1,
        Advanced = 2
    }

    public class NS_TblAssessmentSummary
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public Guid UserId { get; set; }
        public int AssessmentTypeId { get; set; }
        /// <summary>
        /// A new summary starts at version 1, the same default NS_TblAnswerXAssessment uses.
        /// </summary>
        public int AssessmentVersion { get; set; } = 1;
        /// <summary>
        /// Stored as an int rather than the enum, initialised by casting
        /// Shared.AssessmentMode.Basic, so a new summary starts in basic mode.
        /// </summary>
        public int AssessmentMode { get; set; } = (int)Shared.AssessmentMode.Basic;
        /// <summary>
        /// Plain int with no initialiser, so it stays 0 until set.
        /// </summary>
        public int RelatedBasicAssessmentVersion { get; set; }
        public bool HasAdvancedRecommendations { get; set; }
        public bool RecommendationsRoute { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Typed as a string, matching the string MaturityLevelId key of NS_TblMaturityLevel rather
        /// than an int id.
        /// </summary>
        public string GlobalMaturityLevelId { get; set; }
        public string NextSteps { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Nullable, so a summary can exist without a response start or end date.
        /// </summary>
        public DateTime? ResponseStartDate { get; set; }
        public DateTime? ResponseEndDate { get; set; }
    }

    public class NS_TblAssessmentSummaryTemp
    {
        public int Id { get; set; }
        public Guid UserId { get; set; }
        public int AssessmentTypeId { get; set; }
        public string Code { get; set; }
        public string GlobalMaturityLevelId { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? ResponseStartDate { get; set; }
        public DateTime? ResponseEndDate { get; set; }
    }

    /// <summary>
    /// Each TI property holds a translator field as a string. IsFree and IsIndustryInsights are
    /// independent flags beside Status.
    /// </summary>
    public class NS_TblAssessmentType
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public bool Status { get; set; }
        public bool IsFree { get; set; }
        public bool IsIndustryInsights { get; set; }
        public string IconName { get; set; }
        public string IconLanding { get; set; }
        public string BackgroudImage { get; set; }
        public string TranslatorAdministratorTI { get; set; }
        public string TranslatorAdministratorDescriptionTI { get; set; }
        public string TranslatorAdministratorLandingText1TI { get; set; }
        public string TranslatorAdministratorLandingText2TI { get; set; }
        public string TranslatorAdministratorLandingText3TI { get; set; }
        public Guid CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Nullable for rows that were never edited, while CreatedById and CreatedDate are
        /// non-nullable.
        /// </summary>
        public Guid? UpdatedById { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    /// <summary>
    /// A reduced projection of NS_TblAssessmentType that keeps only the id, the insights flag, the
    /// icon name and two translator fields.
    /// </summary>
    public class NS_TblAssessmentTypeDTO
    {
        public int Id { get; set; }
        public bool IsIndustryInsights { get; set; }
        public string IconName { get; set; }
        public string TranslatorAdministratorTI { get; set; }
        public string TranslatorAdministratorDescriptionTI { get; set; }
    }

    public class NS_TblMaturityLevel
    {
        /// <summary>
        /// [Key] marks this string as the primary key, because the property is not named Id.
        /// Options, answers and recommendations refer to levels by this same string.
        /// </summary>
        [Key]
        public string MaturityLevelId { get; set; }
        public string TranslatorAdministratorTI { get; set; }
    }

    /// <summary>A question; AssessmentMode is 0 for a basic question and 1 for an advanced one (CreateAssessmentQuestionAdvance).</summary>
    public class NS_TblAssessmentQuestion
    {
        public int Id { get; set; }
        public int AssessmentTypeId { get; set; }
        public int AssessmentMode { get; set; }
        public string TranslatorAdministratorText { get; set; }
        public bool Status { get; set; }
        public int DisplayOrder { get; set; }
        public string QuestionImage { get; set; }
        /// <summary>
        /// Nullable link to another question; RelatedQuestionOption is stored beside it as a
        /// string.
        /// </summary>
        public int? RelatedQuestionId { get; set; }
        public string RelatedQuestionOption { get; set; }
        public Guid CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid? UpdatedById { get; set; }
        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// Navigation to the question's options, which point back through
        /// NS_TblAssessmentQuestionOption.AssessmentQuestionId.
        /// </summary>
        public ICollection<NS_TblAssessmentQuestionOption> AssessmentQuestionOptions { get; set; }
    }

    public class NS_TblAssessmentQuestionOption
    {
        public int Id { get; set; }
        public int AssessmentQuestionId { get; set; }
        /// <summary>
        /// String key into NS_TblMaturityLevel that ties this option to one maturity level.
        /// </summary>
        public string MaturityLevelId { get; set; }
        public string Description { get; set; }
        public bool Status { get; set; }
        public string TranslatorAdministratorText { get; set; }
        public Guid CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid? UpdatedById { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    /// <summary>A user's answer: AssessmentId is the question, Response the chosen option's MaturityLevelId.</summary>
    public class NS_TblAnswerXAssessment
    {
        public int Id { get; set; }
        public Guid UserId { get; set; }
        public int AssessmentId { get; set; }
        public int AssessmentTypeId { get; set; }
        /// <summary>
        /// Defaults to 1, the same as NS_TblAssessmentSummary.AssessmentVersion.
        /// </summary>
        public int AssessmentVersion { get; set; } = 1;
        public string Response { get; set; }
        public int Points { get; set; }
        public DateTime UpdatedDate { get; set; }
    }

    /// <summary>
    /// Same shape as NS_TblAnswerXAssessment but without AssessmentVersion.
    /// </summary>
    public class NS_TblAnswerXAssessmentTemp
    {
        public int Id { get; set; }
        public Guid UserId { get; set; }
        public int AssessmentId { get; set; }
        public int AssessmentTypeId { get; set; }
        public string Response { get; set; }
        public int Points { get; set; }
        public DateTime UpdatedDate { get; set; }
    }

    /// <summary>The recommendation for a question when the user chose the option of MaturityLevelId.</summary>
    public class NS_TblRecommendation
    {
        public int Id { get; set; }
        public int AssessmentQuestionId { get; set; }
        public string MaturityLevelId { get; set; }
        public string TranslatorAdministratorText { get; set; }
        public Guid CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}

namespace SOMSightModels.Assessments
{
    /// <summary>
    /// Same fields as NS_TblAssessmentQuestionOption without the audit columns;
    /// AssessmentQuestionDTO carries a list of these.
    /// </summary>
    public class AssessmentOptionsVM
    {
        public int Id { get; set; }
        public int AssessmentQuestionId { get; set; }
        public string MaturityLevelId { get; set; }
        public string Description { get; set; }
        public bool Status { get; set; }
        public string TranslatorAdministratorText { get; set; }
    }
}

namespace SOMSightModels.DTOs
{
    /// <summary>
    /// Summary fields together with the type's translator texts, icon and insights flag and the
    /// global maturity level's translator text, all in one object.
    /// </summary>
    public class AssessmentSummaryDTO
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public Guid UserId { get; set; }
        public int AssessmentTypeId { get; set; }
        public int AssessmentVersion { get; set; }
        public int AssessmentMode { get; set; }
        public int RelatedBasicAssessmentVersion { get; set; }
        public bool HasAdvancedRecommendations { get; set; }
        public bool RecommendationsRoute { get; set; }
        public string AssessmentTypeTraslatorTI { get; set; }
        public string AssessmentDescriptionTranslatorTI { get; set; }
        public string IconName { get; set; }
        public bool IsIndustryInsights { get; set; }
        public string GlobalMaturityLevelId { get; set; }
        public string GlobalMaturityLevelTranslatorTI { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? ResponseStartDate { get; set; }
        public DateTime? ResponseEndDate { get; set; }
    }

    /// <summary>
    /// A question as shown to one user: its text and image, any related question, the option the
    /// user selected (as a maturity level id), and the options to choose from.
    /// </summary>
    public class AssessmentQuestionDTO
    {
        public int Id { get; set; }
        public Guid UserId { get; set; }
        public string TranslatorAdministratorText { get; set; }
        public string QuestionImage { get; set; }
        public int? RelatedQuestionId { get; set; }
        public string RelatedQuestionOption { get; set; }
        public string SelectedMaturityLevelId { get; set; }
        public string QuestionTranslatorAdministratorTI { get; set; }
        public string ResponseTranslatorAdministratorTI { get; set; }
        public List<AssessmentOptionsVM> AssessmentQuestionOptions { get; set; }
    }

    /// <summary>
    /// Input for saving one answer: question id, user, and the chosen option as a string.
    /// </summary>
    public class AssessmentQuestionAnswerDetailsDTO
    {
        public int AssessmentId { get; set; }
        public Guid UserId { get; set; }
        public string SelectedOption { get; set; }
    }

    /// <summary>The scoring model of an assessment: its title (the maturity level's text) and the recommendations that apply.</summary>
    public class AssessmentRecommendationsDTO
    {
        public string TitleTranslationTI { get; set; }
        /// <summary>
        /// Each entry pairs a question id and maturity level id with the recommendation text field.
        /// </summary>
        public List<AssessmentRecommendationTextDTO> TextTranslationsIds { get; set; }
    }

    public class AssessmentRecommendationTextDTO
    {
        public int AssessmentQuestionId { get; set; }
        public string MaturityLevelId { get; set; }
        public string TextTranslationsTI { get; set; }
    }

    public class DownloadAssessmentWordDTO
    {
        /// <summary>
        /// The whole Word document in memory as bytes, together with the name to give the file.
        /// </summary>
        public byte[] FileByteAray { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>
    /// Uses the AssessmentTypeId and AssessmentMode enum types instead of ints, and the end date is
    /// non-nullable.
    /// </summary>
    public class AssessmentForTask
    {
        public AssessmentTypeId AssessmentTypeId { get; set; }
        public AssessmentMode AssessmentMode { get; set; }
        public int AssessmentVersion { get; set; }
        public DateTime ResponseEndDate { get; set; }
        public string AssessmentTypeTraslatorTI { get; set; }
    }
}

namespace SOMSightModels.Shared
{
    /// <summary>Ids of the assessment types that have their own Word template.</summary>
    public enum AssessmentType
    {
        /// <summary>
        /// The values 1 to 4 are set explicitly, so renumbering them changes every id stored or
        /// compared as an int.
        /// </summary>
        Cybersecurity = 1,
        Cloud = 2,
        Productivity = 3,
        Insights = 4
    }

    /// <summary>Ids of the assessment types that have their own CRM assessment statuses.</summary>
    public enum AssessmentTypeId
    {
        /// <summary>
        /// Starts at 5, so its values never collide with AssessmentType's 1 to 4.
        /// </summary>
        GIT = 5,
        Inventory = 6,
        ITOptimization = 7
    }
}
