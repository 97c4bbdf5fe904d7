/*
 * Empty response configuration type with a public parameterless constructor.
 */
namespace GeneralTask.Response
{
	public class GeneralResponseConfig : IGeneralResponseConfig
	{
		public GeneralResponseConfig() {}
	}
}
