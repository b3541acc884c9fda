/*
 * Defines translator language records: an integer-keyed language row and its DTO, Guid-keyed and
 * keyless Mongo DTOs, a tag DTO, a filter over tag fields and an import summary. The same language
 * appears with an int Id in one namespace and a Guid Id in the other.
 */
using System;
using System.Collections.Generic;

namespace SOMSightModels
{
    public class NS_tblTranslatorLanguage
    {
        public int Id { get; set; }
        public string CodeLanguage { get; set; }
    }

    public class NS_tblTranslatorLanguageDTO
    {
        public int Id { get; set; }
        public string CodeLanguage { get; set; }
    }
}

namespace SOMSightModels.Translator
{
    public class NS_tblTranslatorLanguageMongoDTO
    {
        public Guid Id { get; set; }
        public string CodeLanguage { get; set; }
    }

    public class NS_tblTranslatorLanguageMongoNotIdDTO
    {
        public string CodeLanguage { get; set; }
    }

    /// <summary>
    /// A text (tag) of the translator: its identifier, default text, and its text per language id (Languages).
    /// </summary>
    public class TranslatorLanguageDTO
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Tags carry both keys, the Guid Id and the integer IdSql, and neither is derived from the
        /// other here.
        /// </summary>
        public int IdSql { get; set; }
        public string TextIdentifier { get; set; }
        public string DefaultText { get; set; }
        public string Classification { get; set; }
        public string Description { get; set; }
        public Dictionary<string, string> Languages { get; set; }
    }

    public class FilterTranslatorDTO
    {
        public string TextIdentifier { get; set; }
        public string DefaultText { get; set; }
        public string Classification { get; set; }
    }

    public class SummaryImportTranslator
    {
        /// <summary>
        /// The summary has two counters only, so it reports no count of skipped or failed tags.
        /// </summary>
        public int Inserted { get; set; }
        public int Updated { get; set; }
    }
}
