/// <summary>
/// An internal class whose only member is an empty public constructor.
/// </summary>
internal class ILLicenseModule
{
    public ILLicenseModule()
    {
    }
}
