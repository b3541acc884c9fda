namespace SOMSightModels.Utils
{
    public interface ITranslatorUtility
    {
        string TranslateTextByIdentifier(string pTextIdentifier, string pLanguageId);
    }
}
