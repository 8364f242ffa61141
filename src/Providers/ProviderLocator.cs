/*
 * Each call asks Internals.DefaultFactory.PfHkVYnacw anew; the generator is that provider's
 * nFGCAHIJZ5.
 */
namespace Providers {
	internal static class ProviderLocator {
		public static Abstractions.KeyProvider GetDefaultProvider() {
			return Internals.DefaultFactory.PfHkVYnacw();
		}

		public static Generators.KeyGenerator GetDefaultGenerator() {
			return Internals.DefaultFactory.PfHkVYnacw().nFGCAHIJZ5();
		}
	}
}
