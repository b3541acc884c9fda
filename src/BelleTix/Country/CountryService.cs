/*
 * Offers country lookups, paged listing and counting, region updates, and a sync that brings the
 * local country table in line with the CRM. Paging and counting build their filter with the same
 * BuildPredicate. The sync matches countries by country code. It inserts countries that exist only
 * in the CRM, renames local entries whose names differ, and deletes local entries that have no
 * code or are missing from the CRM. All sync changes are saved by one commit at the end.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using SOMSightModels;
using SOMSightModels.Country;
using SOMSightModels.CRM;
using SOMSightRepositories.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace BelleTix
{
    public class CountryService : ICountryService
    {
        private readonly ICountryRepository countryRepository;
        private readonly ICRMServices crmService;
        private readonly IUnitOfWork unitOfWork;

        public CountryService(ICountryRepository pCountryRepository, ICRMServices pCrmService, IUnitOfWork pUnitOfWork)
        {
            countryRepository = pCountryRepository;
            crmService = pCrmService;
            unitOfWork = pUnitOfWork;
        }

        public IEnumerable<CountryDTO> GetAllCountries()
        {
            return Mapper.Map<IEnumerable<NS_TblCountry>, IEnumerable<CountryDTO>>(countryRepository.GetAllCountries());
        }

        public async Task<CountryDTO> GetCountryById(int pIdCountry)
        {
            return Mapper.Map<NS_TblCountry, CountryDTO>(await countryRepository.GetCountryById(pIdCountry));
        }

        public async Task<CountryDTO> GetCountryByNameAsync(string pName)
        {
            return Mapper.Map<NS_TblCountry, CountryDTO>(await countryRepository.GetCountryByNameAsync(pName));
        }

        public async Task<IEnumerable<CountryDTO>> GetAllCountriesAsync(FilterCountriesGridDTO pFilterModel, int pPageNumber, int pPageSize)
        {
            Expression<Func<NS_TblCountry, bool>> predicate = BuildPredicate(pFilterModel);
            var model = await countryRepository.GetAllCountriesAsync(predicate, pPageNumber, pPageSize);

            return Mapper.Map<IEnumerable<NS_TblCountry>, IEnumerable<CountryDTO>>(model);
        }

        public async Task<int> GetAllNumberOfItemsAsync(FilterCountriesGridDTO pFilterModel)
        {
            Expression<Func<NS_TblCountry, bool>> predicate = BuildPredicate(pFilterModel);
            return await countryRepository.GetAllNumberOfItemsAsync(predicate);
        }

        public CountryDTO GetCountryByCountryCRMId(System.Guid CRMId)
        {
            return Mapper.Map<NS_TblCountry, CountryDTO>(countryRepository.GetCountryByCRMId(CRMId));
        }

        public async Task<System.Guid> GetCRMIdByCountryIdAsync(int pCountrId)
        {
            return await countryRepository.GetCRMIdByCountryIdAsync(pCountrId);
        }

        /// <summary>
        /// The DTO is mapped to an entity, handed to the repository, and then committed.
        /// </summary>
        public async Task UpdateCountryRegion(CountryDTO pCountry)
        {
            await countryRepository.UpdateCountryRegion(Mapper.Map<CountryDTO, NS_TblCountry>(pCountry));
            await unitOfWork.CommitAsync();
        }

        public CountryDTO GetCountryByID(int pIdCountry)
        {
            return Mapper.Map<NS_TblCountry, CountryDTO>(countryRepository.GetCountryByID(pIdCountry));
        }

        /// <summary>
        /// Sincroniza la información de los países con respecto al CRM
        /// </summary>
        public async Task SyncronizeCRIM()
        {
            // Both lists are loaded once before any change. The local list is not reloaded, so
            // countries inserted in the first loop are not checked in the deletion loop.
            IEnumerable<CRMCountryDTO> countriesCRM = await crmService.GetAllCRMCountriesAsync();
            IEnumerable<CountryDTO> countriesDatababase = GetAllCountries();

            // Update countriesDatababase based on countriesCRM
            foreach (CRMCountryDTO counCRM in countriesCRM)
            {
                // Matching uses the country code only. SingleOrDefault throws if two local
                // countries share one code.
                CountryDTO country = countriesDatababase.SingleOrDefault(d => d.CountryCode == counCRM.CountryCode);
                if (country == null)
                {
                    // A CRM country with no local match is inserted as a new row.
                    await countryRepository.InsertCountry(Mapper.Map<CRMCountryDTO, NS_TblCountry>(counCRM));
                }
                else
                {
                    // Only a name change causes an update. The DTO is edited and mapped back to an
                    // entity for the repository.
                    if (country.CountryName != counCRM.CountryName)
                    {
                        country.CountryName = counCRM.CountryName;
                        await countryRepository.UpdateCountry(Mapper.Map<CountryDTO, NS_TblCountry>(country));
                    }
                }
            }

            // Delete from countriesDatababase countries that have been deleted in countriesCRM
            foreach (CountryDTO country in countriesDatababase)
            {
                // A local country without a code can never match a CRM entry, so it is deleted
                // directly.
                if (country.CountryCode == null)
                {
                    await countryRepository.DeleteCountry(Mapper.Map<CountryDTO, NS_TblCountry>(country));
                    continue;
                }
                // SingleOrDefault throws if the CRM list holds two countries with this code.
                CRMCountryDTO crmCountry = countriesCRM.SingleOrDefault(d => d.CountryCode == country.CountryCode)
;
                if (crmCountry == null)
                {
                    await countryRepository.DeleteCountry(Mapper.Map<CountryDTO, NS_TblCountry>(country));
                }
            }
            // The inserts, updates and deletes from both loops are written together by this single
            // commit.
            await unitOfWork.CommitAsync();
        }


        /// <summary>
        /// With no name filter the predicate stays always-true. Otherwise it adds a substring match
        /// on the country name.
        /// </summary>
        private Expression<Func<NS_TblCountry, bool>> BuildPredicate(FilterCountriesGridDTO pModel)
        {
            Expression<Func<NS_TblCountry, bool>> predicate = PredicateBuilder.True<NS_TblCountry>();
            if (!string.IsNullOrEmpty(pModel.CountryName))
            {
                predicate = predicate.And(x => x.CountryName.Contains(pModel.CountryName));
            }
            return predicate;
        }
    }
}
