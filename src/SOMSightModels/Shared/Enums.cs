/*
 * Declares three enums with explicit values; AssessmentMode starts at 1, so its default of 0 names
 * no member, while the other two start at 0.
 */
namespace SOMSightModels.Shared
{
    public enum AssessmentMode
    {
        Basic = 1,
        Advanced = 2,
        Express = 3,
        InDepth = 4,
        Preliminary = 5,
        Completed = 6
    }

    public enum RealLifeModuleVisibilityMode
    {
        Hidden = 0,
        Visible = 1
    }

    public enum EmailAccountConfigurationType
    {
        Default = 0,
        AppFakeSender = 1
    }
}
