// Start-up hook of the string hiding. Nothing is hidden at run time here, so there is nothing to
// start: the hook is empty on purpose.
namespace Bootstrap
{
	internal class InitializationHelper
	{
		internal static void SLV0fFIsptsZtjvFft17()
		{
		}
	}
}
