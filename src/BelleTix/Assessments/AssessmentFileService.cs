/*
 * Builds a downloadable Word (.docx) report of a user's assessment answers and matching
 * recommendations, returning its bytes and a generated file name. Both public methods follow the
 * same path: fetch recommendation data from the assessment repository, pick a per-type template
 * and heading color, load it with DocX, set custom document properties, swap logo placeholders for
 * the tenant logo, then write question and answer paragraphs after a "{Question}" placeholder
 * paragraph that is removed at the end. The newer method also adds an introduction, a
 * maturity-level picture and per-question recommendations. GetModeName supplies the mode part of
 * the file name.
 */
using ISOMSightRepositories;
using IBelleTix.Files;
using SOMSightModels;
using SOMSightModels.DTOs;
using SOMSightModels.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xceed.Words.NET;

namespace BelleTix.Assessmets
{
    /// <summary>
    /// Stateless apart from its injected dependencies, so one instance can serve many report
    /// requests; every translated string goes through translatorUtility with the caller's language
    /// id.
    /// </summary>
    public class AssessmentFileService : IBelleTix.Assessments.IAssessmentFileService
    {

        /// <summary>
        /// Supplies the recommendation/scoring data and the stored answers that both download
        /// methods read before building the document.
        /// </summary>
        private readonly IAssessmentQuestionRepository assessmentQuestionRepository;
        private ITranslatorUtility translatorUtility;
        private IConfigUtility configUtility;
        private IFileManagerLocalStorageService fileManagerLocalStorageService;


        /// <summary>
        /// Stores the injected dependencies as given; nothing is validated here.
        /// </summary>
        public AssessmentFileService(IAssessmentQuestionRepository pAssessmentQuestionRepository, ITranslatorUtility pTranslatorUtility, IConfigUtility pConfigUtility, IFileManagerLocalStorageService pFileManagerLocalStorageService)
        {
            assessmentQuestionRepository = pAssessmentQuestionRepository;
            translatorUtility = pTranslatorUtility;
            configUtility = pConfigUtility;
            fileManagerLocalStorageService = pFileManagerLocalStorageService;
        }

        /// <summary>
        /// Gets the docx file as byte steam with assessment result
        /// </summary>
        /// <param name="pUserId">pUserId</param>
        /// <param name="pAssessmentTypeId">pAssessmentTypeId</param>
        /// <param name="pAssessmentVersion">pAssessmentVersion</param>
        /// <param name="pAssessmentMode">pAssessmentMode</param>
        /// <returns>DownloadAssessmentWordDTO</returns>
        public async Task<DownloadAssessmentWordDTO> DownloadAssessmentsWordAsync(IEnumerable<AssessmentQuestionDTO> _assessmentQA, AssessmentSummaryDTO _summary, Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, string pServerBasePath, string pLanguageId)
        {
            // Stays null, and null is returned, when either the question list is null or the
            // repository returns no recommendation data.
            DownloadAssessmentWordDTO _assessmentdownloadFileInfo = null;
            string _filePathTemplate;

            if (_assessmentQA != null)
            {
                // The recommendation list is fetched first and passed into the scoring call, which
                // uses type, version, mode and user to produce the object whose title and text ids
                // fill the recommendations section.
                var _recommendationsInfo = await assessmentQuestionRepository.AssessmentScoringModelAsync(pAssessmentTypeId, pAssessmentVersion, pAssessmentMode, pUserId, await assessmentQuestionRepository.GetAssessmentRecommendationsAsync());


                var answers = await assessmentQuestionRepository.GetAnswersXAssessmentAsync(pUserId, pAssessmentTypeId,pAssessmentVersion,pAssessmentMode);

                // The document is built only inside this check, so a missing scoring result means
                // no file at all rather than a file without recommendations.
                if (_recommendationsInfo != null)
                {
                    string consultantName = "CalbeTor Consultant Team";
                    string consultantTitle = "CalbeTor Consultant";
                    DateTime _date = DateTime.Now;
                    // Parts are concatenated with no separators and then every space is stripped;
                    // for example type text "Cloud Readiness", mode Completed and version 2 in
                    // month 3, day 5 gives "CloudReadinessCompletedV2.0_3_5_" followed by the year
                    // and ".docx"; month and day are not zero-padded.
                    string _fileName = String.Format("{0}{1}{2}{3}{4}{5}_{6}_{7}.docx", translatorUtility.TranslateTextByIdentifier(_summary.AssessmentTypeTraslatorTI, pLanguageId), GetModeName(pAssessmentMode), "V", pAssessmentVersion, @".0_",
                    _date.Month.ToString(), _date.Day.ToString(), _date.Year).Replace(" ", string.Empty);
                    string special_title = "";

                    string font = "Segoe UI";
                    string questionColor = "";
                    string answerColor = "#808080";

                    // Chooses the template file, the heading color for questions and the title by
                    // assessment type; the answer color stays gray for every type.
                    switch (_summary.AssessmentTypeId)
                    {
                        case (int)SOMSightModels.Shared.AssessmentType.Cybersecurity:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_cybersecurity.docx";
                            questionColor = "#FFC000";
                            special_title = "Cybersecurity Assessment";
                            break;

                        case (int)SOMSightModels.Shared.AssessmentType.Cloud:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_cloud_readiness.docx";
                            questionColor = "#F94107";
                            special_title = "Cloud Readiness Assessment";
                            break;

                        case (int)SOMSightModels.Shared.AssessmentType.Productivity:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_productivity.docx";
                            special_title = "Productivity Assessment";
                            questionColor = "#0EABF2";
                            break;

                        case (int)SOMSightModels.Shared.AssessmentType.Insights:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_industry_insights.docx";
                            questionColor = "#2595D3";
                            special_title = "Industry Insights Assessment";
                            break;

                        // Unknown types fall back to the generic template with no title, so the
                        // assessment_name property is set to an empty string.
                        default:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_generic.docx";
                            questionColor = "#FFC000";
                            break;
                    }

                    // Loaded from disk on every call, so the template file itself is never
                    // changed; all edits go to the in-memory copy that is later saved to a stream.
                    DocX _template = DocX.Load(_filePathTemplate);
                    // Splitting on "-" after the replacement yields exactly two entries,
                    // "Assessment" and "Summary", which indexes 0 and 1 below rely on.
                    string[] assessmentSummaryNames = "Assessment<>Summary".Replace("<>", "-").Split('-');
                    _template.AddCustomProperty(new CustomProperty("assessment_word", assessmentSummaryNames[0]));
                    _template.AddCustomProperty(new CustomProperty("summary_word", assessmentSummaryNames[1]));
                    _template.AddCustomProperty(new CustomProperty("assessment_name", special_title));

                    // =============== HEADER W FOOTER ===========================//
                    var imagePath = await fileManagerLocalStorageService.GetTenantMainLogoPathAsync(pTenantId, pServerBasePath);
                    // The logo is added to the document twice so that two pictures of different
                    // sizes can be created from it, the larger one for the {LOGO_PORTADA}
                    // paragraph and the smaller one for the {LOGO_PIE} footer paragraph.
                    var imagePortadaTemp = _template.AddImage(imagePath);
                    var imagePieTemp = _template.AddImage(imagePath);

                    var imagePortada = imagePortadaTemp.CreatePicture(40, 116);
                    var imagePie = imagePieTemp.CreatePicture(26, 75);

                    // Placeholders are matched only when the whole paragraph text equals the tag;
                    // the footer lookup searches only the odd-page footer.
                    var imageTagPortada = _template.Paragraphs.Where(x => x.Text.Equals("{LOGO_PORTADA}")).FirstOrDefault();
                    var imageTagPie = _template.Footers.Odd.Paragraphs.Where(x => x.Text.Equals("{LOGO_PIE}")).FirstOrDefault();

                    // Each placeholder is handled only if found: the picture is appended to that
                    // paragraph and the tag text is then blanked, leaving the logo in its place.
                    if (imageTagPortada != null)
                    {
                        imageTagPortada.AppendPicture(imagePortada);
                        imageTagPortada.ReplaceText("{LOGO_PORTADA}", "");
                    }

                    if (imageTagPie != null)
                    {
                        imageTagPie.AppendPicture(imagePie);
                        imageTagPie.ReplaceText("{LOGO_PIE}", "");
                    }

                    // end image footer

                    var refParagraph = _template.Paragraphs.Where(x => x.Text.Equals("{Question}")).FirstOrDefault();
                    Paragraph paragraph = refParagraph;

                    // Paragraphs are chained: each insert goes after the previous one and becomes
                    // the new anchor, so questions appear in list order below the placeholder,
                    // each as a colored question line followed by a gray answer line.
                    foreach (var currentQA in _assessmentQA)
                    {
                        paragraph = paragraph.InsertParagraphAfterSelf(translatorUtility.TranslateTextByIdentifier(currentQA.TranslatorAdministratorText, pLanguageId)).FontSize(16).Font(font).Color(ColorTranslator.FromHtml(questionColor));
                        // The answer text is taken from the option whose maturity level equals the
                        // level the user selected for that question, using the first such option.
                        paragraph = paragraph.InsertParagraphAfterSelf(translatorUtility.TranslateTextByIdentifier(currentQA.AssessmentQuestionOptions.Where(x => x.MaturityLevelId == currentQA.SelectedMaturityLevelId).FirstOrDefault().TranslatorAdministratorText, pLanguageId)).FontSize(16).Font(font).Color(ColorTranslator.FromHtml(answerColor));
                        paragraph.SpacingAfter(3);
                        paragraph.SpacingBefore(3);
                    }

                    // =====  RECOMENDATIONS ==================== //
                    for (int occurrences = 0; occurrences < 1; occurrences++)
                    {
                        // The loop body runs once, adding two blank paragraphs between the last
                        // answer and the recommendations title.
                        paragraph = paragraph.InsertParagraphAfterSelf("").InsertParagraphAfterSelf("");
                    }


                    // The recommendations title uses the question color, and recommendation texts
                    // below it use the gray answer color.
                    paragraph = paragraph.InsertParagraphAfterSelf(translatorUtility.TranslateTextByIdentifier(_recommendationsInfo.TitleTranslationTI, pLanguageId)).FontSize(16).Font(font).Color(ColorTranslator.FromHtml(questionColor));
                    // Blank paragraph used as the insertion anchor for the first recommendation.
                    var equipmentEmptyParagraph = paragraph.InsertParagraphAfterSelf("");

                    // Each recommendation is inserted after the current blank and then gets a new
                    // blank after it, so texts and blank lines alternate.
                    foreach (var recomendation in _recommendationsInfo.TextTranslationsIds)
                    {
                        paragraph = equipmentEmptyParagraph.InsertParagraphAfterSelf(translatorUtility.TranslateTextByIdentifier(recomendation.TextTranslationsTI, pLanguageId)).FontSize(16).Font(font).Color(ColorTranslator.FromHtml(answerColor));
                        equipmentEmptyParagraph = paragraph.InsertParagraphAfterSelf("");
                    }

                    // ===========================================================   //

                    refParagraph.Remove(false);

                    // Set after the body is written and the {Question} placeholder has been
                    // removed; the removal has to come last because every inserted paragraph was
                    // anchored after it.
                    _template.AddCustomProperty(new CustomProperty("salutation_text", translatorUtility.TranslateTextByIdentifier("Sincerely_Template", pLanguageId)));
                    _template.AddCustomProperty(new CustomProperty("consultant_name", consultantName));
                    _template.AddCustomProperty(new CustomProperty("consultant_title", consultantTitle));
                    // SaveAs writes the finished document into memory and ToArray copies out its
                    // full contents, so the byte array stays usable after the stream is disposed.
                    MemoryStream _stream = new MemoryStream();
                    _template.SaveAs(_stream);
                    var _fileByteArray = _stream.ToArray();
                    _stream.Flush();
                    _stream.Close();
                    _stream.Dispose();

                    // The returned object pairs the document bytes with the generated file name.
                    _assessmentdownloadFileInfo = new DownloadAssessmentWordDTO { FileByteAray = _fileByteArray, FileName = _fileName };
                }

            }

            return _assessmentdownloadFileInfo;
        }

        /// <summary>
        /// Gets the docx file as byte steam with assessment result
        /// </summary>
        /// <param name="pUserId">pUserId</param>
        /// <param name="pAssessmentTypeId">pAssessmentTypeId</param>
        /// <param name="pAssessmentVersion">pAssessmentVersion</param>
        /// <param name="pAssessmentMode">pAssessmentMode</param>
        /// <returns>DownloadAssessmentWordDTO</returns>
        public async Task<DownloadAssessmentWordDTO> DownloadAssessmentsWordNewAsync(IEnumerable<AssessmentQuestionDTO> _assessmentQA, AssessmentSummaryDTO _summary, Guid pUserId, Guid pTenantId, int pAssessmentTypeId, int pAssessmentVersion, int pAssessmentMode, string pServerBasePath, string pLanguageId)
        {
            // Null is returned under the same two conditions as in the first method: no question
            // list or no scoring result.
            DownloadAssessmentWordDTO _assessmentdownloadFileInfo = null;
            string _filePathTemplate;

            if (_assessmentQA != null)
            {
                // Unlike the first method, the scoring call gets only type and mode plus the
                // recommendation list, with no user or version, and is not awaited.
                var _recommendationsInfo = assessmentQuestionRepository.AssessmentScoringModelNew(pAssessmentTypeId, pAssessmentMode, await assessmentQuestionRepository.GetAssessmentRecommendationsAsync());

                var answers = await assessmentQuestionRepository.GetAnswersXAssessmentAsync(pUserId, pAssessmentTypeId, pAssessmentVersion, pAssessmentMode);

                // The translated overall maturity level is inserted into the introduction text
                // below.
                var globalmaturitylevel = translatorUtility.TranslateTextByIdentifier(_summary.GlobalMaturityLevelTranslatorTI, pLanguageId);

                if (_recommendationsInfo != null)
                {
                    // The translated introduction is used as a format string with the maturity
                    // level as its {0} argument.
                    string introductionText = string.Format(translatorUtility.TranslateTextByIdentifier("assessment_recomentation_file_introduction_text", pLanguageId), globalmaturitylevel);
                    string finalText = translatorUtility.TranslateTextByIdentifier("assessment_recomentation_file_final_text", pLanguageId);

                    // The consultant name comes from configuration here instead of a fixed string.
                    string consultantName = configUtility.GetAssignedConsultant();
                    string consultantTitle = "CalbeTor Consultant";
                    DateTime _date = DateTime.Now;
                    // Same file-name pattern as the first method: translated type, mode name, "V",
                    // version, ".0_", then month_day_year, with spaces removed.
                    string _fileName = String.Format("{0}{1}{2}{3}{4}{5}_{6}_{7}.docx", translatorUtility.TranslateTextByIdentifier(_summary.AssessmentTypeTraslatorTI, pLanguageId), GetModeName(pAssessmentMode), "V", pAssessmentVersion, @".0_",
                    _date.Month.ToString(), _date.Day.ToString(), _date.Year).Replace(" ", string.Empty);
                    string special_title = "";

                    string font = "Segoe UI";
                    string questionColor = "";
                    string answerColor = "#808080";
                    string recommendationColor = "#A6A6A6";

                    switch (_summary.AssessmentTypeId)
                    {
                        case (int)SOMSightModels.Shared.AssessmentType.Cybersecurity:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_cybersecurity.docx";
                            questionColor = "#FFC000";
                            special_title = translatorUtility.TranslateTextByIdentifier("Assesment_Cybersecurity", pLanguageId);
                            break;

                        case (int)SOMSightModels.Shared.AssessmentType.Cloud:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_cloud_readiness.docx";
                            questionColor = "#F94107";
                            special_title = translatorUtility.TranslateTextByIdentifier("Assesment_Cloud", pLanguageId);
                            break;

                        case (int)SOMSightModels.Shared.AssessmentType.Productivity:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_productivity.docx";
                            special_title = translatorUtility.TranslateTextByIdentifier("Assesment_Productivity", pLanguageId);
                            questionColor = "#0EABF2";
                            break;

                        case (int)SOMSightModels.Shared.AssessmentType.Insights:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_industry_insights.docx";
                            questionColor = "#2595D3";
                            // Of the four named types, this one keeps a fixed English title while
                            // the others translate theirs.
                            special_title = "Industry Insights Assessment";
                            break;

                        default:
                            _filePathTemplate = pServerBasePath + "/App_Data/word_assessments_download_templates/template_generic.docx";
                            questionColor = "#FFC000";
                            break;
                    }

                    DocX _template = DocX.Load(_filePathTemplate);
                    string[] assessmentSummaryNames = "Assessment<>Summary".Replace("<>", "-").Split('-');
                    _template.AddCustomProperty(new CustomProperty("assessment_word", assessmentSummaryNames[0]));
                    _template.AddCustomProperty(new CustomProperty("summary_word", assessmentSummaryNames[1]));
                    _template.AddCustomProperty(new CustomProperty("assessment_name", special_title));

                    // =============== HEADER W FOOTER ===========================//
                    var imagePath = await fileManagerLocalStorageService.GetTenantMainLogoPathAsync(pTenantId, pServerBasePath);
                    var imagePortadaTemp = _template.AddImage(imagePath);
                    var imagePieTemp = _template.AddImage(imagePath);

                    var imagePortada = imagePortadaTemp.CreatePicture(40, 116);
                    var imagePie = imagePieTemp.CreatePicture(26, 75);

                    var imageTagPortada = _template.Paragraphs.Where(x => x.Text.Equals("{LOGO_PORTADA}")).FirstOrDefault();
                    var imageTagPie = _template.Footers.Odd.Paragraphs.Where(x => x.Text.Equals("{LOGO_PIE}")).FirstOrDefault();

                    if (imageTagPortada != null)
                    {
                        imageTagPortada.AppendPicture(imagePortada);
                        imageTagPortada.ReplaceText("{LOGO_PORTADA}", "");
                    }

                    if (imageTagPie != null)
                    {
                        imageTagPie.AppendPicture(imagePie);
                        imageTagPie.ReplaceText("{LOGO_PIE}", "");
                    }

                    // end image footer

                    var refParagraph = _template.Paragraphs.Where(x => x.Text.Equals("{Question}")).FirstOrDefault();
                    Paragraph paragraph = refParagraph;

                    // The picture file is chosen by the global maturity level id, so level 3 loads
                    // ".../level/3.png", drawn at 294 by 550.
                    var pictureGlobalMaturityLevel =  _template.AddImage($"{pServerBasePath}/App_Data/word_assessments_download_templates/level/{_summary.GlobalMaturityLevelId}.png").CreatePicture(294, 550);

                    // All three inserts go immediately before the {Question} anchor, so they end
                    // up in call order: introduction, centered level picture, closing text, with
                    // both text paragraphs justified in the lighter gray.
                    paragraph.InsertParagraphBeforeSelf(introductionText).FontSize(11).Font(font).Color(ColorTranslator.FromHtml(recommendationColor)).Alignment = Alignment.both;
                    paragraph.InsertParagraphBeforeSelf(@"").AppendPicture(pictureGlobalMaturityLevel).Alignment = Alignment.center; 
                    paragraph.InsertParagraphBeforeSelf(finalText).FontSize(11).Font(font).Color(ColorTranslator.FromHtml(recommendationColor)).Alignment = Alignment.both;


                    // Each question produces four chained paragraphs (question text, response
                    // text, another question line and the selected option's answer) plus an
                    // optional recommendation.
                    foreach (var currentQA in _assessmentQA)
                    {
                        paragraph = paragraph.InsertParagraphAfterSelf(translatorUtility.TranslateTextByIdentifier(currentQA.QuestionTranslatorAdministratorTI, pLanguageId)).FontSize(16).Font(font).Color(ColorTranslator.FromHtml(questionColor));
                        paragraph.Alignment = Alignment.both;
                        paragraph = paragraph.InsertParagraphAfterSelf(translatorUtility.TranslateTextByIdentifier(currentQA.ResponseTranslatorAdministratorTI, pLanguageId)).FontSize(16).Font(font).Color(ColorTranslator.FromHtml(answerColor));
                        paragraph.Alignment = Alignment.both;
                        paragraph = paragraph.InsertParagraphAfterSelf(translatorUtility.TranslateTextByIdentifier(currentQA.TranslatorAdministratorText, pLanguageId)).FontSize(16).Font(font).Color(ColorTranslator.FromHtml(questionColor));
                        paragraph.Alignment = Alignment.both;
                        paragraph = paragraph.InsertParagraphAfterSelf(translatorUtility.TranslateTextByIdentifier(currentQA.AssessmentQuestionOptions.Where(x => x.MaturityLevelId == currentQA.SelectedMaturityLevelId).FirstOrDefault().TranslatorAdministratorText, pLanguageId)).FontSize(16).Font(font).Color(ColorTranslator.FromHtml(answerColor));
                        paragraph.SpacingAfter(3);
                        paragraph.SpacingBefore(3);
                        paragraph.Alignment = Alignment.both;
                        // The recommendation shown must match both this question's id and the
                        // user's selected maturity level; with no match nothing extra is added for
                        // the question.
                        var recommendations = _recommendationsInfo.TextTranslationsIds.Where(x => x.MaturityLevelId == currentQA.SelectedMaturityLevelId && x.AssessmentQuestionId == currentQA.Id).FirstOrDefault();
                        if (recommendations != null)
                        {
                            // A blank paragraph follows the recommendation, and because the chain
                            // returns that blank, the next question is inserted after it and the
                            // alignment below applies to the blank.
                            paragraph = paragraph.InsertParagraphAfterSelf(translatorUtility.TranslateTextByIdentifier(recommendations.TextTranslationsTI, pLanguageId)).FontSize(11).Font(font).Color(ColorTranslator.FromHtml(recommendationColor)).InsertParagraphAfterSelf("");

                            paragraph.Alignment = Alignment.both;
                        }
                    }

                    // ===========================================================   //

                    refParagraph.Remove(false);

                    // As in the first method, signature properties are set after the placeholder
                    // has been removed.
                    _template.AddCustomProperty(new CustomProperty("salutation_text", translatorUtility.TranslateTextByIdentifier("Sincerely_Template", pLanguageId)));
                    _template.AddCustomProperty(new CustomProperty("consultant_name", consultantName));
                    _template.AddCustomProperty(new CustomProperty("consultant_title", consultantTitle));
                    // The finished document is serialized to memory and copied out as a byte array
                    // before the stream is released.
                    MemoryStream _stream = new MemoryStream();
                    _template.SaveAs(_stream);
                    var _fileByteArray = _stream.ToArray();
                    _stream.Flush();
                    _stream.Close();
                    _stream.Dispose();

                    // Carries the generated bytes and file name back to the caller.
                    _assessmentdownloadFileInfo = new DownloadAssessmentWordDTO { FileByteAray = _fileByteArray, FileName = _fileName };
                }

            }

            return _assessmentdownloadFileInfo;
        }

        /// <summary>
        /// Turns the numeric mode into the name used in the download file name.
        /// </summary>
        private string GetModeName(int pAssessmentMode)
        {
            string _result = "";
            // Only the Completed and Preliminary modes have names; any other value returns an
            // empty string, so the file name then has no mode part.
            switch (pAssessmentMode)
            {
                case (int)SOMSightModels.Shared.AssessmentMode.Completed:
                    _result = SOMSightModels.Shared.AssessmentMode.Completed.ToString();
                    break;
                case (int)SOMSightModels.Shared.AssessmentMode.Preliminary:
                    _result = SOMSightModels.Shared.AssessmentMode.Preliminary.ToString();
                    break;
            }
            // The enum member's name is returned as is, for example "Preliminary".
            return _result;
        }

    }
}
