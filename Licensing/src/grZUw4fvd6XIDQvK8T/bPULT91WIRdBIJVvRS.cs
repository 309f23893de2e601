/*
 * Passes six flags to CipherLicenseProvider.rLjOZM6ms with option2 moved to fourth position and
 * options 3 and 4 shifted forward.
 */
namespace grZUw4fvd6XIDQvK8T
{
    class bPULT91WIRdBIJVvRS
    {
        public static string ResolveOptions(bool option1, bool option2, bool option3, bool option4, bool option5, bool option6) 
        { return Licensing.CipherLicenseProvider.rLjOZM6ms(option1, option3, option4, option2, option5, option6); }
        }
}
