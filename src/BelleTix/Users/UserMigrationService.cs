/*
 * Brings CRM lead records in line with each registered user's agent downloads and finished
 * assessments. UpdateLeads loads all users, looks up the lead whose email matches each user, and
 * for matched leads sets a SOMSight status, then assessment statuses, and for express assessments
 * inserts a CRM task with translated text. The injected services are kept in readonly fields and
 * used by that single method, which keeps no other state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IBelleTix;
using IBelleTix.Users;
using SOMSightModels.CRM;
using SOMSightModels.DTOs;
using SOMSightModels.Shared;
using SOMSightModels.Utils;

namespace BelleTix.Users
{
    public class UserMigrationService : IUserMigrationService
    {
        private readonly ICRMServices CRMService;
        private readonly IAssessmentService _assessmentService;
        private readonly IUserService _userService;
        private readonly IConfigUtility _configUtility;
        private readonly ITranslatorUtility _translatorUtility;

        public UserMigrationService(
            ICRMServices pCRMService,
            IAssessmentService pAssessmentService,
            IUserService pUserService,
            IConfigUtility pConfigUtility,
            ITranslatorUtility pTranslatorUtility)
        {
            CRMService = pCRMService;
            _assessmentService = pAssessmentService;
            _userService = pUserService;
            _configUtility = pConfigUtility;
            _translatorUtility = pTranslatorUtility;
        }

        /// <summary>
        /// Users are handled one at a time, in the order the user service returns them. pLanguage
        /// is used only to translate the assessment type name in the task subject and description.
        /// </summary>
        public async Task UpdateLeads(string pLanguage)
        {
            IEnumerable<SOMSightModels.Users.UserDTO> _users = await _userService.GetAllUsersAsync();

            foreach (SOMSightModels.Users.UserDTO _user in _users)
            {
                // Guid.Empty means no lead has this email, and that user is skipped entirely.
                Guid _leadId = await CRMService.ValidEntityForEmail("lead", "emailaddress1", _user.Email);
                if (_leadId != Guid.Empty)
                {
                    IEnumerable<AssessmentSummaryDTO> _assessments = await _assessmentService.GetAssessmentsSummaryAsync(_user.TenantId, _user.Id, false);
                    // Downloading either agent counts as a download.
                    bool _userAgentDownloaded = _user.HasDownloadedSAM360Agent || _user.HasDownloadedSAMLiveAgent;
                    List<AssessmentForTask> _assessmentsAvailables = new List<AssessmentForTask>();
                    // Only assessments with both a response start and end date are kept. For
                    // example, three summaries where one has no end date give a list of two. A
                    // null or empty summary list leaves the list empty.
                    if (_assessments != null && _assessments.Count() > 0)
                        _assessmentsAvailables = _assessments.Where(x => x.ResponseStartDate != null && x.ResponseEndDate != null).Select(y => new AssessmentForTask
                        {
                            AssessmentTypeId = (AssessmentTypeId)y.AssessmentTypeId,
                            AssessmentMode = (AssessmentMode)y.AssessmentMode,
                            AssessmentVersion = y.AssessmentVersion,
                            ResponseEndDate = y.ResponseEndDate.Value,
                            AssessmentTypeTraslatorTI = y.AssessmentTypeTraslatorTI
                        }).ToList();


                    // The lead becomes Activo if an agent was downloaded or at least one finished
                    // assessment exists, and Registrado otherwise.
                    if (_userAgentDownloaded || ((_assessmentsAvailables != null) && (_assessmentsAvailables.Count > 0)))
                        CRMService.UpdateSOMSightStatus(_leadId, CRMSOMSightStatusCode.Activo); //Activo
                    else
                        CRMService.UpdateSOMSightStatus(_leadId, CRMSOMSightStatusCode.Registrado); //Registrado

                    // This is issued before the assessment loop, so every per-assessment status
                    // update for the same lead comes after it.
                    if (_userAgentDownloaded)
                        CRMService.UpdateAssessmentStatus(_leadId, CRMAssessmentStatusCode.Descargado); //Descargado

                    if ((_assessmentsAvailables != null) && (_assessmentsAvailables.Count > 0))
                    {
                        // Each finished assessment sends its own status update in list order, so a
                        // lead with several assessments receives several updates.
                        foreach (AssessmentForTask _assessment in _assessmentsAvailables)
                        {
                            if (_assessment.AssessmentMode == AssessmentMode.InDepth)
                            {
                                // Assessment types other than GIT, Inventory and ITOptimization
                                // get no status update in either mode.
                                if (_assessment.AssessmentTypeId == AssessmentTypeId.GIT)
                                    CRMService.UpdateAssessmentStatus(_leadId, CRMAssessmentStatusCode.GITCompletaRealizado); //GIT Completa Realizado
                                else if (_assessment.AssessmentTypeId == AssessmentTypeId.Inventory)
                                    CRMService.UpdateAssessmentStatus(_leadId, CRMAssessmentStatusCode.InventarioRealizado); //Inventario Realizado
                                else if (_assessment.AssessmentTypeId == AssessmentTypeId.ITOptimization)
                                    CRMService.UpdateAssessmentStatus(_leadId, CRMAssessmentStatusCode.OptimizataionRealizado); //Optimizataion Realizado
                            }
                            else if (_assessment.AssessmentMode == AssessmentMode.Express)
                            {
                                if (_assessment.AssessmentTypeId == AssessmentTypeId.GIT)
                                    CRMService.UpdateAssessmentStatus(_leadId, CRMAssessmentStatusCode.GITExpressRealizado); //GIT Express Realizado
                                else if (_assessment.AssessmentTypeId == AssessmentTypeId.Inventory)
                                    CRMService.UpdateAssessmentStatus(_leadId, CRMAssessmentStatusCode.InventarioExpressRealizado); //Inventario Express Realizado
                                else if (_assessment.AssessmentTypeId == AssessmentTypeId.ITOptimization)
                                    CRMService.UpdateAssessmentStatus(_leadId, CRMAssessmentStatusCode.OptimizacionExpressRealizado); //Optimizacion Express Realizado

                                // A task is inserted only for express assessments, including those
                                // whose type matched none of the branches above. For version 3 the
                                // subject reads "Actividad <name>  V.3.0", with two spaces because
                                // the second argument begins with a space. The description stamps
                                // the server's local time at insertion, not the assessment's
                                // ResponseEndDate. A configured owner id that is not a valid Guid
                                // makes the Guid constructor throw, which stops processing of the
                                // remaining users.
                                await CRMService.InsertCRMActivityAsync(new CRMTask()
                                {
                                    Subject = string.Format(@"Actividad {0} {1}", _translatorUtility.TranslateTextByIdentifier(_assessment.AssessmentTypeTraslatorTI, pLanguage), " V." + _assessment.AssessmentVersion.ToString() + ".0"),
                                    Description = string.Format(@"Ha finalizado el {0} {1}", _translatorUtility.TranslateTextByIdentifier(_assessment.AssessmentTypeTraslatorTI, pLanguage), DateTime.Now.ToString("MM/dd/yyyy hh:mm tt")),
                                    OwnerId = new Guid(_configUtility.GetDefaultCrmOwnerId()),
                                    LeadId = _leadId
                                });
                            }
                        }
                    }
                }
            }
        }
    }
}
