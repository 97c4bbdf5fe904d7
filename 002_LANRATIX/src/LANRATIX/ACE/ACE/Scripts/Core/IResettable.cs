namespace LANRATIX.ACE.ACE.Scripts.Core
{
	/// <summary>
	/// Interface tha defines if an object can be reset
	/// </summary>
	public interface IResettable
	{
		#region Public abstract methods

		/// <summary>
		/// Reset this object
		/// </summary>
		void Reset();

		#endregion //Public abstract methods
	}
}
