using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Newtonsoft.Json;
using SOMSightModels.Utils;

namespace BelleTix.Utils
{
    /// <summary>
    /// The texts of each language, kept in a JSON file per language (text identifier to text) in the folder the setting TranslationFilesFolder names.
    /// </summary>
    public class TranslatorUtility : ITranslatorUtility
    {
        private static string GetLanguageFilePath(string pLanguageId)
        {
            return Path.Combine(ConfigurationManager.AppSettings["TranslationFilesFolder"], pLanguageId + ".json");
        }

        /// <summary>
        /// Returns the text of the identifier in the language, or the identifier itself when the language has no such text.
        /// </summary>
        public string TranslateTextByIdentifier(string pTextIdentifier, string pLanguageId)
        {
            string _path = GetLanguageFilePath(pLanguageId);
            if (pTextIdentifier == null || !File.Exists(_path))
            {
                return pTextIdentifier;
            }

            var _texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_path));
            string _text;
            return _texts.TryGetValue(pTextIdentifier, out _text) ? _text : pTextIdentifier;
        }
    }
}
