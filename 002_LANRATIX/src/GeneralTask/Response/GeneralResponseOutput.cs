/*
 * Response output holding one responder output, such as the timing output GeneralResponder builds.
 */
namespace GeneralTask.Response
{
	public class GeneralResponseOutput : IResponseOutput
	{
		public IResponderOutput responderOutput;

		public GeneralResponseOutput() {}
	}
}
