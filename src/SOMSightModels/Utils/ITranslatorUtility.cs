/*
 * Declares translating one text identifier into a language and writing a JSON language file from a
 * language's tags.
 */
using System.Collections.Generic;
using SOMSightModels.Translator;

namespace SOMSightModels.Utils
{
    public interface ITranslatorUtility
    {
        string TranslateTextByIdentifier(string pTextIdentifier, string pLanguageId);
        void SaveJsonLanguageFile(string pLanguageId, IEnumerable<TranslatorLanguageDTO> pTags);
    }
}
