#pragma warning disable 1591

namespace CryptoTracker {
	public partial class Resource {
	}
}
#pragma warning restore 1591
