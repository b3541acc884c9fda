/*
 * Provides campaign listing, lookup, creation, update and deletion over a campaign repository, and
 * keeps campaigns in step with a CRM. Each write ends with a unit-of-work commit. Paged listing
 * and counting share one filter expression, so a page and its total use the same rows. Date
 * filters go through SetDate, which writes the two nullable fields that BuildPredicate then reads.
 * After an update is committed, a campaign linked to a CRM record has its name pushed to the CRM.
 * The two sync methods copy unlinked campaigns to the CRM and remove CRM campaigns that no local
 * campaign references.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using SOMSightModels;
using SOMSightModels.CRM;
using SOMSightModels.Utils;
using SOMSightRepositories.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace BelleTix
{
    public class CampaignService : ICampaignService
    {
        private readonly ICampaignRepository campaignRepository;
        protected IUnitOfWork unitOfWork;
        private readonly ICRMServices crmServices;
        private IConfigUtility configUtility;
        /// <summary>
        /// Both bounds are written together by SetDate: the start of a day and a moment just before
        /// its end.
        /// </summary>
        private DateTime? Horainicio;
        private DateTime? Horafin;

        public CampaignService(ICampaignRepository pCampaignRepository, IUnitOfWork pUnitOfWork, ICRMServices pCRMServices, IConfigUtility pConfigUtility)
        {
            campaignRepository = pCampaignRepository;
            unitOfWork = pUnitOfWork;
            crmServices = pCRMServices;
            configUtility = pConfigUtility;
        }

        /// <summary>
        /// The removal is only written when the unit of work commits right after it.
        /// </summary>
        public void DeleteCampaign(int IdCampaign)
        {
            campaignRepository.DeleteCampaign(IdCampaign);
            unitOfWork.Commit();
        }

        /// <summary>
        /// This uses the same predicate as GetAllNumberOfItemsAsync, so paging and the item count
        /// agree.
        /// </summary>
        public async Task<IEnumerable<CampaignDTO>> GetAllCampaignsAsync(FilterCampaignDTO filterModel, int pPageNumber, int pPageSize)
        {
            Expression<Func<NS_TblCampaign, bool>> predicate = BuildPredicate(filterModel);
            var model = await campaignRepository.GetAllCampaignsAsync(predicate, pPageNumber, pPageSize);

            return Mapper.Map<IEnumerable<NS_TblCampaign>, IEnumerable<CampaignDTO>>(model);
        }

        /// <summary>
        /// The predicate starts as always-true, and each filter that is set adds another AND. An
        /// empty filter therefore matches every campaign.
        /// </summary>
        private Expression<Func<NS_TblCampaign, bool>> BuildPredicate(FilterCampaignDTO pModel)
        {
            Expression<Func<NS_TblCampaign, bool>> predicate = PredicateBuilder.True<NS_TblCampaign>();
            if (!string.IsNullOrEmpty(pModel.Name))
            {
                // Both sides are upper-cased, so the name match is a case-insensitive substring
                // search.
                predicate = predicate.And(x => x.Name.ToUpper().Contains(pModel.Name.ToUpper()));
            }
            // This check is for null only, so an empty string still adds a Contains clause.
            if (pModel.CreatedBy != null)
            {
                predicate = predicate.And(x => x.CreatedBy.UserName.ToUpper().Contains(pModel.CreatedBy.ToUpper()));
            }
            if (pModel.CreatedDateInit != null)
            {
                // The date is formatted without a time and parsed back, so any time of day is
                // dropped. For example, a value at 14:30 gives a start bound of 00:00 that day.
                SetDate(pModel.CreatedDateInit.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                // The start bound is copied to a local because a later SetDate call for the end
                // date overwrites Horainicio.
                DateTime? dateInit = Horainicio;
                predicate = predicate.And(x => x.CreatedDate >= dateInit);
            }
            if (pModel.CreatedDateEnd != null)
            {
                SetDate(pModel.CreatedDateEnd.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                // Horafin is the parsed day plus 23.9999 hours, about 23:59:59.64. This makes the
                // end date inclusive of nearly the whole day.
                predicate = predicate.And(x => x.CreatedDate <= Horafin);
            }
            // Unless AllTenant is set, results are limited to the selected tenant.
            if (!pModel.AllTenant)
            {
                predicate = predicate.And(x => x.TenantId.Equals(pModel.SelectedTenantId));
            }
            return predicate;
        }

        public async Task<int> ExistCampaignByGuid(Guid pCampaingGuid, Guid pTenantId)
        {
            return await campaignRepository.ExistCampaignByGuid(pCampaingGuid, pTenantId);
        }

        public async Task<CampaignDTO> GetCampaignByIdAsync(int IdCampaign)
        {
            return Mapper.Map<NS_TblCampaign, CampaignDTO>(await campaignRepository.GetCampaignByIdAsync(IdCampaign));
        }

        /// <summary>
        /// The server sets the creator, the UTC creation time, active status, a new GUID and the
        /// tenant, overriding any values the caller supplied.
        /// </summary>
        public async Task InsertCampaignAsync(CampaignDTO newCampaign, Guid UserId, Guid TenantId)
        {
            newCampaign.CreatedById = UserId;
            newCampaign.CreatedDate = DateTime.UtcNow;
            newCampaign.Status = true;
            newCampaign.CampaingGuid = Guid.NewGuid();            
            newCampaign.TenantId = TenantId;

            // A tenant keeps at most one default campaign through this path. If one already
            // exists, the new campaign is stored as non-default without an error.
            if (newCampaign.IsDefaultCampaign)
            {
                if (await campaignRepository.ExistsDefaultCampaingByTenantIdAsync(TenantId))
                {
                    newCampaign.IsDefaultCampaign = false;
                }
            }
            campaignRepository.InsertCampaign(Mapper.Map<CampaignDTO, NS_TblCampaign>(newCampaign));
            await unitOfWork.CommitAsync();
        }

        /// <summary>
        /// The stored entity is loaded and only chosen fields are copied onto it. The creation data
        /// and the tenant stay as stored.
        /// </summary>
        public async Task UpdateCampaignAsync(CampaignDTO Campaign, Guid UserId)
        {
            var campaignModel = await campaignRepository.GetCampaignByIdAsync(Campaign.Id);
            campaignModel.UpdatedById = UserId;
            campaignModel.UpdatedDate = DateTime.UtcNow;
            // The previous flag is kept so the existing-default check only runs when a campaign is
            // newly turned into the default.
            bool _wasDefault = campaignModel.IsDefaultCampaign;
            campaignModel.IsDefaultCampaign = Campaign.IsDefaultCampaign;
            campaignModel.Name = Campaign.Name;
            campaignModel.Status = Campaign.Status;
            campaignModel.DefaultPlanTypeId = Campaign.DefaultPlanTypeId;
            campaignModel.TenantId = campaignModel.TenantId;
            // A null CRM id in the input keeps the stored link instead of clearing it.
            campaignModel.CRMCampaignId = Campaign.CRMCampaignId ?? campaignModel.CRMCampaignId;

            if (campaignModel.IsDefaultCampaign && !_wasDefault)
            {
                if (await campaignRepository.ExistsDefaultCampaingByTenantIdAsync(campaignModel.TenantId))
                {
                    campaignModel.IsDefaultCampaign = false;
                }
            }
            await campaignRepository.UpdateCampaignAsync(campaignModel);
            await unitOfWork.CommitAsync();

            // The CRM call happens after the local commit, so the local change is already saved if
            // the CRM update fails.
            if (campaignModel.CRMCampaignId.HasValue)
            {
                crmServices.UpdateCRMCampaign(new CRMCampaignDTO()
                {
                    Name = Campaign.Name,
                    Id = (Guid)campaignModel.CRMCampaignId,
                    Ownerid = new Guid(configUtility.GetDefaultCrmOwnerId()),
                });
            }

        }

        /// <summary>
        /// The count is built from the same filter as the paged query.
        /// </summary>
        public async Task<int> GetAllNumberOfItemsAsync(FilterCampaignDTO pFilterModel)
        {
            Expression<Func<NS_TblCampaign, bool>> predicate = BuildPredicate(pFilterModel);
            return await campaignRepository.GetAllNumberOfItemsAsync(predicate);
        }

        /// <summary>
        /// This parses the invariant-culture "MM/dd/yyyy" string that BuildPredicate produces and
        /// sets both bounds to that day.
        /// </summary>
        private void SetDate(string Fecha)
        {
            Horainicio = Convert.ToDateTime(Fecha, CultureInfo.InvariantCulture);
            Horafin = (Convert.ToDateTime(Fecha, CultureInfo.InvariantCulture).AddHours(23.9999));
        }

        public async Task<IEnumerable<CampaignDTO>> GetAllCampaignsAsync()
        {
            return Mapper.Map<IEnumerable<NS_TblCampaign>, IEnumerable<CampaignDTO>>(await campaignRepository.GetAllCampaignsAsync());
        }

        public async Task<IEnumerable<CampaignDTO>> GetAllCampaignsByTenantIdAsync(Guid TenantId)
        {
            return Mapper.Map<IEnumerable<NS_TblCampaign>, IEnumerable<CampaignDTO>>(await campaignRepository.GetAllCampaignsByTenantIdAsync(TenantId));
        }

        public async Task<CampaignDTO> GetCampaignByGuidAsync(Guid pCampaignGuid, Guid TenantId)
        {
            return Mapper.Map<NS_TblCampaign, CampaignDTO>(await campaignRepository.GetCampaignByGuidAsync(pCampaignGuid, TenantId));
        }

        public async Task<CampaignDTO> GetCampaignByGuidCRMAsync(Guid pCRMCampaignId, Guid pTenantId)
        {
            return Mapper.Map<NS_TblCampaign, CampaignDTO>(await campaignRepository.GetCampaignByGuidCRMAsync(pCRMCampaignId, pTenantId));
        }
        // Proceso que sincroniza Campañas
        public async Task SyncronizeCampaings()
        {
            // Every campaign is loaded unfiltered, across all tenants.
            IEnumerable<CampaignDTO> campaings = Mapper.Map<IEnumerable<NS_TblCampaign>, IEnumerable<CampaignDTO>>(await campaignRepository.GetAllCampaignsAsync());

            foreach (CampaignDTO campaing in campaings)
            {
                // Only campaigns with no CRM link are sent. Linked ones are left alone.
                if (campaing.CRMCampaignId == null)
                {
                    CRMCampaignDTO CRMCampaign = new CRMCampaignDTO()
                    {
                        Name = campaing.Name,
                        Ownerid = new Guid(configUtility.GetDefaultCrmOwnerId()),
                    };
                    // The id that the CRM returns is stored on the DTO. UpdateCampaignAsync then
                    // saves it and, because the id is now set, also sends an update back to the
                    // CRM.
                    campaing.CRMCampaignId = crmServices.InsertCRMCampaign(CRMCampaign);
                    // Each campaign is saved and committed on its own. A failure part way leaves
                    // the earlier campaigns already linked.
                    await UpdateCampaignAsync(campaing, new Guid("9783343A-5E26-4005-916F-4433CD9A423A"));
                }
            }
        }

        /// <summary>
        /// Synchronize the delete operation againts the CRM
        /// </summary>
        public async Task DeleteCampaingsFromCRM()
        {
            try
            {
                IEnumerable<CRMCampaignDTO> _campaingnsCRM = await crmServices.GetAllCRMCampaignsAsync();

                IEnumerable<CampaignDTO> campaings = await GetAllCampaignsAsync();

                // A CRM campaign is deleted when no local campaign holds its id. SingleOrDefault
                // throws if two local campaigns share the same CRM id.
                foreach (var item in _campaingnsCRM)
                {
                    //Delete the campaign
                    if (campaings.SingleOrDefault(d => d.CRMCampaignId == item.Id) == null)
                    {
                        // The CRM entity name "campaign" is passed with the CRM record id.
                        crmServices.DeleteEntity("campaign", item.Id);
                    }
                }
            }
            catch (Exception)
            {

                // The exception is rethrown unchanged, so callers see the original failure.
                throw;
            }
        }
    }
}
