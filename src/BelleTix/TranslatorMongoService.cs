/*
 * Passes translation record operations through to a translator repository: lookups by Guid, paged
 * and unpaged filtered searches, counts, tag lookups, upserts and imports. Tag lookups can be by
 * text identifier, by SQL id or by partial text. Only the tag lookups pass a collection name and
 * field name; the other calls leave those choices to the repository. Both filtered searches
 * replace null filter strings with empty ones before querying.
 */
using AutoMapper;
using ISOMSightRepositories;
using IBelleTix;
using SOMSightModels;
using SOMSightModels.Translator;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelleTix
{
    public class TranslatorMongoService : ITranslatorMongoService
    {
        #region Injects and Construct
        private readonly ITranslatorMongoRepository translatorMongoRepository;
        /// <summary>
        /// Collection name used only by the GetTagsBy and GetTagsLike calls below.
        /// </summary>
        private string dataTableLanguage = "NS_tblTranslation";
        /// <summary>
        /// Field names that GetTagsBy searches on: TextIdentifier for GetTagsByText and IdSql for
        /// GetTagsById.
        /// </summary>
        private string TextIdentifierField = "TextIdentifier";
        private string IdSqlField = "IdSql";

        public TranslatorMongoService(ITranslatorMongoRepository pTranslatorMongoRepository)
        {
            translatorMongoRepository = pTranslatorMongoRepository;
        }
        #endregion

        public async Task<TranslatorLanguageDTO> GetRecordByIdAsync(Guid Id)
        {
            return await translatorMongoRepository.GetRecordByIdAsync<TranslatorLanguageDTO>(Id);
        }

        public async Task InsertTranslator(TranslatorLanguageDTO pTranslator)
        {
            await translatorMongoRepository.InsertTranslator<TranslatorLanguageDTO>(pTranslator);
        }


        public async Task<IEnumerable<TranslatorLanguageDTO>> GetTranslatorAsync(int pPage, int pPageSize, FilterTranslatorDTO pFilterModel)
        {
            // Null text filters become empty strings, and this writes back into the caller's
            // filter object. GetAllNumberOfItemsAsync does not do this, so calling it with a fresh
            // filter before a search passes the nulls through as given.
            pFilterModel.TextIdentifier = pFilterModel.TextIdentifier ?? "";
            pFilterModel.DefaultText = pFilterModel.DefaultText ?? "";
            pFilterModel.Classification = pFilterModel.Classification ?? "";

            return Mapper.Map<List<TranslatorLanguageDTO>, IEnumerable<TranslatorLanguageDTO>>(await translatorMongoRepository.GetRecordsAsync<TranslatorLanguageDTO>(pPage, pPageSize, pFilterModel));
        }

        public async Task<IEnumerable<TranslatorLanguageDTO>> GetTranslatorAsync(FilterTranslatorDTO pFilterModel)
        {
            pFilterModel.TextIdentifier = pFilterModel.TextIdentifier ?? "";
            pFilterModel.DefaultText = pFilterModel.DefaultText ?? "";
            pFilterModel.Classification = pFilterModel.Classification ?? "";

            return Mapper.Map<List<TranslatorLanguageDTO>, IEnumerable<TranslatorLanguageDTO>>(await translatorMongoRepository.GetRecordsAsync<TranslatorLanguageDTO>(pFilterModel));
        }


        public async Task<int> GetAllNumberOfItemsAsync(FilterTranslatorDTO pFilterModel)
        {
            // The filter is passed on unchanged here, with no null-to-empty step.
            return await translatorMongoRepository.GetAllNumberOfItemsAsync<TranslatorLanguageDTO>(pFilterModel);
        }

        public IEnumerable<TranslatorLanguageDTO> GetTags()
        {
            return Mapper.Map<List<TranslatorLanguageDTO>, IEnumerable<TranslatorLanguageDTO>>(translatorMongoRepository.GetTags<TranslatorLanguageDTO>());
        }

        public async Task<bool> UpdateTranslatorAsync(Guid Id, TranslatorLanguageDTO record)
        {
            return await translatorMongoRepository.UpsertColletionAsync<TranslatorLanguageDTO>(Id, record);
        }

        public TranslatorLanguageDTO GetTagsByText(string TextIdentifier)
        {
            return translatorMongoRepository.GetTagsBy(dataTableLanguage, TextIdentifierField, TextIdentifier);
        }

        /// <summary>
        /// Same lookup as GetTagsByText but on the IdSql field, with an int value instead of a
        /// string.
        /// </summary>
        public TranslatorLanguageDTO GetTagsById(int Id)
        {
            return translatorMongoRepository.GetTagsBy(dataTableLanguage, IdSqlField, Id);
        }

        /// <summary>
        /// Upserts by text identifier rather than by Guid, and returns the repository's import
        /// summary to the caller.
        /// </summary>
        public async Task<SummaryImportTranslator> UpsertImportTranslator(string textIdentifier, TranslatorLanguageDTO record)
        {
            return await translatorMongoRepository.UpsertImportTranslator(textIdentifier, record);
        }

        /// <summary>
        /// Passes the three texts to the repository's partial-match lookup on the translation
        /// collection, which decides how they combine.
        /// </summary>
        public List<TranslatorLanguageDTO> GetTagsLikeText(string TextIdentifier, string DefaultText, string Description)
        {
            return translatorMongoRepository.GetTagsLike(dataTableLanguage, TextIdentifier, DefaultText, Description);
        }
    }
}
