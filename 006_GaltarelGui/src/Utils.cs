/*
 * Returns the running assembly's AssemblyProductAttribute Product value; First throws if the
 * attribute is absent.
 */
using System.Reflection;
using System.Linq;
namespace Galtarel.Gui {
	public static class Utils {
		public static string GetProductName() {
			return (Assembly.GetExecutingAssembly().GetCustomAttributes(false).OfType<AssemblyProductAttribute>().First()).Product;
		}
	}
}
