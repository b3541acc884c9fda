/*
 * Defines the translation services. Languages and translation tags in MongoDB are reached through
 * Guid ids. A third service covers the translator language table and saves translation files per
 * language.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.Translator;

namespace IBelleTix
{
    /// <summary>
    /// Offers async and sync reads; Program uses InsertLanguage and GetLanguages.
    /// </summary>
    public interface ILanguageMongoService
    {
        Task<IEnumerable<NS_tblTranslatorLanguageMongoDTO>> GetLanguagesAsync();
        Task<bool> InsertLanguage(NS_tblTranslatorLanguageMongoDTO newtLanguages);
        Task<int> GetAllNumberOfItemsAsync();
        Task<NS_tblTranslatorLanguageMongoDTO> GetLanguagebyIdAsync(Guid Id);
        /// <summary>
        /// The id is passed separately from a record type that carries no Id.
        /// </summary>
        Task<bool> UpdateLanguageAdmin(Guid Id, NS_tblTranslatorLanguageMongoNotIdDTO record);
        Task<bool> DeleteLanguage(Guid Id);
        List<NS_tblTranslatorLanguageMongoDTO> GetLanguages();
        NS_tblTranslatorLanguageMongoDTO GetSingleLanguage(string code);
    }

    public interface ITranslatorMongoService
    {
        Task<TranslatorLanguageDTO> GetRecordByIdAsync(Guid Id);
        Task InsertTranslator(TranslatorLanguageDTO pTranslator);
        /// <summary>
        /// The paged overload takes page and size; the next one returns everything that matches the
        /// filter, and the count below uses the same filter.
        /// </summary>
        Task<IEnumerable<TranslatorLanguageDTO>> GetTranslatorAsync(int pPage, int pPageSize, FilterTranslatorDTO pFilterModel);
        Task<IEnumerable<TranslatorLanguageDTO>> GetTranslatorAsync(FilterTranslatorDTO pFilterModel);
        Task<int> GetAllNumberOfItemsAsync(FilterTranslatorDTO pFilterModel);
        IEnumerable<TranslatorLanguageDTO> GetTags();
        Task<bool> UpdateTranslatorAsync(Guid Id, TranslatorLanguageDTO record);
        /// <summary>
        /// Looks a tag up by its text identifier; the next method looks one up by an int id.
        /// </summary>
        TranslatorLanguageDTO GetTagsByText(string TextIdentifier);
        TranslatorLanguageDTO GetTagsById(int Id);
        /// <summary>
        /// Keyed by text identifier; returns a SummaryImportTranslator for the import.
        /// </summary>
        Task<SummaryImportTranslator> UpsertImportTranslator(string textIdentifier, TranslatorLanguageDTO record);
        List<TranslatorLanguageDTO> GetTagsLikeText(string TextIdentifier, string DefaultText, string Description);
    }

    /// <summary>
    /// Uses int ids, unlike the Guid ids of the MongoDB services.
    /// </summary>
    public interface ITranslatorService
    {
        void SaveTranslationFileObject(string pLanguageId);
        Task<IEnumerable<NS_tblTranslatorLanguageDTO>> GetLanguagesAsync();
        IEnumerable<NS_tblTranslatorLanguageDTO> GetLanguages();
        NS_tblTranslatorLanguageDTO GetLanguageById(int Id);
    }
}
