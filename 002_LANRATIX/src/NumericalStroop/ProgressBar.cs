/*
 * Sets a UI Image's fillAmount, a 0 to 1 fraction, to show task progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NumericalStroop
{
	public class ProgressBar : MonoBehaviour
	{
		[SerializeField] private Image progress;

		public void ChangeFillPercent(float percentFilled)
		{
			progress.fillAmount = percentFilled;
		}
	}
}
