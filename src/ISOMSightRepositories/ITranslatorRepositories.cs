/*
 * Declares contracts for translation data: languages from the relational store, plus two generic
 * stores addressed by table name and type parameter. ILanguageMongoRepository reads, inserts,
 * counts, fetches by id or code, upserts and deletes records of any type T in a named table.
 * ITranslatorMongoRepository pages and filters translator records with FilterTranslatorDTO, counts
 * them under the same filter, and looks up tags by a field value or by a like-match on several
 * texts. It also imports a translation by text identifier and returns a SummaryImportTranslator.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.Translator;

namespace ISOMSightRepositories
{
    public interface ITranslatorRepository
    {
        Task<IEnumerable<NS_tblTranslatorLanguage>> GetLanguagesAsync();
        IEnumerable<NS_tblTranslatorLanguage> GetLanguages();
        NS_tblTranslatorLanguage GetLanguageById(int pId);
    }

    public interface ILanguageMongoRepository
    {
        Task<List<T>> GetRecordsAsync<T>(string pTable);
        List<T> GetRecords<T>(string pTable);
        /// <summary>
        /// Besides the record and table, takes a field name and a value for that field; the outcome
        /// is reported as a bool.
        /// </summary>
        Task<bool> InsertRecords<T>(T pRecord, string pTable, string pUniqueField, string pUniqueValue);
        Task<int> GetAllNumberOfItemsAsync<T>(string pTable);
        Task<T> GetRecordById<T>(Guid pId, string pTable);
        T GetRecordByCode<T>(string pCode, string pTable);
        Task<bool> UpsertColletion<T>(Guid pId, string pTable, T pRecord);
        Task<bool> DeleteRecord<T>(string pTable, Guid pId);
    }

    public interface ITranslatorMongoRepository
    {
        Task<T> GetRecordByIdAsync<T>(Guid pId);
        Task InsertTranslator<T>(T pRecord);
        Task<List<T>> GetRecordsAsync<T>(int pPage, int pPageSize, FilterTranslatorDTO pFilter);
        Task<List<T>> GetRecordsAsync<T>(FilterTranslatorDTO pFilter);
        Task<int> GetAllNumberOfItemsAsync<T>(FilterTranslatorDTO pFilter);
        List<T> GetTags<T>();
        Task<bool> UpsertColletionAsync<T>(Guid pId, T pRecord);
        /// <summary>
        /// Generic only in the value type, so one method can look up a field of any value type. The
        /// result is always a TranslatorLanguageDTO.
        /// </summary>
        TranslatorLanguageDTO GetTagsBy<TValue>(string pTable, string pField, TValue pValue);
        Task<SummaryImportTranslator> UpsertImportTranslator(string pTextIdentifier, TranslatorLanguageDTO pRecord);
        List<TranslatorLanguageDTO> GetTagsLike(string pTable, string pTextIdentifier, string pDefaultText, string pDescription);
    }
}
