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
        private readonly ILanguageMongoRepository translatorMongoRepository;
        private string dataTableLanguage = "NS_tblTranslatorLanguage";
        private string uniqueField = "CodeLanguage";

        public LanguageMongoService(ILanguageMongoRepository pITranslatorMongoRepository)
        {
            translatorMongoRepository = pITranslatorMongoRepository;
        }
        #endregion
        
        public async Task<IEnumerable<NS_tblTranslatorLanguageMongoDTO>> GetLanguagesAsync()
        {
            return Mapper.Map<List<NS_tblTranslatorLanguageMongoDTO>, IEnumerable<NS_tblTranslatorLanguageMongoDTO>>(await translatorMongoRepository.GetRecordsAsync<NS_tblTranslatorLanguageMongoDTO>(dataTableLanguage));
        }

        public async Task<bool> InsertLanguage(NS_tblTranslatorLanguageMongoDTO newtLanguages)
        {
            return await translatorMongoRepository.InsertRecords<NS_tblTranslatorLanguageMongoDTO>(newtLanguages, dataTableLanguage, uniqueField, newtLanguages.CodeLanguage);
        }

        public async Task<int> GetAllNumberOfItemsAsync()
        {
            return await translatorMongoRepository.GetAllNumberOfItemsAsync<NS_tblTranslatorLanguageMongoDTO>(dataTableLanguage);
        }

        public async Task<NS_tblTranslatorLanguageMongoDTO> GetLanguagebyIdAsync(Guid Id)
        {
            return await translatorMongoRepository.GetRecordById<NS_tblTranslatorLanguageMongoDTO>(Id, dataTableLanguage);
        }

        public async Task<bool> UpdateLanguageAdmin(Guid Id, NS_tblTranslatorLanguageMongoNotIdDTO record)
        {
            return await translatorMongoRepository.UpsertColletion<NS_tblTranslatorLanguageMongoNotIdDTO>(Id, dataTableLanguage, record);
        }

        public async Task<bool> DeleteLanguage(Guid Id)
        {
            return await translatorMongoRepository.DeleteRecord<NS_tblTranslatorLanguageMongoDTO>(dataTableLanguage, Id);
        }

        public List<NS_tblTranslatorLanguageMongoDTO> GetLanguages()
        {
            return translatorMongoRepository.GetRecords<NS_tblTranslatorLanguageMongoDTO>(dataTableLanguage);
        }

        public NS_tblTranslatorLanguageMongoDTO GetSingleLanguage(string code)
        {
            return translatorMongoRepository.GetRecordByCode<NS_tblTranslatorLanguageMongoDTO>(code, dataTableLanguage);
        }
    }
}
