/*
 * Tests the language and text services over MongoDB, plus one path that writes a translation file
 * and reads languages from the relational database. A MongoServer is started once per process and
 * all test instances share it, while each instance builds its own services and a fresh GUID in
 * unique. Because xUnit makes a new instance for each test, unique keys the languages and texts of
 * that test alone, so assertions filter or count by it rather than expecting an empty database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelleTix;
using BelleTix.Utils;
using MongoDB.Driver;
using MongoStandIn;
using SOMSightModels;
using SOMSightModels.Translator;
using SOMSightRepositories;
using Xunit;

namespace SOMSight.Tests
{
    public class TranslatorTests
    {
        /// <summary>
        /// The MongoDB stand-in on a free port, with the connection string of the setting pointed at it.
        /// </summary>
        private static readonly Lazy<string> mongo = new Lazy<string>(() =>
        {
            var _server = new MongoServer();
            _server.Start();
            // MongoUrlBuilder keeps the rest of the configured URL and swaps only the host and
            // port, so the database name and options still come from MongoSettings.
            return new MongoUrlBuilder(MongoSettings.ConnectionString) { Server = new MongoServerAddress("127.0.0.1", _server.Port) }.ToString();
        });

        private readonly LanguageMongoService languages = new LanguageMongoService(new LanguageMongoRepository(mongo.Value, MongoSettings.DatabaseName));
        private readonly TranslatorMongoService texts = new TranslatorMongoService(new TranslatorMongoRepository(mongo.Value, MongoSettings.DatabaseName));
        private readonly string unique = Guid.NewGuid().ToString("N");

        private async Task<TranslatorLanguageDTO> AddText(string pIdentifier, string pDefaultText = "Hello", string pClassification = "Menu", string pDescription = null)
        {
            // IdSql is a random non-negative int, which gives GetTagsById a key to find the text
            // by.
            var _text = new TranslatorLanguageDTO { TextIdentifier = pIdentifier, DefaultText = pDefaultText, Classification = pClassification, Description = pDescription, IdSql = new Random().Next() };
            await texts.InsertTranslator(_text);
            return _text;
        }

        [Fact]
        public async Task LanguageIsInsertedOnceByCodeThenListedCountedAndFound()
        {
            // Counts are compared with the number taken before the insert, because documents from
            // earlier tests stay in the shared database.
            int _count = await languages.GetAllNumberOfItemsAsync();
            var _language = new NS_tblTranslatorLanguageMongoDTO { CodeLanguage = unique };
            Assert.True(await languages.InsertLanguage(_language));
            // A second document with the same CodeLanguage is refused with false, and the count
            // below shows it was not stored.
            Assert.False(await languages.InsertLanguage(new NS_tblTranslatorLanguageMongoDTO { CodeLanguage = unique }));

            Assert.Equal(_count + 1, await languages.GetAllNumberOfItemsAsync());
            // The test relies on InsertLanguage setting Id on the object passed in.
            Assert.Contains(await languages.GetLanguagesAsync(), x => x.Id == _language.Id && x.CodeLanguage == unique);
            Assert.Single(languages.GetLanguages(), x => x.CodeLanguage == unique);
            Assert.Equal(unique, (await languages.GetLanguagebyIdAsync(_language.Id)).CodeLanguage);
            Assert.Equal(_language.Id, languages.GetSingleLanguage(unique).Id);
        }

        [Fact]
        public async Task LanguageIsUpdatedAndDeleted()
        {
            var _language = new NS_tblTranslatorLanguageMongoDTO { CodeLanguage = unique };
            await languages.InsertLanguage(_language);

            Assert.True(await languages.UpdateLanguageAdmin(_language.Id, new NS_tblTranslatorLanguageMongoNotIdDTO { CodeLanguage = unique + "x" }));
            Assert.Equal(unique + "x", (await languages.GetLanguagebyIdAsync(_language.Id)).CodeLanguage);
            Assert.True(await languages.DeleteLanguage(_language.Id));
            Assert.Null(await languages.GetLanguagebyIdAsync(_language.Id));
            // Deleting an id that is already gone returns false.
            Assert.False(await languages.DeleteLanguage(_language.Id));
        }

        [Fact]
        public async Task TextIsInsertedFoundByIdIdentifierAndIdSqlAndUpdated()
        {
            var _text = await AddText(unique);
            // The same document is reached three ways: by its MongoDB Id, by TextIdentifier and by
            // the random IdSql.
            Assert.Equal(unique, (await texts.GetRecordByIdAsync(_text.Id)).TextIdentifier);
            Assert.Equal(_text.Id, texts.GetTagsByText(unique).Id);
            Assert.Equal(_text.Id, texts.GetTagsById(_text.IdSql).Id);

            _text.Languages = new Dictionary<string, string> { { "es", "Hola" } };
            Assert.True(await texts.UpdateTranslatorAsync(_text.Id, _text));
            // Languages maps a language code to its translated text, and GetTags returns it after
            // the update.
            Assert.Equal("Hola", texts.GetTags().Single(x => x.Id == _text.Id).Languages["es"]);
        }

        [Fact]
        public async Task TextsAreFilteredByContainsIgnoringCasePagedAndCounted()
        {
            await AddText(unique + "B", "Good Day", "Menu");
            await AddText(unique + "A", "good night", "MENU");
            await AddText(unique + "C", "Good", "Footer");
            // Every field matches by contains, ignoring case. The upper-cased GUID still finds the
            // lower-case identifiers, "GOOD" matches all three default texts, and "menu" matches
            // Menu and MENU but not Footer, which leaves A and B.
            var _filter = new FilterTranslatorDTO { TextIdentifier = unique.ToUpper(), DefaultText = "GOOD", Classification = "menu" };

            Assert.Equal(2, await texts.GetAllNumberOfItemsAsync(_filter));
            // Results come back sorted by identifier, A before B, even though B was inserted
            // first. With the arguments 2 and 1, the only row is B, the second in that order.
            Assert.Equal(new[] { unique + "A", unique + "B" }, (await texts.GetTranslatorAsync(_filter)).Select(x => x.TextIdentifier));
            Assert.Equal(unique + "B", (await texts.GetTranslatorAsync(2, 1, _filter)).Single().TextIdentifier);
            // Fields left null in the filter do not restrict, so the identifier alone finds all
            // three texts.
            Assert.Equal(3, await texts.GetAllNumberOfItemsAsync(new FilterTranslatorDTO { TextIdentifier = unique }));
        }

        [Fact]
        public async Task TextsAreFoundLikeIdentifierDefaultTextOrDescription()
        {
            await AddText(unique + "1");
            await AddText("other", unique.ToUpper());
            await AddText("x", "y", "z", "(" + unique + ")");
            await AddText("none");

            // Each argument can make a match on its own. The first text matches by identifier, the
            // second by its default text with case ignored, and the third because its description
            // contains unique inside parentheses. The fourth matches none.
            Assert.Equal(3, texts.GetTagsLikeText(unique, unique, unique).Count);
            // A null default text and an empty description match nothing, so only the identifier
            // hit is left.
            Assert.Equal(unique + "1", texts.GetTagsLikeText(unique, null, "").Single().TextIdentifier);
        }

        [Fact]
        public async Task ImportInsertsANewIdentifierThenUpdatesIt()
        {
            var _inserted = await texts.UpsertImportTranslator(unique, new TranslatorLanguageDTO { DefaultText = "One" });
            var _id = texts.GetTagsByText(unique).Id;
            var _updated = await texts.UpsertImportTranslator(unique, new TranslatorLanguageDTO { DefaultText = "Two" });

            // Import looks the text up by identifier. The first call inserts it (1 inserted, 0
            // updated), and the second updates it (0 inserted, 1 updated) and keeps its Id.
            Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { _inserted.Inserted, _inserted.Updated, _updated.Inserted, _updated.Updated });
            Assert.Equal("Two", texts.GetTags().Single(x => x.TextIdentifier == unique).DefaultText);
            Assert.Equal(_id, texts.GetTagsByText(unique).Id);
        }

        [Fact]
        public async Task LanguageFileIsWrittenFromTheTagsAndLanguagesAreReadFromPostgreSQL()
        {
            var _translated = await AddText(unique + "1", "Hello");
            _translated.Languages = new Dictionary<string, string> { { unique, "Hola" } };
            await texts.UpdateTranslatorAsync(_translated.Id, _translated);
            await AddText(unique + "2", "Bye");
            var _utility = new TranslatorUtility();
            using (var _context = TestDb.NewContext())
            {
                var _language = new NS_tblTranslatorLanguage { CodeLanguage = unique };
                _context.TranslatorLanguages.Add(_language);
                _context.SaveChanges();
                // The service reads languages through the relational repository and texts through
                // the MongoDB service, and the test reads the written result through the same
                // utility.
                var _service = new TranslatorService(_utility, new TranslatorRepository(_context), texts);

                // Once the file is written for language unique, the translated text returns its
                // Languages entry and the untranslated one falls back to its DefaultText.
                _service.SaveTranslationFileObject(unique);
                Assert.Equal("Hola", _utility.TranslateTextByIdentifier(unique + "1", unique));
                Assert.Equal("Bye", _utility.TranslateTextByIdentifier(unique + "2", unique));

                Assert.Contains(await _service.GetLanguagesAsync(), x => x.Id == _language.Id && x.CodeLanguage == unique);
                // The cast reaches the GetLanguages of the ITranslatorService interface.
                Assert.Contains(((IBelleTix.ITranslatorService)_service).GetLanguages(), x => x.Id == _language.Id);
                Assert.Equal(unique, _service.GetLanguageById(_language.Id).CodeLanguage);
            }
        }
    }
}
