/*
 * Wraps a language repository so that every call targets one collection name,
 * NS_tblTranslatorLanguage, which is held in a field. Reads, counts, inserts, updates and deletes
 * are passed straight through to the repository. Only GetLanguagesAsync reshapes its result,
 * mapping the repository's list to an IEnumerable of the same DTO type. Listing comes in both sync
 * and async forms.
 */
using AutoMapper;
using ISOMSightRepositories;
using IBelleTix;
using SOMSightModels.Translator;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelleTix
{
    public class LanguageMongoService : ILanguageMongoService
    {
        #region Injects and Construct
        private readonly ILanguageMongoRepository languageMongoRepository;
        /// <summary>
        /// Collection name passed to every repository call in this class, so changing it moves all
        /// of them together.
        /// </summary>
        private string dataTableLanguage = "NS_tblTranslatorLanguage";
        /// <summary>
        /// Field name handed to InsertRecords together with the new record's CodeLanguage value, so
        /// the name and the value must describe the same field.
        /// </summary>
        private string uniqueField = "CodeLanguage";

        public LanguageMongoService(ILanguageMongoRepository pLanguageMongoRepository)
        {
            languageMongoRepository = pLanguageMongoRepository;
        }
        #endregion
        
        public async Task<IEnumerable<NS_tblTranslatorLanguageMongoDTO>> GetLanguagesAsync()
        {
            return Mapper.Map<List<NS_tblTranslatorLanguageMongoDTO>, IEnumerable<NS_tblTranslatorLanguageMongoDTO>>(await languageMongoRepository.GetRecordsAsync<NS_tblTranslatorLanguageMongoDTO>(dataTableLanguage));
        }

        public async Task<bool> InsertLanguage(NS_tblTranslatorLanguageMongoDTO newtLanguages)
        {
            return await languageMongoRepository.InsertRecords<NS_tblTranslatorLanguageMongoDTO>(newtLanguages, dataTableLanguage, uniqueField, newtLanguages.CodeLanguage);
        }

        public async Task<int> GetAllNumberOfItemsAsync()
        {
            return await languageMongoRepository.GetAllNumberOfItemsAsync<NS_tblTranslatorLanguageMongoDTO>(dataTableLanguage);
        }

        public async Task<NS_tblTranslatorLanguageMongoDTO> GetLanguagebyIdAsync(Guid Id)
        {
            return await languageMongoRepository.GetRecordById<NS_tblTranslatorLanguageMongoDTO>(Id, dataTableLanguage);
        }

        /// <summary>
        /// The record type used here carries no Id of its own, so the document to change is picked
        /// by the separate Id argument.
        /// </summary>
        public async Task<bool> UpdateLanguageAdmin(Guid Id, NS_tblTranslatorLanguageMongoNotIdDTO record)
        {
            return await languageMongoRepository.UpsertColletion<NS_tblTranslatorLanguageMongoNotIdDTO>(Id, dataTableLanguage, record);
        }

        public async Task<bool> DeleteLanguage(Guid Id)
        {
            return await languageMongoRepository.DeleteRecord<NS_tblTranslatorLanguageMongoDTO>(dataTableLanguage, Id);
        }

        public List<NS_tblTranslatorLanguageMongoDTO> GetLanguages()
        {
            return languageMongoRepository.GetRecords<NS_tblTranslatorLanguageMongoDTO>(dataTableLanguage);
        }

        /// <summary>
        /// Looks up by language code rather than Guid. uniqueField is not passed here, so the
        /// repository decides which field is searched.
        /// </summary>
        public NS_tblTranslatorLanguageMongoDTO GetSingleLanguage(string code)
        {
            return languageMongoRepository.GetRecordByCode<NS_tblTranslatorLanguageMongoDTO>(code, dataTableLanguage);
        }
    }
}
