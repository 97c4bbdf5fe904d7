namespace EFMatPasat
{
	// The response view is the stimulus view's delegate; the stimulus view calls nothing on it.
	public interface IEFMatPasatStimulusViewDelegate
	{
	}
}
