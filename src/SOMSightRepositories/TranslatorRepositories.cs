/*
 * Reads translator languages from the relational database and keeps languages and translations as
 * documents in MongoDB. The language repository works on any collection named by the caller, while
 * the translation repository is fixed to the translation collection. Reads and writes go through
 * the base class's Collection and IdIs helpers. Translation lists are filtered by case-insensitive
 * "contains" matches built by Likes, all of which must hold, and sorted by TextIdentifier. Import
 * stores each text under its identifier, replacing the existing document or inserting a new one
 * and reporting which.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ISOMSightRepositories;
using Microsoft.EntityFrameworkCore;
using MongoDB.Bson;
using MongoDB.Driver;
using SOMSightModels;
using SOMSightModels.Translator;
using SOMSightRepositories.Common;

namespace SOMSightRepositories
{
    public class TranslatorRepository : Repository<NS_tblTranslatorLanguage>, ITranslatorRepository
    {
        public TranslatorRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_tblTranslatorLanguage>> GetLanguagesAsync()
        {
            // All languages, read-only, ordered by Id.
            return await Set.AsNoTracking().OrderBy(x => x.Id).ToListAsync();
        }

        public IEnumerable<NS_tblTranslatorLanguage> GetLanguages()
        {
            return Set.AsNoTracking().OrderBy(x => x.Id).ToList();
        }

        public NS_tblTranslatorLanguage GetLanguageById(int pId)
        {
            // Null when no language has that id.
            return Set.AsNoTracking().FirstOrDefault(x => x.Id == pId);
        }
    }

    public class LanguageMongoRepository : MongoRepository, ILanguageMongoRepository
    {
        public LanguageMongoRepository(string pConnectionString, string pDatabaseName) : base(pConnectionString, pDatabaseName)
        {
        }

        public Task<List<T>> GetRecordsAsync<T>(string pTable)
        {
            // The empty filter matches every document in the named collection.
            return Collection<T>(pTable).Find(FilterDefinition<T>.Empty).ToListAsync();
        }

        public List<T> GetRecords<T>(string pTable)
        {
            return Collection<T>(pTable).Find(FilterDefinition<T>.Empty).ToList();
        }

        /// <summary>
        /// Inserts the record unless one with the same value of the unique field exists (then returns false).
        /// </summary>
        public async Task<bool> InsertRecords<T>(T pRecord, string pTable, string pUniqueField, string pUniqueValue)
        {
            var _collection = Collection<T>(pTable);
            // Looks for any document whose field equals the value before inserting.
            if (await _collection.Find(Builders<T>.Filter.Eq(pUniqueField, pUniqueValue)).AnyAsync())
            {
                return false;
            }

            await _collection.InsertOneAsync(pRecord);
            return true;
        }

        public async Task<int> GetAllNumberOfItemsAsync<T>(string pTable)
        {
            // CountDocumentsAsync returns a long, which is cast to int.
            return (int)await Collection<T>(pTable).CountDocumentsAsync(FilterDefinition<T>.Empty);
        }

        public Task<T> GetRecordById<T>(Guid pId, string pTable)
        {
            // Null when no document has that id.
            return Collection<T>(pTable).Find(IdIs<T>(pId)).FirstOrDefaultAsync();
        }

        public T GetRecordByCode<T>(string pCode, string pTable)
        {
            // Matches on the CodeLanguage field; null when none does.
            return Collection<T>(pTable).Find(Builders<T>.Filter.Eq("CodeLanguage", pCode)).FirstOrDefault();
        }

        public async Task<bool> UpsertColletion<T>(Guid pId, string pTable, T pRecord)
        {
            // With IsUpsert the record is inserted when no document has that id. IsAcknowledged
            // reports that the server acknowledged the write, not whether a document was matched.
            return (await Collection<T>(pTable).ReplaceOneAsync(IdIs<T>(pId), pRecord, new ReplaceOptions { IsUpsert = true })).IsAcknowledged;
        }

        public async Task<bool> DeleteRecord<T>(string pTable, Guid pId)
        {
            // True only when a document was actually removed.
            return (await Collection<T>(pTable).DeleteOneAsync(IdIs<T>(pId))).DeletedCount > 0;
        }
    }

    public class TranslatorMongoRepository : MongoRepository, ITranslatorMongoRepository
    {
        /// <summary>
        /// The collection that holds the translations.
        /// </summary>
        private const string table = "NS_tblTranslation";

        public TranslatorMongoRepository(string pConnectionString, string pDatabaseName) : base(pConnectionString, pDatabaseName)
        {
        }

        public Task<T> GetRecordByIdAsync<T>(Guid pId)
        {
            return Collection<T>(table).Find(IdIs<T>(pId)).FirstOrDefaultAsync();
        }

        public Task InsertTranslator<T>(T pRecord)
        {
            return Collection<T>(table).InsertOneAsync(pRecord);
        }

        public Task<List<T>> GetRecordsAsync<T>(int pPage, int pPageSize, FilterTranslatorDTO pFilter)
        {
            // Pages are counted from 1: page 3 with size 20 skips 40 documents and returns up to
            // 20.
            return Find<T>(pFilter).Skip((pPage - 1) * pPageSize).Limit(pPageSize).ToListAsync();
        }

        public Task<List<T>> GetRecordsAsync<T>(FilterTranslatorDTO pFilter)
        {
            return Find<T>(pFilter).ToListAsync();
        }

        public async Task<int> GetAllNumberOfItemsAsync<T>(FilterTranslatorDTO pFilter)
        {
            // Counts with the same filter as the paged read, giving its total.
            return (int)await Find<T>(pFilter).CountDocumentsAsync();
        }

        public List<T> GetTags<T>()
        {
            // Every document of the translation collection, unfiltered.
            return Collection<T>(table).Find(FilterDefinition<T>.Empty).ToList();
        }

        public async Task<bool> UpsertColletionAsync<T>(Guid pId, T pRecord)
        {
            // Inserts when no document has the id; the result reports server acknowledgement only.
            return (await Collection<T>(table).ReplaceOneAsync(IdIs<T>(pId), pRecord, new ReplaceOptions { IsUpsert = true })).IsAcknowledged;
        }

        public TranslatorLanguageDTO GetTagsBy<TValue>(string pTable, string pField, TValue pValue)
        {
            // First document of the named collection whose field equals the value, or null.
            return Collection<TranslatorLanguageDTO>(pTable).Find(Builders<TranslatorLanguageDTO>.Filter.Eq(pField, pValue)).FirstOrDefault();
        }

        /// <summary>
        /// Stores the record as the text of the identifier: replaces the stored one (keeping its id) or inserts it.
        /// </summary>
        public async Task<SummaryImportTranslator> UpsertImportTranslator(string pTextIdentifier, TranslatorLanguageDTO pRecord)
        {
            var _collection = Collection<TranslatorLanguageDTO>(table);
            var _stored = await _collection.Find(x => x.TextIdentifier == pTextIdentifier).FirstOrDefaultAsync();
            // The record is stored under the given identifier, whatever it held before.
            pRecord.TextIdentifier = pTextIdentifier;
            if (_stored == null)
            {
                await _collection.InsertOneAsync(pRecord);
                return new SummaryImportTranslator { Inserted = 1 };
            }

            // The replacement takes the stored document's id, so the same document is overwritten
            // and no second one is made.
            pRecord.Id = _stored.Id;
            await _collection.ReplaceOneAsync(IdIs<TranslatorLanguageDTO>(_stored.Id), pRecord);
            return new SummaryImportTranslator { Updated = 1 };
        }

        /// <summary>
        /// The texts whose identifier, default text or description contains the given one.
        /// </summary>
        public List<TranslatorLanguageDTO> GetTagsLike(string pTable, string pTextIdentifier, string pDefaultText, string pDescription)
        {
            // Unlike the list filters, any single matching field is enough here.
            var _likes = Likes<TranslatorLanguageDTO>(new[] { "TextIdentifier", "DefaultText", "Description" }, pTextIdentifier, pDefaultText, pDescription);
            return Collection<TranslatorLanguageDTO>(pTable).Find(Builders<TranslatorLanguageDTO>.Filter.Or(_likes)).ToList();
        }

        private IFindFluent<T, T> Find<T>(FilterTranslatorDTO pFilter)
        {
            // Each empty criterion is dropped; the rest are combined with AND starting from the
            // empty filter, so no criteria at all returns every translation.
            var _likes = Likes<T>(new[] { "TextIdentifier", "DefaultText", "Classification" }, pFilter.TextIdentifier, pFilter.DefaultText, pFilter.Classification);
            return Collection<T>(table).Find(_likes.Aggregate(FilterDefinition<T>.Empty, (a, b) => a & b)).Sort(Builders<T>.Sort.Ascending("TextIdentifier"));
        }

        /// <summary>
        /// A case-insensitive "contains" filter per field whose text is not empty.
        /// </summary>
        private static IEnumerable<FilterDefinition<T>> Likes<T>(string[] pFields, params string[] pTexts)
        {
            // Fields and texts are paired by position. Regex.Escape makes the text match literally
            // and "i" ignores case: "a.b" matches "A.B" but not "axb". Null or empty texts give no
            // filter.
            return pFields.Zip(pTexts, (f, v) => string.IsNullOrEmpty(v) ? null : Builders<T>.Filter.Regex(f, new BsonRegularExpression(Regex.Escape(v), "i"))).Where(x => x != null).ToList();
        }
    }
}
