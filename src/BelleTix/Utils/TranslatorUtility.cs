using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Newtonsoft.Json;
using SOMSightModels.Translator;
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

        /// <summary>
        /// Writes the language's file: each tag's text in that language, or its default text when it has none.
        /// </summary>
        public void SaveJsonLanguageFile(string pLanguageId, IEnumerable<TranslatorLanguageDTO> pTags)
        {
            var _texts = new Dictionary<string, string>();
            foreach (var _tag in pTags)
            {
                string _text;
                _texts[_tag.TextIdentifier] = _tag.Languages != null && _tag.Languages.TryGetValue(pLanguageId, out _text) ? _text : _tag.DefaultText;
            }

            string _path = GetLanguageFilePath(pLanguageId);
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonConvert.SerializeObject(_texts));
        }
    }
}
