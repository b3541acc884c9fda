/*
 * Serves translation language data and writes per-language translation files.
 * SaveTranslationFileObject reads the tag set from the Mongo-backed service and passes it to the
 * utility, which writes the JSON file for the given language. The language methods map repository
 * entities to DTOs, in both async and synchronous forms.
 */
using AutoMapper;
using ISOMSightRepositories;
using IBelleTix;
using SOMSightModels;
using SOMSightModels.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelleTix
{
    public class TranslatorService : ITranslatorService
    {
        #region Dependencies
        private ITranslatorUtility translatorUtility;
        private ITranslatorRepository translatorRepository;
        private ITranslatorMongoService translatorMongoService;
        #endregion

        #region Constructor
        public TranslatorService(ITranslatorUtility pTranslatorUtility, ITranslatorRepository pTranslatorRepository, ITranslatorMongoService ptranslatorMongoService)
        {
            translatorUtility = pTranslatorUtility;
            translatorRepository = pTranslatorRepository;
            translatorMongoService = ptranslatorMongoService;
        }
        #endregion

        #region Methods
        public void SaveTranslationFileObject(string pLanguageId)
        {
            // The same tag set is fetched whatever the language, and only the utility receives the
            // language id.
            var tags = translatorMongoService.GetTags();
            translatorUtility.SaveJsonLanguageFile(pLanguageId, tags);
        }

        public async Task<IEnumerable<NS_tblTranslatorLanguageDTO>> GetLanguagesAsync()
        {
            return Mapper.Map<IEnumerable<NS_tblTranslatorLanguage>, IEnumerable<NS_tblTranslatorLanguageDTO>>(await translatorRepository.GetLanguagesAsync());
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can be called only through an
        /// ITranslatorService reference.
        /// </summary>
        IEnumerable<NS_tblTranslatorLanguageDTO> ITranslatorService.GetLanguages()
        {
            return Mapper.Map<IEnumerable<NS_tblTranslatorLanguage>, IEnumerable<NS_tblTranslatorLanguageDTO>>(translatorRepository.GetLanguages());
        }

        public NS_tblTranslatorLanguageDTO GetLanguageById(int Id)
        {
            // Maps whatever the repository returns for this id.
            return Mapper.Map<NS_tblTranslatorLanguage, NS_tblTranslatorLanguageDTO>(translatorRepository.GetLanguageById(Id));
        }

        #endregion

    }
}
