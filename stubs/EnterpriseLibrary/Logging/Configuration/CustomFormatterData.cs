// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// a formatter element named by its type alone.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public class CustomFormatterData : FormatterData
    {
    }
}
