/*
 * Creates, lists, updates and looks up tenants, and builds a tenant's visual skin from its stored
 * colors and its logo and favicon URLs. Entity results are mapped to TenantDTO with AutoMapper.
 * Writes go through the repository and are followed by CommitAsync on the unit of work. The paged
 * list and its count share one predicate builder, so a page and its total use the same filter.
 * Lookup and skin methods come in sync and async pairs that do the same steps, so they should be
 * changed together.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using IBelleTix.Files;
using SOMSightModels;
using SOMSightModels.Tenant;
using SOMSightRepositories.Utils;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace BelleTix
{
    public class TenantService : ITenantService
    {
        #region Injects and Construct
        private readonly ITenantRepository tenantRepository;
        protected IUnitOfWork unitOfWork;
        private readonly IFileManagerLocalStorageService fileManagerLocalStorageService;

        public TenantService(ITenantRepository pTenantRepository,
            IUnitOfWork pUnitOfWork,
            IFileManagerLocalStorageService pFileManagerLocalStorageService)
        {
            tenantRepository = pTenantRepository;
            unitOfWork = pUnitOfWork;
            fileManagerLocalStorageService = pFileManagerLocalStorageService;
        }
        #endregion

        public async Task CreateAsync(TenantDTO pData, Guid pCreatedById)
        {
            NS_TblTenant _newTenant = Mapper.Map<TenantDTO, NS_TblTenant>(pData);
            // A fresh Id is always assigned here, overwriting any Id that came in on the DTO, and
            // the creation time is stored in UTC.
            _newTenant.Id = Guid.NewGuid();
            _newTenant.CreatedById = pCreatedById;
            _newTenant.CreatedDate = DateTime.UtcNow;
            await tenantRepository.CreateAsync(_newTenant);
            await unitOfWork.CommitAsync();
        }

        public async Task<IEnumerable<TenantDTO>> GetAllAsync()
        {
            return Mapper.Map<IEnumerable<NS_TblTenant>, IEnumerable<TenantDTO>>(await tenantRepository.GetAllAsync());
        }

        /// <summary>
        /// The subdomain string is passed to the repository exactly as given, so the matching rule
        /// lives there.
        /// </summary>
        public async Task<TenantDTO> GetTenantBySubdomainAsync(string pSubsomain)
        {
            return Mapper.Map<NS_TblTenant, TenantDTO>(await tenantRepository.GetTenantBySubdomainAsync(pSubsomain));
        }

        public TenantDTO GetTenantBySubdomain(string pSubsomain)
        {
            return Mapper.Map<NS_TblTenant, TenantDTO>(tenantRepository.GetTenantBySubdomain(pSubsomain));
        }

        public async Task<TenantDTO> GetTenantByIdAsync(Guid pTenantId)
        {
            return Mapper.Map<NS_TblTenant, TenantDTO>(await tenantRepository.GetTenantByIdAsync(pTenantId));
        }

        public TenantDTO GetTenantById(Guid pTenantId)
        {
            return Mapper.Map<NS_TblTenant, TenantDTO>(tenantRepository.GetTenantById(pTenantId));
        }


        public async Task UpdateTenant(TenantDTO pModel, Guid pUpdatedById)
        {
            // The DTO itself goes to the repository along with the editor's id, and the commit
            // follows so that the change is saved.
            await tenantRepository.UpdateTenantAsync(pModel, pUpdatedById);
            await unitOfWork.CommitAsync();
        }

        /// <summary>
        /// Page number and size are passed on unchanged, and BuildPredicate turns the filter DTO
        /// into the where clause.
        /// </summary>
        public async Task<IEnumerable<TenantDTO>> GetAllAsync(FilterTenantDTO pFilterModel, int pPageNumber, int pPageSize)
        {
            Expression<Func<NS_TblTenant, bool>> _filter = BuildPredicate(pFilterModel);
            return Mapper.Map<IEnumerable<NS_TblTenant>, IEnumerable<TenantDTO>>(await tenantRepository.GetAllAsync(_filter, pPageNumber, pPageSize));
        }
        public async Task<int> GetAllNumberOfItemsAsync(FilterTenantDTO pFilterModel)
        {
            Expression<Func<NS_TblTenant, bool>> _filter = BuildPredicate(pFilterModel);
            return await tenantRepository.GetAllNumberOfItemsAsync(_filter);
        }

        /// <summary>
        /// Starts from an always-true predicate and ANDs in one clause for each non-empty text
        /// field, so a filter with no text and AllTenant set matches every tenant. Text clauses
        /// upper-case both sides before Contains, which makes them case-insensitive: a Name filter
        /// of "nor" becomes "NOR" and matches a tenant named "North Hall". pModel must not be null,
        /// since its fields are read directly.
        /// </summary>
        private Expression<Func<NS_TblTenant, bool>> BuildPredicate(FilterTenantDTO pModel)
        {
            var filter = PredicateBuilder.True<NS_TblTenant>();
            if (!String.IsNullOrEmpty(pModel.Name))
            {
                filter = filter.And(x =>
                     x.Name.ToUpper().Contains(pModel.Name.ToUpper()));
            }
            if (!String.IsNullOrEmpty(pModel.TenantSubdomain))
            {
                filter = filter.And(x =>
                     x.TenantSubdomain.ToUpper().Contains(pModel.TenantSubdomain.ToUpper()));
            }
            if (!String.IsNullOrEmpty(pModel.TenantContactName))
            {
                filter = filter.And(x =>
                     x.TenantContactName.ToUpper().Contains(pModel.TenantContactName.ToUpper()));
            }
            if (!String.IsNullOrEmpty(pModel.TenantContactEmail1))
            {
                filter = filter.And(x =>
                      x.TenantContactEmail1.ToUpper().Contains(pModel.TenantContactEmail1.ToUpper()));
            }

            //Si se esta buscando por Tenant voy a filtrar el tenant
            if (!pModel.AllTenant)
                filter = filter.And(x => x.Id == pModel.SelectedTenantId);
            return filter;
        }

        /// <summary>
        /// Reads the tenant once and copies its ten color fields into the skin under new names, for
        /// example PrimaryColor becomes TenantStylePrimaryBackgroundColor. The three image URLs
        /// come from the local file storage service, keyed by tenant id, server path and subdomain.
        /// </summary>
        public async Task<TenantSkinDTO> GetTenantSkinAsync(Guid pTenantId, string pServerPath)
        {
            TenantSkinDTO _result = new TenantSkinDTO();

            TenantDTO _currentTenant = await GetTenantByIdAsync(pTenantId);
            // TenantSubdomain may hold several values separated by '|', and only the first is used
            // for file lookups. For example, "alpha|beta" gives "alpha", while a value with no '|'
            // is used whole.
            string tenantSubdomain = _currentTenant.TenantSubdomain.Split('|')[0];

            _result.TenantMainLogoUrl = await fileManagerLocalStorageService.GetTenantMainLogoUrlAsync(pTenantId, pServerPath, tenantSubdomain);
            _result.TenantSecondaryLogoUrl = await fileManagerLocalStorageService.GetTenantSecondaryLogoUrlAsync(pTenantId, pServerPath, tenantSubdomain);
            _result.TenantFaviconUrl = await fileManagerLocalStorageService.GetTenantFaviconUrlAsync(pTenantId, pServerPath, tenantSubdomain);
            _result.TenantStylePrimaryBackgroundColor = _currentTenant.PrimaryColor;
            _result.TenantStyleSecondaryBackgroundColor = _currentTenant.SecondaryColor;
            _result.TenantStyleTertiaryBackgroundColor = _currentTenant.TertiaryColor;
            _result.TenantStylePrimaryFontColor = _currentTenant.PrimaryFontColor;
            _result.TenantStyleSecondaryFontColor = _currentTenant.SecondaryFontColor;
            _result.TenantStyleTertiaryFontColor = _currentTenant.TertiaryFontColor;
            _result.TenantStylePrimaryIconColor = _currentTenant.PrimaryIconColor;
            _result.TenantStyleSecondaryIconColor = _currentTenant.SecondaryIconColor;
            _result.TenantStyleTertiaryIconColor = _currentTenant.TertiaryIconColor;
            _result.TenantStyleLoginIconColor = _currentTenant.LoginIconColor;
            return _result;
        }

        /// <summary>
        /// Blocking twin of GetTenantSkinAsync. It uses the synchronous tenant lookup and
        /// file-storage calls but fills the same fields in the same way.
        /// </summary>
        public TenantSkinDTO GetTenantSkin(Guid pTenantId, string pServerPath)
        {
            TenantSkinDTO _result = new TenantSkinDTO();

            TenantDTO _currentTenant = GetTenantById(pTenantId);
            string tenantSubdomain = _currentTenant.TenantSubdomain.Split('|')[0];

            _result.TenantMainLogoUrl = fileManagerLocalStorageService.GetTenantMainLogoUrl(pTenantId, pServerPath, tenantSubdomain);
            _result.TenantSecondaryLogoUrl = fileManagerLocalStorageService.GetTenantSecondaryLogoUrl(pTenantId, pServerPath, tenantSubdomain);
            _result.TenantFaviconUrl = fileManagerLocalStorageService.GetTenantFaviconUrl(pTenantId, pServerPath, tenantSubdomain);
            _result.TenantStylePrimaryBackgroundColor = _currentTenant.PrimaryColor;
            _result.TenantStyleSecondaryBackgroundColor = _currentTenant.SecondaryColor;
            _result.TenantStyleTertiaryBackgroundColor = _currentTenant.TertiaryColor;
            _result.TenantStylePrimaryFontColor = _currentTenant.PrimaryFontColor;
            _result.TenantStyleSecondaryFontColor = _currentTenant.SecondaryFontColor;
            _result.TenantStyleTertiaryFontColor = _currentTenant.TertiaryFontColor;
            _result.TenantStylePrimaryIconColor = _currentTenant.PrimaryIconColor;
            _result.TenantStyleSecondaryIconColor = _currentTenant.SecondaryIconColor;
            _result.TenantStyleTertiaryIconColor = _currentTenant.TertiaryIconColor;
            _result.TenantStyleLoginIconColor = _currentTenant.LoginIconColor;
            return _result;
        }
    }
}
