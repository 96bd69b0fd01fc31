/*
 * Holds no data; its only constructor takes no arguments and does nothing.
 */
namespace JalriRia
{
	public class ConfigurationPropertyType
	{
		public ConfigurationPropertyType()
		{
		}
	}
}
