/*
 * Holds two string constants in one place so code can refer to them by name.
 */
namespace SOMSightModels.Shared
{
    public static class SharedConst
    {
        public const string CRM_SOMSIGHT_STATUS = "new_somsightstatus";
        public const string CRM_ASSESSMENT_STATUS = "new_assessmentstatus";
    }
}
