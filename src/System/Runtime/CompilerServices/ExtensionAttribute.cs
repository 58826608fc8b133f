/*
 * Declares an empty ExtensionAttribute, the attribute that C# extension methods use.
 */
namespace System.Runtime.CompilerServices {
	public class ExtensionAttribute : System.Attribute {
		public ExtensionAttribute() {
		}
	}
}
