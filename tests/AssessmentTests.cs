using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.SessionState;
using BelleTix;
using BelleTix.Assessmets;
using BelleTix.Files;
using BelleTix.Users;
using BelleTix.Utils;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.EntityFrameworkCore;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Microsoft.Xrm.Tooling.Connector;
using SOMSightModels;
using SOMSightModels.CRM;
using SOMSightModels.DTOs;
using SOMSightModels.Files;
using SOMSightModels.Shared;
using SOMSightModels.Tenant;
using SOMSightModels.TenantAccount;
using SOMSightModels.Translator;
using SOMSightModels.Users;
using SOMSightModels.Utils;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using SOMSightRepositories.Utils;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace SOMSight.Tests
{
    /// <summary>
    /// The assessment services joined as the library does, for a new tenant, with the session of a web request whose language is new.
    /// Types 1-7 (1-4 have their own Word template, 5 is GIT) and maturity levels 1-5 are global and made once; a test that adds questions has a type of its own.
    /// </summary>
    public abstract class AssessmentTestBase
    {
        private static readonly Lazy<bool> global = new Lazy<bool>(() =>
        {
            using (var _context = TestDb.NewContext())
            {
                _context.AddRange(Enumerable.Range(1, 7).Select(x => new NS_TblAssessmentType { TranslatorAdministratorTI = "Type_" + x, IconName = "icon" + x }));
                _context.AddRange(Enumerable.Range(1, 5).Select(x => new NS_TblMaturityLevel { MaturityLevelId = x.ToString(), TranslatorAdministratorTI = "Level_" + x }));
                _context.SaveChanges();
            }

            // A request context makes System.Web read the settings from web.config (a copy of App.config) at the application path, as in a web
            // front; unhosted, Mono's System.Web would look for them elsewhere and ConfigurationManager would lose them for the process.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            return true;
        });

        protected readonly SOMSightContext context = TestDb.NewContext();
        protected readonly Guid tenantId = Guid.NewGuid();
        protected readonly Guid userId = Guid.NewGuid();
        protected readonly string language = Guid.NewGuid().ToString("N");
        protected readonly UserService users;
        protected readonly AssessmentQuestionService questions;
        protected readonly AssessmentFileService files;
        protected readonly AssessmenstService service;

        protected AssessmentTestBase()
        {
            _ = global.Value;
            var _unitOfWork = new UnitOfWork(context);
            users = TestDb.Users(context);
            questions = new AssessmentQuestionService(new AssessmentQuestionRepository(context), new AssessmentQuestionTempRepository(context));
            files = new AssessmentFileService(new AssessmentQuestionRepository(context), new TranslatorUtility(), new ConfigUtility(), new FileManagerLocalStorageService(new SAM360Provider(), new ConfigUtility()));
            service = new AssessmenstService(_unitOfWork, new AssessmentSummaryRepository(context), new AssessmentSummaryTempRepository(context), new AssessmentQuestionTempRepository(context),
                new AssessmentQuestionRepository(context), users, new ConfigUtility(), new TranslatorUtility(), new EmailService(new EmailRepository(context), _unitOfWork),
                new AssessmentTypeRepository(context), new MaturityLevelRepository(context), questions, files, new ModuleRepository(context), new SOMSightOfferedModuleRepository(context),
                new RecommendationRepository(context), Session());
            context.Add(new NS_TblTenant { Id = tenantId, Name = "Tenant " + tenantId });
            context.SaveChanges();
        }

        /// <summary>The session of a web request, as the web front gives it, holding the selected language.</summary>
        private ISessionState Session()
        {
            var _items = new SessionStateItemCollection();
            _items["SELECTED_LANGUAGE_ID"] = language;
            var _request = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(_request, new HttpSessionStateContainer("session", _items, new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = _request;
            try
            {
                return new BelleTix.Utils.SessionState();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>A user of the tenant, named by no e-mail (the CRM synchronisation of other tests passes it by).</summary>
        protected User AddUser(bool pAgent = false)
        {
            var _user = new User { Id = Guid.NewGuid(), UserName = Guid.NewGuid().ToString("N"), Email = Guid.NewGuid().ToString("N") + "@example.com", CompanyName = "Acme", TenantId = tenantId, HasDownloadedSAM360Agent = pAgent };
            context.Add(_user);
            context.SaveChanges();
            return _user;
        }
    }

    public class AssessmentTests : AssessmentTestBase
    {
        private const int Basic = (int)AssessmentMode.Basic;
        private NS_TblAssessmentQuestion basic;
        private NS_TblAssessmentQuestion advanced;

        private int NewType()
        {
            var _type = new NS_TblAssessmentType { TranslatorAdministratorTI = "Type_" + Guid.NewGuid().ToString("N") };
            context.Add(_type);
            context.SaveChanges();
            return _type.Id;
        }

        private static List<NS_TblAssessmentQuestionOption> Options(string pText)
        {
            return new[] { "A", "B" }.Select(x => new NS_TblAssessmentQuestionOption { MaturityLevelId = x, TranslatorAdministratorText = pText + "_" + x }).ToList();
        }

        private NS_TblAssessmentQuestion Question(int pType, int pMode, string pText, int? pRelatedId = null, string pRelatedOption = null)
        {
            var _question = new NS_TblAssessmentQuestion { AssessmentTypeId = pType, AssessmentMode = pMode, TranslatorAdministratorText = pText, Status = true, RelatedQuestionId = pRelatedId, RelatedQuestionOption = pRelatedOption, AssessmentQuestionOptions = Options(pText) };
            context.Add(_question);
            context.SaveChanges();
            return _question;
        }

        private void Finish(int pType, int pVersion, int pMode, string pLevel)
        {
            var _summary = context.AssessmentSummaries.Single(x => x.UserId == userId && x.AssessmentTypeId == pType && x.AssessmentVersion == pVersion && x.AssessmentMode == pMode);
            _summary.ResponseStartDate = _summary.ResponseEndDate = DateTime.UtcNow;
            _summary.GlobalMaturityLevelId = pLevel;
            context.SaveChanges();
        }

        /// <summary>
        /// A basic question, an advanced one that follows from its option B, a recommendation for each, and the user's answers:
        /// basic version 1 finished at level 3 with B, advanced version 1 finished at level 2 with A. Returns the advanced summary.
        /// </summary>
        private async Task<AssessmentSummaryDTO> Answered(int pType)
        {
            basic = Question(pType, 0, "Q_basic");
            advanced = Question(pType, 1, "Q_advanced", basic.Id, "B");
            context.AddRange(new NS_TblRecommendation { AssessmentQuestionId = basic.Id, MaturityLevelId = "B", TranslatorAdministratorText = "R_basic_B" },
                new NS_TblRecommendation { AssessmentQuestionId = advanced.Id, MaturityLevelId = "A", TranslatorAdministratorText = "R_advanced_A" },
                new NS_TblAnswerXAssessment { UserId = userId, AssessmentTypeId = pType, AssessmentId = basic.Id, Response = "B" },
                new NS_TblAnswerXAssessment { UserId = userId, AssessmentTypeId = pType, AssessmentId = advanced.Id, Response = "A" });
            await service.AddAssessmentsSummaryVersionAsync(userId, tenantId, pType, Basic);
            await service.AddAssessmentsSummaryVersionAsync(userId, tenantId, pType, (int)AssessmentMode.Advanced, 1);
            Finish(pType, 1, Basic, "3");
            Finish(pType, 1, (int)AssessmentMode.Advanced, "2");
            return await service.GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(userId, pType, 1, (int)AssessmentMode.Advanced);
        }

        [Fact]
        public async Task SummariesAreMadeForEveryTypeAndFoundByIdTypeVersionModeAndForATemporaryUser()
        {
            var _summaries = (await service.GetAssessmentsSummaryAsync(tenantId, userId)).ToList();
            Assert.Equal(Enumerable.Range(1, 7), _summaries.Select(x => x.AssessmentTypeId).Where(x => x <= 7));
            var _first = _summaries[0];
            Assert.Equal(new object[] { 1, Basic, "Type_1", "icon1" }, new object[] { _first.AssessmentVersion, _first.AssessmentMode, _first.AssessmentTypeTraslatorTI, _first.IconName });
            Assert.Equal(_summaries.Count, service.GetAssessmentsSummary(tenantId, userId).Count());
            Assert.Equal("Type_1", (await service.GetAssessmentsSummaryByIdAsync(_first.Id)).AssessmentTypeTraslatorTI);
            Assert.Equal(_first.Id, (await service.GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(userId, 1, 1, Basic)).Id);

            var _temp = Guid.NewGuid();
            var _tempSummary = await service.GetAssessmentsSummaryTempByUserAndAssessmentAsync(tenantId, 3, _temp);
            Assert.Equal(new object[] { 3, "Type_3", "icon3" }, new object[] { _tempSummary.AssessmentTypeId, _tempSummary.AssessmentTypeTraslatorTI, _tempSummary.IconName });
            Assert.Contains(await service.GetAssessmentsSummaryAsync(tenantId, _temp, true), x => x.Id == _tempSummary.Id && x.AssessmentTypeId == 3);
            Assert.Equal(_temp, (await service.GetAssessmentsSummaryByIdAsync(_tempSummary.Id, true)).UserId);
        }

        [Fact]
        public async Task VersionsFollowFinishedOnesAndDraftNextStepsAndUnlockChangeTheSummary()
        {
            const int Type = 2;
            Assert.Null(service.GetAssessmentsBasic(userId, tenantId, Type, 2));
            await service.MarkAssessmentSummaryAsDraftAsync(userId, Type, 1, Basic);
            Assert.Null(service.GetAssessmentsAdvanced(userId, tenantId, Type, 1));

            Finish(Type, 1, Basic, "3");
            Assert.Null(service.GetAssessmentsBasic(userId, tenantId, Type, 3));
            Assert.Equal(2, service.GetAssessmentsBasic(userId, tenantId, Type, 2).AssessmentVersion);
            var _advanced = service.GetAssessmentsAdvanced(userId, tenantId, Type, 1);
            Assert.Equal(new[] { 1, 1, (int)AssessmentMode.Advanced }, new[] { _advanced.AssessmentVersion, _advanced.RelatedBasicAssessmentVersion, _advanced.AssessmentMode });
            Assert.Equal(3, (await service.AddAssessmentsSummaryVersionAsync(userId, tenantId, Type, Basic)).AssessmentVersion);

            var _first = await service.GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(userId, Type, 1, Basic);
            await service.SaveNextStepsAsync(_first.Id, "Call us");
            await service.UnlockAssessmentAsync(Type, 1, Basic, userId);
            var _stored = context.AssessmentSummaries.AsNoTracking().Single(x => x.Id == _first.Id);
            Assert.Equal(new object[] { "Call us", true, null }, new object[] { _stored.NextSteps, _stored.ResponseStartDate.HasValue, _stored.ResponseEndDate });
        }

        [Fact]
        public async Task FreeAssessmentsBecomeTheUsersAndTheConsultantGetsAMailPerFinishedOneInTheSessionLanguage()
        {
            var _user = AddUser();
            var _temp = Guid.NewGuid();
            context.AddRange(new NS_TblAssessmentSummaryTemp { UserId = _temp, AssessmentTypeId = 1, GlobalMaturityLevelId = "4", ResponseStartDate = DateTime.UtcNow, ResponseEndDate = DateTime.UtcNow },
                new NS_TblAssessmentSummaryTemp { UserId = _temp, AssessmentTypeId = 2 },
                new NS_TblAnswerXAssessmentTemp { UserId = _temp, AssessmentId = 9, AssessmentTypeId = 1, Response = "B", Points = 2 },
                new NS_TblEmailAccountConfiguration { TenantId = tenantId, AccountType = EmailAccountConfigurationType.AppFakeSender, UserName = "sender@example.com" });
            context.SaveChanges();
            new TranslatorUtility().SaveJsonLanguageFile(language, new[] { new TranslatorLanguageDTO { TextIdentifier = "Type_1", DefaultText = "Ciberseguridad" } });

            await service.MigrateFreeAssessmentDataAsync(tenantId, _temp, _user.Id);

            Assert.Equal("4", (await service.GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(_user.Id, 1, 1, Basic)).GlobalMaturityLevelId);
            Assert.Equal(new object[] { 9, "B", 2 }, context.AnswersXAssessment.Where(x => x.UserId == _user.Id).Select(x => new object[] { x.AssessmentId, x.Response, x.Points }).Single());
            var _mail = context.EmailQueue.Single(x => x.TenantId == tenantId);
            Assert.Equal(new[] { "consultant@example.com", "manager@example.com,", "Ciberseguridad Assessment has been Finalized by Acme" }, new[] { _mail.ToEmail, _mail.CCEmail, _mail.SubjectEmail });
            Assert.StartsWith("Hi Ada Consultant, <br/> <br/> The company <b> Acme </b> has submitted the <b> Ciberseguridad </b>", _mail.BodyEmail);
        }

        [Fact]
        public async Task RecommendationsAreConfirmedUnconfirmedAndRoutedAndFoundByQuestionAndOption()
        {
            const int Type = 4;
            await service.GetAssessmentsSummaryAsync(tenantId, userId);
            await service.ConfirmAssessmentRecommendationsAsync(userId, Type, 1, Basic);
            await service.ChangeRecommendationsRouteAsync(userId, Type, 1, Basic);
            var _summary = await service.GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(userId, Type, 1, Basic);
            Assert.Equal(new[] { true, true }, new[] { _summary.HasAdvancedRecommendations, _summary.RecommendationsRoute });
            await service.UnconfirmAssessmentRecommendationsAsync(userId, Type, 1, Basic);
            await service.ChangeRecommendationsRouteAsync(userId, Type, 1, Basic);
            _summary = await service.GetAssessmentsSummaryByTypeIdAndVersionAndModeAsync(userId, Type, 1, Basic);
            Assert.Equal(new[] { false, false }, new[] { _summary.HasAdvancedRecommendations, _summary.RecommendationsRoute });

            var _question = Question(Type, 0, "Q_" + userId);
            context.AddRange(new NS_TblRecommendation { AssessmentQuestionId = _question.Id, MaturityLevelId = "A", TranslatorAdministratorText = "R_A" },
                new NS_TblRecommendation { AssessmentQuestionId = _question.Id, MaturityLevelId = "B", TranslatorAdministratorText = "R_B" });
            context.SaveChanges();
            Assert.Equal("R_B", (await service.GetRecommendation_RelatedQuestion(_question.Id, "B")).TranslatorAdministratorText);
        }

        [Fact]
        public async Task TypesAreAddedWithTheirModuleListedPagedUpdatedAndDeletedAndMaturityLevelsListed()
        {
            string _name = "Type_" + Guid.NewGuid().ToString("N");
            Assert.True(await service.AddAssessmentType(new NS_TblAssessmentType { TranslatorAdministratorTI = _name, Description = "Old " + _name }, userId, "M_" + _name, "D_" + _name, "B_" + _name, "A_" + _name));
            var _type = await service.GetAssessmentTypeByNameAsync(_name);
            int _moduleId = context.Set<NS_tblModule>().Single(x => x.AssessmentTypeId == _type.Id && x.IsAssessment).Id;
            Assert.Equal(new[] { "B_" + _name, "A_" + _name }, context.Set<NS_TblSOMSightOfferedModule>().Where(x => x.ReferedModuleId == _moduleId).OrderBy(x => x.AssessmentModeId).Select(x => x.TraslatorAdministrator_NameTextIdent));
            Assert.Equal(_type.Id, (await service.GetAssessmentTypeAsync(1, 10, new NS_TblAssessmentType { Description = "OLD " + _name })).Single().Id);
            Assert.Equal((await service.GetAssessmentTypeAsync()).Count(), await service.GetAllNumberOfItemsAsync(new NS_TblAssessmentType()));
            Assert.Equal(userId, (await service.GetAssessmentTypeById(_type.Id)).CreatedById);

            // With a new picture the texts stay as they were; without, they change and the pictures stay.
            Assert.True(await service.UpdateAssesstmenType(userId, new NS_TblAssessmentType { Id = _type.Id, Description = "New", IconName = "icon" }, "png"));
            Assert.True(await service.UpdateAssesstmenType(userId, new NS_TblAssessmentType { Id = _type.Id, TranslatorAdministratorTI = _name, Description = "Newer" }, "jpg"));
            var _updated = await service.GetAssessmentTypeById(_type.Id);
            Assert.Equal(new object[] { "Newer", "icon" + _type.Id + ".png", userId }, new object[] { _updated.Description, _updated.IconName, _updated.UpdatedById });
            Assert.Equal("icon" + _type.Id + ".png", service.GetAssessmentType().Single(x => x.Id == _type.Id).IconName);

            Assert.True(await service.DeleteAssementType(_type.Id));
            Assert.Null(await service.GetAssessmentTypeByIdAsync(_type.Id));
            Assert.False(await service.DeleteAssementType(_type.Id));
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, service.GetAssessmentsMaturityLevels().Select(x => x.MaturityLevelId));
        }

        [Fact]
        public async Task QuestionsAndOptionsAreCreatedListedSearchedUpdatedAndDeleted()
        {
            int _type = NewType();
            var _advanced = new NS_TblAssessmentQuestion { AssessmentTypeId = _type, TranslatorAdministratorText = "Adv_x", Status = true };
            var _recommendations = new List<NS_TblRecommendation> { new NS_TblRecommendation { TranslatorAdministratorText = "Rec_A" }, new NS_TblRecommendation { TranslatorAdministratorText = "Rec_B" } };
            Assert.True(await service.CreateAssessmentQuestionAdvance(userId, _advanced, Options("Adv_x"), _recommendations));
            Assert.Equal(new[] { "A:Rec_A", "B:Rec_B" }, context.Recommendations.Where(x => x.AssessmentQuestionId == _advanced.Id).OrderBy(x => x.MaturityLevelId).Select(x => x.MaturityLevelId + ":" + x.TranslatorAdministratorText));
            var _basic = new NS_TblAssessmentQuestion { AssessmentTypeId = _type, TranslatorAdministratorText = "Basic_x", Status = true };
            var _link = new NS_TblAssessmentQuestionOption { AssessmentQuestionId = _advanced.Id, MaturityLevelId = "A" };
            Assert.True(await service.CreateAssessmentQuestion(userId, _basic, Options("Basic_x"), new List<NS_TblAssessmentQuestionOption> { _link }));

            Assert.Equal(_advanced.Id, (await service.GetAssessmentsQuestionsByRelatedQuestionId(_basic.Id, "A")).Id);
            Assert.Equal(2, await service.GetAllNumberOfItemsAsync(_type, null));
            Assert.Equal(_basic.Id, (await service.GetAssessmentsQuestions(1, 10, _type, new NS_TblAssessmentQuestion { TranslatorAdministratorText = "BASIC" })).Single().Id);
            Assert.Equal(_advanced.Id, (await service.SearchAdvanceQUestion("adv", _type)).Single().Id);
            Assert.Equal(new[] { "A", "B" }, (await service.SearchAdvanceQUestionOptions(_advanced.Id)).Select(x => x.MaturityLevelId));

            var _options = new List<NS_TblAssessmentQuestionOption> { new NS_TblAssessmentQuestionOption { MaturityLevelId = "B", TranslatorAdministratorText = "Basic_B2" }, new NS_TblAssessmentQuestionOption { MaturityLevelId = "C", TranslatorAdministratorText = "Basic_C" } };
            var _recommendation = new NS_TblRecommendation { MaturityLevelId = "C", TranslatorAdministratorText = "Rec_C" };
            Assert.True(await service.UpdateAssessmentQuestion(userId, new NS_TblAssessmentQuestion { Id = _basic.Id, TranslatorAdministratorText = "Basic_y", Status = true }, _options, null, new List<NS_TblRecommendation> { _recommendation }));
            Assert.Equal("Basic_y", (await service.GetAssessmentsQuestionsById(_basic.Id)).TranslatorAdministratorText);
            Assert.Equal(new[] { "Basic_x_A", "Basic_B2", "Basic_C" }, service.GetOption(_basic.Id).Select(x => x.TranslatorAdministratorText));
            Assert.Equal("Rec_C", (await service.GetRecommendation_RelatedQuestion(_basic.Id, "C")).TranslatorAdministratorText);

            Assert.True(await service.DeleteAssementTQuestion(_basic.Id));
            Assert.Empty(service.GetOption(_basic.Id));
            Assert.False(await service.DeleteAssementTQuestion(_basic.Id));
        }

        private AssessmentQuestionAdvancedService Advanced()
        {
            return new AssessmentQuestionAdvancedService(new AssessmentQuestionRepository(context), new UnitOfWork(context), new AssessmentSummaryRepository(context),
                new EmailService(new EmailRepository(context), new UnitOfWork(context)), service, questions);
        }

        [Fact]
        public async Task AdvancedQuestionsAreThoseThatFollowFromTheOptionsChosenInTheRelatedBasicAssessment()
        {
            int _type = NewType();
            Assert.False(await service.HasAssessmentAvancedAsync(_type));
            var _summary = await Answered(_type);
            Question(_type, 1, "Q_not_chosen", basic.Id, "A");
            Assert.True(await service.HasAssessmentAvancedAsync(_type));

            var _question = (await Advanced().GetAssessmentQuestionsAdvancedAsync(_summary)).Single();
            Assert.Equal(new object[] { advanced.Id, "Q_basic", "Q_basic_B", "A", userId }, new object[] { _question.Id, _question.QuestionTranslatorAdministratorTI, _question.ResponseTranslatorAdministratorTI, _question.SelectedMaturityLevelId, _question.UserId });
        }

        /// <summary>The body text of the Word document, then its custom properties, the colours of its texts and the number of pictures in body and footer.</summary>
        private static string Read(DownloadAssessmentWordDTO pReport)
        {
            using (var _document = WordprocessingDocument.Open(new MemoryStream(pReport.FileByteAray), false))
            {
                var _main = _document.MainDocumentPart;
                return _main.Document.Body.InnerText
                    + "|" + string.Join(",", _document.CustomFilePropertiesPart.Properties.Elements<CustomDocumentProperty>().Select(x => x.Name + "=" + x.InnerText))
                    + "|" + string.Join(",", _main.Document.Body.Descendants<W.Color>().Select(x => x.Val.Value).Distinct())
                    + "|" + _main.ImageParts.Count() + "+" + _main.FooterParts.Sum(x => x.ImageParts.Count());
            }
        }

        [Fact]
        public async Task WordReportsHoldTheQuestionsChosenAnswersRecommendationsLogoAndMaturityLevelPicture()
        {
            string _basePath = AppDomain.CurrentDomain.BaseDirectory + "/";
            using (var _logo = File.OpenRead(_basePath + "App_Data/word_assessments_download_templates/level/1.png"))
            {
                await new FileManagerLocalStorageService(new SAM360Provider(), new ConfigUtility()).SaveTenantMainLogoAsync(tenantId, _basePath, new FileDTO { FileName = "logo.png", InputStream = _logo });
            }

            var _summary = await Answered(1);
            await service.GetAssessmentsSummaryAsync(tenantId, userId);
            Assert.Null(await service.DownloadAssessmentsWordAsync(userId, tenantId, 2, 1, Basic, _basePath, language));
            var _report = await service.DownloadAssessmentsWordAsync(userId, tenantId, 1, 1, Basic, _basePath, language);
            Assert.Matches(@"^Type_1V1\.0_\d+_\d+_\d{4}\.docx$", _report.FileName);
            Assert.Equal("Cybersecurity AssessmentAssessment SummaryQ_basicQ_basic_BLevel_3R_basic_BSincerely_TemplateCalbeTor Consultant TeamCalbeTor Consultant"
                + "|assessment_word=Assessment,summary_word=Summary,assessment_name=Cybersecurity Assessment,salutation_text=Sincerely_Template,consultant_name=CalbeTor Consultant Team,consultant_title=CalbeTor Consultant"
                + "|FFC000,808080|1+1", Read(_report));

            var _new = await files.DownloadAssessmentsWordNewAsync(await Advanced().GetAssessmentQuestionsAdvancedAsync(_summary), _summary, userId, tenantId, 1, 1, (int)AssessmentMode.Advanced, _basePath, language);
            Assert.Matches(@"^Type_1V1\.0_", _new.FileName);
            Assert.StartsWith("Assesment_CybersecurityAssessment Summaryassessment_recomentation_file_introduction_textassessment_recomentation_file_final_text"
                + "Q_basicQ_basic_BQ_advancedQ_advanced_AR_advanced_ASincerely_TemplateAda ConsultantCalbeTor Consultant|", Read(_new));
            Assert.EndsWith("|A6A6A6,FFC000,808080|2+1", Read(_new));
        }
    }

    /// <summary>UserMigrationService.UpdateLeads walks every user with a CRM lead: in the CRM collection.</summary>
    [Collection("CRM")]
    public class AssessmentLeadTests : AssessmentTestBase
    {
        private readonly IOrganizationService org = new CrmServiceClient("").OrganizationWebProxyClient;

        [Fact]
        public async Task LeadsTakeTheStatusOfAgentsAndFinishedAssessmentsAndATaskPerFinishedExpressOne()
        {
            var _agent = AddUser(true);
            Guid _agentLead = org.Create(new Entity("lead") { ["emailaddress1"] = _agent.Email });
            Guid _idleLead = org.Create(new Entity("lead") { ["emailaddress1"] = AddUser().Email });
            context.Add(new NS_TblAssessmentSummary { TenantId = tenantId, UserId = _agent.Id, AssessmentTypeId = (int)AssessmentTypeId.GIT, AssessmentMode = (int)AssessmentMode.Express, ResponseStartDate = DateTime.UtcNow, ResponseEndDate = DateTime.UtcNow });
            context.SaveChanges();

            await new UserMigrationService(TestDb.Crm(context), service, users, new ConfigUtility(), new TranslatorUtility()).UpdateLeads(language);

            var _lead = org.Retrieve("lead", _agentLead, new ColumnSet(true));
            Assert.Equal((int)CRMSOMSightStatusCode.Activo, ((OptionSetValue)_lead[SharedConst.CRM_SOMSIGHT_STATUS]).Value);
            Assert.Equal(new[] { (int)CRMAssessmentStatusCode.Descargado, (int)CRMAssessmentStatusCode.GITExpressRealizado }, ((OptionSetValueCollection)_lead[SharedConst.CRM_ASSESSMENT_STATUS]).Select(x => x.Value));
            var _idle = org.Retrieve("lead", _idleLead, new ColumnSet(true));
            Assert.Equal((int)CRMSOMSightStatusCode.Registrado, ((OptionSetValue)_idle[SharedConst.CRM_SOMSIGHT_STATUS]).Value);
            Assert.False(_idle.Contains(SharedConst.CRM_ASSESSMENT_STATUS));

            var _query = new QueryExpression("task") { ColumnSet = new ColumnSet(true) };
            _query.Criteria.AddCondition("regardingobjectid", ConditionOperator.Equal, _agentLead);
            Assert.Equal("Actividad Type_5  V.1.0", org.RetrieveMultiple(_query).Entities.Single()["subject"]);
        }
    }
}
